/*
 * Drives the MainMenu scene by loading it, stepping frames and issuing Do commands, after seeding
 * saved keys of Level, and then reads back labels, panels and saved keys. Open runs one frame
 * after the load so the scene's startup has run before anything is checked. The first group
 * follows what a player does. The second pins the rules behind it: the rate-panel cadence, the
 * double-Escape quit, the Back targets, and how level buttons show locked, open or finished
 * states. OpenPanels lists every active CustomPanel, so a single-name check also proves that no
 * other panel is open.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What the player does in the "MainMenu" scene, then the rules it rests on.</summary>
public class MenuTest : GameTest
{
	static MainMenu Menu => MainMenu.Instance;

	static void Open()
	{
		Engine.LoadScene("MainMenu");
		Engine.Frame();
	}

	static string Text(string label) => Host.Find(label).GetComponent<UILabel>().text;

	/// <summary>
	/// Button n is the one labelled "LEVEL n", whose level index is n - 1, as the refresh test
	/// pairs Button(2) with level 1.
	/// </summary>
	static LevelButton Button(int n) => Host.Find("level_button(Clone)#" + n).GetComponent<LevelButton>();

	/// <summary>
	/// Only panels with is_active set are listed, so a panel whose object exists in the scene can
	/// still be left out.
	/// </summary>
	static string[] OpenPanels() => UnityEngine.Object.FindObjectsOfType<CustomPanel>().Where(p => p.is_active).Select(p => p.name).ToArray();

	// ---- what the player does ----

	[Fact]
	public void Awake_shows_saved_progress_and_sets_first_time_things()
	{
		// 125 seconds shows as "2.1 MIN" (125 / 60 ≈ 2.08) and 1234.4 km shows rounded down as
		// "1,234 KM".
		Level.SetTotalXP(25000);
		Level.SetLevel(3);
		Level.SetTotalTime(125);
		Level.SetTotalDistance(1234.4f);
		Input.SetJoystickNames("pad");
		Open();
		Assert.Equal(("25,000", "3", "2.1 MIN", "1,234 KM"), (Text("val_xp"), Text("progress_curr_level"), Text("progress_minsplayed"), Text("progress_distance")));
		Assert.Equal(0.5f, Menu.progress_slider.value);
		Assert.True(Menu.Gamepad_Connected.activeSelf);
		// The first launch also stores defaults: sensitivity 0.75, mode 0 purchased, level 0 open
		// in modes 0 and 14, level 1 still shut, and PlayTimes raised from 0 to 1.
		Assert.Equal((0.75f, 1, 1, 1, 0, 1), (Level.GetSensitivity(), Level.GetPurchasedMode(0), Level.GetLevelInfo(0, 0), Level.GetLevelInfo(14, 0), Level.GetLevelInfo(0, 1), Level.GetPlayTimes()));
		Assert.Equal(1f, Menu.transition.alpha);
		Engine.Run(5f);
		Assert.Equal(0f, Menu.transition.alpha);
	}

	[Fact]
	public void SetPanel_shows_one_panel_and_mode_select_fades_the_background()
	{
		Open();
		// Panel 3 is the mode select. Each switch is given 0.6 s so the fades finish before panels
		// and alpha are read, and Escape from it returns to the main panel with the background
		// faded back in.
		Do("call MainMenu.SetPanel 3");
		Engine.Run(0.6f);
		Assert.Equal(new[] { "Panel_Mode" }, OpenPanels());
		Assert.Equal(0f, Menu.background_texture.alpha);
		Do("key Escape");
		Engine.Run(0.6f);
		Assert.Equal(new[] { "Panel_Main" }, OpenPanels());
		Assert.Equal(1f, Menu.background_texture.alpha);
	}

	[Fact]
	public void InitAllLevels_builds_ten_buttons_and_RefreshLevels_updates_them()
	{
		Open();
		Do("call MainMenu.SetPanel 5");
		// Only the first button starts unlocked. RefreshLevels redraws these same components in
		// place, so the array b read before the refresh shows level 1 finished with its third star
		// lit.
		LevelButton[] b = Menu.Panel_Level.GetComponentsInChildren<LevelButton>();
		Assert.Equal(Enumerable.Range(1, 10).Select(i => "LEVEL " + i), b.Select(x => x.text_level.GetComponent<UILabel>().text));
		Assert.Equal(2700f, b[9].transform.localPosition.x);
		Assert.Equal((false, true), (b[0].locked.activeSelf, b[1].locked.activeSelf));
		Level.SetLevelInfo(0, 1, 2);
		Level.SetLevelStars(0, 1, 3);
		Do("call MainMenu.RefreshLevels");
		Assert.Equal((false, true, true), (b[1].locked.activeSelf, b[1].check.activeSelf, b[1].star_on_2.activeSelf));
	}

	[Fact]
	public void OnClick_picks_the_level_and_highlights_only_its_button()
	{
		// Level index 2 of mode 0 is opened so button 3 can be picked. The map, map index and game
		// mode are first set to non-zero values to show that a click resets each of them to 0.
		Level.SetLevelInfo(0, 2, 1);
		Open();
		Do("call MainMenu.SetPanel 5");
		Level.map = 3;
		LevelButton.mapIndex = 5;
		Level.SetGameMode(4);
		Do("click level_button(Clone)#1");
		Do("click level_button(Clone)#3");
		Assert.Equal((2, 0, 0, 0), (Level.map_level, Level.map, LevelButton.mapIndex, Level.GetGameMode()));
		Assert.True(Menu.btn_startgame.activeSelf);
		Assert.Equal("LEVEL 3", Text("val_selected_level"));
		Assert.True(Button(3).sound_canplay.isPlaying);
		Assert.Equal(Color.white, Button(1).bg.color);
		Assert.NotEqual(Color.white, Button(3).bg.color);
		// Button 4 is still locked, so its click plays the locked sound and leaves the picked
		// level and its label as they were.
		Do("click level_button(Clone)#4");
		Assert.True(Button(4).sound_locked.isPlaying);
		Assert.Equal((2, "LEVEL 3"), (Level.map_level, Text("val_selected_level")));
	}

	[Theory]
	[InlineData("StartGame")]
	[InlineData("Continue")]
	public void StartGame_fades_out_and_loads_Gameplay_through_LoadGameplay(string button)
	{
		Open();
		// After 0.85 s the fade is nearly done and audio is muted, but the scene has not changed
		// yet. loadGame is 1 here, and the last test below shows that LoadGameplay returns to
		// MainMenu when loadGame is not 1.
		Do("call MainMenu." + button);
		Engine.Run(0.85f);
		Assert.Equal(("MainMenu", 0f, 1), (Engine.ActiveScene, AudioListener.volume, Level.loadGame));
		Assert.InRange(Menu.transition.alpha, 0.8f, 1f);
		// Up to 20 frames are allowed for the switch, so the test does not hang on the exact frame
		// it happens.
		for (int n = 0; n < 20 && Engine.ActiveScene == "MainMenu"; n++)
			Engine.Frame();
		Assert.Equal("LoadGameplay", Engine.ActiveScene);
		Engine.Frame();
		Assert.Equal("Gameplay", Engine.ActiveScene);
	}

	[Fact]
	public void AddCoins_and_the_share_reward_add_coins_and_gifts_show_what_is_unclaimed()
	{
		Level.SetFbLiked(1);
		Open();
		Assert.Equal(new[] { false, true, true, true }, new[] { Menu.gift_like, Menu.gift_subscribe, Menu.gift_followgoogle, Menu.gift_instagram }.Select(g => g.activeSelf));
		// AddCoins plus one share reward make 20 coins. The share reward needs invite_pressed,
		// sets FbInvited to 1 and returns to the main panel, and the repeated share below pays
		// nothing more.
		Do("call MainMenu.AddCoins");
		MainMenu.invite_pressed = true;
		Do("call MainMenu.SetPanel 13");
		Do("call MainMenu.shareDialogSucceededEvent post");
		Assert.Equal(("20", 20, 1), (Text("val_coins"), Level.GetGold(), Level.GetFbInvited()));
		Assert.Equal(new[] { "Panel_Main" }, OpenPanels());
		Do("call MainMenu.shareDialogSucceededEvent post");
		Assert.Equal(20, Level.GetGold());
	}

	[Fact]
	public void SaveToCloud_packs_the_progress_in_a_CloudSaveMessage()
	{
		Level.SetTotalXP(1500);
		Level.SetGold(30);
		Open();
		// The call returns empty text. The message below shows the Serialize layout as
		// BinaryReader reads it: xp, coins and level as 32-bit ints in that order, then
		// levels_info as a length-prefixed string.
		Assert.Equal("", Do("call MainMenu.SaveToCloud"));
		byte[] data = new CloudSaveMessage { xp = 1500, coins = 30, level = 2, levels_info = "0.0.1.0," }.Serialize();
		BinaryReader r = new BinaryReader(new MemoryStream(data));
		Assert.Equal((1500, 30, 2, "0.0.1.0,"), (r.ReadInt32(), r.ReadInt32(), r.ReadInt32(), r.ReadString()));
	}

	// ---- the rules ----

	[Theory]
	[InlineData(3, 0, "Panel_Rate")]
	[InlineData(7, 0, "Panel_Rate")]
	[InlineData(4, 0, "Panel_Main")]
	[InlineData(3, 1, "Panel_Main")]
	public void Rate_panel_opens_on_every_4th_launch_while_not_rated(int launches, int rated, string panel)
	{
		// Startup adds one to PlayTimes (0 became 1 in the first test), so 3 and 7 turn into the
		// 4th and 8th launches, which open the rate panel while 4 does not. A rated game never
		// shows the panel.
		Level.SetPlayTimes(launches);
		Level.SetGameRated(rated);
		Open();
		Assert.Equal(new[] { panel }, OpenPanels());
	}

	[Fact]
	public void Second_Escape_within_2_seconds_opens_the_quit_panel()
	{
		// The first Escape opens a 2 s window. After 2.5 s that window has passed, so the next
		// press only starts a new one, and a press 1.5 s after that falls inside it and opens the
		// quit panel.
		Open();
		Do("key Escape");
		Engine.Run(2.5f);
		Do("key Escape");
		Assert.Equal(new[] { "Panel_Main" }, OpenPanels());
		Engine.Run(1.5f);
		Do("key Escape");
		Assert.Equal(new[] { "Panel_BeforeQuit" }, OpenPanels());
	}

	[Theory]
	[InlineData(5, 0, "Panel_Mode")]
	[InlineData(6, 0, "Panel_Mode")]
	[InlineData(3, 0, "Panel_Main")]
	[InlineData(3, 1, "Panel_Multiplayer")]
	[InlineData(12, 0, "Panel_Multiplayer")]
	[InlineData(10, 0, "Panel_Main")]
	public void Back_returns_to_the_panel_above(int panel, int multiplayer, string back)
	{
		// A player is added before Back so the last check shows the players list is emptied
		// exactly when Back lands on the multiplayer panel, as it does from panel 12 even with
		// multiplayer 0.
		Open();
		Do("call MainMenu.SetPanel " + panel);
		Level.multiplayer = multiplayer;
		Menu.multiplayer_gpgs.players.Add("friend");
		Do("call MainMenu.Back");
		Assert.Equal(new[] { back }, OpenPanels());
		Assert.Equal(back == "Panel_Multiplayer", Menu.multiplayer_gpgs.players.Count == 0);
	}

	[Theory]
	[InlineData(0, 0, "locked")]
	[InlineData(1, 0, "star_off_0 star_off_1 star_off_2")]
	[InlineData(2, 1, "check star_off_1 star_off_2 star_on_0")]
	[InlineData(2, 2, "check star_off_2 star_on_0 star_on_1")]
	[InlineData(2, 3, "check star_on_0 star_on_1 star_on_2")]
	public void Refresh_shows_locked_open_or_finished_with_stars(int info, int stars, string shown)
	{
		// Info 0 locks the button, 1 opens it with three empty stars, and 2 marks it done with as
		// many stars lit as were earned. The names come out in the parts array's order, not
		// sorted.
		Level.SetLevelInfo(0, 1, info);
		Level.SetLevelStars(0, 1, stars);
		Open();
		Do("call MainMenu.SetPanel 5");
		LevelButton b = Button(2);
		GameObject[] parts = { b.locked, b.check, b.star_off_0, b.star_off_1, b.star_off_2, b.star_on_0, b.star_on_1, b.star_on_2 };
		Assert.Equal(shown, string.Join(" ", parts.Where(p => p.activeSelf).Select(p => p.name)));
	}

	[Theory]
	[InlineData(0, "0")]
	[InlineData(12345, "12,345")]
	public void Coins_show_zero_as_0_and_thousands_with_commas(int gold, string text)
	{
		Level.SetGold(gold);
		Open();
		Assert.Equal(text, Text("val_coins"));
	}

	[Theory]
	[InlineData(1, 21000, false, false)]
	[InlineData(1, 22200, true, true)]
	[InlineData(0, 21000, true, false)]
	public void Gift_box_hides_only_when_all_gifts_are_claimed_and_the_video_waits_6_hours(int liked, int since_video, bool box, bool video)
	{
		// The other three gifts are claimed in every case, so only the like decides the box. The
		// last video time is set since_video seconds back in Unix seconds. 21000 s is under 6
		// hours (21600 s) and 22200 s is over, so only that case shows the video gift, and the box
		// stays shown for it even with every gift claimed.
		Level.SetFbLiked(liked);
		Level.SetYoutubeSubscribed(1);
		Level.SetGoogleFollowed(1);
		Level.SetInstaFollowed(1);
		Level.SetLastTimeRewardedVideo((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds - since_video);
		Open();
		Assert.Equal((box, video), (Menu.btn_giftbox.activeSelf, Menu.gift_rewarded.activeSelf));
	}

	[Fact]
	public void LoadGameplay_goes_back_to_MainMenu_unless_loadGame_is_1()
	{
		// With loadGame left unset, LoadGameplay goes straight back to MainMenu. showads starts at
		// 0 so that reading 1 afterwards shows the scene set it.
		Level.showads = 0;
		Engine.LoadScene("LoadGameplay");
		Engine.Frame();
		Assert.Equal(("MainMenu", 1), (Engine.ActiveScene, Level.showads));
	}
}
