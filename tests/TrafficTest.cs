/*
 * Tests drive traffic and pedestrian spawning in a "Roads" scene that is registered once and
 * reloaded for each test. Helpers build waypoint paths and start AI_Traffic or AI_Pedestrians with
 * Go, using the "player" object and a 120–250 band. They count the active AI_Car and AI_Human
 * children of the "Traffic" and "Humans" pools. StartLevel loads the full Gameplay level instead,
 * for tests that need the level's own roads and vehicles. OnPath tells whether a point lies within
 * 0.3 of any segment of a named path.
 */
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using SWS;
using UnityEngine;
using Xunit;

/// <summary>
/// Traffic and pedestrians. The rules run in "Roads": the pools and a player at the
/// origin, with paths and spawners placed as a scene script would.
/// </summary>
public class TrafficTest : GameTest
{
	static TrafficTest()
	{
		// The static constructor registers the builder once for the class. The player is a bare
		// GameObject, created at the origin.
		Engine.RegisterScene("Roads", () => { PoolScenes.Build(); new GameObject("player"); });
	}

	public TrafficTest()
	{
		// xUnit builds a new instance for each test, so every test starts from a freshly loaded
		// Roads scene.
		Engine.LoadScene("Roads");
	}

	/// <summary>
	/// GetComponentsInChildren skips inactive objects by default, so despawned cars are not
	/// counted.
	/// </summary>
	static AI_Car[] Cars() => PoolManager.Pools["Traffic"].GetComponentsInChildren<AI_Car>();

	static AI_Human[] Humans() => PoolManager.Pools["Humans"].GetComponentsInChildren<AI_Human>();

	static GameObject Player => GameObject.Find("player");

	static GameObject Path(params Vector3[] points)
	{
		// Points become "wp" children in order, and Waypoints is added only after they exist.
		GameObject path = new GameObject("path");
		foreach (Vector3 p in points)
			GameplayScenes.Child("wp", path.transform, p.x, p.y, p.z);
		path.AddComponent<Waypoints>();
		return path;
	}

	// Twelve spots 130 from the player, each followed by a point 600 out the same way.
	static GameObject Ring() => Path(Enumerable.Range(0, 12).SelectMany(k =>
		new[] { 130f, 600f }.Select(r => Quaternion.Euler(0, k * 30, 0) * new Vector3(0, 0, r))).ToArray());

	static AI_Traffic Traffic(GameObject path, bool highway = false)
	{
		AI_Traffic traffic = new GameObject("traffic").AddComponent<AI_Traffic>();
		// The spawn-band tests show 120 and 250 as the near and far edges of the recheck band.
		traffic.Go(null, path, Player, 120, 250, true, highway, 5, false, false);
		return traffic;
	}

	static AI_Pedestrians People(int max, params GameObject[] paths)
	{
		AI_Pedestrians people = new GameObject("pedestrians").AddComponent<AI_Pedestrians>();
		// Each path gets its own PathManager, paired by index with the path list and a true flag.
		// max caps the total number of people.
		people.Go(null, paths.Select(p => p.AddComponent<PathManager>()).ToList(),
			paths.ToList(), Player, 120, 250, paths.Select(p => true).ToList(), max);
		return people;
	}

	static MainGameplay StartLevel()
	{
		Level.SetGameMode(0);
		Level.map_level = 0;
		Level.loadGame = 1;
		Level.SetSetDrivingPopup(1);
		Engine.LoadScene("Gameplay");
		// Eight seconds gives the level's traffic time to spawn.
		Engine.Run(8);
		return MainGameplay.Instance;
	}

	static bool OnPath(Vector3 p, string path)
	{
		Vector3[] w = GameObject.Find(path).transform.Cast<Transform>().Select(t => t.position).ToArray();
		// Segments include the one from the last point back to the first. Vector3.Lerp clamps the
		// projection to 0–1, so the nearest point stays on the segment. For example, w =
		// (0,0,0),(10,0,0) and p = (5,0,0.2) gives a distance of 0.2, which counts as on the path.
		return w.Select((a, i) => w[(i + 1) % w.Length] - a).Where((d, i) => Vector3.Distance(p, Vector3.Lerp(w[i], w[i] + d, Vector3.Dot(p - w[i], d) / d.sqrMagnitude)) < 0.3f).Any();
	}

	[Fact]
	public void A_level_sends_pooled_cars_along_its_road_and_its_bike_path()
	{
		StartLevel();
		AI_Car[] cars = Cars();
		Vector3[] before = cars.Select(c => c.transform.position).ToArray();
		Assert.Contains(before, p => OnPath(p, "traffic_path"));
		Assert.Contains(before, p => OnPath(p, "bike_path"));
		Engine.Run(0.5f);
		for (int i = 0; i < cars.Length; i++)
		{
			// Each car covers 3.4–5.1 units in 0.5 s and stays on the same path it started on.
			Assert.InRange(Vector3.Distance(before[i], cars[i].transform.position), 3.4f, 5.1f);
			Assert.True(OnPath(cars[i].transform.position, OnPath(before[i], "bike_path") ? "bike_path" : "traffic_path"));
		}
	}

	[Fact]
	public void A_car_goes_round_a_closed_path_without_stopping()
	{
		Traffic(Path(new Vector3(30, 0, 0), new Vector3(30, 0, 30), new Vector3(-30, 0, 30), new Vector3(-30, 0, 0)));
		AI_Car car = Cars().Single();
		while (Time.time < 30)
		{
			Vector3 was = car.transform.position;
			Engine.Frame();
			Assert.True(car.gameObject.activeSelf);
			// Every frame moves 0.1–0.17, corners included, so the car never stops or despawns
			// within 30 s.
			Assert.InRange(Vector3.Distance(was, car.transform.position), 0.1f, 0.17f);
		}
	}

	[Fact]
	public void Pedestrians_started_by_Go_walk_their_path_in_the_level()
	{
		MainGameplay main = StartLevel();
		GameObject walk = Path(new Vector3(130, 0, -130), new Vector3(130, 0, 130), new Vector3(-130, 0, 130), new Vector3(-130, 0, -130));
		new GameObject("pedestrians").AddComponent<AI_Pedestrians>().Go(main, new List<PathManager> { walk.AddComponent<PathManager>() },
			new List<GameObject> { walk }, main.vehicles[0].gameObject, 120, 250, new List<bool> { true }, 5);
		Engine.Frame();
		AI_Human[] humans = Humans();
		Vector3[] before = humans.Select(h => h.transform.position).ToArray();
		Assert.NotEmpty(humans);
		// Two seconds moves each pedestrian about 3 units.
		Engine.Run(2);
		Assert.All(humans.Select((h, i) => Vector3.Distance(before[i], h.transform.position)), d => Assert.InRange(d, 2.9f, 3.1f));
	}

	[Theory]
	[InlineData(false, 14, 0, 0)]
	[InlineData(false, 16, 1, 1)]
	[InlineData(false, 49, 1, 1)]
	[InlineData(false, 51, 0, 0)]
	[InlineData(false, 119, 0, 0)]
	[InlineData(false, 121, 0, 1)]
	[InlineData(false, 249, 0, 1)]
	[InlineData(false, 251, 0, 0)]
	[InlineData(true, 119, 0, 0)]
	[InlineData(true, 121, 0, 1)]
	[InlineData(true, 249, 0, 1)]
	[InlineData(true, 251, 0, 0)]
	public void Spawns_only_in_the_distance_band_at_start_and_at_each_recheck(bool person, float distance, int at_start, int at_recheck)
	{
		GameObject path = Path(new Vector3(distance, 0, 0), new Vector3(600, 0, 0));
		if (person)
			People(5, path);
		else
			Traffic(path);
		// At start, cars spawn only 15–50 away: 16 and 49 spawn, while 14 and 51 do not. People do
		// not spawn at start at all.
		Assert.Equal(at_start, Cars().Length + Humans().Length);
		Engine.Run(2.1f);
		// The recheck after 2.1 s uses the 120–250 band for both kinds.
		Assert.Equal(at_recheck, Cars().Length + Humans().Length);
	}

	[Theory]
	[InlineData("Traffic", false, 14, 0)]
	[InlineData("Traffic", false, 16, 1)]
	[InlineData("Traffic", true, 29, 0)]
	[InlineData("Traffic", true, 31, 1)]
	[InlineData("human", false, 19, 0)]
	[InlineData("human", false, 21, 1)]
	public void No_spawn_within_the_clearance_of_another_car_or_person(string tag, bool highway, float gap, int spawned)
	{
		GameObject path = Path(new Vector3(130, 0, 0), new Vector3(600, 0, 0));
		if (tag == "human")
			People(5, path);
		else
			Traffic(path, highway);
		// The tagged object sits gap units sideways from the spawn point (130,0,0), with a
		// zero-size collider. The rows bracket the clearance at 15 for cars, 30 on a highway and
		// 20 for people.
		GameObject other = GameplayScenes.Child("other", null, 130, 0, gap).gameObject;
		other.tag = tag;
		other.AddComponent<BoxCollider>().size = Vector3.zero;
		Engine.Run(2.1f);
		Assert.Equal(spawned, Cars().Length + Humans().Length);
	}

	[Theory]
	[InlineData(0, 1)]
	[InlineData(1, 2)]
	[InlineData(2, 2)]
	[InlineData(3, 5)]
	public void Device_range_caps_the_cars_of_a_path(int range, int cars)
	{
		Level.SetDeviceRange(range);
		Traffic(Ring());
		Engine.Run(6.1f);
		// Device range 0 to 3 allows 1, 2, 2 and 5 cars on the ring after 6.1 s.
		Assert.Equal(cars, Cars().Length);
	}

	[Fact]
	public void KillAllCars_returns_only_the_active_cars_to_the_pool()
	{
		AI_Traffic traffic = Traffic(Ring());
		Engine.Run(2.1f);
		Assert.Single(Cars());
		traffic.KillAllCars();
		Assert.Empty(Cars());
		// The despawned car is left alone: the count is not lowered twice, so the cap still holds.
		traffic.KillAllCars();
		Engine.Run(4.1f);
		Assert.Single(Cars());
	}

	[Fact]
	public void Switching_vehicle_makes_every_car_follow_the_new_one()
	{
		MainGameplay main = StartLevel();
		// At least two cars are needed so that "every car" is actually tested.
		Assert.True(Cars().Length >= 2);
		Do("call MainGameplay.SwitchVehicle");
		Assert.All(Cars(), c => Assert.Same(main.vehicles[1].transform, c.player));
	}

	[Fact]
	public void A_pedestrian_stops_for_an_obstacle_and_walks_on_after_1_s_clear()
	{
		People(1, Path(new Vector3(130, 0, 0), new Vector3(130, 0, 50)));
		Engine.Run(3);
		Transform human = Humans().Single().transform;
		// The obstacle is 1.5 ahead and 1 up, inside the default 1-unit box collider.
		Vector3 ahead = human.position + human.forward * 1.5f + Vector3.up;
		GameObject obstacle = GameplayScenes.Child("obstacle", null, ahead.x, ahead.y, ahead.z).gameObject;
		obstacle.AddComponent<BoxCollider>();
		Engine.Frame();
		Vector3 stopped = human.position;
		Engine.Run(1);
		Assert.Equal(stopped, human.position);
		obstacle.SetActive(false);
		Engine.Run(0.9f);
		// After the obstacle clears, the pedestrian is still stopped at 0.9 s and moving by 1.2 s.
		Assert.Equal(stopped, human.position);
		Engine.Run(0.3f);
		Assert.NotEqual(stopped, human.position);
	}

	[Fact]
	public void A_pedestrian_spawned_midway_walks_on_from_there_not_from_the_path_start()
	{
		People(1, Path(new Vector3(0, 0, 10), new Vector3(130, 0, 0), new Vector3(130, 0, 50)));
		Engine.Run(2.1f);
		// The path starts 10 from the player, so a pedestrian more than 120 away was placed
		// further along the path.
		Assert.True(Vector3.Distance(Player.transform.position, Humans().Single().transform.position) > 120f);
	}

	[Fact]
	public void A_hit_pedestrian_falls_as_a_ragdoll_and_stops()
	{
		People(1, Path(new Vector3(130, 0, 0), new Vector3(130, 0, 50)));
		Engine.Run(3);
		AI_Human human = Humans().Single();
		human.Hit();
		Vector3 at = human.transform.position;
		Engine.Run(1);
		Assert.Equal(at, human.transform.position);
		Assert.False(human.main_collider.enabled);
		// The root stays still while the main collider is off and the ragdoll's colliders and
		// non-kinematic rigidbodies take over.
		Assert.All(human.human.GetComponentsInChildren<Collider>(), c => Assert.True(c.enabled));
		Assert.All(human.human.GetComponentsInChildren<Rigidbody>(), r => Assert.False(r.isKinematic));
	}

	[Theory]
	[InlineData(210, true, 3.5f, true)]
	[InlineData(190, true, 12.5f, false)]
	[InlineData(100, false, 11.5f, false)]
	[InlineData(100, false, 12.5f, true)]
	[InlineData(45, false, 12.5f, false)]
	public void A_pedestrian_despawns_beyond_200_or_out_of_sight_past_50_after_10_s(float distance, bool seen, float time, bool gone)
	{
		AI_Pedestrians people = People(1, Path(new Vector3(130, 0, 0), new Vector3(130, 0, 1)));
		Engine.Run(2.1f);
		// No more spawns: the one pedestrian is watched.
		people.enabled = false;
		// The player is placed the given distance behind the pedestrian along x.
		Player.transform.position = new Vector3(130 - distance, 0, 0);
		// A far clip of 10 puts the pedestrian out of sight, and 1000 keeps it in view.
		Player.AddComponent<Camera>().farClipPlane = seen ? 1000 : 10;
		Engine.Run(time - 2.1f);
		Assert.Equal(gone ? 0 : 1, Humans().Length);
	}

	[Fact]
	public void At_most_3_pedestrians_spawn_on_each_path_in_a_pass()
	{
		// Two five-point paths with a cap of 10 still give only 6 people, three per path.
		People(10, Path(Enumerable.Range(0, 5).Select(k => new Vector3(130, 0, k * 30)).ToArray()),
			Path(Enumerable.Range(0, 5).Select(k => new Vector3(-130, 0, k * 30)).ToArray()));
		Engine.Run(2.1f);
		Assert.Equal(6, Humans().Length);
	}
}
