/*
 * Tests drive the gameplay scene: Play sets the static Level state, loads "Gameplay", runs it for
 * one second and returns the MainGameplay singleton. Each test then sends text commands through Do
 * (call, drag, slide, press, release, enter, exit, wait, key, down). It asserts on UI labels, tool
 * directions, joint angles and the progress Level saves. Any Level value a test needs, such as
 * stars, XP, driving mode or level info, is set before Play loads the scene. Excavating, Stick and
 * Bucket build joystick sequences for the excavator, and StarsOn counts lit stars.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The vehicles' tools worked from the HUD, the goals and the result screen.</summary>
public class ToolsTest : GameTest
{
	/// <summary>
	/// Running one second after the load lets the scene start up before the test acts. The level
	/// defaults to map level 0.
	/// </summary>
	static MainGameplay Play(int mode, int level = 0)
	{
		Level.SetGameMode(mode);
		Level.map_level = level;
		Level.loadGame = 1;
		Level.SetSetDrivingPopup(1);
		Engine.LoadScene("Gameplay");
		Engine.Run(1);
		return MainGameplay.Instance;
	}

	// The coal mine's excavator, its joysticks shown.
	static Excavator Excavating()
	{
		// SwitchVehicle selects vehicles[1], which owns the returned excavator, and ActionButton
		// then brings up its controls.
		MainGameplay main = Play(0);
		Do("call MainGameplay.SwitchVehicle");
		Do("call MainGameplay.ActionButton");
		return main.vehicles[1].excavator;
	}

	static void Stick(string stick, float dx, float dy, float seconds)
	{
		// InvariantCulture writes decimals with a point, so a value like 0.5 never becomes "0,5"
		// and splits into two tokens.
		Do(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2}", stick, dx, dy));
		Do("wait " + seconds.ToString(CultureInfo.InvariantCulture));
		Do("release " + stick);
	}

	// Opens (dx < 0) or closes the bucket for that long.
	static void Bucket(float dx, float seconds) => Stick("joystick_right_excavator", dx, 0, seconds);

	/// <summary>
	/// Each active lit-star object counts once, giving 0 to 3.
	/// </summary>
	static int StarsOn(MainGameplay main) => new[] { main.star_on_0, main.star_on_1, main.star_on_2 }.Count(s => s.activeSelf);

	[Fact]
	public void Excavator_joysticks_dig_and_pour_into_the_dumper()
	{
		Excavating();
		// Open the bucket for 2 s, enter the ground, close it for 4 s to scoop, then open it for 2
		// s to pour. The final wait lets the pour finish.
		Bucket(-100, 2);
		Do("enter excavator(Clone) TerenExcavabil");
		Bucket(100, 4);
		Bucket(-100, 2);
		Do("wait 3");
		Assert.Equal("25%", MainGameplay.Instance.val_load_progress.text);
	}

	[Fact]
	public void Finish_shows_the_result_2_5_s_later_with_time_xp_and_stars_and_opens_the_next_level()
	{
		MainGameplay main = Play(0);
		Do("call MainGameplay.EnteredFinish");
		// The panel is still hidden at 2.3 s and shown by 2.6 s, which brackets the 2.5 s delay.
		Do("wait 2.3");
		Assert.False(main.Panel_Winfail.active);
		Do("wait 0.3");
		Assert.True(main.Panel_Winfail.active);
		Assert.Equal(("LEVEL COMPLETE", "00:03", "5,500 XP", 3), (main.winfail_title.text, main.val_finish_time.text, main.val_finish_xp.text, StarsOn(main)));
		// The finished level reads 2 and the next one reads 1, with 3 stars saved and 5500 total
		// XP.
		Assert.Equal((2, 1, 3, 5500), (Level.GetLevelInfo(0, 0), Level.GetLevelInfo(0, 1), Level.GetLevelStars(0, 0), Level.GetTotalXP()));
	}

	[Theory]
	[InlineData(0, "slider_unload_dump", 0.44f, -1)]
	[InlineData(0, "slider_unload_dump", 0.45f, 0)]
	[InlineData(0, "slider_unload_dump", 0.65f, 0)]
	[InlineData(0, "slider_unload_dump", 0.66f, 1)]
	[InlineData(5, "slider_garbage", 0.2f, -1)]
	[InlineData(5, "slider_garbage", 0.9f, 1)]
	[InlineData(7, "slider_towtruck", 0.2f, 1)]
	[InlineData(7, "slider_towtruck", 0.6f, 0)]
	[InlineData(7, "slider_towtruck", 0.9f, -1)]
	public void Sliders_move_the_tool_one_way_below_0_45_stop_it_to_0_65_and_move_it_back_above(int mode, string slider, float value, int dir)
	{
		Vehicle v = Play(mode).vehicles[0];
		Do("call MainGameplay.ActionButton");
		Do("slide " + slider + " " + value.ToString(CultureInfo.InvariantCulture));
		// The mode picks the direction field: 0 is the dumper's dipper, 5 is the garbage truck's
		// base, and anything else is the tow hook. The tow truck runs the other way: 0.2 gives 1
		// and 0.9 gives -1.
		Assert.Equal(dir, mode == 0 ? v.dumpertruck.dipper_dir : mode == 5 ? v.garbagetruck.base_dir : v.towtruck.hook_dir);
	}

	[Fact]
	public void The_held_slider_tips_the_dumper_and_once_released_springs_back_and_stops_it()
	{
		MainGameplay main = Play(0);
		Do("call MainGameplay.ActionButton");
		// Pressing before sliding makes the slider count as held, so its value stays at 0.9
		// instead of springing back.
		Do("press slider_unload_dump");
		Do("slide slider_unload_dump 0.9");
		Do("wait 1");
		Assert.Equal(0.9f, main.slider_unload_dump.value);
		// DeltaAngle maps the 0–360 Euler angle into -180..180, so a tip reads as 10–50 degrees
		// rather than, say, 350.
		Assert.InRange(Mathf.DeltaAngle(0, main.vehicles[0].dumpertruck.dipper.localEulerAngles.x), 10, 50);
		Do("release slider_unload_dump");
		Do("wait 1");
		// The released slider returns to 0.5 within two decimals, inside the 0.45–0.65 stop band,
		// so dipper_dir becomes 0.
		Assert.Equal(0.5, main.slider_unload_dump.value, 2);
		Assert.Equal(0f, main.vehicles[0].dumpertruck.dipper_dir);
	}

	[Fact]
	public void Excavator_loads_only_armed_over_the_ground_and_credits_each_pour_once()
	{
		Excavator e = Excavating();
		// The bucket was never opened first, so closing it in the ground loads nothing.
		Do("enter excavator(Clone) TerenExcavabil");
		Bucket(100, 1);
		Assert.False(e.pamant_cupa.activeSelf);
		// Opening the bucket arms it, and icon_ok shows this.
		Bucket(-100, 3);
		Assert.True(e.icon_ok.activeSelf);
		// An armed bucket that enters and then leaves the ground before closing still scoops
		// nothing.
		Do("enter excavator(Clone) TerenExcavabil");
		Do("exit excavator(Clone) TerenExcavabil");
		Bucket(100, 3);
		Assert.False(e.pamant_cupa.activeSelf);
		Bucket(-100, 3);
		Do("enter excavator(Clone) TerenExcavabil");
		// With the bucket armed and in the ground, icon_in shows, and closing it fills
		// pamant_cupa.
		Assert.True(e.icon_in.activeSelf);
		Bucket(100, 4);
		Assert.True(e.pamant_cupa.activeSelf);
		Bucket(-100, 2);
		Assert.True(e.falling_particles.isPlaying);
		Do("wait 3");
		// After the pour, the bucket is empty and the particles stop. Load is 25%, so one pour was
		// credited once.
		Assert.Equal((false, false, "25%"), (e.pamant_cupa.activeSelf, e.falling_particles.isPlaying, MainGameplay.Instance.val_load_progress.text));
	}

	[Theory]
	[InlineData("joystick_right_excavator", 0, 100, "boom", 30)]
	[InlineData("joystick_left_excavator", 0, 100, "stick", -30)]
	[InlineData("joystick_right_excavator", -100, 0, "bucket", -60)]
	public void An_excavator_joint_stops_at_its_limit_moves_back_and_stops_when_released(string stick, int dx, int dy, string joint, int limit)
	{
		Excavator e = Excavating();
		// Reflection reads the public Transform field named by joint: boom, stick or bucket.
		Transform t = (Transform)typeof(Excavator).GetField(joint).GetValue(e);
		Stick(stick, dx, dy, 4);
		float stopped = Mathf.DeltaAngle(0, t.localEulerAngles.x);
		// Holding for 4 s drives the joint to its limit, within ±1 degree.
		Assert.InRange(stopped, limit - 1, limit + 1);
		Stick(stick, -dx, -dy, 1);
		float back = Mathf.DeltaAngle(0, t.localEulerAngles.x);
		// One second of reverse brings the joint at least 10 degrees back toward 0. For the boom,
		// whose limit is 30, the angle must end within 0–20.
		Assert.InRange(Mathf.Abs(back), 0, Mathf.Abs(limit) - 10);
		Do("wait 0.5");
		// Exact equality shows the joint did not move at all after release.
		Assert.Equal(back, Mathf.DeltaAngle(0, t.localEulerAngles.x));
	}

	[Fact]
	public void The_trailers_first_toggle_closes_its_walls_and_the_next_opens_them()
	{
		FlatBedTrailer trailer = Play(3).vehicles[1].flatbed_trailer;
		Do("call FlatBedTrailer.OpenClose");
		Do("wait 3");
		// The first toggle leaves the left wall near 1 degree on z, which is closed; the second
		// swings it into 90–180, which is open.
		Assert.InRange(trailer.wall_left.localEulerAngles.z, 0.5f, 1.5f);
		Do("call FlatBedTrailer.OpenClose");
		Do("wait 3");
		Assert.InRange(trailer.wall_left.localEulerAngles.z, 90, 180);
	}

	[Theory]
	[InlineData(-50, 50, true, 2)]
	[InlineData(50, -50, true, 7)]
	[InlineData(100, -50, true, 0)]
	[InlineData(25, 25, true, 1)]
	[InlineData(-50, 50, false, 1)]
	public void The_H_shifter_drops_into_the_gate_with_the_clutch_and_into_N_otherwise(int dx, int dy, bool clutch, int gear)
	{
		// Driving mode 3 is set before Play so the level starts with the H shifter.
		Level.SetDrivingMode(3);
		MainGameplay main = Play(0);
		if (clutch)
			Do("down C");
		Do("drag hshifter " + dx + " " + dy);
		Do("release hshifter");
		// In these rows, gear 1 is the neutral case and the knob sits at the origin. Otherwise it
		// stays at the dragged gate: (-50,50) with the clutch gives gear 2, (50,-50) gives 7 and
		// (100,-50) gives 0.
		Vector3 gate = gear == 1 ? Vector3.zero : new Vector3(dx, dy, 0);
		Assert.Equal((gate, gear), (main.hShifter.transform.localPosition, main.vehicles[0].vehicleController.drivetrain.gear));
	}

	[Fact]
	public void The_H_shifter_dragged_out_of_its_box_springs_back_to_N()
	{
		Level.SetDrivingMode(3);
		MainGameplay main = Play(0);
		// A drag of 200 is outside the box, so the knob is at zero even before any release.
		Do("drag hshifter 200 0");
		Assert.Equal(Vector3.zero, main.hShifter.transform.localPosition);
	}

	// The level's star times are set round the seconds played, so each threshold is met exactly.
	[Theory]
	[InlineData(0, 3, 0, 3, "5,500 XP")]
	[InlineData(1, 2, 0, 2, "3,500 XP")]
	[InlineData(1, 2, 3, 3, "3,500 XP")]
	[InlineData(2, 1, 0, 1, "2,000 XP")]
	[InlineData(2, 1, 3, 3, "2,000 XP")]
	[InlineData(3, 0, 0, 0, "1,000 XP")]
	public void Stars_go_by_the_time_played_and_never_lower_a_saved_3(int late, int stars, int saved, int saved_after, string xp)
	{
		Level.SetLevelStars(0, 0, saved);
		MainGameplay main = Play(0);
		Do("wait 2");
		// Substring(3) drops the first three characters of the timer. For "00:03", that leaves
		// "03", which parses to 3 seconds.
		int played = int.Parse(main.val_time.text.Substring(3));
		// With 3 seconds played and late 1, the star times are 2, 3 and 4. The 3-star time is
		// missed but the 2-star time is met, giving 2 stars.
		main.maplevel.time_3_stars = played - late;
		main.maplevel.time_2_stars = played - late + 1;
		main.maplevel.time_1_stars = played - late + 2;
		Do("call MainGameplay.WinFail true");
		Do("wait 2");
		// A saved 3 stays 3 when fewer stars are earned. XP goes 5500, 3500, 2000 and 1000 for 3
		// down to 0 stars.
		Assert.Equal((stars, saved_after, xp), (StarsOn(main), Level.GetLevelStars(0, 0), main.val_finish_xp.text));
	}

	[Theory]
	[InlineData(4500, 1, 0, 1f)]
	[InlineData(4501, 2, 5, 0.0001f)]
	public void Passing_the_levels_xp_levels_up_with_5_coins(int xp, int level, int coins, float bar)
	{
		// 4500 + 5500 = 10000 stays at level 1 with a full bar. 4501 gives 10001, which reaches
		// level 2, adds 5 gold and shows a bar of 0.0001.
		Level.SetTotalXP(xp);
		MainGameplay main = Play(0);
		Do("call MainGameplay.WinFail true");
		Assert.Equal((level, coins, xp + 5500), (Level.GetLevel(), Level.GetGold(), Level.GetTotalXP()));
		Assert.Equal(bar, main.progressbar_levelup.value, 1e-6f);
	}

	[Theory]
	[InlineData(0, 0, 1, true)]
	[InlineData(4, 2, 2, true)]
	[InlineData(9, 0, 1, false)]
	public void A_win_opens_the_next_level_and_the_last_has_no_next_level_button(int level, int next, int next_after, bool button)
	{
		// The next level's info is preset. A next level already at 2 stays 2 rather than being
		// lowered to 1.
		Level.SetLevelInfo(0, level + 1, next);
		MainGameplay main = Play(0, level);
		Do("call MainGameplay.WinFail true");
		Assert.Equal((2, next_after, button), (Level.GetLevelInfo(0, level), Level.GetLevelInfo(0, level + 1), main.btn_nextlevel.activeSelf));
	}

	[Fact]
	public void A_fail_shows_no_stars_or_xp_and_saves_no_progress()
	{
		MainGameplay main = Play(0);
		Do("call MainGameplay.WinFail false");
		Assert.True(main.Panel_Winfail.active);
		Assert.Equal(("LEVEL FAILED", "---- XP", 0), (main.winfail_title.text, main.val_finish_xp.text, StarsOn(main)));
		// star_off_0 is also hidden, so no star row is shown at all.
		Assert.Equal((false, false, false), (main.btn_nextlevel.activeSelf, main.btn_sharefb.activeSelf, main.star_off_0.activeSelf));
		Assert.Equal((0, 0, 0, 0), (Level.GetLevelInfo(0, 0), Level.GetLevelInfo(0, 1), Level.GetLevelStars(0, 0), Level.GetTotalXP()));
	}

	[Fact]
	public void A_failed_mission_shows_its_message_and_takes_no_more_keys()
	{
		MainGameplay main = Play(0);
		Do("call MainGameplay.MissionFailed");
		// Escape pressed after the failure opens neither the pause panel nor the left panel.
		Do("key Escape");
		Assert.Equal((true, false, false), (main.Panels_Messages[15].active, main.Panel_Left.active, main.Panel_Pause.active));
		Assert.Equal((false, 1f), (main.engine_on, main.vehicles[0].vehicleController.handbrakeValue));
	}

	[Theory]
	[InlineData(5, "garbage", 4, "4/4", true)]
	[InlineData(5, "garbage", 5, "5/4", true)]
	[InlineData(7, "car", 2, "2/2", true)]
	[InlineData(7, "car", 3, "3/2", false)]
	public void Loads_in_the_truck_win_once_garbage_at_or_over_the_target_cars_only_at_it(int mode, string load, int n, string label, bool win)
	{
		MainGameplay main = Play(mode);
		Vehicle v = main.vehicles[0];
		// Moving a load onto the truck's inside trigger is what counts it.
		Vector3 inside = (mode == 5 ? v.garbagetruck.inside_trigger_col : v.towtruck.inside_trigger_col).transform.position;
		for (int i = 0; i < n; i++)
			Host.Find(load + i).transform.position = inside;
		Do("wait 2");
		// Though false is passed, the title and XP follow the count. Garbage wins at 4 or 5 out of
		// 4, while 3 cars out of 2 fail.
		Do("call MainGameplay.WinFail false");
		UILabel count = mode == 5 ? main.val_garbages : main.val_cars;
		Assert.Equal((label, win ? "LEVEL COMPLETE" : "LEVEL FAILED", win ? 5500 : 0), (count.text, main.winfail_title.text, Level.GetTotalXP()));
	}

	[Fact]
	public void Rocks_tipped_out_of_the_cat_haul_win()
	{
		MainGameplay main = Play(1);
		Do("call MainGameplay.SwitchVehicle");
		Do("call MainGameplay.ActionButton");
		Vector3 inside = main.vehicles[1].cathaul.inside_trigger_col.transform.position;
		for (int i = 0; i < 5; i++)
			Host.Find("rock" + i).transform.position = inside;
		// Sliding to 0.9 tips the cat haul, but the 5/5 rocks inside do not win until they leave
		// the trigger.
		Do("slide slider_unload_dump 0.9");
		Do("wait 2");
		Assert.Equal(("5/5", false), (main.val_rocks.text, main.Panel_Winfail.active));
		for (int i = 0; i < 5; i++)
			Host.Find("rock" + i).transform.position = Vector3.zero;
		Do("wait 0.1");
		Assert.True(main.Panel_Winfail.active);
	}

	[Fact]
	public void Double_reward_adds_the_xp_once_more()
	{
		MainGameplay main = Play(0);
		Do("call MainGameplay.WinFail true");
		Do("call MainGameplay.DoubleReward");
		// The second 5500 is added to both the label and the saved total.
		Assert.Equal(("11,000 XP", 11000), (main.val_finish_xp.text, Level.GetTotalXP()));
	}
}
