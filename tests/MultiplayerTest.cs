/*
 * Plays the Gameplay scene as a multiplayer session. Start sets the Level fields a lobby leaves
 * behind, loads the scene and runs two seconds so vehicles and players are spawned before the
 * checks. Tests then read the spawned vehicle, the map chosen for each mode, goal payouts, and the
 * messages recorded in RealTimeMultiplayer.Sent, which show which participant got the excavator's
 * soil.
 */
using System.Linq;
using Multiplayer;
using UnityEngine;
using Xunit;

public class MultiplayerTest : GameTest
{
	// A multiplayer level, entered as the lobby leaves it.
	static MainGameplay Start(int mode, int host = 0, int slot = 0)
	{
		// host 1 makes this player the host; a guest spawns at the spawn point whose index is
		// slot, as the spawn test shows.
		Level.multiplayer = 1;
		Level.host = host;
		Level.mp_spawnpos = slot;
		Level.SetGameMode(mode);
		Level.SetSetDrivingPopup(1);
		Engine.LoadScene("Gameplay");
		Engine.Run(2f);
		return MainGameplay.Instance;
	}

	static void Work(Excavator e, float bucket_dir, float seconds)
	{
		// bucket_dir drives the bucket for the given time and is put back to 0, so the bucket
		// stops between steps and -1 and 1 move it opposite ways.
		e.bucket_dir = bucket_dir;
		Engine.Run(seconds);
		e.bucket_dir = 0f;
	}

	[Fact]
	public void Coal_mine_session_hands_the_excavators_soil_to_the_closest_player()
	{
		MainGameplay main = Start(0, host: 1);

		Assert.NotNull(GameObject.Find("level_mp"));
		Assert.True(main.btn_chat.activeSelf);
		Assert.Empty(main.GetComponents<AI_Traffic>());
		Assert.Equal(new[] { "player1", "player2", "player3" }, main.multiplayer_gpgs.players.Select(p => p.name));
		Excavator e = main.vehicles[0].excavator;
		Assert.NotNull(e);
		Assert.Equal(main.maplevel.multiplayer_spawnpoints[0].position, e.transform.position);

		// This sequence of bucket moves, with the excavator entering TerenExcavabil in between,
		// ends with exactly one message sent: an AddPamantGPGS to player1.
		Work(e, -1f, 2f);
		Do("enter excavator(Clone) TerenExcavabil");
		Work(e, 1f, 3f);
		Work(e, -1f, 2f);
		Engine.Run(3f);

		SentMessage sent = Assert.Single(RealTimeMultiplayer.Sent);
		Assert.Equal("player1", sent.participantId);
		Assert.Equal(Gameplay_GPGS.MSG_ADD_PAMANT, AddPamantGPGS.Deserialize(sent.data).msg_id);
	}

	[Theory]
	[InlineData(1, 1)]
	[InlineData(0, 2)]
	public void Coal_mine_host_drives_the_excavator_and_a_guest_the_dumper_of_its_slot(int host, int slot)
	{
		MainGameplay main = Start(0, host, slot);

		Vehicle v = Assert.Single(main.vehicles);
		// The host gets vehicle id 1 at spawn point 0; a guest gets id 0 at the spawn point of its
		// own slot, e.g. index 2 for slot 2.
		Assert.Equal(host == 1 ? 1 : 0, v.id);
		Assert.Equal(main.maplevel.multiplayer_spawnpoints[host == 1 ? 0 : slot].position, v.transform.position);
		// Only the dumper's driver gets a destination.
		Assert.Equal(host == 0, main.maplevel.DestinationPoints[0].gameObject.activeSelf);
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(1, 2)]
	[InlineData(2, 1)]
	[InlineData(3, 1)]
	[InlineData(4, 1)]
	[InlineData(5, 3)]
	[InlineData(6, 0)]
	[InlineData(7, 4)]
	[InlineData(8, 5)]
	public void Each_mode_plays_on_its_map(int mode, int map)
	{
		MainGameplay main = Start(mode);

		// Modes 0 and 6 share map0 and modes 2 to 4 share map1, so maps are not one per mode.
		Assert.Equal("map" + map, main.map.name);
	}

	[Fact]
	public void The_closest_player_gets_the_soil()
	{
		MainGameplay main = Start(0, host: 1);

		// Of the three listed players, player3 is taken as nearest to x 29, and it alone is sent
		// the soil.
		main.multiplayer_gpgs.AddPamantToClosest(new Vector3(29, 0, 0));

		Assert.Equal("player3", Assert.Single(RealTimeMultiplayer.Sent).participantId);
	}

	[Theory]
	[InlineData(6)]
	[InlineData(8)]
	public void A_reached_goal_is_paid_once_and_starts_again(int mode)
	{
		MainGameplay main = Start(mode);
		int xp = Level.GetTotalXP();

		// Mode 6 counts cements_transported and mode 8 counts snow_cleaned against
		// rocks_to_transport. Meeting the target pays 1000 XP once within 4 s, shows the popup,
		// and leaves win_or_fail false so play goes on.
		if (mode == 6)
			main.cements_transported = main.maplevel.cements_to_transport;
		else
			main.snow_cleaned = main.maplevel.rocks_to_transport;
		Engine.Run(4f);

		Assert.Equal(xp + 1000, Level.GetTotalXP());
		Assert.Equal("GOOD JOB!\n+1000", main.popup.txt_popup.text);
		Assert.False(main.win_or_fail);
	}

	[Fact]
	public void Unloaded_rocks_pay_once_and_the_hauler_reports_its_next_load()
	{
		MainGameplay main = Start(1);
		Cathaul cathaul = main.vehicles[0].cathaul;
		GameObject[] rocks = GameObject.FindGameObjectsWithTag("rock");
		// Rocks placed in the hauler's trigger and tipped with dipper_dir 1 set
		// check_rocks_unload. Moving them out of reach then pays, so the total reads 1000, and
		// clears the flag.
		foreach (GameObject rock in rocks)
			rock.transform.position = cathaul.inside_trigger_col.bounds.center;
		cathaul.dipper_dir = 1f;
		Engine.Run(3f);
		Assert.True(main.check_rocks_unload);

		foreach (GameObject rock in rocks)
			rock.transform.position = new Vector3(0, 0, 50);
		Engine.Run(1f);

		Assert.Equal(1000, Level.GetTotalXP());
		Assert.False(main.check_rocks_unload);
		Assert.False(main.win_or_fail);
	}

	[Fact]
	public void The_flatbed_takes_a_multiplayer_load_and_drops_it()
	{
		MainGameplay main = Start(3);
		FlatBedTrailer trailer = main.vehicles[0].flatbed_trailer;

		// Two SpawnLoadMP calls still give one loaded pallet. DespawnLoadMP then returns
		// load_state and loaded_pallets to 0 and removes the load_mp object.
		trailer.SpawnLoadMP();
		trailer.SpawnLoadMP();
		Engine.Run(4f);
		Assert.Equal(1, main.loaded_pallets);

		trailer.DespawnLoadMP();
		Engine.Run(0.1f);
		Assert.Equal((0, 0), (trailer.load_state, main.loaded_pallets));
		Assert.Null(GameObject.Find("load_mp(Clone)"));
	}
}
