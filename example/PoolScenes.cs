// The pools of the "Gameplay" scene: "Traffic" (cars traffic0 to traffic14) and "Humans"
// (pedestrians human0 to human15).
using System;
using PathologicalGames;
using UnityEngine;

public static class PoolScenes
{
	public static void Build()
	{
		Pool("Traffic", 15, TrafficCar);
		Pool("Humans", 16, Human);
	}

	/// <summary>
	/// Makes one prefab per index. n copies i so each builder keeps its own number, for example
	/// traffic0 to traffic14 for "Traffic".
	/// </summary>
	static void Pool(string name, int count, Func<int, GameObject> prefab)
	{
		SpawnPool pool = new GameObject(name).AddComponent<SpawnPool>();
		pool.poolName = name;
		for (int i = 0; i < count; i++)
		{
			int n = i;
			// The pool's list holds transforms, so the prefab's transform is added.
			pool.prefabs.Add(Engine.Prefab(() => prefab(n)).transform);
		}
	}

	static GameObject TrafficCar(int n)
	{
		GameObject car = new GameObject("traffic" + n);
		car.tag = "Traffic";
		car.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4.5f);
		Placeholders.Fill(car.AddComponent<AI_Car>());
		return car;
	}

	static GameObject Human(int n)
	{
		GameObject human = new GameObject("human" + n);
		human.tag = "human";
		BoxCollider main = human.AddComponent<BoxCollider>();
		main.size = new Vector3(0.6f, 1.8f, 0.6f);
		// The centre is at half the 1.8 height, so the box stands from y = 0 to 1.8.
		main.center = new Vector3(0, 0.9f, 0);
		AI_Human ai = human.AddComponent<AI_Human>();
		ai.main_collider = main;
		ai.human = GameplayScenes.Child("body", human.transform, 0, 0, 0).gameObject;
		foreach (string part in new[] { "spine", "head" })
		{
			// The head bone is 1.6 up and the spine 1 up, each with its own collider and
			// rigidbody.
			GameObject bone = GameplayScenes.Child(part, ai.human.transform, 0, part == "head" ? 1.6f : 1f, 0).gameObject;
			bone.AddComponent<BoxCollider>();
			bone.AddComponent<Rigidbody>();
		}
		ai.ray_F = GameplayScenes.Child("ray_F", human.transform, 0, 1f, 0.5f);
		ai.myLayerMask = Physics.DefaultRaycastLayers;
		Placeholders.Fill(ai);
		// Fill runs first and path_script is cleared after it, so any placeholder Fill made for it
		// is dropped and it ends null.
		ai.path_script = null;
		return human;
	}
}
