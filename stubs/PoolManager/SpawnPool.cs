// Plain stand-in for Path-o-logical Games' PoolManager: a pool that spawns prefabs and keeps despawned instances for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPool : MonoBehaviour
	{
		public string poolName;
		public List<Transform> prefabs = new List<Transform>();

		// Every instance this pool made, with the name of its prefab.
		private readonly Dictionary<Transform, string> instances = new Dictionary<Transform, string>();

		void Awake()
		{
			PoolManager.Pools[poolName] = this;
		}

		void OnDestroy()
		{
			SpawnPool registered;
			if (PoolManager.Pools.TryGetValue(poolName, out registered) && registered == this)
			{
				PoolManager.Pools.Remove(poolName);
			}
		}

		public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
		{
			Transform inst = null;
			foreach (KeyValuePair<Transform, string> pair in instances)
			{
				if (pair.Value == prefabName && pair.Key != null && !pair.Key.gameObject.activeSelf)
				{
					inst = pair.Key;
					break;
				}
			}

			if (inst == null)
			{
				Transform prefab = prefabs.Find(p => p.name == prefabName);
				inst = Instantiate(prefab.gameObject).transform;
				instances[inst] = prefabName;
			}

			inst.parent = transform;
			inst.position = pos;
			inst.rotation = rot;
			inst.gameObject.SetActive(true);
			return inst;
		}

		public void Despawn(Transform t)
		{
			t.gameObject.SetActive(false);
		}
	}
}
