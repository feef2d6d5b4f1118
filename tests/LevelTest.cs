/*
 * Checks the saved keys of Level through reflection, reaching each key by name as a public static
 * Get<key> or Set<key> method so one loop can sweep many keys. ReadBack checks every key's unset
 * value, sets each key to its own value, and then reads them all back. A key writing into another
 * key's slot would show up as that key reading the later value. Per-id and per-mode keys are
 * checked by setting one id and reading a neighbour that must stay unset.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Each saved key reads back what was set, and its default while unset.</summary>
public class LevelTest : GameTest
{
	/// <summary>
	/// GetMethod returns null for a key with no such method, so the Invoke call then throws
	/// NullReferenceException.
	/// </summary>
	static object Get(string key, params object[] args) => typeof(Level).GetMethod("Get" + key).Invoke(null, args);

	static void Set(string key, params object[] args) => typeof(Level).GetMethod("Set" + key).Invoke(null, args);

	// Every key of one kind gets its own value at once, so two keys sharing a name would show.
	static void ReadBack(string[] keys, object unset, System.Func<int, object> value)
	{
		// Level and HideDashboard are the two keys whose unset value is 1 instead of the kind's
		// default. The key rides in each tuple so a failure names it.
		foreach (string key in keys)
			Assert.Equal((key, key == "Level" || key == "HideDashboard" ? 1 : unset), (key, Get(key)));
		// Every Set runs before any read-back, so a later key landing in an earlier key's slot
		// makes the earlier key read the wrong value, e.g. keys[0] reading 101 instead of 100.
		for (int i = 0; i < keys.Length; i++)
			Set(keys[i], value(i));
		for (int i = 0; i < keys.Length; i++)
			Assert.Equal((keys[i], value(i)), (keys[i], Get(keys[i])));
	}

	[Fact]
	public void Int_keys_read_back_and_default_to_0_or_Level_1_and_HideDashboard_1()
	{
		// Takes every public static parameterless Get method returning int and strips the
		// three-letter "Get" prefix, so a new int key joins the sweep without editing this list.
		string[] keys = typeof(Level).GetMethods(BindingFlags.Public | BindingFlags.Static)
			.Where(m => m.Name.StartsWith("Get") && m.ReturnType == typeof(int) && m.GetParameters().Length == 0)
			.Select(m => m.Name.Substring(3)).ToArray();
		// Keeps the test from passing with nothing checked if the filter matched no methods.
		Assert.Contains("PlayTimes", keys);
		// Key i is set to 100 + i, e.g. the third key to 102, so no two keys share a value and
		// none equals a default of 0 or 1.
		ReadBack(keys, 0, i => 100 + i);
	}

	[Theory]
	[InlineData("GameTime", 12f)]
	[InlineData("Sensitivity", 0.25f)]
	[InlineData("TotalDistance", 0f)]
	[InlineData("JobDistance", 0f)]
	public void Float_keys_read_back_and_default(string key, float unset)
	{
		ReadBack(new[] { key }, unset, i => 3.5f);
	}

	[Fact]
	public void Vector_keys_read_back_and_default_to_zero()
	{
		ReadBack(new[] { "VehiclePos", "VehicleRot", "TrailerPos", "TrailerRot" }, Vector3.zero, i => new Vector3(i, i + 0.5f, -i));
	}

	[Fact]
	public void String_keys_read_back_and_default_to_PLAYER_or_empty()
	{
		Assert.Equal("PLAYER", Level.GetLicensePlateText());
		ReadBack(new[] { "FBUserID", "FBName", "FBEmail" }, "", i => "text" + i);
		Level.SetLicensePlateText("CAT 320");
		Assert.Equal("CAT 320", Level.GetLicensePlateText());
	}

	[Theory]
	[InlineData("Fuel", -1f, 35.5f)]
	[InlineData("VehicleDamage", 0, 40)]
	[InlineData("VehiclePaint", 0, 3)]
	[InlineData("VehicleWheelsF", 0, 3)]
	[InlineData("VehicleWheelsR", 0, 3)]
	[InlineData("VehicleAntenna", -1, 3)]
	[InlineData("VehicleBeacon", -1, 3)]
	[InlineData("VehicleExhaust", -1, 3)]
	[InlineData("VehicleBullbar", -1, 3)]
	[InlineData("VehicleFramecover", -1, 3)]
	[InlineData("VehicleGrillLeds", -1, 3)]
	[InlineData("VehicleTopBar", -1, 3)]
	[InlineData("VehicleNameplate", "", "CAT")]
	[InlineData("PurchasedMode", 0, 1)]
	[InlineData("MPPlayerVeh", 0, 3)]
	public void Per_id_keys_keep_each_id_apart(string key, object unset, object value)
	{
		// Assert.Equal on object compares with Equals, so each case's unset value and set value
		// must be boxed as the type the Get method returns, e.g. -1f for Fuel but -1 for
		// VehicleAntenna.
		Assert.Equal(unset, Get(key, 7));
		Set(key, 7, value);
		Assert.Equal((value, unset), (Get(key, 7), Get(key, 8)));
	}

	[Fact]
	public void LevelInfo_and_LevelStars_keep_each_mode_and_level_apart()
	{
		// Comparing mode 2 level 5 with level 6 and with mode 5 level 2 shows the two arguments
		// are stored apart and not swapped.
		Level.SetLevelInfo(2, 5, 2);
		Level.SetLevelStars(2, 5, 3);
		Assert.Equal((2, 0, 0), (Level.GetLevelInfo(2, 5), Level.GetLevelInfo(2, 6), Level.GetLevelInfo(5, 2)));
		Assert.Equal((3, 0, 0), (Level.GetLevelStars(2, 5), Level.GetLevelStars(2, 6), Level.GetLevelStars(5, 2)));
	}
}
