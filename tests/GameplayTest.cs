/*
 * Plays the "Gameplay" scene as a player would, through host lines such as "down W", "press",
 * "drag", "key Escape" and "call MainGameplay.…" and through Engine.Run and Engine.Frame, then
 * reads the dashboard, the vehicles and the values Level stores. Every test starts the scene
 * through Play, which stores the mode and the popup answer, loads the scene and runs it, so
 * MainGameplay.Instance is only there after that call. Choices the scene reads while starting,
 * such as driving mode or gearbox, are stored before Play. GameTest's constructor resets the
 * engine and these statics, so no test sees another's state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What the player does in the "Gameplay" scene, then the rules it rests on.</summary>
public class GameplayTest : GameTest
{
	/// <summary>
	/// Read on each use, so it is the instance of the scene the current test loaded.
	/// </summary>
	static MainGameplay Main => MainGameplay.Instance;

	/// <summary>
	/// Follows currVehicle, so after SwitchVehicle it is vehicles[1].
	/// </summary>
	static Vehicle Current => Main.vehicles[Main.currVehicle];

	/// <summary>Starts level 0 of the mode as the menu does, the driving-mode popup already answered.</summary>
	static void Play(int mode, float seconds = 3f, int popup = 1)
	{
		Level.SetGameMode(mode);
		Level.loadGame = 1;
		// With the default 1 the driving-mode popup counts as answered; 0 leaves Panel_DrivingMode
		// open with the dashboard hidden.
		Level.SetSetDrivingPopup(popup);
		Engine.LoadScene("Gameplay");
		// The default 3 s is past ignition: at 0.3 s the engine is still off, by 0.8 s it runs.
		Engine.Run(seconds);
	}

	// The dashboard's light icon, then the vehicle's lights on.
	static string Lights() => (Main.headlights_off.activeSelf ? "off" : "") + (Main.headlights_low.activeSelf ? "low" : "") + (Main.headlights_high.activeSelf ? "high" : "")
		+ " " + (Current.lights_low.activeSelf ? "low" : "") + (Current.lights_high.activeSelf ? "high" : "");

	/// <summary>
	/// Whether destination point N of the loaded level is active.
	/// </summary>
	static bool Shown(int destination) => Main.maplevel.DestinationPoints[destination].gameObject.activeSelf;

	// ---- what the player does ----

	[Fact]
	public void Start_spawns_the_modes_vehicles_at_the_spawn_points_and_starts_the_engine()
	{
		// Only 0.3 s, so the engine is not on yet and the state before ignition can be read.
		Play(0, 0.3f);
		Assert.Equal(new[] { "dumpertruck(Clone)", "excavator(Clone)" }, Main.vehicles.Select(v => v.name));
		Assert.Equal((Main.maplevel.SpawnPoint0.position, Main.maplevel.SpawnPoint1.position), (Main.vehicles[0].transform.position, Main.vehicles[1].transform.position));
		// Before ignition both handbrakes are at 1 and the second vehicle is parked as kinematic.
		Assert.Equal((true, 1f, 1f), (Main.vehicles[1].rigidbody.isKinematic, Main.vehicles[0].vehicleController.handbrakeValue, Main.vehicles[1].vehicleController.handbrakeValue));
		Assert.Equal((true, true, true, false), (Main.map.mapIndex[0].activeSelf, Main.Panels_Messages[13].active, Shown(0), Main.engine_on));
		Engine.Run(0.5f);
		// Half a second later the engine is on, its start sound plays and the current vehicle's
		// handbrake is off, while the other stays kinematic.
		Assert.Equal((true, true, 0f, true), (Main.engine_on, Main.vehicles[0].start_engine.isPlaying, Main.vehicles[0].vehicleController.handbrakeValue, Main.vehicles[1].rigidbody.isKinematic));
		Assert.Equal(Main.vehicles[0].GetComponent<VehicleCameras>().points[0].position, Main.main_camera.transform.position);
	}

	[Fact]
	public void Driving_with_W_moves_the_speedometer_timer_and_gear()
	{
		Play(0);
		Do("down W");
		Engine.Run(2f);
		Assert.True(int.Parse(Main.val_speed.text) > 10);
		// "D" is the automatic label for drivetrain gear 2, as in the gear-label theory.
		Assert.Equal(("KM/H", "00:04", "D"), (Main.val_speed_metric.text, Main.val_time.text, Main.val_gear.text));
		Assert.True(Main.rpm_progressbar.value > 0.5f);
	}

	[Fact]
	public void Escape_pauses_the_game_and_Escape_again_resumes_it()
	{
		Play(0);
		Do("key Escape");
		// Read right after pausing; two seconds later clock and vehicle must not have moved, since
		// timeScale is 0.
		string time = Main.val_time.text;
		Vector3 at = Current.transform.position;
		Engine.Run(2f);
		Assert.Equal((true, 0f, true, false, time, at), (Main.Panel_Pause.active, Time.timeScale, AudioListener.pause, Main.Panel_Dashboard.active, Main.val_time.text, Current.transform.position));
		Do("key Escape");
		// Resuming restores time scale, audio and dashboard at once, without running a frame.
		Assert.Equal((false, 1f, false, true), (Main.Panel_Pause.active, Time.timeScale, AudioListener.pause, Main.Panel_Dashboard.active));
	}

	[Fact]
	public void SwitchVehicle_parks_the_dumper_and_hands_controls_and_camera_to_the_excavator()
	{
		Play(0);
		Do("call MainGameplay.SwitchVehicle");
		Assert.Equal((1, true, false), (Main.currVehicle, Main.vehicles[0].rigidbody.isKinematic, Main.vehicles[1].rigidbody.isKinematic));
		// Handbrakes swap too: 1 on the parked vehicle, 0 on the driven one.
		Assert.Equal((1f, 0f), (Main.vehicles[0].vehicleController.handbrakeValue, Main.vehicles[1].vehicleController.handbrakeValue));
		// The dashboard follows the new vehicle: no blinker button, but a light switch.
		Assert.Equal((false, true), (Main.btn_blinkerL.activeSelf, Main.btn_lightsswitch.activeSelf));
		Assert.Equal(Main.vehicles[1].GetComponent<VehicleCameras>().points[0].position, Main.main_camera.transform.position);
	}

	[Fact]
	public void Light_signal_and_handbrake_buttons_work_the_vehicle_and_the_dashboard()
	{
		Play(0);
		Do("call MainGameplay.TurnSignals 1");
		Assert.Equal((false, true), (Current.blinker_left.activeSelf, Current.blinker_right.activeSelf));
		Do("call MainGameplay.HeadlightsPhase");
		Assert.Equal("low low", Lights());
		Do("call MainGameplay.Handbrake");
		Assert.Equal((true, false), (Main.handbrakeON.activeSelf, Main.handbrakeOff.activeSelf));
		// The two buttons keep their own cycles.
		Do("call MainGameplay.HeadlightsPhase");
		Assert.Equal("high high", Lights());
		// The handbrake holds the vehicle against the throttle until it is let off.
		Vector3 at = Current.transform.position;
		Do("down W");
		Engine.Run(3f);
		// After 3 s of throttle the vehicle has not moved at all.
		Assert.Equal((true, at), (Current.handbrake, Current.transform.position));
		Do("call MainGameplay.Handbrake");
		Assert.Equal((false, true), (Main.handbrakeON.activeSelf, Main.handbrakeOff.activeSelf));
		Engine.Run(1f);
		Assert.False(Current.handbrake);
		// One second after release the same held throttle moves it more than 1 m.
		Assert.True(Vector3.Distance(at, Current.transform.position) > 1f);
	}

	[Fact]
	public void PopupXP_shows_the_message_in_red_and_saves_the_XP()
	{
		Play(0);
		Main.PopupXP("GOOD JOB!", 1000);
		Engine.Frame();
		// The text is message, newline, plus sign and amount, so "GOOD JOB!" and 1000 give "GOOD
		// JOB!\n+1000"; an XP popup is red with its own sound.
		Assert.Equal(("GOOD JOB!\n+1000", Main.popup.color_red, true), (Main.popup.txt_popup.text, Main.popup.txt_popup.color, Main.popup.audio_red.isPlaying));
		// PlayerPrefs start empty in each test, so the total equals this one award.
		Assert.Equal(1000, Level.GetTotalXP());
	}

	[Fact]
	public void DrivingModeSet_closes_the_first_time_popup_and_shows_the_chosen_controls()
	{
		Play(0, 3f, 0);
		Assert.Equal((true, false), (Main.Panel_DrivingMode.active, Main.Panel_Dashboard.active));
		// Stored before DrivingModeSet, which applies it: mode 1 shows the steering buttons.
		Level.SetDrivingMode(1);
		Do("call MainGameplay.DrivingModeSet");
		Engine.Run(0.5f);
		// The stored popup answer turns to 1, the same value Play stores to skip the popup.
		Assert.Equal((false, true, true, 1), (Main.Panel_DrivingMode.active, Main.Panel_Dashboard.active, Main.Container_SteeringButtons.activeSelf, Level.GetSetDrivingPopup()));
		Do("press btn_steer_right");
		// A held button gives full right steer, and releasing it centres the wheels at once, with
		// no frame run.
		Assert.Equal(1f, Current.vehicleController.steer);
		Do("release btn_steer_right");
		Assert.Equal(0f, Current.vehicleController.steer);
	}

	[Fact]
	public void SetNextDestination_moves_the_marker_to_the_next_point()
	{
		Play(0);
		Assert.Equal(Main.maplevel.DestinationPoints[0].position.x, Main.minimap.gps_destination.position.x);
		Do("call MainGameplay.SetNextDestination");
		// In mode 0 the reached point hides as the next shows; modes 5 and 7 keep it, per the
		// theory below.
		Assert.Equal((false, true), (Shown(0), Shown(1)));
		Assert.Equal(Main.maplevel.DestinationPoints[1].position.x, Main.minimap.gps_destination.position.x);
	}

	// ---- the rules ----

	[Theory]
	[InlineData(0, false, false, false)]
	[InlineData(1, true, false, false)]
	[InlineData(2, false, true, false)]
	[InlineData(3, false, false, true)]
	public void Each_driving_mode_shows_its_steering_and_gearbox(int mode, bool buttons, bool wheel, bool hshifter)
	{
		Level.SetDrivingMode(mode);
		Play(0);
		// Mode 0 shows no steering controls, 1 the buttons, 2 the wheel, 3 the H shifter with its
		// clutch; every mode but 3 keeps the automatic gearbox.
		Assert.Equal((buttons, wheel, hshifter, hshifter, !hshifter), (Main.Container_SteeringButtons.activeSelf, Main.steering_wheel.visible, Main.btn_clutch.activeSelf, Main.hshifter_gearbox.activeSelf, Main.automatic_gearbox.activeSelf));
	}

	[Fact]
	public void Turning_the_steering_wheel_steers_and_letting_go_straightens_the_wheels()
	{
		Level.SetDrivingMode(2);
		Play(0);
		Do("press steering_wheel");
		// A drag of 135 across gives half steer, 0.5.
		Do("drag steering_wheel 135 0");
		Assert.Equal(0.5f, Current.vehicleController.steer);
		Do("release steering_wheel");
		Engine.Run(1f);
		Assert.Equal(0f, Current.vehicleController.steer);
	}

	[Theory]
	[InlineData(5000f, 1.0f, 1f, false)] // rpm past 500 but 1.25 s not gone
	[InlineData(450f, 2.0f, 1f, false)]  // 1.25 s gone but rpm held under 500
	[InlineData(5000f, 1.4f, 0f, true)]  // both: released, engine heard
	public void Ignition_holds_full_gas_until_rpm_passes_500_and_1_25_s_have_gone(float max_rpm, float seconds, float gas, bool sounds)
	{
		Play(0, 0.1f);
		// An engine idling at 300 rpm.
		Current.vehicleController.drivetrain.minRPM = 300f;
		// maxRPM caps the rpm, so with 450 it never passes 500 and the ignition keeps full gas
		// however long it runs.
		Current.vehicleController.drivetrain.maxRPM = max_rpm;
		// Waiting for engine_on makes the seconds count from ignition.
		while (!Main.engine_on)
			Engine.Frame();
		// Row 1 stops at 1.0 s, short of 1.25 s; row 3 at 1.4 s meets both conditions, so gas
		// drops to 0 and the sound controller plays.
		Engine.Run(seconds);
		Assert.Equal((gas, sounds), (Current.vehicleController.gas, Current.soundController.playsounds));
	}

	[Fact]
	public void Stalling_under_100_rpm_stops_the_engine_and_returns_the_H_shifter_to_N()
	{
		Level.SetDrivingMode(3);
		Play(0);
		// C works the clutch: held down, the drag below engages a gear.
		Do("down C");
		Do("drag hshifter -50 50");
		Do("release hshifter");
		// Gear 2 is manual first: the label is the index minus one, as the label theory shows gear
		// 4 as "3".
		Assert.Equal(2, Current.vehicleController.drivetrain.gear);
		Do("up C");
		Engine.Run(1f);
		// Letting the clutch up in first with the engine idling stalls it: engine off, gear back
		// to N at 1, sounds stopped.
		Assert.Equal((false, 1, false), (Main.engine_on, Current.vehicleController.drivetrain.gear, Current.soundController.playsounds));
		Assert.Equal(Main.hShifter.gear_n.transform.position, Main.hShifter.transform.position);
	}

	[Fact]
	public void H_shifter_dropped_without_the_clutch_lands_in_N()
	{
		Level.SetDrivingMode(3);
		Play(0);
		Do("drag hshifter -50 50");
		Do("release hshifter");
		// The same drag without the clutch leaves gear 1, N, and the knob goes back to its N
		// position.
		Assert.Equal(1, Current.vehicleController.drivetrain.gear);
		Assert.Equal(Main.hShifter.gear_n.transform.position, Main.hShifter.transform.position);
	}

	[Theory]
	[InlineData(0, 0, "R")]
	[InlineData(0, 1, "N")]
	[InlineData(0, 2, "D")]
	[InlineData(1, 0, "R")]
	[InlineData(1, 1, "N")]
	[InlineData(1, 4, "3")]
	public void Gear_label_shows_R_N_D_or_the_manual_number(int gearbox, int gear, string label)
	{
		// 0 selects the automatic gearbox, read from val_gear, 1 the manual one, read from
		// val_gear_man.
		Level.SetGear(gearbox);
		Play(0);
		Current.vehicleController.drivetrain.gear = gear;
		Engine.Frame();
		Assert.Equal(label, (gearbox == 0 ? Main.val_gear : Main.val_gear_man).text);
	}

	[Fact]
	public void Timer_shows_125_seconds_as_02_05()
	{
		Play(0, 0.05f);
		// Frames a little over a second: one counted second each.
		for (int i = 0; i < 125; i++)
			Engine.Frame(1.01f);
		// 125 counted seconds are 2 minutes and 5 seconds, shown as 02:05.
		Assert.Equal("02:05", Main.val_time.text);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(3)]
	[InlineData(4)]
	public void SwitchVehicle_in_modes_1_3_and_4_frees_the_other_vehicle_and_its_trailer(int mode)
	{
		Play(mode);
		Do("call MainGameplay.SwitchVehicle");
		Assert.Equal((1, true, false), (Main.currVehicle, Main.vehicles[0].rigidbody.isKinematic, Main.vehicles[1].rigidbody.isKinematic));
		// A vehicle without a trailer passes; one with a trailer must have it freed as well.
		Assert.True(Main.vehicles[1].trailer == null || !Main.vehicles[1].trailer.rigidbody.isKinematic);
	}

	[Theory]
	[InlineData(45f, true)]
	[InlineData(55f, false)]
	public void Switch_button_shows_only_while_both_vehicles_are_within_50_m(float distance, bool shown)
	{
		Play(0);
		// The second vehicle is put distance metres along x from the first: 45 is within 50, 55 is
		// not; one frame then updates the button.
		Main.vehicles[1].transform.position = Main.vehicles[0].transform.position + new Vector3(distance, 0, 0);
		Engine.Frame();
		Assert.Equal(shown, Main.btn_switchvehicle.activeSelf);
	}

	[Theory]
	[InlineData(0, -1, true, false)]
	[InlineData(-1, -1, false, false)]
	[InlineData(-1, 1, false, true)]
	[InlineData(1, 1, false, false)]
	[InlineData(1, -1, true, false)]
	public void TurnSignals_from_each_state(int before, int pressed, bool left, bool right)
	{
		// -1 is left and 1 is right: pressing the lit side again turns it off, pressing the other
		// side switches over, and from off a press lights that side.
		Play(0);
		if (before != 0)
			Do("call MainGameplay.TurnSignals " + before);
		Do("call MainGameplay.TurnSignals " + pressed);
		Assert.Equal((left, right), (Current.blinker_left.activeSelf, Current.blinker_right.activeSelf));
	}

	[Fact]
	public void Headlights_cycle_off_low_high_and_engine_stop_resets_them()
	{
		Play(0);
		string[] seen = new string[3];
		for (int i = 0; i < 3; i++)
		{
			Do("call MainGameplay.HeadlightsPhase");
			seen[i] = Lights();
		}
		// Three presses from off give low, high and off again; "off " keeps its space because
		// Lights puts the icon before a space and no vehicle light is on.
		Assert.Equal(new[] { "low low", "high high", "off " }, seen);
		Do("call MainGameplay.HeadlightsPhase");
		Do("call MainGameplay.HeadlightsPhase");
		// Two more presses leave high on; stopping the engine must turn it off and restart the
		// cycle, so the next press gives low.
		Do("call MainGameplay.StartStopEngine false");
		Assert.False(Current.lights_high.activeSelf);
		Do("call MainGameplay.HeadlightsPhase");
		Assert.Equal("low low", Lights());
	}

	[Fact]
	public void Pause_in_multiplayer_keeps_time_and_audio_running()
	{
		Level.multiplayer = 1;
		Play(2);
		Do("key Escape");
		// In multiplayer the pause panel opens but timeScale stays 1 and audio keeps playing.
		Assert.Equal((true, 1f, false), (Main.Panel_Pause.active, Time.timeScale, AudioListener.pause));
	}

	[Theory]
	[InlineData(5, true, true)]
	[InlineData(7, true, true)]
	[InlineData(8, false, false)]
	public void SetNextDestination_keeps_earlier_points_for_garbage_and_cars_and_shows_none_for_snow(int mode, bool first, bool second)
	{
		Play(mode);
		Do("call MainGameplay.SetNextDestination");
		// Modes 5 and 7 keep point 0 shown next to point 1 and the marker; mode 8 shows neither
		// point 1 nor the marker and hides point 0 too.
		Assert.Equal((first, second, second), (Shown(0), Shown(1), Main.minimap.gps_destination.gameObject.activeSelf));
	}

	[Fact]
	public void A_hidden_point_shows_again_3_s_after_Unhide()
	{
		Play(0);
		Point point = Main.maplevel.DestinationPoints[0].GetComponent<Point>();
		// Hide then Unhide at once: the point stays hidden at 2.9 s and shows again by 3.1 s.
		point.Hide();
		point.Unhide();
		Engine.Run(2.9f);
		Assert.False(point.to_hide.activeSelf);
		Engine.Run(0.2f);
		Assert.True(point.to_hide.activeSelf);
	}

	[Fact]
	public void A_second_popup_waits_3_s_after_the_first()
	{
		Play(0, 4f);
		Main.popup.PopupText("first", 1);
		Main.popup.PopupText("second", 2);
		Engine.Frame();
		// Popup type 1 is green and 2 blue; the second waits unseen while the first shows.
		Assert.Equal(("first", Main.popup.color_green), (Main.popup.txt_popup.text, Main.popup.txt_popup.color));
		Engine.Run(2.9f);
		Assert.Equal("first", Main.popup.txt_popup.text);
		Engine.Run(0.2f);
		Assert.Equal(("second", Main.popup.color_blue), (Main.popup.txt_popup.text, Main.popup.txt_popup.color));
	}

	[Fact]
	public void Free_ride_spawns_at_the_maps_points_without_a_level()
	{
		Level.freeride = 1;
		Play(1, 0.3f);
		// In free ride the vehicles start at the map's free-ride spawns instead of a level's spawn
		// points.
		Assert.Equal((Main.map.free_ride_spawn.position, Main.map.free_ride_spawn2.position), (Main.vehicles[0].transform.position, Main.vehicles[1].transform.position));
		// No "level0" object is loaded and message panel 3 stays hidden.
		Assert.Equal((null, false), (GameObject.Find("level0"), Main.Panels_Messages[3].active));
	}
}
