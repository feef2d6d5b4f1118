/*
 * Runs one driving session: it loads the map and level scenes additively, spawns the vehicles for
 * the current game mode, builds traffic, and then runs the HUD, input, engine start, goals and
 * end-of-level screen. Awake registers the static Instance and starts the Init coroutine. Init
 * spawns every vehicle frozen and handbraked, and Init2 then raises go; Update and LateUpdate do
 * nothing until go is true. Half a second later LateUpdate restores audio and calls
 * StartStopEngine, whose ignition phase ends by fading out the transition cover. Public goal
 * counters such as transported_rocks are compared with MapLevel targets in LateUpdate and lead to
 * WinFail, which latches win_or_fail so results, stars and XP are saved once. Touch, slider,
 * joystick and keyboard handlers all act on vehicles[currVehicle], so currVehicle and the Level
 * settings are the state shared by nearly every method.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class MainGameplay : MonoBehaviour {


	/////////
	// GPGS
	public bool		GameFailed;
	public GameObject	GameIsFailed;
	/////////


	private static MainGameplay _instance;
	/// <summary>
	/// Returns the component stored by Awake. It is null until a MainGameplay has woken, and a
	/// later instance overwrites an earlier one.
	/// </summary>
	public static MainGameplay Instance { get { return _instance; } }

	/// <summary>
	/// Static so other scripts can read it without a reference. Update flips it on Escape and Pause
	/// writes it, but Pause ignores requests once win_or_fail is set.
	/// </summary>
	public static	bool paused;
	public GameObject handbrakeON;
	public GameObject handbrakeOff;


	/// <summary>
	/// When ticked in the inspector, Awake copies testmode_mode, testmode_map and testmode_level
	/// into Level before Init reads them. The scene can then be played directly with a chosen mode,
	/// map and level instead of the values left by a menu.
	/// </summary>
	public bool testmode;
	public int testmode_mode;
	public int testmode_map;
	public int testmode_level;

	public CameraController main_camera;
	public Gameplay_GPGS multiplayer_gpgs;
	public Popup popup;
	public Minimap minimap;
	public UniStormMobileWeatherSystem_C unistorm;
	private bool	set_initial_gear;
	public Light	sun_light;

	/// <summary>
	/// Found by name in the additively loaded map scene by Init. It supplies the traffic and bike
	/// waypoints, the free-ride spawn points and the highway flag used for traffic distances.
	/// </summary>
	[HideInInspector]
	public Map map;
	/// <summary>
	/// Comes from the level scene and holds spawn points, destinations, goal targets, star times
	/// and the start hour. In free ride Init never assigns it; the goal checks, SetNextDestination
	/// and WeatherTime read it only when Level.freeride is 0.
	/// </summary>
	[HideInInspector]
	public MapLevel maplevel;

	/// <summary>
	/// Set once in Init2 from Input.GetJoystickNames. When true, the touch driving controls stay
	/// hidden and HideMainPanels keeps the side panels closed whether it is asked to show or hide
	/// them.
	/// </summary>
	public static	bool	controller_connected;
	/// <summary>
	/// Raised as the last step of Init2. Until then Update and LateUpdate skip all their work,
	/// because vehicles, map, maplevel and the minimap are not ready.
	/// </summary>
	[HideInInspector]
	public bool		go;
	/// <summary>
	/// Index into vehicles of the vehicle under control. Every input handler and HUD update reads
	/// vehicles[currVehicle]. SwitchVehicle advances it modulo vehicles.Length, so with two
	/// vehicles index 1 becomes (1 + 1) % 2 = 0.
	/// </summary>
	[HideInInspector]
	public int 		currVehicle;
	/// <summary>
	/// Sized by Init to one or two entries, depending on game mode and on multiplayer. In logistics
	/// and crane modes the trailer is not an entry of its own; it hangs off the flatbed's Vehicle.
	/// </summary>
	[HideInInspector]
	public Vehicle [] 	vehicles;
	public Skidmarks	skidmarks;
	/// <summary>
	/// Holds the car traffic spawners so SwitchVehicle can point them at the new vehicle. Bike
	/// traffic components are added to the GameObject but not kept here. The list stays empty in
	/// multiplayer.
	/// </summary>
	private List<AI_Traffic> traffic_scripts;
	private GameObject	tempVehicle;
	private GameObject	tempMap;
	private GameObject	tempLevel;
	[HideInInspector]
	public Transform	spawnPos;
	[HideInInspector]
	public int		xp_points;

	/// <summary>
	/// Time at which Init2 finished. LateUpdate waits 0.5 s past it before unpausing audio and
	/// starting the engine.
	/// </summary>
	private float		initial_last_update;
	private	bool		hide_transition_init;
	private bool doneOnce;
	private bool disable_fog;
	
	// Panels
	public FlyPanel		Panel_Dashboard;
	public FlyPanel		Panel_ControllerMapping;
	public FlyPanel		Panel_Left;
	public FlyPanel		Panel_Right;
	public FlyPanel		Panel_Pause;
	public FlyPanel[]	Panels_Tutorial;
	public FlyPanel		Panel_DrivingMode;
	public FlyPanel		Panel_Winfail;
	public FlyPanel[]	Panels_Messages;
	public FlyPanel		Panel_Chat;
	

	// TRANSITION
	public UIWidget 	transition;

	[HideInInspector]
	public bool		engine_on;
	/// <summary>
	/// True from StartStopEngine(true) until LateUpdate sees the engine running. While it is true,
	/// LateUpdate holds gas at 1 below 500 rpm, the RPM bar eases toward zero, and the stall check
	/// is skipped.
	/// </summary>
	private	 bool		ignited_engine;
	private	 float		engine_last_update;
	private  float	 	last_update_playedsecs;
	/// <summary>
	/// Whole seconds counted by LateUpdate while win_or_fail is false. It drives the clock label,
	/// the star rating and the total time added in WinFail.
	/// </summary>
	private int		total_played_seconds;
	private	 DateTime	start_game_time;
	private 	float	last_update_fwgear;
	/// <summary>
	/// Keeps the first-gear selection in LateUpdate to a single run. It stays false until the
	/// driving popup has been answered.
	/// </summary>
	private	 bool		fwgearset;
	private	 float	 	last_update_finish;
	/// <summary>
	/// Set when ignition completes. From then on LateUpdate starts FadeOuter on the transition
	/// widget.
	/// </summary>
	private	 bool		fade_to_transparent;
	private bool		fade_to_black;
	private float		last_update_swheel;

	/// <summary>
	/// Raised by EnteredFinish. LateUpdate clears it 1.5 s later, when it stops the vehicle and
	/// arms show_winfail.
	/// </summary>
	[HideInInspector]
	public bool		enteredfinish;
	private bool		show_winfail;
	[HideInInspector]
	public int		curr_tut;
	/// <summary>
	/// Starts at -1 so that the first SetNextDestination call, made from Init2, selects
	/// DestinationPoints[0]. Each later single-player call moves one point on.
	/// </summary>
	[HideInInspector]
	public int		curr_destination = -1;

	// STEERING
	public TouchSteeringWheel steering_wheel;
	/// <summary>
	/// Becomes true in LateUpdate 2 s after last_update_swheel. Until then SetGUISteering keeps the
	/// touch wheel hidden in driving mode 2.
	/// </summary>
	private bool swheel_set;
	public  HShifter hShifter;
	public GameObject	Container_SteeringButtons;
	public GameObject	automatic_gearbox;
	public GameObject	manual_gearbox;
	public GameObject	hshifter_gearbox;
	public GameObject	btn_clutch;
	/// <summary>
	/// 0 automatic, 1 manual, 2 H-shifter, chosen in SetGUISteering. LateUpdate uses it to pick the
	/// gear label and to turn off automatic shifting, and for 2 also the automatic clutch.
	/// </summary>
	private int		transmission_mode;
	/// <summary>
	/// Set by AutoGearSwitch. While it is true, LateUpdate keeps calling GearReverse until the
	/// drivetrain reports gear 0, and moves the gearbox knob toward its top position.
	/// </summary>
	[HideInInspector]
	public bool		gear_reverse;
	public Transform	auto_gearbox_knob;
	public Transform	auto_gearbox_top_pos;
	public Transform	auto_gearbox_down_pos;
	[HideInInspector]
	public bool		steer_left;
	[HideInInspector]
	public bool		steer_right;
	

	// DASHBOARD
	public GameObject dashboard_big;
	public GameObject dashboard_small;
	public UIProgressBar rpm_progressbar;
	public UILabel		val_speed_metric;
	public UILabel 		val_gear;
	public UILabel 		val_gear_man;
	public UISprite		blink_left;
	public UISprite		blink_right;
	public GameObject	headlights_off;
	public GameObject	headlights_low;
	public GameObject	headlights_high;
	public UISprite		hazards;
	public UILabel		val_speed;
	public UILabel 		val_time;
	private bool		show_fullad;
	private float 		last_update_showfullad;
	private	float 		last_update_wf;
	/// <summary>
	/// 0, 1 or 2, cycled by HeadlightsPhase and reset to 0 by StartStopEngine(false) when it turns
	/// the vehicle's headlights off.
	/// </summary>
	private  int		headlights_phase;
	/// <summary>
	/// 0 for released and 1 for applied, flipped by Handbrake.
	/// </summary>
	private  int		handbrake_phase;
	/// <summary>
	/// Latched true by WinFail. It stops the play clock and the rock counter update, and makes
	/// Pause, MissionFailed and any later WinFail call do nothing.
	/// </summary>
	[HideInInspector]
	public bool		win_or_fail;
	public UILabel		val_finish_xp;
	public UILabel		val_finish_time;
	public UILabel		winfail_title;
	public UISprite 	handbrake_sprite;

	// GUI BUTTONS
	public GameObject	btn_blinkerL;
	public GameObject	btn_blinkerR;
	public GameObject	btn_hazards;
	public GameObject	btn_lightsswitch;
	public GameObject	btn_switchvehicle;
	public GameObject	btn_handbrake;
	public GameObject	btn_action;
	public GameObject	btn_unhook;
	public GameObject	btn_chat;

	// GUI STEERING
	public GameObject	sprite_action_lever;
	public GameObject	sprite_action_dump;
	public UISlider		slider_unload_dump;
	public UISlider		slider_garbage;
	public UISlider		slider_towtruck;
	public JoystickNGUI	joystick_left_excavator;
	public JoystickNGUI	joystick_right_excavator;
	public JoystickNGUI	joystick_bulldozer;
	public JoystickNGUI	joystick_left_logtruck;
	public JoystickNGUI	joystick_right_logtruck;
	public JoystickNGUI	joystick_forklift;
	public JoystickNGUI	joystick_left_macara;
	public JoystickNGUI	joystick_right_macara;
	public GameObject	btn_howtoplay;
	/// <summary>
	/// While true, LateUpdate eases any visible tool slider back to 0.5. That value lies inside the
	/// 0.45 to 0.65 band that the slider handlers treat as no movement.
	/// </summary>
	[HideInInspector]
	public	bool		canreturn_slider;

	// GAMEPLAY PROGRESS
	public UIProgressBar progressbar_load_percent;
	public UILabel		 val_load_progress;
	public UILabel		val_rocks;
	public UILabel		val_logs;
	public UILabel		val_pallets;
	public UILabel		val_garbages;
	public UILabel		val_cements;
	public UILabel		val_cars;
	public UILabel		val_snow;
	
	// STARS
	public GameObject	star_off_0;
	public GameObject	star_off_1;
	public GameObject	star_off_2;
	public GameObject	star_on_0;
	public GameObject	star_on_1;
	public GameObject	star_on_2;
	public UILabel 		val_level;


	// FINISH
	public GameObject	btn_nextlevel;
	public GameObject	btn_sharefb;
	public GameObject	btn_sharegoogle;
	public GameObject	container_coins_received;
	public UIProgressBar progressbar_levelup;

	// PEDALS
	public GameObject	container_normalpedals;
	public GameObject	container_sliderpedals;
	public GameObject	container_normalpedals2;
	public GameObject	container_sliderpedals2;
	public UISlider		slider_gas;
	public UISlider		slider_brake;
	public UISlider		slider_clutch;



	// 3D
	private		float	last_update_showstars;
	/// <summary>
	/// Number of stars to animate, set by WinFail on a win with at least one star. LateUpdate
	/// consumes it 0.5 s after last_update_showstars and resets it to 0, so the animation starts
	/// once.
	/// </summary>
	private		int		show_stars_anim = 0;
	public AudioSource	level_complete;
	public AudioSource	level_failed;
	public AudioSource	star_fx;
	public Animation	star0_anim;
	public Animation	star1_anim;
	public Animation	star2_anim;

	/// <summary>
	/// Red and green mark goal counters below, and at or above, their target in LateUpdate. Red
	/// also marks an applied handbrake when SwitchVehicle refreshes the icon.
	/// </summary>
	public Color		color_green = Color.green;
	public Color		color_white = Color.white;
	public Color		color_red = Color.red;
	[HideInInspector]
	public int		transported_rocks;
	[HideInInspector]
	public int		loaded_logs;
	private bool		msg_logs_shown;
	[HideInInspector]
	public int		loaded_pallets;
	private bool		msg_pallets_shown;
	[HideInInspector]
	public int		collected_garbages;
	private bool		msg_garbage_shown;
	[HideInInspector]
	public int		cements_transported;
	[HideInInspector]
	public  int		cars_transported;
	[HideInInspector]
	public	bool		check_rocks_unload;
	[HideInInspector]
	public int		snow_cleaned;


	// MIRROR
	public Material		mat_mirror_l;
	public Material		mat_mirror_r;
	public RenderTexture	mirror_l;
	public RenderTexture	mirror_r;
	public RenderTexture 	mirror_l_hd;
	public RenderTexture 	mirror_r_hd;

	/// <summary>
	/// Runs before Start. It registers Instance and applies the test-mode overrides before Init
	/// reads Level. It shows the transition cover that hides loading, then starts Init. Init runs
	/// only until its first scene load yields, so the rest of setup continues over later frames.
	/// </summary>
	void Awake() {
		_instance = this;

		// change scene according to test-mode
		if (testmode) {
			Level.SetGameMode(testmode_mode);
			Level.map = testmode_map;
			Level.map_level = testmode_level;
		}

		// TRANSITION
		transition.gameObject.SetActive(true);


		StartCoroutine(Init());
	}


	/// <summary>
	/// Ends the session as failed without the results panel. It shows message panel 15 and sets
	/// GameFailed, which makes Update return at once. It also pauses all audio, removes the
	/// transition cover and HUD, stops the engine and hides the popup. It does nothing once WinFail
	/// has latched win_or_fail, and it does not set that flag itself.
	/// </summary>
	public void MissionFailed()
	{
		if(!win_or_fail)
		{
			Panels_Messages[15].Show(true);
			GameFailed=true;

			AudioListener.pause = true;
			transition.gameObject.SetActive(false);
			HideMainPanels(false);
			StartStopEngine(false);
			popup.HideWhenPaused();
		}
	}


	/// <summary>
	/// Coroutine that yields on each additive scene load. Map and level objects are looked up by
	/// name only after their load completes, so the scene root names must match the strings built
	/// here. Example: map 2, mode 1, level 3 loads map2 and then 1_level3, and finds the objects
	/// map2 and level3.
	/// </summary>
	private IEnumerator Init() {
		paused = false;
		// Audio is silenced here and stays silent until LateUpdate restores the volume 0.5 s after
		// Init2, so loading and spawning make no sound.
		AudioListener.volume = 0.0f;

		// Sets camera culling, fog, shadows, quality level and the physics step before anything is
		// spawned.
		DeviceRange();

		string map_name = Level.map.ToString(); 
		string level_name = Level.map_level.ToString();

		if (Level.multiplayer == 0) {

			AsyncOperation loadmap = Application.LoadLevelAdditiveAsync("map" + map_name);
			yield return loadmap;
			
			tempMap = GameObject.Find ("map" + map_name);
			map = tempMap.GetComponent<Map>();
			// Activates, inside the loaded map, the child object chosen by LevelButton.mapIndex.
			map.mapIndex[LevelButton.mapIndex].SetActive(true);
			
			// Free ride skips the level scene. maplevel stays unset and the vehicles spawn at the
			// map's free-ride points instead.
			if (Level.freeride == 0) {
				AsyncOperation loadLevel = Application.LoadLevelAdditiveAsync(Level.GetGameMode().ToString () + "_level" + level_name);
				yield return loadLevel;
				tempLevel = GameObject.Find ("level" + level_name);
				maplevel = tempLevel.GetComponent<MapLevel>();
			}
		} else if (Level.multiplayer == 1) {

			// SETUP CHAT BUTTON
			btn_chat.SetActive(true);

			// MAP NAME
			if (Level.GetGameMode() == 0) { // Coal Mine
				map_name = "0";
			} else if (Level.GetGameMode() == 1) { // Rock Transport
				map_name = "2";
			} else if (Level.GetGameMode() == 2) { // Logging
				map_name = "1";
			} else if (Level.GetGameMode() == 3 || Level.GetGameMode() == 4) { // Logistics & Crane
				map_name = "1";
			} else if (Level.GetGameMode() == 5) { // Garbage
				map_name = "3";
			} else if (Level.GetGameMode() == 6) { // Cement
				map_name = "0";
			} else if (Level.GetGameMode() == 7) { // Cars
				map_name = "4";
			} else if (Level.GetGameMode() == 8) { // Snow
				map_name = "5";
			}

			// Multiplayer ignores Level.map: map_name comes from the game-mode table above, so
			// Garbage loads map3 and logistics and crane both load map1. A mode outside 0 to 8
			// keeps the Level.map string set at the top.
			AsyncOperation loadmap = Application.LoadLevelAdditiveAsync("map" + map_name);
			yield return loadmap;
			tempMap = GameObject.Find ("map" + map_name);
			map = tempMap.GetComponent<Map>();
			
			// Each game mode has one multiplayer level scene named <mode>_level_mp, whose root
			// object is level_mp.
			AsyncOperation loadLevel = Application.LoadLevelAdditiveAsync(Level.GetGameMode().ToString () + "_level_mp");
			yield return loadLevel;
			
			tempLevel = GameObject.Find ("level_mp");
			maplevel = tempLevel.GetComponent<MapLevel>();
			
			// setup players list
			GameObject mp_players = GameObject.Find("MP_Players");
			// Hands the MP_Players object from the multiplayer level scene to multiplayer_gpgs.
			multiplayer_gpgs.SetupPlayers(mp_players);
		}




		// setup vehicles

		if (Level.multiplayer == 0) {
			// Single-player vehicle set by game mode. vehicles[0] spawns at SpawnPoint0 and, in
			// two-vehicle modes, vehicles[1] at SpawnPoint1. An unlisted mode leaves vehicles
			// null.
			if (Level.freeride == 0) {
				if (Level.GetGameMode() == 0)
				{
					vehicles = new Vehicle[2];
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/dumpertruck"), maplevel.SpawnPoint0.position, maplevel.SpawnPoint0.rotation);
					vehicles[0] = tempVehicle.GetComponent<Vehicle>();
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/excavator"), maplevel.SpawnPoint1.position, maplevel.SpawnPoint1.rotation);
					vehicles[1] = tempVehicle.GetComponent<Vehicle>();
				}
				else if (Level.GetGameMode() == 1)
				{
					vehicles = new Vehicle[2];
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/bulldozer"), maplevel.SpawnPoint0.position, maplevel.SpawnPoint0.rotation);
					vehicles[0] = tempVehicle.GetComponent<Vehicle>();
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/cathaul"), maplevel.SpawnPoint1.position, maplevel.SpawnPoint1.rotation);
					vehicles[1] = tempVehicle.GetComponent<Vehicle>();
				}
				else if (Level.GetGameMode() == 2)
				{
					vehicles = new Vehicle[1];
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/logtruck"), maplevel.SpawnPoint0.position, maplevel.SpawnPoint0.rotation);
					vehicles[0] = tempVehicle.GetComponent<Vehicle>();
				}
				else if (Level.GetGameMode() == 3)
				{
					vehicles = new Vehicle[2];
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/forklift"), maplevel.SpawnPoint0.position, maplevel.SpawnPoint0.rotation);
					vehicles[0] = tempVehicle.GetComponent<Vehicle>();
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/flatbed"), maplevel.SpawnPoint1.position, maplevel.SpawnPoint1.rotation);
					vehicles[1] = tempVehicle.GetComponent<Vehicle>();					
					
					// The trailer spawns at the flatbed's own spawn point and is linked both ways.
					// The Vehicle gets the Trailer and the FlatBedTrailer, and the FlatBedTrailer
					// gets its Vehicle back. trailer is assigned before AttachTrailer is called.
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/flatbed_trailer"), maplevel.SpawnPoint1.position, maplevel.SpawnPoint1.rotation);
					vehicles[1].trailer = tempVehicle.GetComponent<Trailer>();
					vehicles[1].AttachTrailer();
					vehicles[1].flatbed_trailer = tempVehicle.GetComponent<FlatBedTrailer>();
					vehicles[1].flatbed_trailer.vehicle = vehicles[1];
				}
				else if (Level.GetGameMode() == 4)
				{
					vehicles = new Vehicle[2];
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/macara"), maplevel.SpawnPoint0.position, maplevel.SpawnPoint0.rotation);
					vehicles[0] = tempVehicle.GetComponent<Vehicle>();
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/flatbed"), maplevel.SpawnPoint1.position, maplevel.SpawnPoint1.rotation);
					vehicles[1] = tempVehicle.GetComponent<Vehicle>();					
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/flatbed_trailer"), maplevel.SpawnPoint1.position, maplevel.SpawnPoint1.rotation);
					vehicles[1].trailer = tempVehicle.GetComponent<Trailer>();
					vehicles[1].AttachTrailer();
					vehicles[1].flatbed_trailer = tempVehicle.GetComponent<FlatBedTrailer>();
					vehicles[1].flatbed_trailer.vehicle = vehicles[1];
				}
				else if (Level.GetGameMode() == 5)
				{
					vehicles = new Vehicle[1];
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/garbagetruck"), maplevel.SpawnPoint0.position, maplevel.SpawnPoint0.rotation);
					vehicles[0] = tempVehicle.GetComponent<Vehicle>();
				}
				else if (Level.GetGameMode() == 6)
				{
					vehicles = new Vehicle[1];
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/cementtruck"), maplevel.SpawnPoint0.position, maplevel.SpawnPoint0.rotation);
					vehicles[0] = tempVehicle.GetComponent<Vehicle>();
				}
				else if (Level.GetGameMode() == 7)
				{
					vehicles = new Vehicle[1];

					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/towtruck"), maplevel.SpawnPoint0.position, maplevel.SpawnPoint0.rotation);
					vehicles[0] = tempVehicle.GetComponent<Vehicle>();
				}
				else if (Level.GetGameMode() == 8)
				{
					vehicles = new Vehicle[1];
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/snowtruck"), maplevel.SpawnPoint0.position, maplevel.SpawnPoint0.rotation);
					vehicles[0] = tempVehicle.GetComponent<Vehicle>();
				}
			}
			else
			{
				// Free ride uses the map's free_ride_spawn and free_ride_spawn2 instead of level
				// spawn points. The vehicle sets per mode match the level branch above.
				if (Level.GetGameMode() == 0)
				{
					vehicles = new Vehicle[2];
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/dumpertruck"), map.free_ride_spawn.position, map.free_ride_spawn.rotation);
					vehicles[0] = tempVehicle.GetComponent<Vehicle>();
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/excavator"), map.free_ride_spawn2.position, map.free_ride_spawn2.rotation);
					vehicles[1] = tempVehicle.GetComponent<Vehicle>();
					
				}
				else if (Level.GetGameMode() == 1)
				{
					vehicles = new Vehicle[2];
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/bulldozer"), map.free_ride_spawn.position, map.free_ride_spawn.rotation);
					vehicles[0] = tempVehicle.GetComponent<Vehicle>();
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/cathaul"), map.free_ride_spawn2.position, map.free_ride_spawn2.rotation);
					vehicles[1] = tempVehicle.GetComponent<Vehicle>();
					
				}
				else if (Level.GetGameMode() == 2)
				{
					vehicles = new Vehicle[1];
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/logtruck"), map.free_ride_spawn.position, map.free_ride_spawn.rotation);
					vehicles[0] = tempVehicle.GetComponent<Vehicle>();
					
				}
				else if (Level.GetGameMode() == 3)
				{
					vehicles = new Vehicle[2];
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/forklift"), map.free_ride_spawn.position, map.free_ride_spawn.rotation);
					vehicles[0] = tempVehicle.GetComponent<Vehicle>();
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/flatbed"), map.free_ride_spawn2.position, map.free_ride_spawn2.rotation);
					vehicles[1] = tempVehicle.GetComponent<Vehicle>();	
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/flatbed_trailer"), map.free_ride_spawn2.position, map.free_ride_spawn2.rotation);
					vehicles[1].trailer = tempVehicle.GetComponent<Trailer>();
					vehicles[1].AttachTrailer();
					vehicles[1].flatbed_trailer = tempVehicle.GetComponent<FlatBedTrailer>();
					vehicles[1].flatbed_trailer.vehicle = vehicles[1];
				}
				else if (Level.GetGameMode() == 4)
				{
					vehicles = new Vehicle[2];
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/macara"), map.free_ride_spawn.position, map.free_ride_spawn.rotation);
					vehicles[0] = tempVehicle.GetComponent<Vehicle>();
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/flatbed"), map.free_ride_spawn2.position, map.free_ride_spawn2.rotation);
					vehicles[1] = tempVehicle.GetComponent<Vehicle>();	
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/flatbed_trailer"), map.free_ride_spawn2.position, map.free_ride_spawn2.rotation);
					vehicles[1].trailer = tempVehicle.GetComponent<Trailer>();
					vehicles[1].AttachTrailer();
					vehicles[1].flatbed_trailer = tempVehicle.GetComponent<FlatBedTrailer>();
					vehicles[1].flatbed_trailer.vehicle = vehicles[1];
				}
				else if (Level.GetGameMode() == 5)
				{
					vehicles = new Vehicle[1];
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/garbagetruck"), map.free_ride_spawn.position, map.free_ride_spawn.rotation);
					vehicles[0] = tempVehicle.GetComponent<Vehicle>();
				}
				else if (Level.GetGameMode() == 6)
				{
					vehicles = new Vehicle[1];
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/cementtruck"), map.free_ride_spawn.position, map.free_ride_spawn.rotation);
					vehicles[0] = tempVehicle.GetComponent<Vehicle>();
				}
				else if (Level.GetGameMode() == 7)
				{
					vehicles = new Vehicle[1];

					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/towtruck"), map.free_ride_spawn.position, map.free_ride_spawn.rotation);
					vehicles[0] = tempVehicle.GetComponent<Vehicle>();
				}
				else if (Level.GetGameMode() == 8)
				{
					vehicles = new Vehicle[1];
					
					tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/snowtruck"), map.free_ride_spawn.position, map.free_ride_spawn.rotation);
					vehicles[0] = tempVehicle.GetComponent<Vehicle>();
				}
			}
		} else {

			// MULTIPLAYER
			// Setup

			if (Level.GetGameMode() == 0) {
				vehicles = new Vehicle[1];

				// In multiplayer coal mine the host drives the excavator from spawn point 0, and
				// any other player drives a dumper truck at Level.mp_spawnpos. The other modes
				// give every player the same vehicle at mp_spawnpos.
				if (Level.host == 1) 
				{
					tempVehicle = (GameObject)Instantiate(Resources.Load("Vehicles/excavator"), maplevel.multiplayer_spawnpoints[0].position, maplevel.multiplayer_spawnpoints[0].rotation);
					vehicles[0] = tempVehicle.GetComponent<Vehicle>();
				} else {
					
					tempVehicle = (GameObject)Instantiate(Resources.Load("Vehicles/dumpertruck"), maplevel.multiplayer_spawnpoints[Level.mp_spawnpos].position, maplevel.multiplayer_spawnpoints[Level.mp_spawnpos].rotation);
					vehicles[0] = tempVehicle.GetComponent<Vehicle>();
				}

			} else if (Level.GetGameMode() == 1) {
				vehicles = new Vehicle[1];
				
				tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/cathaul"), maplevel.multiplayer_spawnpoints[Level.mp_spawnpos].position, maplevel.multiplayer_spawnpoints[Level.mp_spawnpos].rotation);
				vehicles[0] = tempVehicle.GetComponent<Vehicle>();

			} else if (Level.GetGameMode() == 2) {
				vehicles = new Vehicle[1];
				
				tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/logtruck"), maplevel.multiplayer_spawnpoints[Level.mp_spawnpos].position, maplevel.multiplayer_spawnpoints[Level.mp_spawnpos].rotation);
				vehicles[0] = tempVehicle.GetComponent<Vehicle>();

			} else if (Level.GetGameMode() == 3 || Level.GetGameMode() == 4) {
				// Logistics and crane share the flatbed with trailer in multiplayer. The forklift
				// and macara are not spawned there, so vehicles has one entry.
				vehicles = new Vehicle[1];
				
				tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/flatbed"), maplevel.multiplayer_spawnpoints[Level.mp_spawnpos].position, maplevel.multiplayer_spawnpoints[Level.mp_spawnpos].rotation);
				vehicles[0] = tempVehicle.GetComponent<Vehicle>();					
				
				tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/flatbed_trailer"), maplevel.multiplayer_spawnpoints[Level.mp_spawnpos].position, maplevel.multiplayer_spawnpoints[Level.mp_spawnpos].rotation);
				vehicles[0].trailer = tempVehicle.GetComponent<Trailer>();
				vehicles[0].AttachTrailer();
				vehicles[0].flatbed_trailer = tempVehicle.GetComponent<FlatBedTrailer>();
				vehicles[0].flatbed_trailer.vehicle = vehicles[0];

			} else if (Level.GetGameMode() == 5) {
				vehicles = new Vehicle[1];
				
				tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/garbagetruck"), maplevel.multiplayer_spawnpoints[Level.mp_spawnpos].position, maplevel.multiplayer_spawnpoints[Level.mp_spawnpos].rotation);
				vehicles[0] = tempVehicle.GetComponent<Vehicle>();

			} else if (Level.GetGameMode() == 6) {
				vehicles = new Vehicle[1];
				
				tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/cementtruck"), maplevel.multiplayer_spawnpoints[Level.mp_spawnpos].position, maplevel.multiplayer_spawnpoints[Level.mp_spawnpos].rotation);
				vehicles[0] = tempVehicle.GetComponent<Vehicle>();

			} else if (Level.GetGameMode() == 7) {
				vehicles = new Vehicle[1];

				tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/towtruck"), maplevel.multiplayer_spawnpoints[Level.mp_spawnpos].position, maplevel.multiplayer_spawnpoints[Level.mp_spawnpos].rotation);
				vehicles[0] = tempVehicle.GetComponent<Vehicle>();

			} else if (Level.GetGameMode() == 8) {
				vehicles = new Vehicle[1];
				
				tempVehicle = (GameObject)Instantiate(Resources.Load ("Vehicles/snowtruck"), maplevel.multiplayer_spawnpoints[Level.mp_spawnpos].position, maplevel.multiplayer_spawnpoints[Level.mp_spawnpos].rotation);
				vehicles[0] = tempVehicle.GetComponent<Vehicle>();
			}
		}



		// Every spawned vehicle starts frozen: zero velocity, kinematic, full handbrake, no gas
		// and silent. StartStopEngine later releases the current vehicle, and SwitchVehicle
		// releases the others when they are selected.
		for (int c = 0; c < vehicles.Length; c++)
		{
			vehicles[c].main = this;
			vehicles[c].GetComponent<Rigidbody>().velocity = Vector3.zero;
			vehicles[c].GetComponent<Rigidbody>().isKinematic = true;
			vehicles[c].vehicleController.handbrakeValue = 1.0f;
			vehicles[c].vehicleController.gas = 0.0f;
			vehicles[c].soundController.playsounds = false;
			// The trailer is made kinematic together with its truck, so it cannot move on its own
			// while the truck is frozen.
			if (vehicles[c].trailer != null)
			{
				vehicles[c].trailer.rigidbody.isKinematic = true;
			}
			
			// When the skidmarks prefab is set, each vehicle gets its own copy, assigned to its
			// CarDynamics.
			if (skidmarks)
			{
				Skidmarks tempSkid = Instantiate (skidmarks, Vector3.zero, Quaternion.identity);
				vehicles[c].transform.GetComponent<CarDynamics>().skidmarks = tempSkid;
			}
		}
		

		// The camera starts on vehicles[0], which matches currVehicle's initial value of 0.
		main_camera.main = this;
		main_camera.veh_cameras = vehicles[0].gameObject.GetComponent<VehicleCameras>();
		main_camera.UpdateTargets();


		

		// INSTANTIATE TRAFFIC
		int min_spawn_dist = 120;
		int max_spawn_dist = 250;

		if (map.isHighway) {
			min_spawn_dist = 200;
			max_spawn_dist = 400;   
		}
		
		traffic_scripts = new List<AI_Traffic>();
		
		// Adds one AI_Traffic component per waypoint to this GameObject, aimed at vehicles[0] and
		// configured from the waypoint's closed, Highway and max_cars values. Multiplayer adds
		// none, although the loop still walks the waypoints.
		for (int c = 0; c < map.waypoints.Length; c++)
		{
			if (Level.multiplayer == 0) {
				AI_Traffic tempTraffic = this.gameObject.AddComponent<AI_Traffic>();
				tempTraffic.Go(this, map.waypoints[c].gameObject, vehicles[0].gameObject, min_spawn_dist, max_spawn_dist, map.waypoints[c].closed, map.waypoints[c].Highway, map.waypoints[c].max_cars, false, false);
				traffic_scripts.Add (tempTraffic);
			}
		}
		
		for (int c = 0; c < map.bike_waypoints.Length; c++)
		{
			if (Level.multiplayer == 0) {
				AI_BikeTraffic tempTraffic = this.gameObject.AddComponent<AI_BikeTraffic>();
				tempTraffic.Go(this, map.bike_waypoints[c].gameObject, vehicles[0].gameObject, min_spawn_dist, max_spawn_dist, map.bike_waypoints[c].closed, map.bike_waypoints[c].max_cars);
			}
		}

		
		
		
		
		// SET WEATHER TIME
		WeatherTime();
		// Init2 runs straight after spawning, in the same frame, so by the time go is true every
		// reference that Update and LateUpdate use is assigned.
		Init2 ();
	}
	
	
	// INIT 2

	private void Init2() {
		// Pause sets timeScale to 0; resetting it here means a new session never starts frozen.
		Time.timeScale = 1.0f;

		// SET METRIC SYSTEM

		if (Level.GetSpeed() == 0) {
			val_speed_metric.text = "KM/H";
		} else {
			val_speed_metric.text = "MPH";
		}
		
		start_game_time = DateTime.Now;
		
		// CHECK IF CONTROLLER IS CONNECTED
		if (Input.GetJoystickNames().Length > 0) {
			controller_connected = true;
			
			// With a controller the touch HUD panels are hidden, and the controller mapping panel
			// is shown instead.
			HideMainPanels(true);
			
			// SHOW CONTROLLER MAPPING PANEL
			Panel_ControllerMapping.Show(false);
		} else {
			controller_connected = false;
		}
		
		steering_wheel.visible = false;
		
		// SHOW DRIVING MODE
		if ((Level.GetSetDrivingPopup() == 0) && (!controller_connected)) {
			// A session where the driving popup has not been answered and no controller is present
			// hides the HUD and asks for a driving mode. DrivingModeSet later records the answer
			// and brings the HUD back. Otherwise the saved settings are applied at once.
			HideMainPanels(false);
			
			Panel_DrivingMode.Show(false);
		} else {
			SetGUISteering();
			SetVehicleGUI ();
		}



		last_update_fwgear =Time.time;


		val_load_progress.text = "0%";

		// The how-to-play button stays only for coal mine and logging.
		if ((Level.GetGameMode() != 0) && (Level.GetGameMode() != 2)) {
			btn_howtoplay.SetActive(false);
		}
		///////////////////////////////////////////////////////////////////////
		
		Transform minimap_trform = GameObject.Find ("minimap").transform;
		
		// The minimap gets its transform and owner and is initiated before SetNextDestination
		// hands it the first destination.
		minimap.SetMinimapTransform(minimap_trform);
		minimap.main = this;
		
		minimap.Initiate();
		SetNextDestination();
		
		// RESET BUTTONS TO AVOID  POPUP SHOWN
		InputController.RestartPressed();
		
		// FIRST CHECK TO FADE TRANSITION
		initial_last_update = Time.time;
		
		// Raising go last keeps Update and LateUpdate idle until every field above is set.
		go = true;
	}






	/// <summary>
	/// Shows the briefing message for the game mode in single-player levels. It runs while Init is
	/// still waiting on its first scene load, so it uses only Level and the panels. Logistics and
	/// crane share panel 6, and coal mine's panel 13 is shown again by DrivingModeSet.
	/// </summary>
	private void Start()
	{

		//LETS START IT!
		if (Level.multiplayer == 0) {
			if (Level.freeride == 0) {

				// COAL MINE
				if (Level.GetGameMode() == 0) {
					Panels_Messages[13].Show(true);
				}

				// CONSTRUCTION
				if (Level.GetGameMode () == 1) {
					Panels_Messages[3].Show(true);
				}
				
				// LOGGING
				if (Level.GetGameMode () == 2) {
					Panels_Messages[4].Show(true);
				}
				
				// LOGISTICS
				if (Level.GetGameMode () == 3) {
					Panels_Messages[6].Show(true);
				}
				
				// CRANE
				if (Level.GetGameMode () == 4) {
					Panels_Messages[6].Show(true);
				}
				
				// GARBAGE
				if (Level.GetGameMode () == 5) {
					Panels_Messages[7].Show(true);
				}
				
				// CEMENT
				if (Level.GetGameMode () == 6) {
					Panels_Messages[8].Show(true);
				}
				
				// CARS
				if (Level.GetGameMode () == 7) {
					Panels_Messages[10].Show(true);
				}
				
				// SNOW
				if (Level.GetGameMode () == 8) {
					Panels_Messages[14].Show(true);
				}
			}
		}
	}




	/// <summary>
	/// Rebuilds the touch controls for vehicles[currVehicle] from the vehicle's action flag, the
	/// game mode and the saved driving, pedal and gear settings. With action 0 it shows the driving
	/// controls and unfreezes the vehicle; otherwise it shows that vehicle's tool controls and
	/// hides the driving ones. It then picks the progress widget and the gearbox. It runs after any
	/// change of vehicle, action, pause or panel visibility.
	/// </summary>
	public void SetGUISteering()
	{
		if (controller_connected != true) {
			
			
			// ACTION VEHICLE
			
			if (vehicles [currVehicle].action == 0) {
				// Driving modes: 0 shows neither steering buttons nor wheel, 1 shows the steering
				// buttons, 2 the touch wheel, and 3 the clutch button, with the H-shifter chosen
				// further down.
				if (Level.GetDrivingMode() == 0) {
					Container_SteeringButtons.SetActive (false);
					steering_wheel.visible = false;
					btn_clutch.SetActive (false);
				} else if (Level.GetDrivingMode() == 1) {
					Container_SteeringButtons.SetActive (true);
					steering_wheel.visible = false;
					btn_clutch.SetActive (false);
				} else if (Level.GetDrivingMode() == 2) {
					Container_SteeringButtons.SetActive (false);
					btn_clutch.SetActive (false);

					// The wheel appears only once swheel_set is true. Before that, the timer is
					// restarted here and LateUpdate shows the wheel 2 s later.
					if (swheel_set) {
						steering_wheel.visible = true;
						steering_wheel.swheel_mode = true;
					} else {
						steering_wheel.visible = false;

						last_update_swheel = Time.time;

						
					}
				} else if (Level.GetDrivingMode() == 3) {
					Container_SteeringButtons.SetActive (false);
					steering_wheel.visible = false;
					btn_clutch.SetActive (true);
				}



				
				// PEDALS
				if (Level.GetSliderPedals() == 0) {
					// Setting 0 selects button pedals. Any other value selects slider pedals, and
					// the second slider set, which includes the clutch slider, is shown only in
					// driving mode 3.
					container_normalpedals.SetActive (true);
					container_normalpedals2.SetActive (true);
					container_sliderpedals.SetActive (false);
					container_sliderpedals2.SetActive (false);
				} else {
					container_normalpedals.SetActive (false);
					container_normalpedals2.SetActive (false);
					container_sliderpedals.SetActive (true);

					if (Level.GetDrivingMode() == 3) {
						container_sliderpedals2.SetActive (true);
					} else {
						container_sliderpedals2.SetActive (false);
					}
				}
				
				// Returning to driving clears the kinematic flag that action mode sets for the log
				// truck and macara.
				vehicles [currVehicle].rigidbody.isKinematic = false;
				
				// HIDE GUI BUTTONS
				slider_unload_dump.gameObject.SetActive (false);
				// In driving mode every tool slider and joystick is hidden, except the bulldozer
				// joystick for id 3 and the forklift joystick for id 5, which stay usable while
				// driving.
				joystick_left_excavator.gameObject.SetActive (false);
				joystick_right_excavator.gameObject.SetActive (false);
				joystick_left_logtruck.gameObject.SetActive (false);
				joystick_right_logtruck.gameObject.SetActive (false);
				joystick_left_macara.gameObject.SetActive (false);
				joystick_right_macara.gameObject.SetActive (false);
				slider_garbage.gameObject.SetActive (false);
				slider_towtruck.gameObject.SetActive (false);
				
				// BULLDOZER
				if (vehicles[currVehicle].id == 3) {
					joystick_bulldozer.gameObject.SetActive (true);
				} else {
					joystick_bulldozer.gameObject.SetActive (false);
				}
				
				// FORKLIFT
				if (vehicles[currVehicle].id == 5) {
					joystick_forklift.gameObject.SetActive (true);
				} else {
					joystick_forklift.gameObject.SetActive (false);
				}

			} else {
				
				
				// COAL MINE
				if (Level.GetGameMode() == 0) {
					
					// DUMPER
					if (vehicles [currVehicle].id == 0) {
						// Dumper in action mode shows only the unload slider. Steering buttons,
						// wheel, clutch and both pedal styles are hidden.
						slider_unload_dump.gameObject.SetActive (true);
						Container_SteeringButtons.SetActive (false);
						steering_wheel.visible = false;
						btn_clutch.SetActive (false);
						container_normalpedals.SetActive (false);
						container_normalpedals2.SetActive (false);
						container_sliderpedals.SetActive (false);
						container_sliderpedals2.SetActive (false);
					} else {
						slider_unload_dump.gameObject.SetActive (false);
					}
					
					// EXCAVATOR
					if (vehicles [currVehicle].id == 1) {
						joystick_left_excavator.gameObject.SetActive (true);
						joystick_right_excavator.gameObject.SetActive (true);
						Container_SteeringButtons.SetActive (false);
						steering_wheel.visible = false;
						btn_clutch.SetActive (false);
						container_normalpedals.SetActive (false);
						container_normalpedals2.SetActive (false);
						container_sliderpedals.SetActive (false);
						container_sliderpedals2.SetActive (false);
					} else {
						joystick_left_excavator.gameObject.SetActive (false);
						joystick_right_excavator.gameObject.SetActive (false);
					}
				}
				// CONSTRUCTION YARD
				else if (Level.GetGameMode() == 1) {
					
					// CAT HAUL
					if (vehicles [currVehicle].id == 2) {
						slider_unload_dump.gameObject.SetActive (true);
						Container_SteeringButtons.SetActive (false);
						steering_wheel.visible = false;
						btn_clutch.SetActive (false);
						container_normalpedals.SetActive (false);
						container_normalpedals2.SetActive (false);
						container_sliderpedals.SetActive (false);
						container_sliderpedals2.SetActive (false);
					} else {
						slider_unload_dump.gameObject.SetActive (false);
					}
					
					// BULLDOZER
					if (vehicles [currVehicle].id == 3) {
						joystick_bulldozer.gameObject.SetActive (true);
					} else {
						joystick_bulldozer.gameObject.SetActive (false);
					}
				}
				// LOGGING
				else if (Level.GetGameMode() == 2) {
					
					// LOGTRUCK
					if (vehicles [currVehicle].id == 4) {
						joystick_left_logtruck.gameObject.SetActive (true);
						joystick_right_logtruck.gameObject.SetActive (true);
						Container_SteeringButtons.SetActive (false);
						steering_wheel.visible = false;
						btn_clutch.SetActive (false);
						container_normalpedals.SetActive (false);
						container_normalpedals2.SetActive (false);
						container_sliderpedals.SetActive (false);
						container_sliderpedals2.SetActive (false);
						// Action mode freezes the log truck in place while its arm is worked; the
						// driving branch above unfreezes it again.
						vehicles [currVehicle].rigidbody.isKinematic = true;
					} else {
						joystick_left_logtruck.gameObject.SetActive (false);
						joystick_right_logtruck.gameObject.SetActive (false);
					}
				}
				
				// LOGISTICS
				else if (Level.GetGameMode() == 3) {
				}
				
				// CRANE
				else if (Level.GetGameMode() == 4) {
					
					// MACARA
					if (vehicles [currVehicle].id == 7) {
						joystick_left_macara.gameObject.SetActive (true);
						joystick_right_macara.gameObject.SetActive (true);
						Container_SteeringButtons.SetActive (false);
						steering_wheel.visible = false;
						btn_clutch.SetActive (false);
						container_normalpedals.SetActive (false);
						container_normalpedals2.SetActive (false);
						container_sliderpedals.SetActive (false);
						container_sliderpedals2.SetActive (false);
						vehicles [currVehicle].rigidbody.isKinematic = true;
					} else {
						joystick_left_macara.gameObject.SetActive (false);
						joystick_right_macara.gameObject.SetActive (false);
					}
				}
				
				// GARBAGE
				else if (Level.GetGameMode() == 5) {
					
					// GARBAGE TRUCK
					if (vehicles [currVehicle].id == 8) {
						slider_garbage.gameObject.SetActive (true);
						Container_SteeringButtons.SetActive (false);
						steering_wheel.visible = false;
						btn_clutch.SetActive (false);
						container_normalpedals.SetActive (false);
						container_normalpedals2.SetActive (false);
						container_sliderpedals.SetActive (false);
						container_sliderpedals2.SetActive (false);
					} else {
						slider_garbage.gameObject.SetActive (false);
					}
				}
				
				// CEMENT
				else if (Level.GetGameMode() == 6) {
				}
				
				// CARS
				else if (Level.GetGameMode() == 7) {

					if (vehicles [currVehicle].id == 10) {
						slider_towtruck.gameObject.SetActive (true);
						Container_SteeringButtons.SetActive (false);
						steering_wheel.visible = false;
						btn_clutch.SetActive (false);
						container_normalpedals.SetActive (false);
						container_normalpedals2.SetActive (false);
						container_sliderpedals.SetActive (false);
						container_sliderpedals2.SetActive (false);
					} else {
						slider_towtruck.gameObject.SetActive (false);
					}

				}
				
				// SNOW
				else if (Level.GetGameMode() == 8) {
				}

			}
			
			// GAMEPLAY GUI

			// ROCKS
			if (Level.GetGameMode () == 0) {
				// Progress widget by game mode. Coal mine uses the load bar, rock transport the
				// rock counter, logistics and crane share the pallet counter, and the other modes
				// each use their own label. Exactly one of them is active for each of modes 0 to
				// 8.
				progressbar_load_percent.gameObject.SetActive (true);
				val_rocks.gameObject.SetActive (false);
				val_logs.gameObject.SetActive (false);
				val_pallets.gameObject.SetActive (false);
				val_garbages.gameObject.SetActive (false);
				val_cements.gameObject.SetActive (false);
				val_cars.gameObject.SetActive(false);
				val_snow.gameObject.SetActive(false);
			} else if (Level.GetGameMode () == 1) {
				progressbar_load_percent.gameObject.SetActive (false);
				val_rocks.gameObject.SetActive (true);
				val_logs.gameObject.SetActive (false);
				val_pallets.gameObject.SetActive (false);
				val_garbages.gameObject.SetActive (false);
				val_cements.gameObject.SetActive (false);
				val_cars.gameObject.SetActive(false);
				val_snow.gameObject.SetActive(false);
			} else if (Level.GetGameMode () == 2) {
				progressbar_load_percent.gameObject.SetActive (false);
				val_rocks.gameObject.SetActive (false);
				val_logs.gameObject.SetActive (true);
				val_pallets.gameObject.SetActive (false);
				val_garbages.gameObject.SetActive (false);
				val_cements.gameObject.SetActive (false);
				val_cars.gameObject.SetActive(false);
				val_snow.gameObject.SetActive(false);
			} else if (Level.GetGameMode () == 3) {
				progressbar_load_percent.gameObject.SetActive (false);
				val_rocks.gameObject.SetActive (false);
				val_logs.gameObject.SetActive (false);
				val_pallets.gameObject.SetActive (true);
				val_garbages.gameObject.SetActive (false);
				val_cements.gameObject.SetActive (false);
				val_cars.gameObject.SetActive(false);
				val_snow.gameObject.SetActive(false);
			} else if (Level.GetGameMode () == 4) {
				progressbar_load_percent.gameObject.SetActive (false);
				val_rocks.gameObject.SetActive (false);
				val_logs.gameObject.SetActive (false);
				val_pallets.gameObject.SetActive (true);
				val_garbages.gameObject.SetActive (false);
				val_cements.gameObject.SetActive (false);
				val_cars.gameObject.SetActive(false);
				val_snow.gameObject.SetActive(false);
			} else if (Level.GetGameMode () == 5) {
				progressbar_load_percent.gameObject.SetActive (false);
				val_rocks.gameObject.SetActive (false);
				val_logs.gameObject.SetActive (false);
				val_pallets.gameObject.SetActive (false);
				val_garbages.gameObject.SetActive (true);
				val_cements.gameObject.SetActive (false);
				val_cars.gameObject.SetActive(false);
				val_snow.gameObject.SetActive(false);
			} else if (Level.GetGameMode () == 6) {
				progressbar_load_percent.gameObject.SetActive (false);
				val_rocks.gameObject.SetActive (false);
				val_logs.gameObject.SetActive (false);
				val_pallets.gameObject.SetActive (false);
				val_garbages.gameObject.SetActive (false);
				val_cements.gameObject.SetActive (true);
				val_cars.gameObject.SetActive(false);
				val_snow.gameObject.SetActive(false);
			} else if (Level.GetGameMode () == 7) {
				progressbar_load_percent.gameObject.SetActive (false);
				val_rocks.gameObject.SetActive (false);
				val_logs.gameObject.SetActive (false);
				val_pallets.gameObject.SetActive (false);
				val_garbages.gameObject.SetActive (false);
				val_cements.gameObject.SetActive (false);
				val_cars.gameObject.SetActive(true);
				val_snow.gameObject.SetActive(false);
			} else if (Level.GetGameMode () == 8) {
				progressbar_load_percent.gameObject.SetActive (false);
				val_rocks.gameObject.SetActive (false);
				val_logs.gameObject.SetActive (false);
				val_pallets.gameObject.SetActive (false);
				val_garbages.gameObject.SetActive (false);
				val_cements.gameObject.SetActive (false);
				val_cars.gameObject.SetActive(false);
				val_snow.gameObject.SetActive(true);
			}
			
			
		} else {

			// With a controller, every touch driving control is hidden, whatever the vehicle or
			// action state.
			Container_SteeringButtons.SetActive (false);
			steering_wheel.visible = false;
			btn_clutch.SetActive (false);
			container_normalpedals.SetActive (false);
			container_normalpedals2.SetActive (false);
			container_sliderpedals.SetActive (false);
			container_sliderpedals2.SetActive (false);
		}
		
		
		
		
		// SHOW HSHIFTER OR STEERING WHEEL CANNELED, NGUI SPECIFIC
		if (Level.GetDrivingMode() == 3) {
			// Driving mode 3 overrides the gear setting: H-shifter UI, transmission_mode 2, and
			// stalling allowed. Other modes never stall and follow Level.GetGear, 0 automatic and
			// 1 manual. Any other value keeps the previous transmission_mode and gearbox widgets.
			manual_gearbox.SetActive (false);
			automatic_gearbox.SetActive (false);
			hshifter_gearbox.SetActive (true);
			
			transmission_mode = 2;
			
			vehicles [currVehicle].vehicleController.drivetrain.canStall = true;
		} else {

			vehicles [currVehicle].vehicleController.drivetrain.canStall = false;

			if (Level.GetGear() == 0) {
				automatic_gearbox.SetActive (true);
				manual_gearbox.SetActive (false);
				hshifter_gearbox.SetActive (false);
				
				transmission_mode = 0;
			} else if (Level.GetGear() == 1) {
				manual_gearbox.SetActive (true);
				automatic_gearbox.SetActive (false);
				hshifter_gearbox.SetActive (false);
				
				transmission_mode = 1;
			}
		}
	}






	/// <summary>
	/// Shows the dashboard buttons that fit vehicles[currVehicle].id. Blinkers and hazards appear
	/// for ids 0, 4, 6, 8, 9, 10 and 11. The action button is hidden for 3, 5, 9 and 11, unhook
	/// appears only for 7, and the dump or lever icon marks the action button. Ids 0 to 3 form an
	/// else-if chain and the rest are separate checks; an id outside 0 to 11 changes nothing.
	/// </summary>
	private void SetVehicleGUI()
	{

		// Show/Hide turn signals


		// DUMPER TRUCK
		if (vehicles[currVehicle].id == 0)
		{
			btn_blinkerL.SetActive (true);
			btn_blinkerR.SetActive (true);
			btn_hazards.SetActive (true);
			btn_lightsswitch.SetActive (true);
			btn_switchvehicle.SetActive (true);
			btn_handbrake.SetActive (true);
			btn_action.SetActive (true);
			btn_unhook.SetActive (false);
			
			sprite_action_dump.SetActive (true);
			sprite_action_lever.SetActive (false);
		}
		// EXCAVATOR
		else if (vehicles[currVehicle].id == 1)
		{
			btn_blinkerL.SetActive (false);
			btn_blinkerR.SetActive (false);
			btn_hazards.SetActive (false);
			btn_lightsswitch.SetActive (true);
			btn_switchvehicle.SetActive (true);
			btn_handbrake.SetActive (true);
			btn_action.SetActive (true);
			btn_unhook.SetActive (false);
			
			sprite_action_dump.SetActive (false);
			sprite_action_lever.SetActive (true);
		}
		// CAT HAUL
		else if (vehicles[currVehicle].id == 2)
		{
			btn_blinkerL.SetActive (false);
			btn_blinkerR.SetActive (false);
			btn_hazards.SetActive (false);
			btn_lightsswitch.SetActive (true);
			btn_switchvehicle.SetActive (true);
			btn_handbrake.SetActive (true);
			btn_action.SetActive (true);
			btn_unhook.SetActive (false);
			
			sprite_action_dump.SetActive (true);
			sprite_action_lever.SetActive (false);
		}
		// BULLDOZER
		else if (vehicles[currVehicle].id == 3)
		{
			btn_blinkerL.SetActive (false);
			btn_blinkerR.SetActive (false);
			btn_hazards.SetActive (false);
			btn_lightsswitch.SetActive (true);
			btn_switchvehicle.SetActive (true);
			btn_handbrake.SetActive (true);
			btn_action.SetActive (false);
			btn_unhook.SetActive (false);
			
			sprite_action_dump.SetActive (false);
			sprite_action_lever.SetActive (true);
		}
		
		// LOGTRUCK
		if (vehicles[currVehicle].id == 4)
		{
			btn_blinkerL.SetActive (true);
			btn_blinkerR.SetActive (true);
			btn_hazards.SetActive (true);
			btn_lightsswitch.SetActive (true);
			// Single-vehicle trucks hide the switch button. For two-vehicle levels LateUpdate
			// later sets it again by distance.
			btn_switchvehicle.SetActive (false);
			btn_handbrake.SetActive (true);
			btn_action.SetActive (true);
			btn_unhook.SetActive (false);
			
			sprite_action_dump.SetActive (false);
			sprite_action_lever.SetActive (true);
		}
		
		// FORKLIFT
		if (vehicles[currVehicle].id == 5)
		{
			btn_blinkerL.SetActive (false);
			btn_blinkerR.SetActive (false);
			btn_hazards.SetActive (false);
			btn_lightsswitch.SetActive (true);
			btn_switchvehicle.SetActive (true);
			btn_handbrake.SetActive (true);
			btn_action.SetActive (false);
			btn_unhook.SetActive (false);
			
			sprite_action_dump.SetActive (false);
			sprite_action_lever.SetActive (false);
		}
		
		// FLATBED
		if (vehicles[currVehicle].id == 6)
		{
			btn_blinkerL.SetActive (true);
			btn_blinkerR.SetActive (true);
			btn_hazards.SetActive (true);
			btn_lightsswitch.SetActive (true);
			btn_switchvehicle.SetActive (true);
			btn_handbrake.SetActive (true);
			btn_action.SetActive (true);
			btn_unhook.SetActive (false);
			
			sprite_action_dump.SetActive (true);
			sprite_action_lever.SetActive (false);
		}
		
		// MACARA
		if (vehicles[currVehicle].id == 7)
		{
			btn_blinkerL.SetActive (false);
			btn_blinkerR.SetActive (false);
			btn_hazards.SetActive (false);
			btn_lightsswitch.SetActive (true);
			btn_switchvehicle.SetActive (true);
			btn_handbrake.SetActive (true);
			btn_action.SetActive (true);
			btn_unhook.SetActive (true);
			
			sprite_action_dump.SetActive (false);
			sprite_action_lever.SetActive (true);
		}
		
		// GARBAGE TRUCK
		if (vehicles[currVehicle].id == 8)
		{
			btn_blinkerL.SetActive (true);
			btn_blinkerR.SetActive (true);
			btn_hazards.SetActive (true);
			btn_lightsswitch.SetActive (true);
			btn_switchvehicle.SetActive (false);
			btn_handbrake.SetActive (true);
			btn_action.SetActive (true);
			btn_unhook.SetActive (false);
			
			sprite_action_dump.SetActive (false);
			sprite_action_lever.SetActive (true);
		}
		
		// CEMENT TRUCK
		if (vehicles[currVehicle].id == 9)
		{
			btn_blinkerL.SetActive (true);
			btn_blinkerR.SetActive (true);
			btn_hazards.SetActive (true);
			btn_lightsswitch.SetActive (true);
			btn_switchvehicle.SetActive (false);
			btn_handbrake.SetActive (true);
			btn_action.SetActive (false);
			btn_unhook.SetActive (false);
			
			sprite_action_dump.SetActive (false);
			sprite_action_lever.SetActive (false);
		}
		
		// TOW TRUCK
		if (vehicles[currVehicle].id == 10)
		{
			btn_blinkerL.SetActive (true);
			btn_blinkerR.SetActive (true);
			btn_hazards.SetActive (true);
			btn_lightsswitch.SetActive (true);
			btn_switchvehicle.SetActive (false);
			btn_handbrake.SetActive (true);
			btn_action.SetActive (true);
			btn_unhook.SetActive (false);
			
			sprite_action_dump.SetActive (false);
			sprite_action_lever.SetActive (true);
		}
		
		// SNOW TRUCK
		if (vehicles[currVehicle].id == 11)
		{
			btn_blinkerL.SetActive (true);
			btn_blinkerR.SetActive (true);
			btn_hazards.SetActive (true);
			btn_lightsswitch.SetActive (true);
			btn_switchvehicle.SetActive (false);
			btn_handbrake.SetActive (true);
			btn_action.SetActive (false);
			btn_unhook.SetActive (false);
			
			sprite_action_dump.SetActive (false);
			sprite_action_lever.SetActive (false);
		}


		// Multiplayer sessions have a single vehicle, so switching is never offered there.
		if (Level.multiplayer == 1) {
			btn_switchvehicle.SetActive (false);
		}
	}



	/// <summary>
	/// on = true shows the HUD panels and false hides them. The dashboard is left as it is while
	/// main_camera.curr_cam is 1. In touch play, driving mode 2 also ties the wheel's visibility to
	/// on, and the steering controls are rebuilt. With a controller the side panels are hidden in
	/// both cases, and only the dashboard follows on.
	/// </summary>
	public void HideMainPanels(bool on)
	{
		if (controller_connected != true) {
			if (on == true) {
				
				if(main_camera.curr_cam!=1)
				{
					Panel_Dashboard.Show(false);
				}
				Panel_Left.Show (false);
				Panel_Right.Show (false);
				
			} else {
				if(main_camera.curr_cam!=1)
				{
					Panel_Dashboard.Hide(false);
				}
				Panel_Left.Hide (false);
				Panel_Right.Hide (false);
			}
			
			
			if (Level.GetDrivingMode() == 2) {
				steering_wheel.visible = on;
			}
			
			SetGUISteering();
		} else {

			if (on == true) {
				if(main_camera.curr_cam!=1)
				{
					Panel_Dashboard.Show(false);
				}
				Panel_Left.Hide (false);
				Panel_Right.Hide (false);
			} else {

				if(main_camera.curr_cam!=1)
				{
					Panel_Dashboard.Hide(false);
				}
				Panel_Left.Hide (false);
				Panel_Right.Hide (false);
			}
		}
	}









	// Effective only on PC
	private void Update()
	{
		// Once MissionFailed has set GameFailed, keyboard and pause input are ignored for the rest
		// of the session.
		if(GameFailed)return;

		if(go) {


			// GUI-BUTTONS CONTROL
			if (steer_left || steer_right) {
				// Held on-screen steering buttons set full lock every frame. If both are held,
				// right wins because it is written second. Key events below can still overwrite
				// steer in the same frame.
				if (steer_left) {
					vehicles[currVehicle].vehicleController.steer = -1.0f;
				}
				if (steer_right) {
					vehicles[currVehicle].vehicleController.steer = 1.0f;
				}
			}


			// PAUSE
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				// The flag is flipped here before Pause is called, so it changes even when Pause
				// ignores the request after win_or_fail.
				paused = !paused;
				Pause(paused);
			}
			
			
			// CLUTCH KEYBOARD
			if (Input.GetKeyDown (KeyCode.C)) {
				// Keyboard controls are edge-driven: pressing a key sets its control to 1 and
				// releasing it sets the control back to 0. Holding a key does not reassert the
				// value each frame.
				vehicles[currVehicle].vehicleController.clutch = 1.0f;
			}
			
			if (Input.GetKeyUp (KeyCode.C)) {
				vehicles[currVehicle].vehicleController.clutch = 0.0f;
			}
			
			
			// LEFT STEERING
			if (Input.GetKeyDown (KeyCode.A)) {
				vehicles[currVehicle].vehicleController.steer = -1.0f;
			}
			
			if (Input.GetKeyUp (KeyCode.A)) {
				vehicles[currVehicle].vehicleController.steer = 0.0f;
			}
			
			
			// RIGHT STEERING
			if (Input.GetKeyDown (KeyCode.D)) {
				vehicles[currVehicle].vehicleController.steer = 1.0f;
			}
			
			if (Input.GetKeyUp (KeyCode.D)) {
				vehicles[currVehicle].vehicleController.steer = 0.0f;
			}
			
			
			// GAS PEDAL
			if (Input.GetKeyDown (KeyCode.W)) {
				vehicles[currVehicle].vehicleController.gas = 1.0f;
			}
			
			if (Input.GetKeyUp (KeyCode.W)) {
				vehicles[currVehicle].vehicleController.gas = 0.0f;
			}
			
			
			// BRAKE PEDAL
			if (Input.GetKeyDown (KeyCode.S)) {
				vehicles[currVehicle].vehicleController.brakeValue = 1.0f;
			}
			
			if (Input.GetKeyUp (KeyCode.S)) {
				vehicles[currVehicle].vehicleController.brakeValue = 0.0f;
			}

		}

	}



	
	// Renders every frame
	private void LateUpdate()
	{
		// Per-frame session logic: one-shot start-up steps keyed to Time.time, engine ignition and
		// stall, HUD values, gear handling, the finish sequence, the star animation, goal checks
		// and the fade. Most timed steps compare Time.time with a stored last_update value, so
		// they follow scaled time and stop while single-player pause holds timeScale at 0.
		if (go) {
			
			// SET GEAR AFTER INITIALIZING
			if (!fwgearset && Time.time - last_update_fwgear > 0.1f && Level.GetSetDrivingPopup() == 1 ) {
				// A manual gearbox outside H-shifter mode is put into first forward gear 0.1 s
				// after Init2. The check waits until the driving popup has been answered, so when
				// DrivingModeSet runs later the shift happens on the next frame.
				if (Level.GetGear () == 1 && Level.GetDrivingMode() != 3) {
					AutoGearSwitch (1);
				}
				fwgearset = true;
			}
			
			
			// IGNITED ENGINE STALL
			if (ignited_engine)
			{
				// Ignition ends once 1.25 s have passed and the engine is above 500 rpm; until
				// then gas is held at 1 whenever rpm is under 500. Ending ignition turns on engine
				// sounds, clears start_engine, releases the gas and arms the transition fade.
				if ((Time.time - engine_last_update > 1.25f) && (vehicles[currVehicle].vehicleController.drivetrain.rpm > 500.0f))
				{
					ignited_engine = false;
					vehicles[currVehicle].soundController.playsounds = true;
					vehicles[currVehicle].vehicleController.start_engine = false;
					vehicles[currVehicle].vehicleController.gas = 0.0f;

					fade_to_transparent = true;
				} else if (vehicles[currVehicle].vehicleController.drivetrain.rpm < 500.0f)
				{
					vehicles[currVehicle].vehicleController.gas = 1.0f;
				}

			}


			// WAIT TO SET STEERING WHEEL
			if (!swheel_set && (Time.time - last_update_swheel > 2.0f))
			{
				// Driving mode 2 gets its wheel 2 s after last_update_swheel. In other modes the
				// flag is simply set.
				if (Level.GetDrivingMode() == 2) {	
					steering_wheel.visible = true;
					steering_wheel.swheel_mode = true;
				}
				swheel_set = true;
			}

			// IN-GAME TIMER
			if ((Time.time-last_update_playedsecs>1.0f)&&(!win_or_fail)) {
				// One second is added each time more than 1 s has passed since the last count. The
				// label uses two-digit minutes and seconds, so 125 s shows 02:05.
				total_played_seconds++;
				last_update_playedsecs = Time.time;
				
				int minutes = total_played_seconds / 60;
				int seconds = total_played_seconds % 60;
				
				val_time.text =  minutes.ToString("D2")+":"+seconds.ToString("D2");
			}
			
			// SPEEDOMETER
			val_speed.text = Mathf.RoundToInt(vehicles[currVehicle].vehicleController.vehicleSpeed).ToString();
			
			// The unit label is refreshed every frame from Level.GetSpeed, where 1 means MPH. The
			// number is vehicleSpeed rounded, with no conversion here.
			if (Level.GetSpeed() == 1) {
				val_speed_metric.text = "MPH";
			} else {
				val_speed_metric.text = "KM/H";
			}
			
			// RPM displayer
			if (engine_on)
			{
				if (ignited_engine)
				{
					rpm_progressbar.value = Mathf.Lerp (rpm_progressbar.value, 0, Time.deltaTime * 1f);
				} else 	if (vehicles[currVehicle].vehicleController.drivetrain.rpm>0.0f)
				{
					// The bar aims at rpm / 2500, eased at rate 2 per second, so 1250 rpm aims at
					// 0.5. While igniting or with the engine off, the bar eases toward 0 at half
					// that rate.
					rpm_progressbar.value = Mathf.Lerp (rpm_progressbar.value, vehicles[currVehicle].vehicleController.drivetrain.rpm / 2500.0f, Time.deltaTime * 2f);
				} 
				
			} else {
				rpm_progressbar.value = Mathf.Lerp (rpm_progressbar.value, 0, Time.deltaTime * 1f);
			}
			
			// FADE MOTOR
			if ( (vehicles[currVehicle].vehicleController.drivetrain.rpm < 100.0f) && (engine_on) && (!ignited_engine) )
			{
				// A running engine that drops under 100 rpm outside ignition is treated as
				// stalled: the H-shifter returns to neutral and the engine is stopped.
				Debug.Log ("stopping...");
				hShifter.ReturnToN();
				StartStopEngine(false);
			}

			// AUTOMATIC GEAR DISPLAY
			if (transmission_mode == 0) {
				
				// Automatic display: drivetrain gear 0 shows R, 1 shows N, and 2 or above shows D.
				if (vehicles[currVehicle].vehicleController.drivetrain.gear == 0) {
					val_gear.text = "R";
				} else if (vehicles[currVehicle].vehicleController.drivetrain.gear == 1) {
					val_gear.text = "N";
				} else if (vehicles[currVehicle].vehicleController.drivetrain.gear >= 2) {
					val_gear.text = "D";
				}
				
			} else if (transmission_mode == 1) {
				
				// Manual display shows the drivetrain gear minus one, so gear 3 shows 2, with 0
				// and 1 shown as R and N.
				if (vehicles[currVehicle].vehicleController.drivetrain.gear == 0) {
					val_gear_man.text = "R";
				} else if (vehicles[currVehicle].vehicleController.drivetrain.gear == 1) {
					val_gear_man.text = "N";
				} else {
					val_gear_man.text = (vehicles[currVehicle].vehicleController.drivetrain.gear-1).ToString();
				}
				
			}
			
			// REVERSE GEAR
			if (gear_reverse != true) {
				// The automatic gear knob eases toward the top position in reverse and toward the
				// bottom position otherwise.
				auto_gearbox_knob.position = Vector3.Lerp (auto_gearbox_knob.position, auto_gearbox_down_pos.position, Time.deltaTime * 2f);
			} else {
				auto_gearbox_knob.position = Vector3.Lerp (auto_gearbox_knob.position, auto_gearbox_top_pos.position, Time.deltaTime * 2f);
			}
			
			// DISABLE AUTOMATIC GEARBOX
			if (transmission_mode == 1) {
				// For manual mode automatic shifting is switched off every frame. H-shifter mode
				// also turns off the automatic clutch, leaving the clutch to the player.
				if (vehicles[currVehicle].vehicleController.drivetrain != null) {
					vehicles[currVehicle].vehicleController.drivetrain.automatic = false;
				}
			} else if (transmission_mode == 2) {
				if (vehicles[currVehicle].vehicleController.drivetrain != null) {
					vehicles[currVehicle].vehicleController.drivetrain.automatic = false;
					vehicles[currVehicle].vehicleController.drivetrain.autoClutch = false;
				}
			}
			
			
			// SET REVERSE GEAR
			if (gear_reverse == true) {
				// Reverse is enforced by calling GearReverse each frame until the drivetrain
				// reports gear 0.
				if (vehicles [currVehicle].vehicleController.drivetrain.gear != 0) {
					vehicles [currVehicle].vehicleController.GearReverse ();
				}
			}
			
			
			// UPDATE MINIMAP PLAYER LOCATION
			minimap.gps_player.position = new Vector3 (vehicles [currVehicle].transform.position.x, minimap.gps_player.position.y, vehicles [currVehicle].transform.position.z);
			// The minimap marker takes the vehicle's x and z but keeps its own height, and it
			// copies only the vehicle's yaw.
			minimap.gps_player.eulerAngles = new Vector3 (0.0f, vehicles [currVehicle].transform.eulerAngles.y, 0.0f);
				
			
		    
			
			
			// START ENGINE
			if ((Time.time - initial_last_update > 0.5f) && (!doneOnce))
			{
				// Half a second after Init2, once per session, audio is unpaused at full volume
				// and the engine is started.
				doneOnce = true;
				AudioListener.pause=false;
				
				AudioListener.volume = 1;
				
				StartStopEngine (true);
			}
			
			// FINISH, 1.5 SEC WAITTIME
			if ((enteredfinish) && (Time.time - last_update_finish > 1.5f))
			{
				// 1.5 s after EnteredFinish the vehicle is stopped and fully braked. show_winfail
				// then calls WinFail(true) a further 1 s later, 2.5 s after the finish was
				// entered.
				vehicles[currVehicle].GetComponent<Rigidbody>().velocity = Vector3.zero;
				vehicles[currVehicle].vehicleController.brakeValue = 1.0f;
				vehicles[currVehicle].vehicleController.handbrakeValue = 1.0f;
				vehicles[currVehicle].vehicleController.gas = 0.0f;
				last_update_wf =Time.time;
				show_winfail = true;
				enteredfinish=false;
			}
			if ((show_winfail)&&(Time.time - last_update_wf > 1f)) {
				
				WinFail(true);
				show_winfail = false;
			}
			
			// DISABLE SWITCH IF LOGTRUCK AND EXCAVATOR DONT SHARE THE SAME AREA
			if (vehicles.Length>1 && Level.multiplayer == 0)
			{
				// In single player with two vehicles, switching is offered only while the two are
				// within 50 units of each other. This overrides what SetVehicleGUI set for the
				// button.
				if (Vector3.Distance (vehicles[0].transform.position, vehicles[1].transform.position) < 50.0f )
				{
					btn_switchvehicle.SetActive (true);
				} else {
					btn_switchvehicle.SetActive (false);
				}
			}
			
			
			
			
			

			
			// CHECK SLIDERS RESTORE
			if ((slider_unload_dump.gameObject.activeSelf) && (canreturn_slider))
			{
				// Visible tool sliders ease back to the centre value 0.5 at rate 5 per second
				// while canreturn_slider is set.
				slider_unload_dump.value = Mathf.Lerp (slider_unload_dump.value, 0.5f, Time.deltaTime*5.0f);
			}
			if ((slider_garbage.gameObject.activeSelf) && (canreturn_slider))
			{
				slider_garbage.value = Mathf.Lerp (slider_garbage.value, 0.5f, Time.deltaTime*5.0f);
			}
			if ((slider_towtruck.gameObject.activeSelf) && (canreturn_slider))
			{
				slider_towtruck.value = Mathf.Lerp (slider_towtruck.value, 0.5f, Time.deltaTime*5.0f);
			}


			
			
			// SHOW STARS
			if ((show_stars_anim>0)&&(Time.time - last_update_showstars > 0.5f))
			{
				// The star animation starts 0.5 s after WinFail. The earned lit stars are
				// activated, star0 plays, and WaitForAnimation chains star1 and star2 up to the
				// earned count.
				if (show_stars_anim==3)
				{
					star_on_0.SetActive(true);
					star_on_1.SetActive(true);
					star_on_2.SetActive(true);
					star0_anim.Play ("star0");
					StartCoroutine(WaitForAnimation(star0_anim, 3, 1));
				} else if (show_stars_anim==2) {
					
					star_on_0.SetActive(true);
					star_on_1.SetActive(true);
					star0_anim.Play ("star0");
					StartCoroutine(WaitForAnimation(star0_anim, 2, 1));
				} else if (show_stars_anim==1) {
					
					star_on_0.SetActive(true);
					star0_anim.Play ("star0");
					StartCoroutine(WaitForAnimation(star0_anim, 1, 1));
				}
				show_stars_anim = 0;
			}


			// UPDATE GOALS

			if (Level.freeride == 0) {
				// ROCK TRANSPORT
				if ((Level.GetGameMode ()) == 1 && (!win_or_fail)) {
					// The rock counter shows transported/target, red below the target and green at
					// or above it. It stops updating after win_or_fail.
					val_rocks.text = transported_rocks.ToString () + "/" + maplevel.rocks_to_transport.ToString ();
					if (transported_rocks < maplevel.rocks_to_transport) {
						val_rocks.color = color_red;
					} else {
						val_rocks.color = color_green;
					}
				}
				
				// check rocks are unloaded
				if (check_rocks_unload &&(transported_rocks<=0)) {
					// In multiplayer the unload is rewarded with a 1000 XP popup, the route
					// restarts at destination 0, and check_rocks_unload is cleared. Single player
					// leaves the flag set and relies on WinFail ignoring repeat calls.
					if (Level.multiplayer == 0) {
						WinFail(true);
					} else {
						vehicles[0].cathaul.UnloadedRocksMP ();
						PopupXP("GOOD JOB!", 1000);
						SetMPDest(0);
						check_rocks_unload = false;
					}
				}
				
				// LOGGING
				if (( Level.GetGameMode () == 2) && !msg_logs_shown && (loaded_logs >= maplevel.logs_to_load)) {
					// The logging message is shown once, the first time loaded_logs reaches the
					// level's logs_to_load.
					Panels_Messages [5].Show (true);
					msg_logs_shown = true;
				}
				
				// The log and pallet labels are refreshed in every mode; SetGUISteering keeps them
				// hidden outside their own modes.
				val_logs.text = loaded_logs.ToString () + "/" + maplevel.logs_to_load.ToString ();
				if (loaded_logs < maplevel.logs_to_load) {
					val_logs.color = color_red;
				} else {
					val_logs.color = color_green;
				}
				
				// LOGISTICS
				if ((Level.GetGameMode () == 3) && !msg_pallets_shown && (loaded_pallets >= maplevel.logs_to_load) && (currVehicle == 1)) {
					// Pallets are measured against logs_to_load. The message also waits until
					// currVehicle is 1, the flatbed in single-player logistics and crane.
					Panels_Messages [5].Show (true);
					msg_pallets_shown = true;
				}
				
				val_pallets.text = loaded_pallets.ToString () + "/" + maplevel.logs_to_load.ToString ();
				if (loaded_pallets < maplevel.logs_to_load) {
					val_pallets.color = color_red;
				} else {
					val_pallets.color = color_green;
				}
				
				// CRANE
				if (( Level.GetGameMode () == 4) && !msg_pallets_shown && (loaded_pallets >= maplevel.logs_to_load) && (currVehicle == 1)) {
					Panels_Messages [5].Show (true);
					msg_pallets_shown = true;
				}
				
				val_pallets.text = loaded_pallets.ToString () + "/" + maplevel.logs_to_load.ToString ();
				if (loaded_pallets < maplevel.logs_to_load) {
					val_pallets.color = color_red;
				} else {
					val_pallets.color = color_green;
				}
				
				// GARBAGE SERVICE
				if (Level.GetGameMode () == 5) {
					// Garbage wins at or above the target. Cement, cars and snow below need the
					// count to equal the target exactly.
					val_garbages.text = collected_garbages.ToString () + "/" + maplevel.garbages_to_collect.ToString ();
					if (collected_garbages >= maplevel.garbages_to_collect) {
						WinFail (true);
					} 
				}
				
				// CEMENT TRANSPORT
				if (Level.GetGameMode () == 6) {
					val_cements.text = cements_transported.ToString () + "/" + maplevel.cements_to_transport.ToString ();
					if (cements_transported == maplevel.cements_to_transport) {
						
						if (Level.multiplayer == 0) {
							WinFail (true);
						} else {
							// Multiplayer cement resets the count and starts a new round at
							// destination 0 with a 1000 XP popup, instead of ending the session.
							cements_transported = 0;
							PopupXP("GOOD JOB!", 1000);
							SetMPDest(0);
						}
					}
				}
				
				// CARS TRANS
				if (Level.GetGameMode () == 7) {
					val_cars.text = cars_transported.ToString () + "/" + maplevel.cars_to_transport.ToString ();
					if (cars_transported == maplevel.cars_to_transport) {
						WinFail (true);
					}
				}
				
				// SNOW TRANSPORT
				if (Level.GetGameMode () == 8) {
					// Snow progress is measured against rocks_to_transport.
					val_snow.text = snow_cleaned.ToString () + "/" + maplevel.rocks_to_transport.ToString ();
					if (snow_cleaned == maplevel.rocks_to_transport) {
						
						if (Level.multiplayer == 0) {
							WinFail (true);
						} else {
							snow_cleaned = 0;
							PopupXP("GOOD JOB!", 1000);
							SetMPDest(0);
						}
					}
				}
			}



			// FADE TRANSITION 
			if(fade_to_transparent) {
				// Starts the fade of the transition cover once ignition has set
				// fade_to_transparent.
				StartCoroutine(FadeOuter(transition, 1.0f));
			}
		}
	}


	/// <summary>
	/// Fades w from its current alpha to 0 over durationInSeconds using frame time, so timeScale 0
	/// halts it. Example: over 1 s from alpha 1, the alpha is about 0.5 at 0.5 s. At the end it
	/// forces alpha 0 and deactivates the transition object, not w.
	/// </summary>
	private IEnumerator FadeOuter(UIWidget w, float durationInSeconds) {
		float startA = w.alpha;
		float currentTime = 0.0f;
		
		while (currentTime < durationInSeconds) {
			w.alpha = Mathf.Lerp (startA, 0, currentTime/durationInSeconds);
			currentTime += Time.deltaTime;
			yield return null;
		}
		w.alpha = 0;

		transition.gameObject.SetActive(false);

		yield break;
	}




	#region BUTTONS FUNCTIONS

	/// <summary>
	/// Hands control to the next vehicle in coal mine, rock transport, logistics and crane; other
	/// modes ignore the call. The current vehicle is stopped, frozen, braked and silenced first.
	/// currVehicle then advances modulo the count and the next vehicle is released, so only the
	/// controlled vehicle simulates. The camera, car traffic target, handbrake icon and both GUI
	/// builders then follow the new vehicle.
	/// </summary>
	public void SwitchVehicle() {

		if (Level.GetGameMode () == 0) {
			vehicles[currVehicle].GetComponent<Rigidbody>().velocity = Vector3.zero;
			vehicles[currVehicle].GetComponent<Rigidbody>().isKinematic = true;
			vehicles[currVehicle].vehicleController.brakeValue = 1.0f;
			vehicles[currVehicle].vehicleController.handbrakeValue = 1.0f;
			vehicles[currVehicle].vehicleController.gas = 0.0f;
			vehicles[currVehicle].soundController.playsounds = false;
			currVehicle = (currVehicle+1)%vehicles.Length;
			vehicles[currVehicle].GetComponent<Rigidbody>().isKinematic = false;
			vehicles[currVehicle].vehicleController.brakeValue = 0.0f;
			vehicles[currVehicle].vehicleController.handbrakeValue = 0.0f;
			vehicles[currVehicle].vehicleController.gas = 0.0f;
			vehicles[currVehicle].soundController.playsounds = true;
			
			
			main_camera.SwitchVehicle(vehicles[currVehicle].GetComponent<VehicleCameras>());
			
			// CHANGE TRAFFIC TARGET
			for (int c = 0; c < traffic_scripts.Count; c++)
			{
				traffic_scripts[c].ChangeTarget(vehicles[currVehicle].transform);
			}
			
			// The handbrake icon reflects the new vehicle's own handbrake flag, not the
			// handbrake_phase toggle.
			if (vehicles[currVehicle].handbrake)
			{
				handbrake_sprite.color = color_red;
			} else {
				handbrake_sprite.color = Color.white;
			}

			SetVehicleGUI();
			SetGUISteering();
		} else if (Level.GetGameMode () == 1) {
			vehicles[currVehicle].GetComponent<Rigidbody>().velocity = Vector3.zero;
			vehicles[currVehicle].GetComponent<Rigidbody>().isKinematic = true;
			vehicles[currVehicle].vehicleController.brakeValue = 1.0f;
			vehicles[currVehicle].vehicleController.handbrakeValue = 1.0f;
			vehicles[currVehicle].vehicleController.gas = 0.0f;
			vehicles[currVehicle].soundController.playsounds = false;
			currVehicle = (currVehicle+1)%vehicles.Length;
			vehicles[currVehicle].GetComponent<Rigidbody>().isKinematic = false;
			vehicles[currVehicle].vehicleController.brakeValue = 0.0f;
			vehicles[currVehicle].vehicleController.handbrakeValue = 0.0f;
			vehicles[currVehicle].vehicleController.gas = 0.0f;
			vehicles[currVehicle].soundController.playsounds = true;
			
			
			main_camera.SwitchVehicle(vehicles[currVehicle].GetComponent<VehicleCameras>());
			
			// CHANGE TRAFFIC TARGET
			for (int c = 0; c < traffic_scripts.Count; c++)
			{
				traffic_scripts[c].ChangeTarget(vehicles[currVehicle].transform);
			}
			
			if (vehicles[currVehicle].handbrake)
			{
				handbrake_sprite.color = color_red;
			} else {
				handbrake_sprite.color = Color.white;
			}

			SetVehicleGUI();
			SetGUISteering();

		} else if (Level.GetGameMode () == 3) {
			vehicles[currVehicle].GetComponent<Rigidbody>().velocity = Vector3.zero;
			vehicles[currVehicle].GetComponent<Rigidbody>().isKinematic = true;
			vehicles[currVehicle].vehicleController.brakeValue = 1.0f;
			vehicles[currVehicle].vehicleController.handbrakeValue = 1.0f;
			vehicles[currVehicle].vehicleController.gas = 0.0f;
			vehicles[currVehicle].soundController.playsounds = false;
			
			// Logistics and crane also freeze the outgoing vehicle's trailer and release the
			// incoming one's, so each trailer keeps step with its truck.
			if (vehicles[currVehicle].trailer != null)
			{
				vehicles[currVehicle].trailer.rigidbody.isKinematic = true;
			}
			
			currVehicle = (currVehicle+1)%vehicles.Length;
			vehicles[currVehicle].GetComponent<Rigidbody>().isKinematic = false;
			vehicles[currVehicle].vehicleController.brakeValue = 0.0f;
			vehicles[currVehicle].vehicleController.handbrakeValue = 0.0f;
			vehicles[currVehicle].vehicleController.gas = 0.0f;
			vehicles[currVehicle].soundController.playsounds = true;
			
			if (vehicles[currVehicle].trailer != null)
			{
				vehicles[currVehicle].trailer.rigidbody.isKinematic = false;
			}
			
			main_camera.SwitchVehicle(vehicles[currVehicle].GetComponent<VehicleCameras>());
			
			// CHANGE TRAFFIC TARGET
			for (int c = 0; c < traffic_scripts.Count; c++)
			{
				traffic_scripts[c].ChangeTarget(vehicles[currVehicle].transform);
			}
			
			if (vehicles[currVehicle].handbrake)
			{
				handbrake_sprite.color = color_red;
			} else {
				handbrake_sprite.color = Color.white;
			}

			SetVehicleGUI();
			SetGUISteering();

		} else if (Level.GetGameMode () == 4) {
			vehicles[currVehicle].GetComponent<Rigidbody>().velocity = Vector3.zero;
			vehicles[currVehicle].GetComponent<Rigidbody>().isKinematic = true;
			vehicles[currVehicle].vehicleController.brakeValue = 1.0f;
			vehicles[currVehicle].vehicleController.handbrakeValue = 1.0f;
			vehicles[currVehicle].vehicleController.gas = 0.0f;
			vehicles[currVehicle].soundController.playsounds = false;
			
			if (vehicles[currVehicle].trailer != null)
			{
				vehicles[currVehicle].trailer.rigidbody.isKinematic = true;
			}
			
			currVehicle = (currVehicle+1)%vehicles.Length;
			vehicles[currVehicle].GetComponent<Rigidbody>().isKinematic = false;
			vehicles[currVehicle].vehicleController.brakeValue = 0.0f;
			vehicles[currVehicle].vehicleController.handbrakeValue = 0.0f;
			vehicles[currVehicle].vehicleController.gas = 0.0f;
			vehicles[currVehicle].soundController.playsounds = true;
			
			if (vehicles[currVehicle].trailer != null)
			{
				vehicles[currVehicle].trailer.rigidbody.isKinematic = false;
			}
			
			main_camera.SwitchVehicle(vehicles[currVehicle].GetComponent<VehicleCameras>());
			
			// CHANGE TRAFFIC TARGET
			for (int c = 0; c < traffic_scripts.Count; c++)
			{
				traffic_scripts[c].ChangeTarget(vehicles[currVehicle].transform);
			}
			
			if (vehicles[currVehicle].handbrake)
			{
				handbrake_sprite.color = color_red;
			} else {
				handbrake_sprite.color = Color.white;
			}

			SetVehicleGUI();
			SetGUISteering();
		}

		
	}

	// ACTION BUTTON: the current vehicle switches between driving and working its tool.
	public void ActionButton() {
		// SetGUISteering then rebuilds the controls for the new state, which in driving mode also
		// clears the kinematic flag.
		vehicles[currVehicle].action = 1 - vehicles[currVehicle].action;
		SetGUISteering();
	}

	#endregion




#region MISC FUNCTIONS
	
	// STOP ENGINE PARTS FROM INSTANTIATED VEHICLE
	public void StartStopEngine(bool start){
		// Starting puts the engine into the ignition phase that LateUpdate completes. It plays the
		// start clip, releases the handbrake and unfreezes the current vehicle, and sets
		// start_engine only when rpm is below 100. Stopping silences the sounds, plays the stop
		// clip if the vehicle has one, and turns off cruise control, gas and headlights while
		// setting the handbrake.
		if (start)
		{
			ignited_engine = true;
			engine_on = true;

			vehicles[currVehicle].start_engine.Play ();
			
			engine_last_update = Time.time;
			
			vehicles[currVehicle].vehicleController.handbrakeValue = 0.0f;
			vehicles[currVehicle].GetComponent<Rigidbody>().isKinematic = false;
			
			if (vehicles[currVehicle].vehicleController.drivetrain.rpm < 100.0 )
			{
				vehicles[currVehicle].vehicleController.start_engine = true;
			}
		}
		// fade out engine
		else {
			
			engine_on = false;
			
			vehicles[currVehicle].soundController.playsounds = false;
			
			if (vehicles[currVehicle].stop_engine!=null) {
				vehicles[currVehicle].stop_engine.Play ();
			}
			vehicles[currVehicle].cruiseControl = false;
			vehicles[currVehicle].vehicleController.gas = 0.0f;
			vehicles[currVehicle].vehicleController.handbrakeValue = 1.0f;
			vehicles[currVehicle].Headlights(0);
			headlights_phase = 0;
		}
	}
	
	
	// PAUSE
	public void Pause(bool on) {
		// Single player freezes time and audio; multiplayer keeps running and only shows the pause
		// UI. Unpausing restores timeScale 1 and audio in both cases. Requests made after
		// win_or_fail are ignored.
		if (!win_or_fail) {
			MainGameplay.paused = on;
			
			if(on==true)
			{
				if (Level.multiplayer == 0) {
					Time.timeScale = 0.0f;
					AudioListener.pause = true;
				}
				
				minimap.ZoomIcons(true);
				minimap.top_isometric_camera.enabled = true;
				
				popup.HideWhenPaused();
				transition.gameObject.SetActive (false);
				Panel_ControllerMapping.Hide(false);
				HideMainPanels(false);
				HidePoints ();
				
				Panel_Pause.Show(false);
				
				// HIDE STEERING WHEEL
				steering_wheel.visible = false;
			}
			else
			{
				// Clears NGUI's selected object before the HUD returns.
				UICamera.selectedObject = null;
				
				minimap.ZoomIcons(false);
				minimap.top_isometric_camera.enabled = false;
				
				Panel_Pause.Hide(false);
				HideMainPanels(true);
				SetGUISteering ();
				
				Time.timeScale = 1.0f;
				AudioListener.pause = false;
			}
		}
	}



	
	/// <summary>
	/// Single-player levels advance curr_destination and hide the other points, except in garbage
	/// and cars modes, where earlier points stay shown. The new point is then activated on the map
	/// and minimap; snow activates none. Multiplayer hides all points and shows point 0 for most
	/// modes, and in coal mine only for non-host players. Free ride does nothing.
	/// </summary>
	public void SetNextDestination() {

		if (Level.freeride == 0 && Level.multiplayer == 0) {
			curr_destination++;

			if (Level.GetGameMode() != 5 && Level.GetGameMode() != 7) {
				for (int c = 0; c < maplevel.DestinationPoints.Length; c++) {
					maplevel.DestinationPoints [c].gameObject.SetActive (false);
				}
			}

			if (Level.GetGameMode() != 8) {
				// Example: after Init2 has shown point 0, the next call hides point 0 and shows
				// point 1.
				maplevel.DestinationPoints [curr_destination].gameObject.SetActive (true);

				minimap.NewDestination (maplevel.DestinationPoints [curr_destination].position);
			}
		} else if (Level.multiplayer == 1) {
			
			for (int c = 0; c < maplevel.DestinationPoints.Length; c++)
			{
				maplevel.DestinationPoints[c].gameObject.SetActive(false);
			}
			
			// COAL MINE
			if (Level.GetGameMode() == 0) {
				if (Level.host == 0) {
					SetMPDest(0);
				}
			}
			// CONSTRUCTION YARD
			else if (Level.GetGameMode() == 1) {
				SetMPDest(0);
			}
			// LOGGING
			else if (Level.GetGameMode() == 2) {
				SetMPDest(0);
			}
			// CRANE & LOGISTICS
			else if (Level.GetGameMode() == 3 || Level.GetGameMode() == 4) {
				SetMPDest(0);
			}
			// GARBAGE
			else if (Level.GetGameMode() == 5)
			{
				
			}
			// CEMENT
			else if (Level.GetGameMode() == 6)
			{
				SetMPDest(0);
			}
		}
	}

	/// <summary>
	/// Shows destination d and moves the minimap target to it without hiding any other point.
	/// </summary>
	public void SetMPDest(int d) {
		maplevel.DestinationPoints [d].gameObject.SetActive (true);
		
		minimap.NewDestination (maplevel.DestinationPoints [d].position);
	}

	

	
	// SET GEAR FORWARD AND REVERSE PARTS FROM INSTANTIATED VEHICLE
	public void AutoGearSwitch(int g) {
		// 1 selects forward and -1 reverse. gear_reverse follows, so LateUpdate keeps reverse
		// engaged and moves the knob. Any other value is ignored.
		if (g == 1) {
			gear_reverse = false;
			vehicles[currVehicle].vehicleController.GearForward();
		} else if (g == -1) {
			gear_reverse = true;
			vehicles[currVehicle].vehicleController.GearReverse();
		}
	}
	
	/// <summary>
	/// Closes the first tutorial panel, any open message panel and the controller mapping panel,
	/// and clears InputController.menuPressed. Pause calls it before showing the pause panel.
	/// </summary>
	public void HidePoints() {
		if (Panels_Tutorial[0].active) {
			Panels_Tutorial[0].Hide (true);
		}

		for (int c=0;c<Panels_Messages.Length; c++) {
			if (Panels_Messages[c].active) {
				Panels_Messages[c].Hide (true);
			}
		}

		Panel_ControllerMapping.Hide (true);

		//Reset pressed
		InputController.menuPressed = false;
	}
	
	/// <summary>
	/// Credits xp_points once more, on top of the amount WinFail added for the win, and shows the
	/// doubled figure. For example, 3500 earned XP shows as 7,000 XP. No level-up check is made
	/// here.
	/// </summary>
	public void DoubleReward() {
		Level.SetTotalXP( Level.GetTotalXP() + xp_points);
		
		int xp_win = xp_points * 2;
		
		val_finish_xp.text = xp_win.ToString("#,###") + " XP";
	}


	/// <summary>
	/// Ends the session once. It shows an interstitial and latches win_or_fail. A win saves
	/// completion, unlocks the next level, rates the time against the level's star thresholds,
	/// awards XP with a possible level-up and fills in the results. A fail clears the stars and the
	/// next-level and share buttons. Both outcomes add play time and distance to the totals and
	/// freeze the current vehicle.
	/// </summary>
	public void WinFail(bool win) {

		// win_or_fail latches after the first call, so later wins or fails from the goal checks
		// are ignored.
		if (!win_or_fail) {

			// INTERSTITIAL
			CytarenSdk.Instance.ShowInterstitial ();

			// IS WIN
			win_or_fail = true;
			
			// Hides the parent object of the popup text.
			popup.txt_popup.transform.parent.gameObject.SetActive(false);
			
			// SHOW INTERSTITIAL
			last_update_showfullad = Time.time;
			show_fullad = true;

			val_level.text = (Level.map_level+1).ToString();
			
			if (win) {
				winfail_title.text = Localization.Get("levelcomplete");
				// SAVE LEVEL INFO
				Level.SetLevelInfo(Level.GetGameMode(), Level.map_level, 2);
				
				// UNLOCK NEXT
				if (Level.GetLevelInfo(Level.GetGameMode(), Level.map_level+1)==0) {
					// The next level's info is raised to 1 only where it is still 0, so a higher
					// value already stored for it is kept.
					Level.SetLevelInfo(Level.GetGameMode(), Level.map_level+1, 1);
				}
				
				// DISABLE NEXT LEVEL
				if (Level.map_level >= 9) {
					// From level index 9 upward no next-level button is shown.
					btn_nextlevel.SetActive(false);
				}
				
				// CALCULATE STARS
				int[] levels_seconds = new int[3];
				levels_seconds[0] = maplevel.time_1_stars;
				levels_seconds[1] = maplevel.time_2_stars;
				levels_seconds[2] = maplevel.time_3_stars;
				
				// SAVE STARS
				last_update_showstars=Time.time;
				// The rating compares total_played_seconds with the thresholds, three-star first.
				// With time_3_stars 90, time_2_stars 150 and time_1_stars 240, a 120 s run earns
				// two stars and 3500 XP, and 300 s earns none and 1000 XP. Three stars overwrite
				// the saved rating; two and one only raise a lower one.
				if (total_played_seconds<=levels_seconds[2]) { // THREE STARS
					Level.SetLevelStars(Level.GetGameMode(), Level.map_level, 3);
					
					star_off_0.SetActive(false);
					star_off_1.SetActive(false);
					star_off_2.SetActive(false);
					star_on_0.SetActive(true);
					star_on_1.SetActive(true);
					star_on_2.SetActive(true);
					show_stars_anim = 3;
					
					xp_points = 5500;
				} else if (total_played_seconds<=levels_seconds[1]) { // TWO STARS
					if (Level.GetLevelStars(Level.GetGameMode(), Level.map_level)<2) {
						Level.SetLevelStars(Level.GetGameMode(), Level.map_level, 2);
					}
					
					star_off_0.SetActive(false);
					star_off_1.SetActive(false);
					// For two or one stars the lit stars start hidden and only the unlit stars
					// beyond the earned count stay visible. LateUpdate lights and animates the
					// earned stars later through show_stars_anim.
					star_off_2.SetActive(true);
					star_on_0.SetActive(false);
					star_on_1.SetActive(false);
					star_on_2.SetActive(false);
					show_stars_anim = 2;
					
					xp_points = 3500;
				} else if (total_played_seconds<=levels_seconds[0]) { // ONE STAR
					if (Level.GetLevelStars(Level.GetGameMode(), Level.map_level)<1) {
						Level.SetLevelStars(Level.GetGameMode(), Level.map_level, 1);
					}
					
					star_off_0.SetActive(false);
					star_off_1.SetActive(true);
					star_off_2.SetActive(true);
					star_on_0.SetActive(false);
					star_on_1.SetActive(false);
					star_on_2.SetActive(false);
					show_stars_anim = 1;
					
					xp_points = 2000;
				} else {	// NO STARS
					star_off_0.SetActive(true);
					star_off_1.SetActive(true);
					star_off_2.SetActive(true);
					star_on_0.SetActive(false);
					star_on_1.SetActive(false);
					star_on_2.SetActive(false);
					
					xp_points = 1000;
				}
				
				// CHECK LEVEL UP
				if (Level.GetTotalXP()+xp_points > Level.GetLevel()*10000	) {
					Level.SetLevel(Level.GetLevel()+1);
					
					// +5 COINS
					Level.SetGold(Level.GetGold()+5);
					container_coins_received.SetActive (true);
				}
				
				Level.SetTotalXP(Level.GetTotalXP()+xp_points);
				
				// The bar fill is the XP beyond the start of the current level, divided by 10000.
				// At level 4 with 31500 XP it is (31500 - 30000) / 10000 = 0.15.
				float levelup_val = (float)Level.GetTotalXP()-(float)(10000*(Level.GetLevel()-1));
				
				progressbar_levelup.value = levelup_val / 10000.0f;
				
				// PLAY LEVEL COMPLETE SOUND
				level_complete.Play();
				
				val_finish_xp.text = xp_points.ToString("#,###") + " XP";
				
				int minutes = total_played_seconds / 60;
				int seconds = total_played_seconds % 60;
				
				val_finish_time.text =  minutes.ToString("D2")+":"+seconds.ToString("D2");
				
			} else {	// FAIL
				
				// PLAY LEVEL FAIL SOUND
				level_failed.Play();
				
				winfail_title.text = Localization.Get("levelfail");
				winfail_title.color = popup.color_red;
				
				star_off_0.SetActive(false);
				star_off_1.SetActive(false);
				star_off_2.SetActive(false);
				star_on_0.SetActive(false);
				star_on_1.SetActive(false);
				star_on_2.SetActive(false);
				
				btn_nextlevel.SetActive (false);
				btn_sharefb.SetActive (false);
				btn_sharegoogle.SetActive(false);
				
				val_finish_xp.text = "---- XP";
				
				int minutes = total_played_seconds / 60;
				int seconds = total_played_seconds % 60;
				
				val_finish_time.text =  minutes.ToString("D2")+":"+seconds.ToString("D2");
			}
			
			// NEW GENERAL VALUES, ADD TIME PLAYED AND DISTANCE
			
			Level.SetTotalTime(Level.GetTotalTime()+total_played_seconds);
			
			// The distance sums every spawned vehicle, not just the controlled one.
			float vehicle_distances = 0f;
			
			for (int c = 0; c < vehicles.Length; c++)
			{
				vehicle_distances += vehicles[c].distance_in_game_km;
			}
			
			Level.SetTotalDistance(Level.GetTotalDistance()+vehicle_distances);
			
			// SHOW MENU
			HideMainPanels(false);
			Panel_Winfail.Show(true);
			
			// STOP VEHICLE & FREEZE MOVEMENT
			vehicles[currVehicle].GetComponent<Rigidbody>().velocity = Vector3.zero;
			vehicles[currVehicle].GetComponent<Rigidbody>().isKinematic = true;
			vehicles[currVehicle].vehicleController.brakeValue = 1.0f;
			vehicles[currVehicle].vehicleController.handbrakeValue = 1.0f;
			vehicles[currVehicle].vehicleController.gas = 0.0f;
		}
	}
	
	// ENTERED FINISH FROM COLLISION
	public void EnteredFinish() {
		// Only records the time; LateUpdate waits 1.5 s before stopping the vehicle. A second call
		// before then restarts the wait.
		last_update_finish = Time.time;
		enteredfinish = true;
	}
	
	
	
	
	// DRIVING MODE SET
	public void DrivingModeSet() {
		// Records that the driving-mode question is answered, which also lets LateUpdate make the
		// delayed first-gear shift. It then refreshes the vehicle's steering mode and restores the
		// HUD; HideMainPanels(true) rebuilds the touch controls.
		Level.SetSetDrivingPopup (1);
		
		Panel_DrivingMode.Hide(true);
		
		vehicles[currVehicle].vehicleController.RefreshSteeringMode();
		
		HideMainPanels(true);

		// COAL MINE
		if (Level.GetGameMode() == 0) {
			Panels_Messages[13].Show(true);
		}
	}
	
	/// <summary>
	/// dir is -1 for left and 1 for right. Pressing the lit side turns the signals off, pressing
	/// the other side while one is lit switches sides, and with none lit dir is passed through.
	/// When both sides are lit, either press turns them off.
	/// </summary>
	public void TurnSignals(int dir) {
		if ( (vehicles[currVehicle].leftBlinkers) && (dir==-1) ) {
			vehicles[currVehicle].TurnSignals(0);
		} else if ( (vehicles[currVehicle].rightBlinkers) && (dir==1) ) {
			vehicles[currVehicle].TurnSignals(0);
		} else if  ( (vehicles[currVehicle].leftBlinkers) && (dir==1) ) {
			vehicles[currVehicle].TurnSignals(1);
		} else if ( (vehicles[currVehicle].rightBlinkers) && (dir==-1) ) {
			vehicles[currVehicle].TurnSignals(-1);
		} else if ( (!vehicles[currVehicle].rightBlinkers) && (!vehicles[currVehicle].leftBlinkers) ) {
			vehicles[currVehicle].TurnSignals(dir);
		}
	}
	
	public void HeadlightsPhase() {
		// Cycles 0 off, 1 low, 2 high, then back to 0, and shows the matching icon.
		headlights_phase = (headlights_phase+1)%3;
		vehicles[currVehicle].Headlights(headlights_phase);
		
		if (headlights_phase == 0) {
			headlights_off.SetActive(true);
			headlights_low.SetActive(false);
			headlights_high.SetActive(false);
		} else if (headlights_phase == 1) {
			headlights_off.SetActive(false);
			headlights_low.SetActive(true);
			headlights_high.SetActive(false);
		} else if  (headlights_phase == 2) {
			headlights_off.SetActive(false);
			headlights_low.SetActive(false);
			headlights_high.SetActive(true);
		}
	}

	
	// Handbrake
	public void Handbrake() {
		// Toggles between 0 and 1.
		handbrake_phase = (handbrake_phase+1)%2;
		
		// Phase 0 releases and phase 1 applies the brake, on both the Vehicle flag that
		// SwitchVehicle reads for the icon and the controller's handbrakeValue.
		if (handbrake_phase == 0) {
			
			handbrakeOff.SetActive(true);
			handbrakeON.SetActive(false);
			vehicles[currVehicle].handbrake = false;
			vehicles[currVehicle].vehicleController.handbrakeValue = 0.0f;

		} else if (handbrake_phase == 1) {
			
			handbrakeOff.SetActive(false);
			handbrakeON.SetActive(true);
			vehicles[currVehicle].handbrake = true;
			vehicles[currVehicle].vehicleController.handbrakeValue = 1.0f;
			
		} 
	}
	#endregion






	#region AUX FUNCTIONS
	
	// TRUE IF NIGHT
	public bool IsNight() {
		// Night is strictly between hours 0 and 7 or strictly between 19 and 24. Hours 6.5 and 20
		// count as night, but exactly 0, 7 and 19 count as day.
		bool result = false;
		
		if ( (unistorm.Hour > 0.0f && unistorm.Hour < 7.0f) || (unistorm.Hour > 19.0f && unistorm.Hour < 24.0f) ) { // NIGHT FOR PARKINGS
			result = true;
		}
		
		return result;
	}
	
	
	/// <summary>
	/// Fades the global listener volume in from 0, or out from its current level, over the given
	/// time, then sets the end value exactly. It uses frame time, so timeScale 0 stops it.
	/// </summary>
	private IEnumerator VolumeFader(bool on, float durationInSeconds) {
		if (on) {
			float currentTime = 0.0f;
			
			while (currentTime < durationInSeconds) {
				AudioListener.volume = Mathf.Lerp (0f, 1f, currentTime/durationInSeconds);
				currentTime += Time.deltaTime;
				yield return null;
			}
			
			AudioListener.volume = 1.0f;
		} else {
			float startA = AudioListener.volume;
			float currentTime = 0.0f;
			
			while (currentTime < durationInSeconds) {
				AudioListener.volume = Mathf.Lerp (startA, 0f, currentTime/durationInSeconds);
				currentTime += Time.deltaTime;
				yield return null;
			}
			
			AudioListener.volume = 0f;
		}
		
		yield break;
	}







	// FUNCTIONS TO WORK WITH NEW PEDALS & HELM

	public void SliderGas() {
		// Slider pedals read inverted: a slider value of 0.25 gives 0.75 gas. The brake and clutch
		// handlers below use the same mapping.
		if (vehicles[currVehicle].vehicleController != null) {
			vehicles[currVehicle].vehicleController.gas = 1.0f-slider_gas.value;
		}
	}

	public void SliderBrake() {
		if (vehicles[currVehicle].vehicleController != null) {
			vehicles[currVehicle].vehicleController.brakeValue = 1.0f-slider_brake.value;
		}
	}

	public void SliderClutch() {
		if (vehicles[currVehicle].vehicleController != null) {
			vehicles[currVehicle].vehicleController.clutch = 1.0f-slider_clutch.value;
		}
	}

	/// <summary>
	/// Maps the shared unload slider to a tipping direction: below 0.45 gives -1, 0.45 to 0.65
	/// gives 0, and above 0.65 gives 1. The dumper and cat haul share the slider and are told apart
	/// by id.
	/// </summary>
	public void SliderDumper() {
		
		// DUMPER
		if (vehicles[currVehicle].id == 0) {
			
			if (slider_unload_dump.value<0.45f) {
				vehicles[currVehicle].dumpertruck.dipper_dir = -1;
			} else if (slider_unload_dump.value >=0.45f && slider_unload_dump.value<=0.65f ) {
				vehicles[currVehicle].dumpertruck.dipper_dir = 0;
			} else if (slider_unload_dump.value>0.65f) {
				vehicles[currVehicle].dumpertruck.dipper_dir = 1;
			}
			
		}
		// CATHAUL
		else if (vehicles[currVehicle].id == 2) {
			
			if (slider_unload_dump.value<0.45f) {
				vehicles[currVehicle].cathaul.dipper_dir = -1;
			} else if (slider_unload_dump.value >=0.45f && slider_unload_dump.value<=0.65f ) {
				vehicles[currVehicle].cathaul.dipper_dir = 0;
			} else if (slider_unload_dump.value>0.65f) {
				vehicles[currVehicle].cathaul.dipper_dir = 1;
			}
			
		}
	}

	public void SliderGarbage() {
		
		// GARBAGE TRUCK
		if (vehicles[currVehicle].id == 8) {
			
			if (slider_garbage.value<0.45f) {
				vehicles[currVehicle].garbagetruck.base_dir = -1;
			} else if (slider_garbage.value >=0.45f && slider_garbage.value<=0.65f ) {
				vehicles[currVehicle].garbagetruck.base_dir = 0;
			} else if (slider_garbage.value>0.65f) {
				vehicles[currVehicle].garbagetruck.base_dir = 1;
			}
			
		}
	}

	public void SliderTowtruck() {

		// TOW TRUCK
		if (vehicles[currVehicle].id == 10) {
			
			// The tow truck uses the opposite sign: low slider values give hook_dir 1 and high
			// values give -1.
			if (slider_towtruck.value<0.45f) {
				vehicles[currVehicle].towtruck.hook_dir = 1;
			} else if (slider_towtruck.value >=0.45f && slider_towtruck.value<=0.65f ) {
				vehicles[currVehicle].towtruck.hook_dir = 0;
			} else if (slider_towtruck.value>0.65f) {
				vehicles[currVehicle].towtruck.hook_dir = -1;
			}
			
		}
	}

	// EXCAVATOR
	public void Joystick_Left_Excavator() {
		
		// The joystick handlers copy the stick's x and y deltas into the direction fields of the
		// matching vehicle part. The id check makes an event for another vehicle's joystick do
		// nothing.
		if (vehicles[currVehicle].id == 1) {
			
			vehicles[currVehicle].excavator.base_dir = joystick_left_excavator.parameterDelta.x;
			vehicles[currVehicle].excavator.stick_dir = joystick_left_excavator.parameterDelta.y;
		} 
	}
	
	public void Joystick_Right_Excavator() {
		
		if (vehicles[currVehicle].id == 1) {
			
			vehicles[currVehicle].excavator.boom_dir = joystick_right_excavator.parameterDelta.y;
			vehicles[currVehicle].excavator.bucket_dir = joystick_right_excavator.parameterDelta.x;
			
		} 
	}
	
	public void Joystick_Bulldozer() {
		
		// BULLDOZER
		if (vehicles[currVehicle].id == 3) {

			// The bulldozer's vertical axis is negated before it is applied to brat_dir.
			vehicles[currVehicle].bulldozer.brat_dir = -joystick_bulldozer.parameterDelta.y;
			vehicles[currVehicle].bulldozer.bucket_dir = joystick_bulldozer.parameterDelta.x;
		} 
	}
	
	// LOGTRUCK
	public void Joystick_Left_Logtruck() {
		
		if (vehicles[currVehicle].id == 4) {
			vehicles[currVehicle].logtruck.base_dir = joystick_left_logtruck.parameterDelta.x;
			vehicles[currVehicle].logtruck.brat2_dir = joystick_left_logtruck.parameterDelta.y;
		}
	}

	public void Joystick_Right_Logtruck() {
		
		if (vehicles[currVehicle].id == 4) {
			vehicles[currVehicle].logtruck.bratext_dir = joystick_right_logtruck.parameterDelta.y;
			vehicles[currVehicle].logtruck.claw_dir = joystick_right_logtruck.parameterDelta.x;
		}
	}


	// FORKLIFT
	public void Joystick_Forklift() {
		
		if (vehicles[currVehicle].id == 5) { // FORKLIFT
			vehicles[currVehicle].forklift.brat_dir = joystick_forklift.parameterDelta.x;
			vehicles[currVehicle].forklift.furca_dir = joystick_forklift.parameterDelta.y;
		}
	}

	// MACARA
	public void Joystick_Left_Macara() {
		
		if (vehicles[currVehicle].id == 7) { // MACARA
			vehicles[currVehicle].macara.baza_dir = joystick_left_macara.parameterDelta.x;
			vehicles[currVehicle].macara.brat_dir = joystick_left_macara.parameterDelta.y;
		}
	}

	public void Joystick_Right_Macara() {
		
		if (vehicles[currVehicle].id == 7) { // MACARA
			vehicles[currVehicle].macara.bratext_dir = joystick_right_macara.parameterDelta.y;
			vehicles[currVehicle].macara.lant_dir = joystick_right_macara.parameterDelta.x;
		}
	}
	#endregion





	#region POPUP XP

	/// <summary>
	/// Shows the message with +xp on a second line and credits the XP at once, with no level-up
	/// check. Example: ("GOOD JOB!", 1000) shows GOOD JOB! above +1000.
	/// </summary>
	public void PopupXP(string s, int xp) {
		popup.PopupText(s+"\n+"+xp, 0);
		Level.SetTotalXP(Level.GetTotalXP()+xp);
	}

	#endregion




	#region WEATHER - TIME
	/// <summary>
	/// Level scenes take the start hour from maplevel.hour, and free ride uses 12. Snow mode then
	/// overrides both the start hour and the current hour to 16 and sets forecaster 2 and month
	/// counter 12.
	/// </summary>
	private void WeatherTime() {


		if (Level.freeride == 0) {
			unistorm.startTimeHour = maplevel.hour;
		} else {
			unistorm.startTimeHour = 12.0f;
		}

		if (Level.GetGameMode () == 8) {
			unistorm.weatherForecaster = 2;
			unistorm.monthCounter = 12;
			unistorm.startTimeHour = 16.0f;
			unistorm.Hour = 16.0f;
			unistorm.hour16 = true;
		}
	}
	#endregion





	#region SOUND

	public void PlayStarSound() {
	}

	#endregion
	







	#region ANIMS

	/// <summary>
	/// Waits until animation stops, plays the star sound, then starts the next star's clip if
	/// tot_stars allows and waits on it the same way. Example: with tot_stars 2, star0 plays, then
	/// star1, and the chain ends after star1's sound.
	/// </summary>
	private IEnumerator WaitForAnimation(Animation animation, int tot_stars, int c_star)
	{
		do
		{
			yield return null;
		} while (animation.isPlaying);
		
		star_fx.Play();
		
		if (c_star == 1) {
			if (tot_stars>1) {
				star1_anim.Play ("star1");
				StartCoroutine(WaitForAnimation(star1_anim, tot_stars, 2));
			}
		} else if (c_star==2)
		{
			if (tot_stars>2) {
				star2_anim.Play ("star2");

				StartCoroutine(WaitForAnimation(star2_anim, tot_stars, 3));
			}
		}
		
		yield break;
	}

	#endregion






	#region DEVICE ADAPT

	/// <summary>
	/// Sets the far plane and per-layer cull distances on the main camera. Unity treats a 0 entry
	/// as using the far plane, so only the listed layers get their own limits. The banks layer uses
	/// d_traffic - 50, so 110 gives 60. Fog starts at 80 and ends at d_main.
	/// </summary>
	private void CameraCullDistances(float d_main, float d_buildings, float d_traffic, float d_vegetation, float d_streetobjects, float d_roads) {
		
		Camera cam = main_camera.gameObject.GetComponent<Camera>();
		
		cam.farClipPlane = d_main;
		
		float[] distances = new float[32];
		
		// DEFAULTS
		distances[4] = 200.0f;	// WATER
		distances[14] = d_buildings;	// BUILDINGS
		distances[11] = d_traffic;	// TRAFFIC
		distances[16] = d_vegetation; // VEGE
		distances[15] = d_streetobjects; // street obj
		distances[17] = d_roads; // roads
		distances[23] = d_traffic-50; // banks
		distances [28] = 200.0f; // TRIGGERGUIDE
		distances [26] = 100f; // UI
		distances [27] = d_streetobjects; // BORDERSVALLA

		cam.layerCullDistances = distances;
		
		RenderSettings.fogStartDistance = 80f;
		RenderSettings.fogEndDistance = d_main;
	}

	/// <summary>
	/// Applies the saved device tier 0 to 3: cull distances, no sun shadows, a quality level (tiers
	/// 2 and 3 share level 2) and a 0.035 s physics step, about 28.6 steps per second. Tier 0 also
	/// turns fog off. Another tier value changes none of these. disable_fog is also set when the
	/// graphics device name contains nvidia in either of the two casings checked.
	/// </summary>
	private void DeviceRange () {
		
		if (Level.GetDeviceRange() == 0) { // NORMAL -- 25% OF QUALITY

			CameraCullDistances(120f,120f,110f,70f,50f,120f);
			
			disable_fog=true;

			RenderSettings.fog=false;
			sun_light.shadows = LightShadows.None;

			// SET QUAILTY & CAMERA SENSITIVITY

			QualitySettings.SetQualityLevel(0, true);
			
			Time.fixedDeltaTime = 0.035f;
			
		} else if (Level.GetDeviceRange() == 1) { // MEDIUM

			CameraCullDistances(150f,150f,135f,70f,60f,150f);
			
			disable_fog= false;

			sun_light.shadows = LightShadows.None;
			
			// SET QUAILTY & CAMERA SENSITIVITY
			
			QualitySettings.SetQualityLevel(1, true);
			
			Time.fixedDeltaTime = 0.035f;
			
		} else if (Level.GetDeviceRange() == 2) { // HIGH
			
			CameraCullDistances(450f,170f,150f,120f,70f,450f);
			
			disable_fog= false;
			
			sun_light.shadows = LightShadows.None;
			
			// SET QUAILTY & CAMERA SENSITIVITY
			
			QualitySettings.SetQualityLevel(2, true);
			
			Time.fixedDeltaTime = 0.035f;
			
		} else if (Level.GetDeviceRange() == 3) { // EXCELLENT
			
			CameraCullDistances(600f,220f,180f,100f,100f,600f);
			
			disable_fog= false;
			
			sun_light.shadows = LightShadows.None;
			
			// SET QUAILTY & CAMERA SENSITIVITY
			
			QualitySettings.SetQualityLevel(2, true);
			
			Time.fixedDeltaTime = 0.035f;
			
		}

		if (SystemInfo.graphicsDeviceName.Contains("nvidia") || SystemInfo.graphicsDeviceName.Contains("NVIDIA")) {
			disable_fog= true;
		}
	}

	#endregion







	#region OTHER FUNCTIONS
	/// <summary>
	/// Parses the first six characters as RRGGBB hex with full alpha, so FF8000 gives 255, 128, 0.
	/// Fewer than six characters make Substring throw, non-hex digits make byte.Parse throw, and a
	/// leading # is not skipped.
	/// </summary>
	public static Color HexToColor(string hex) {
		byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
		return new Color32(r,g,b, 255);
	}
	#endregion
}
