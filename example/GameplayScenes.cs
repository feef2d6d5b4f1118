// The gameplay scenes: "Gameplay" (MainGameplay and its HUD), the maps "map<n>" and the levels
// "<mode>_level<n>" and "<mode>_level_mp".
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the gameplay scene, six maps and the per-mode levels from code. References are wired by
/// hand here, and whatever stays unset is left to Placeholders.
/// </summary>
public static class GameplayScenes
{
	/// <summary>
	/// Registers 1 + 6 + 9 × 11 = 106 scene names, then the vehicle resources.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Gameplay", Gameplay);
		for (int m = 0; m < 6; m++)
		{
			// A for loop shares one variable across its passes. Copying it into a fresh local
			// gives each lambda its own number; capturing m would leave all six with the value 6.
			int map = m;
			Engine.RegisterScene("map" + map, () => Map(map));
		}
		for (int m = 0; m < 9; m++)
		{
			int mode = m;
			for (int l = 0; l < 10; l++)
			{
				int level = l;
				// For example, mode 3 and level 7 register "3_level7", which builds a MapLevel
				// rooted at "level7" with mode 3's load.
				Engine.RegisterScene(mode + "_level" + level, () => MapLevel("level" + level, mode));
			}
			Engine.RegisterScene(mode + "_level_mp", () => MapLevel("level_mp", mode));
		}
		VehicleScenes.Register();
	}

	static void Gameplay()
	{
		MainGameplay main = new GameObject("MainGameplay").AddComponent<MainGameplay>();
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		main.main_camera = camera.AddComponent<CameraController>();
		new GameObject("minimap");
		Transform hud = new GameObject("HUD").transform;

		main.Panel_Dashboard = Panel("Panel_Dashboard", hud, false);
		main.Panel_Left = Panel("Panel_Left", hud, false);
		main.Panel_Right = Panel("Panel_Right", hud, false);
		// These panels are set through reflection, so each name must be a public field of
		// MainGameplay. Otherwise GetField returns null and the SetValue call throws.
		foreach (string name in new[] { "Panel_ControllerMapping", "Panel_Pause", "Panel_DrivingMode", "Panel_Winfail", "Panel_Chat" })
			typeof(MainGameplay).GetField(name).SetValue(main, Panel(name, hud, true));
		main.Panels_Tutorial = new[] { Panel("tutorial0", hud, true) };
		main.Panels_Messages = new FlyPanel[16];
		for (int i = 0; i < 16; i++)
			main.Panels_Messages[i] = Panel("message" + i, hud, true);

		Transform dash = main.Panel_Dashboard.main_obj.transform, left = main.Panel_Left.main_obj.transform;
		Transform right = main.Panel_Right.main_obj.transform, winfail = main.Panel_Winfail.main_obj.transform;
		// Put makes a blank for each named field under the dashboard content, overwriting any
		// value it held. This must come first, because the next two calls place the gear labels
		// under the gearbox objects made here.
		Placeholders.Put(main, dash, "val_speed", "val_speed_metric", "val_time", "rpm_progressbar", "automatic_gearbox", "manual_gearbox");
		Placeholders.Put(main, main.automatic_gearbox.transform, "val_gear");
		Placeholders.Put(main, main.manual_gearbox.transform, "val_gear_man");
		Placeholders.Put(main, right, "progressbar_load_percent", "val_load_progress", "val_rocks", "val_logs", "val_pallets", "val_garbages", "val_cements", "val_cars", "val_snow");
		Placeholders.Put(main, winfail, "winfail_title", "val_level", "val_finish_time", "val_finish_xp", "star_on_0", "star_on_1", "star_on_2", "star_off_0", "star_off_1", "star_off_2");
		Placeholders.Put(main, left, "container_sliderpedals", "container_sliderpedals2", "slider_unload_dump", "slider_garbage", "slider_towtruck");
		// The pedal sliders go under the containers made by the call just above, so this order
		// must hold.
		Placeholders.Put(main, main.container_sliderpedals.transform, "slider_gas", "slider_brake");
		Placeholders.Put(main, main.container_sliderpedals2.transform, "slider_clutch");
		// Each of the three sliders starts centred at 0.5 and gets a ReturningSlider pointing back
		// to main.
		foreach (UISlider slider in new[] { main.slider_unload_dump, main.slider_garbage, main.slider_towtruck })
		{
			slider.value = 0.5f;
			slider.gameObject.AddComponent<ReturningSlider>().main = main;
		}
		// The handlers each slider and stick is wired to in the scene.
		string[] wiring = {
			"slider_gas", "SliderGas", "slider_brake", "SliderBrake", "slider_clutch", "SliderClutch",
			"slider_unload_dump", "SliderDumper", "slider_garbage", "SliderGarbage", "slider_towtruck", "SliderTowtruck",
			"joystick_left_excavator", "Joystick_Left_Excavator", "joystick_right_excavator", "Joystick_Right_Excavator",
			"joystick_bulldozer", "Joystick_Bulldozer", "joystick_forklift", "Joystick_Forklift",
			"joystick_left_logtruck", "Joystick_Left_Logtruck", "joystick_right_logtruck", "Joystick_Right_Logtruck",
			"joystick_left_macara", "Joystick_Left_Macara", "joystick_right_macara", "Joystick_Right_Macara" };
		// Entries come in pairs: a MainGameplay field, then the method its control calls.
		// Joysticks do not exist yet, so Put makes them under the left panel first. For example,
		// pair 0 reads slider_gas as a UIProgressBar and adds EventDelegate(main, "SliderGas") to
		// its onChange. Any control that is not a UIProgressBar is cast to JoystickNGUI.
		for (int i = 0; i < wiring.Length; i += 2)
		{
			if (wiring[i].StartsWith("joystick"))
				Placeholders.Put(main, left, wiring[i]);
			object control = typeof(MainGameplay).GetField(wiring[i]).GetValue(main);
			List<EventDelegate> handlers = control is UIProgressBar bar ? bar.onChange : ((JoystickNGUI)control).onChange;
			handlers.Add(new EventDelegate(main, wiring[i + 1]));
		}
		Placeholders.Put(main, left, "Container_SteeringButtons");
		// Only the right-hand button gets right set to true, so the other one drives steer_left.
		foreach (string side in new[] { "left", "right" })
		{
			SteerButton button = Child("btn_steer_" + side, main.Container_SteeringButtons.transform, 0, 0, 0).gameObject.AddComponent<SteerButton>();
			button.main = main;
			button.right = side == "right";
		}
		main.steering_wheel = Placeholders.Add<TouchSteeringWheel>("steering_wheel", left);
		main.steering_wheel.main = main;
		main.hShifter = HShifter(main, right);
		// Fill runs after all the hand wiring, so it only covers fields still unset. main.popup is
		// read just after, so it must be set by then.
		Placeholders.Fill(main);
		main.popup.color_red = Color.red;
		main.popup.color_green = Color.green;
		main.popup.color_blue = Color.blue;

		PoolScenes.Build();
	}

	/// <summary>
	/// Every panel is a FlyPanel whose "&lt;name&gt;_content" child is main_obj and carries the
	/// Animation. The hidden argument only sets start_hidden.
	/// </summary>
	static FlyPanel Panel(string name, Transform parent, bool hidden)
	{
		FlyPanel p = new GameObject(name).AddComponent<FlyPanel>();
		p.transform.SetParent(parent, false);
		p.start_hidden = hidden;
		p.main_obj = Child(name + "_content", p.transform, 0, 0, 0).gameObject;
		p.anim = p.main_obj.AddComponent<Animation>();
		return Placeholders.Fill(p);
	}

	// The stick in the middle of its gates, 50 units apart; the container holds them all.
	static HShifter HShifter(MainGameplay main, Transform parent)
	{
		Transform box = Child("hshifter_gearbox", parent, 0, 0, 0);
		main.hshifter_gearbox = box.gameObject;
		Transform stick = Child("hshifter", box, 0, 0, 0);
		stick.gameObject.AddComponent<BoxCollider>();
		HShifter h = stick.gameObject.AddComponent<HShifter>();
		h.main = main;
		h.pointer = Child("pointer", stick, 0, 0, 0);
		// The container is 250 wide, so it spans ±125 and covers every 40-wide gate. The farthest
		// one, reverse at (100, -50), reaches x = 120 and y = -70.
		h.container_collider = Gate(box, "container", 0, 0, 250);
		h.gear_n = Gate(box, "gear_n", 0, 0, 40);
		h.gear_r = Gate(box, "gear_r", 100, -50, 40);
		Collider[] gears = new Collider[6];
		// i / 2 picks the column and i % 2 the row. So gear_1 is at (-50, 50), gear_2 at (-50,
		// -50), gear_3 at (0, 50), gear_4 at (0, -50), gear_5 at (50, 50) and gear_6 at (50, -50).
		for (int i = 0; i < 6; i++)
			gears[i] = Gate(box, "gear_" + (i + 1), (i / 2 - 1) * 50, i % 2 == 0 ? 50 : -50, 40);
		h.gear_1 = gears[0]; h.gear_2 = gears[1]; h.gear_3 = gears[2];
		h.gear_4 = gears[3]; h.gear_5 = gears[4]; h.gear_6 = gears[5];
		return h;
	}

	/// <summary>
	/// Makes a square box collider of side size, one unit deep, at (x, y) in the parent's plane.
	/// </summary>
	static Collider Gate(Transform parent, string name, float x, float y, float size)
	{
		BoxCollider c = Child(name, parent, x, y, 0).gameObject.AddComponent<BoxCollider>();
		c.size = new Vector3(size, size, 1);
		return c;
	}

	static void Map(int n)
	{
		Map map = new GameObject("map" + n).AddComponent<Map>();
		// The ten entries part0 to part9 all start inactive.
		map.mapIndex = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			map.mapIndex[i] = Child("part" + i, map.transform, 0, 0, 0).gameObject;
			map.mapIndex[i].SetActive(false);
		}
		map.free_ride_spawn = Child("free_ride_spawn", map.transform, 0, 0, 0);
		map.free_ride_spawn2 = Child("free_ride_spawn2", map.transform, 0, 0, -8);
		// A closed road round the spawn points: two lanes 40 apart, a waypoint every 30.
		Waypoints road = Child("traffic_path", map.transform, 0, 0, 0).gameObject.AddComponent<Waypoints>();
		road.closed = true;
		// wp0 to wp10 run along z = 20 from x = -150 to 150. wp11 to wp21 come back along z = -20
		// from 150 to -150, so wp10 and wp11 share x = 150.
		for (int i = 0; i < 22; i++)
			Child("wp" + i, road.transform, i < 11 ? -150 + i * 30 : 150 - (i - 11) * 30, 0, i < 11 ? 20 : -20);
		map.waypoints = new[] { road };
		// A closed bike path outside it: two lanes 80 apart, a waypoint every 30.
		Waypoints bikes = Child("bike_path", map.transform, 0, 0, 0).gameObject.AddComponent<Waypoints>();
		bikes.closed = true;
		// wp0 to wp12 run along z = 40 from -180 to 180, and wp13 to wp25 come back along z = -40.
		for (int i = 0; i < 26; i++)
			Child("wp" + i, bikes.transform, i < 13 ? -180 + i * 30 : 180 - (i - 13) * 30, 0, i < 13 ? 40 : -40);
		map.bike_waypoints = new[] { bikes };

		// The corner is at (-200, 0, -200), so the 400 by 400 terrain is centred on the map's
		// origin.
		Terrain terrain = Child("terrain", map.transform, -200, 0, -200).gameObject.AddComponent<Terrain>();
		terrain.terrainData = new TerrainData();
		terrain.terrainData.size = new Vector3(400, 50, 400);
		terrain.terrainData.heightmapResolution = 65;
		terrain.terrainData.terrainLayers = new[] { new TerrainLayer(), new TerrainLayer() };
		terrain.terrainData.alphamapResolution = 64;
		float[,] ground = new float[65, 65];
		// The single index is split into row i / 65 and column i % 65, so all 4225 samples get
		// 0.2. With a height size of 50, the ground sits 10 units up.
		for (int i = 0; i < ground.Length; i++)
			ground[i / 65, i % 65] = 0.2f;
		terrain.terrainData.SetHeights(0, 0, ground);
	}

	/// <summary>
	/// root is "level&lt;n&gt;" or "level_mp", and mode chooses which load objects are spawned.
	/// </summary>
	static void MapLevel(string root, int mode)
	{
		MapLevel level = new GameObject(root).AddComponent<MapLevel>();
		Transform t = level.transform;
		level.SpawnPoint0 = Child("SpawnPoint0", t, 0, 0, 0);
		level.SpawnPoint1 = Child("SpawnPoint1", t, 0, 0, -8);
		level.multiplayer_spawnpoints = new Transform[4];
		for (int i = 0; i < 4; i++)
			level.multiplayer_spawnpoints[i] = Child("mp_spawn" + i, t, i * 10, 0, 0);
		level.DestinationPoints = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			// The three destinations sit at x = 0, 100 and 200, each 100 ahead, and each starts
			// inactive.
			Point p = Placeholders.Add<Point>("destination" + i, t);
			p.transform.localPosition = new Vector3(100 * i, 0, 100);
			p.gameObject.SetActive(false);
			level.DestinationPoints[i] = p.transform;
		}
		level.rocks_to_transport = 5;
		level.logs_to_load = 4;
		level.garbages_to_collect = 4;
		level.cements_to_transport = 3;
		level.cars_to_transport = 2;
		level.time_1_stars = 300;
		level.time_2_stars = 240;
		level.time_3_stars = 180;
		level.hour = 12;

		Placeholders.Add<Deformer>("deformer_sphere", t);
		GameObject ground = Child("TerenExcavabil", t, 6, 0, -2).gameObject;
		ground.tag = "TerenExcavabil";
		ground.AddComponent<BoxCollider>().isTrigger = true;
		// mode indexes this table and must be 0 to 8, matching the nine modes registered. Modes 0,
		// 6 and 8 get no load, and modes 3 and 4 both get pallets.
		string load = new[] { "", "rock", "log", "pallet", "pallet", "garbage", "", "car", "" }[mode];
		// The empty-load check is in the loop condition, so modes without a load stop before the
		// first pass. For example, mode 5 makes garbage0 to garbage4, tagged "garbage".
		for (int i = 0; load != "" && i < 5; i++)
			VehicleScenes.Load(load + i, load).transform.SetParent(t, false);
		if (root == "level_mp")
		{
			// Only "level_mp" gets MP_Players. It is left at the scene root, not under the level,
			// with player1 to player3 placed 10 apart.
			Transform players = new GameObject("MP_Players").transform;
			for (int i = 1; i <= 3; i++)
				Child("player" + i, players, i * 10, 0, 0);
		}
	}

	/// <summary>
	/// Shared with PoolScenes and VehicleScenes. SetParent with false comes before localPosition,
	/// so x, y and z are relative to parent, or world values when parent is null.
	/// </summary>
	public static Transform Child(string name, Transform parent, float x, float y, float z)
	{
		Transform c = new GameObject(name).transform;
		c.SetParent(parent, false);
		c.localPosition = new Vector3(x, y, z);
		return c;
	}
}
