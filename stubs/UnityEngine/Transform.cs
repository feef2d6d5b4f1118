// Stand-in for the Unity engine: Transform, a hierarchy of local positions, rotations and scales.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Vector3 local_position;
		Quaternion local_rotation = Quaternion.identity;
		Vector3 local_scale = Vector3.one;
		Transform m_parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return local_position; } set { local_position = value; } }
		public Quaternion localRotation { get { return local_rotation; } set { local_rotation = value; } }
		public Vector3 localScale { get { return local_scale; } set { local_scale = value; } }

		public Vector3 localEulerAngles
		{
			get { return local_rotation.eulerAngles; }
			set { local_rotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return m_parent == null ? local_position : m_parent.TransformPoint(local_position); }
			set { local_position = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? local_rotation : m_parent.rotation * local_rotation; }
			set { local_rotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// A plain product of the local scales up the chain; Unity's lossyScale also takes parent
		/// rotations into account.
		/// </summary>
		public Vector3 lossyScale => m_parent == null ? local_scale : Vector3.Scale(m_parent.lossyScale, local_scale);

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public Transform root => m_parent == null ? this : m_parent.root;
		public int childCount => children.Count;

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			Engine.version++;
			if (m_parent != null)
				m_parent.children.Remove(this);
			else
				Engine.roots.Remove(gameObject);
			m_parent = p;
			if (p != null)
				p.children.Add(this);
			else if (gameObject.in_scene)
				Engine.roots.Add(gameObject);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				local_scale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 l = local_position + local_rotation * Vector3.Scale(local_scale, p);
			return m_parent == null ? l : m_parent.TransformPoint(l);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_parent != null)
				p = m_parent.InverseTransformPoint(p);
			Vector3 l = Quaternion.Inverse(local_rotation) * (p - local_position);
			return new Vector3(l.x / local_scale.x, l.y / local_scale.y, l.z / local_scale.z);
		}

		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero)
				rotation = Quaternion.LookRotation(d, worldUp);
		}

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}
}
