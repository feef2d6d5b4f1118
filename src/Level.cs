/*
 * Holds the game's shared settings and save data in one static class, so any script can read or
 * write them without a Level instance. Two kinds of storage sit side by side. The public static
 * fields live only in memory for the current run and are shared by every scene that reads them.
 * Each Get/Set pair maps one value onto a PlayerPrefs key that survives restarts, and every getter
 * passes the default PlayerPrefs returns when that key has never been written. Vectors are split
 * across several keys, and per-vehicle or per-level values build their key by appending ids to a
 * fixed prefix.
 */
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour, but every member is static, so the values belong to the type rather
/// than to any component in a scene. Adding or destroying a Level component changes none of them.
/// </summary>
public class Level : MonoBehaviour
{
	/// <summary>
	/// These runtime fields start at zero each time the program loads and keep their values across
	/// scene changes because they are static. This class never writes any of them to PlayerPrefs.
	/// </summary>
	public static int freeride;
	public static int map;
	public static int map_level;
	public static int vehicle;
	public static int loadGame;
	public static int garage;
	public static int multiplayer;
	public static int showads;
	public static int profilepic_loaded;
	public static int mp_spawnpos;
	/// <summary>
	/// Both day/night fields start at 12 while the other int fields start at 0. They are separate
	/// from the persisted game time read by GetGameTime, which also defaults to 12.
	/// </summary>
	public static int freeride_day_night_time = 12;
	public static int multiplayer_day_night_time = 12;
	
	/// <summary>
	/// Left unassigned, both weather fields hold the MapLevel.WeatherType value whose underlying
	/// number is 0.
	/// </summary>
	public static MapLevel.WeatherType freeride_weather;
	public static MapLevel.WeatherType multiplayer_weather;
	
	public static int host;
	
	/// <summary>
	/// Job data held only for the current run; the persisted job values live under the job_ keys
	/// further down, and this class does not copy between the two.
	/// </summary>
	public static int from_city;
	public static int dest_city;
	public static int cargo_id;
	public static int reward;
	
	/// <summary>
	/// Returns 0 when the gamemode key is absent, so any read before the first SetGameMode sees
	/// mode 0.
	/// </summary>
	public static int GetGameMode()
    {
        return PlayerPrefs.GetInt("gamemode", 0);
    }
	
	/// <summary>
	/// Overwrites any earlier value. GetGameMode sees the change at once, but no setter here calls
	/// PlayerPrefs.Save, so reaching disk relies on Unity's flush on quit or an explicit Save.
	/// </summary>
	public static void SetGameMode(int b)
    {
        PlayerPrefs.SetInt("gamemode", b);
    }
	
	/// <summary>
	/// Stored as a float so fractional hours can be kept; an unset key yields 12.
	/// </summary>
	public static float GetGameTime()
    {
        return PlayerPrefs.GetFloat("gametime", 12);
    }
	
	public static void SetGameTime(float b)
    {
        PlayerPrefs.SetFloat("gametime", b);
    }
	
	/// <summary>
	/// Persisted as a plain int, unlike the static weather fields, which hold MapLevel.WeatherType;
	/// nothing in this class converts between the two.
	/// </summary>
	public static int GetWeather()
    {
        return PlayerPrefs.GetInt("gameweather", 0);
    }
	
	public static void SetWeather(int b)
    {
        PlayerPrefs.SetInt("gameweather", b);
    }
	
	public static int GetGold()
    {
        return PlayerPrefs.GetInt("gold", 0);
    }
	
	public static void SetGold(int b)
    {
        PlayerPrefs.SetInt("gold", b);
    }
	
	public static int GetTutorial()
    {
        return PlayerPrefs.GetInt("tutorial", 0);
    }
	
	public static void SetTutorial(int b)
    {
        PlayerPrefs.SetInt("tutorial", b);
    }
	
	/// <summary>
	/// Rebuilds a Vector3 from three separate float keys. Any axis never written reads as 0, so an
	/// empty save yields the origin.
	/// </summary>
	public static Vector3 GetVehiclePos()
    {
        return new Vector3(PlayerPrefs.GetFloat("vehicle_pos_x", 0), PlayerPrefs.GetFloat("vehicle_pos_y", 0), PlayerPrefs.GetFloat("vehicle_pos_z", 0));
    }
	
	/// <summary>
	/// Writes one float key per axis. GetVehiclePos reads the same three key names, so renaming a
	/// key here means renaming it there too.
	/// </summary>
	public static void SetVehiclePos(Vector3 pos)
    {
        PlayerPrefs.SetFloat("vehicle_pos_x", pos.x);
		PlayerPrefs.SetFloat("vehicle_pos_y", pos.y);
		PlayerPrefs.SetFloat("vehicle_pos_z", pos.z);
    }
	
	/// <summary>
	/// Rotation uses the same three-float layout as the position rather than a Quaternion, and no
	/// range is checked on any axis.
	/// </summary>
	public static Vector3 GetVehicleRot()
    {
        return new Vector3(PlayerPrefs.GetFloat("vehicle_rot_x", 0), PlayerPrefs.GetFloat("vehicle_rot_y", 0), PlayerPrefs.GetFloat("vehicle_rot_z", 0));
    }
	
	public static void SetVehicleRot(Vector3 rot)
    {
        PlayerPrefs.SetFloat("vehicle_rot_x", rot.x);
		PlayerPrefs.SetFloat("vehicle_rot_y", rot.y);
		PlayerPrefs.SetFloat("vehicle_rot_z", rot.z);
    }
	
	/// <summary>
	/// Reads 0 until SetTrailer has stored a value.
	/// </summary>
	public static int GetTrailer()
    {
        return PlayerPrefs.GetInt("has_trailer", 0);
    }
	
	public static void SetTrailer(int b)
    {
        PlayerPrefs.SetInt("has_trailer", b);
    }
	
	/// <summary>
	/// Same three-key layout as the vehicle position, under trailer_pos_ keys, with each axis
	/// defaulting to 0.
	/// </summary>
	public static Vector3 GetTrailerPos()
    {
        return new Vector3(PlayerPrefs.GetFloat("trailer_pos_x", 0), PlayerPrefs.GetFloat("trailer_pos_y", 0), PlayerPrefs.GetFloat("trailer_pos_z", 0));
    }
	
	public static void SetTrailerPos(Vector3 pos)
    {
        PlayerPrefs.SetFloat("trailer_pos_x", pos.x);
		PlayerPrefs.SetFloat("trailer_pos_y", pos.y);
		PlayerPrefs.SetFloat("trailer_pos_z", pos.z);
    }
	
	/// <summary>
	/// Mirrors GetVehicleRot under trailer_rot_ keys; SetTrailerRot writes the same three names.
	/// </summary>
	public static Vector3 GetTrailerRot()
    {
        return new Vector3(PlayerPrefs.GetFloat("trailer_rot_x", 0), PlayerPrefs.GetFloat("trailer_rot_y", 0), PlayerPrefs.GetFloat("trailer_rot_z", 0));
    }
	
	public static void SetTrailerRot(Vector3 rot)
    {
        PlayerPrefs.SetFloat("trailer_rot_x", rot.x);
		PlayerPrefs.SetFloat("trailer_rot_y", rot.y);
		PlayerPrefs.SetFloat("trailer_rot_z", rot.z);
    }
	
	/// <summary>
	/// Reads 0 until SetSavedOnce has stored a value.
	/// </summary>
	public static int GetSavedOnce()
    {
        return PlayerPrefs.GetInt("savedonce", 0);
    }
	
	public static void SetSavedOnce(int b)
    {
        PlayerPrefs.SetInt("savedonce", b);
    }
	
	/// <summary>
	/// Stored as an int under the fatigue_seconds key, defaulting to 0.
	/// </summary>
	public static int GetFatigue()
    {
        return PlayerPrefs.GetInt("fatigue_seconds", 0);
    }
	
	public static void SetFatigue(int b)
    {
        PlayerPrefs.SetInt("fatigue_seconds", b);
    }
	
	/// <summary>
	/// The key joins the prefix and id with an underscore, so veh_id 3 reads fuel_left_3. The
	/// default of -1 lets a caller tell a vehicle whose fuel was never saved from one saved at 0.
	/// </summary>
	public static float GetFuel(int veh_id)
    {
        return PlayerPrefs.GetFloat("fuel_left_"+veh_id, -1);
    }
	
	public static void SetFuel(int veh_id, float b)
    {
        PlayerPrefs.SetFloat("fuel_left_"+veh_id, b);
    }
	
	/// <summary>
	/// Unlike the fuel key there is no separator: veh_id 3 reads vehicle_damage3, defaulting to 0.
	/// </summary>
	public static int GetVehicleDamage(int veh_id)
    {
        return PlayerPrefs.GetInt("vehicle_damage"+veh_id, 0);
    }
	
	public static void SetVehicleDamage(int veh_id, int b)
    {
        PlayerPrefs.SetInt("vehicle_damage"+veh_id, b);
    }
	
	/// <summary>
	/// One fixed key with no vehicle id, so a single trailer damage value is stored at a time.
	/// </summary>
	public static int GetTrailerDamage()
    {
        return PlayerPrefs.GetInt("trailer_damage", 0);
    }
	
	public static void SetTrailerDamage(int b)
    {
        PlayerPrefs.SetInt("trailer_damage", b);
    }
	
	/// <summary>
	/// The persisted job values below each default to 0 when unset.
	/// </summary>
	public static int GetJobCargo()
    {
        return PlayerPrefs.GetInt("job_cargo", 0);
    }
	
	public static void SetJobCargo(int b)
    {
        PlayerPrefs.SetInt("job_cargo", b);
    }
	
	public static int GetJobDestCity()
    {
        return PlayerPrefs.GetInt("job_dest_city", 0);
    }
	
	public static void SetJobDestCity(int b)
    {
        PlayerPrefs.SetInt("job_dest_city", b);
    }
	
	public static int GetJobDestCompany()
    {
        return PlayerPrefs.GetInt("job_dest_company", 0);
    }
	
	public static void SetJobDestCompany(int b)
    {
        PlayerPrefs.SetInt("job_dest_company", b);
    }
	
	public static int GetJobReward()
    {
        return PlayerPrefs.GetInt("job_reward", 0);
    }
	
	public static void SetJobReward(int b)
    {
        PlayerPrefs.SetInt("job_reward", b);
    }
	
	/// <summary>
	/// Distance is the only job value stored as a float.
	/// </summary>
	public static float GetJobDistance()
    {
        return PlayerPrefs.GetFloat("job_distance", 0);
    }
	
	public static void SetJobDistance(float b)
    {
        PlayerPrefs.SetFloat("job_distance", b);
    }
	
	/// <summary>
	/// Reads 0 until SetVehicle has stored a value.
	/// </summary>
	public static int GetVehicle()
    {
        return PlayerPrefs.GetInt("vehicle", 0);
    }
	
	public static void SetVehicle(int b)
    {
        PlayerPrefs.SetInt("vehicle", b);
    }
	
	public static int GetCategory()
    {
        return PlayerPrefs.GetInt("vehcategory", 0);
    }
	
	public static void SetCategory(int b)
    {
        PlayerPrefs.SetInt("vehcategory", b);
    }
	
	/// <summary>
	/// Per-vehicle customisation keys append the id directly to the prefix, so vehID 4 gives
	/// vehiclepaint4. Paint and both wheel choices default to 0.
	/// </summary>
	public static int GetVehiclePaint(int vehID)
    {
        return PlayerPrefs.GetInt("vehiclepaint"+vehID, 0);
    }
	
	public static void SetVehiclePaint(int vehID, int b)
    {
        PlayerPrefs.SetInt("vehiclepaint"+vehID, b);
    }
	
	public static int GetVehicleWheelsF(int vehID)
    {
        return PlayerPrefs.GetInt("vehiclewheelsf"+vehID, 0);
    }
	
	public static void SetVehicleWheelsF(int vehID, int b)
    {
        PlayerPrefs.SetInt("vehiclewheelsf"+vehID, b);
    }
	
	public static int GetVehicleWheelsR(int vehID)
    {
        return PlayerPrefs.GetInt("vehiclewheelsr"+vehID, 0);
    }
	
	public static void SetVehicleWheelsR(int vehID, int b)
    {
        PlayerPrefs.SetInt("vehiclewheelsr"+vehID, b);
    }
	
	/// <summary>
	/// The accessory int getters from here through GetVehicleTopBar default to -1 rather than 0, so
	/// a vehicle with nothing saved reads -1, distinct from a saved index 0.
	/// </summary>
	public static int GetVehicleAntenna(int vehID)
    {
        return PlayerPrefs.GetInt("vehicleantenna"+vehID, -1);
    }
	
	public static void SetVehicleAntenna(int vehID, int b)
    {
        PlayerPrefs.SetInt("vehicleantenna"+vehID, b);
    }
	
	public static int GetVehicleBeacon(int vehID)
    {
        return PlayerPrefs.GetInt("vehiclebeacon"+vehID, -1);
    }
	
	public static void SetVehicleBeacon(int vehID, int b)
    {
        PlayerPrefs.SetInt("vehiclebeacon"+vehID, b);
    }
	
	public static int GetVehicleExhaust(int vehID)
    {
        return PlayerPrefs.GetInt("vehicleexhaust"+vehID, -1);
    }
	
	public static void SetVehicleExhaust(int vehID, int b)
    {
        PlayerPrefs.SetInt("vehicleexhaust"+vehID, b);
    }
	
	public static int GetVehicleBullbar(int vehID)
    {
        return PlayerPrefs.GetInt("vehiclebullbar"+vehID, -1);
    }
	
	public static void SetVehicleBullbar(int vehID, int b)
    {
        PlayerPrefs.SetInt("vehiclebullbar"+vehID, b);
    }
	
	public static int GetVehicleFramecover(int vehID)
    {
        return PlayerPrefs.GetInt("vehicleframecover"+vehID, -1);
    }
	
	public static void SetVehicleFramecover(int vehID, int b)
    {
        PlayerPrefs.SetInt("vehicleframecover"+vehID, b);
    }
	
	public static int GetVehicleGrillLeds(int vehID)
    {
        return PlayerPrefs.GetInt("vehiclegrillleds"+vehID, -1);
    }
	
	public static void SetVehicleGrillLeds(int vehID, int b)
    {
        PlayerPrefs.SetInt("vehiclegrillleds"+vehID, b);
    }
	
	/// <summary>
	/// Returns an empty string when no nameplate has been saved for that vehicle.
	/// </summary>
	public static string GetVehicleNameplate(int vehID)
    {
        return PlayerPrefs.GetString("vehiclenameplate"+vehID, string.Empty);
    }
	
	public static void SetVehicleNameplate(int vehID, string b)
    {
        PlayerPrefs.SetString("vehiclenameplate"+vehID, b);
    }
	
	/// <summary>
	/// Same -1 default as the other accessory getters, under the vehicletopbar prefix.
	/// </summary>
	public static int GetVehicleTopBar(int vehID)
    {
        return PlayerPrefs.GetInt("vehicletopbar"+vehID, -1);
    }
	
	public static void SetVehicleTopBar(int vehID, int b)
    {
        PlayerPrefs.SetInt("vehicletopbar"+vehID, b);
    }
	
	/// <summary>
	/// Like most int values here, this reads 0 until a value has been stored.
	/// </summary>
	public static int GetFirstTime()
    {
        return PlayerPrefs.GetInt("firsttime", 0);
    }
	
	public static void SetFirstTime(int b)
    {
        PlayerPrefs.SetInt("firsttime", b);
    }
	
	public static int GetGameRated()
    {
        return PlayerPrefs.GetInt("gamerated", 0);
    }
	
	public static void SetGameRated(int b)
    {
        PlayerPrefs.SetInt("gamerated", b);
    }
	
	/// <summary>
	/// These counters default to 0 and each setter overwrites the stored number outright, so adding
	/// to one means reading it, adding, and writing the sum back.
	/// </summary>
	public static int GetTotalXP()
    {
        return PlayerPrefs.GetInt("xppoints", 0);
    }
	
	public static void SetTotalXP(int b)
    {
        PlayerPrefs.SetInt("xppoints", b);
    }
	
	public static int GetTotalRidesComplete()
    {
        return PlayerPrefs.GetInt("ridescomplete", 0);
    }
	
	public static void SetTotalRidesComplete(int b)
    {
        PlayerPrefs.SetInt("ridescomplete", b);
    }
	
	public static int GetDeviceRange()
    {
        return PlayerPrefs.GetInt("devicerange", 0);
    }
	
	public static void SetDeviceRange(int b)
    {
        PlayerPrefs.SetInt("devicerange", b);
    }
	
	public static int GetFPSTest()
    {
        return PlayerPrefs.GetInt("fpstest", 0);
    }
	
	public static void SetFPSTest(int b)
    {
        PlayerPrefs.SetInt("fpstest", b);
    }
	
	public static int GetSliderPedals()
    {
        return PlayerPrefs.GetInt("sliderpedals", 0);
    }
	
	public static void SetSliderPedals(int b)
    {
        PlayerPrefs.SetInt("sliderpedals", b);
    }
	
	/// <summary>
	/// Total distance is a float, while total time and the job count are ints.
	/// </summary>
	public static float GetTotalDistance()
    {
        return PlayerPrefs.GetFloat("totaldistance", 0);
    }
	
	public static void SetTotalDistance(float b)
    {
        PlayerPrefs.SetFloat("totaldistance", b);
    }
	
	public static int GetTotalTime()
    {
        return PlayerPrefs.GetInt("totaltime", 0);
    }
	
	public static void SetTotalTime(int b)
    {
        PlayerPrefs.SetInt("totaltime", b);
    }
	
	public static int GetTotalJobsDone()
    {
        return PlayerPrefs.GetInt("totaljobsdone", 0);
    }
	
	public static void SetTotalJobsDone(int b)
    {
        PlayerPrefs.SetInt("totaljobsdone", b);
    }
	
	/// <summary>
	/// The only progress value that defaults to 1, so a player with nothing saved reads level 1
	/// rather than 0.
	/// </summary>
	public static int GetLevel()
    {
        return PlayerPrefs.GetInt("level", 1);
    }
	
	public static void SetLevel(int b)
    {
        PlayerPrefs.SetInt("level", b);
    }
	
	/// <summary>
	/// The key is purchasedmode followed by m, so m 2 gives purchasedmode2; it defaults to 0.
	/// </summary>
	public static int GetPurchasedMode(int m)
    {
        return PlayerPrefs.GetInt("purchasedmode"+m, 0);
    }
	
	public static void SetPurchasedMode(int m, int b)
    {
        PlayerPrefs.SetInt("purchasedmode"+m, b);
    }
	
	/// <summary>
	/// Both numbers are appended with no separator: m 2 and lev 5 give levelinfo25.
	/// </summary>
	public static int GetLevelInfo(int m, int lev)
    {
        return PlayerPrefs.GetInt("levelinfo"+m+lev, 0);
    }
	
	public static void SetLevelInfo(int m, int lev, int i)
    {
        PlayerPrefs.SetInt("levelinfo"+m+lev, i);
    }
	
	/// <summary>
	/// Same key layout as GetLevelInfo under a levelstars prefix, defaulting to 0.
	/// </summary>
	public static int GetLevelStars(int m, int lev)
    {
        return PlayerPrefs.GetInt("levelstars"+m+lev, 0);
    }
	
	public static void SetLevelStars(int m, int lev, int i)
    {
        PlayerPrefs.SetInt("levelstars"+m+lev, i);
    }
	
	/// <summary>
	/// Returns PLAYER until a plate text has been saved.
	/// </summary>
	public static string GetLicensePlateText()
    {
        return PlayerPrefs.GetString("licenseplatetxt", "PLAYER");
    }
	
	public static void SetLicensePlateText(string b)
    {
        PlayerPrefs.SetString("licenseplatetxt", b);
    }
	
	public static int GetRemoveAds()
    {
        return PlayerPrefs.GetInt("removeads", 0);
    }
	
	public static void SetRemoveAds(int b)
    {
        PlayerPrefs.SetInt("removeads", b);
    }
	
	public static int GetPlayTimes()
    {
        return PlayerPrefs.GetInt("playtimes", 0);
    }
	
	public static void SetPlayTimes(int b)
    {
        PlayerPrefs.SetInt("playtimes", b);
    }

	/// <summary>
	/// Both method names repeat Set, but they read and write the same drivingpopup key.
	/// </summary>
	public static int GetSetDrivingPopup()
    {
        return PlayerPrefs.GetInt("drivingpopup", 0);
    }
	
	public static void SetSetDrivingPopup(int b)
    {
        PlayerPrefs.SetInt("drivingpopup", b);
    }
	
	public static int GetDeviceRangeManual()
    {
        return PlayerPrefs.GetInt("devicerangemanual", 0);
    }
	
	public static void SetDeviceRangeManual(int b)
    {
        PlayerPrefs.SetInt("devicerangemanual", b);
    }
	
	public static int GetMetricsManual()
    {
        return PlayerPrefs.GetInt("metricsmanual", 0);
    }
	
	public static void SetMetricsManual(int b)
    {
        PlayerPrefs.SetInt("metricsmanual", b);
    }
	
	public static int GetGear()
    {
        return PlayerPrefs.GetInt("gear", 0);
    }
	
	public static void SetGear(int b)
    {
        PlayerPrefs.SetInt("gear", b);
    }
	
	/// <summary>
	/// Defaults to 1, unlike most int values here, so it reads 1 until changed.
	/// </summary>
	public static int GetHideDashboard()
    {
        return PlayerPrefs.GetInt("hidedashboard", 1);
    }
	
	public static void SetHideDashboard(int b)
    {
        PlayerPrefs.SetInt("hidedashboard", b);
    }
	
	public static int GetSpeed()
    {
        return PlayerPrefs.GetInt("speed", 0);
    }
	
	public static void SetSpeed(int b)
    {
        PlayerPrefs.SetInt("speed", b);
    }
	
	public static int GetDrivingMode()
    {
        return PlayerPrefs.GetInt("drivingmode", 0);
    }

    public static void SetDrivingMode(int b)
    {
        PlayerPrefs.SetInt("drivingmode", b);
    }

    /// <summary>
    /// Falls back to 0.25 when no sensitivity has been stored; SetSensitivity accepts any float
    /// without limits.
    /// </summary>
    public static float GetSensitivity()
    {
        return PlayerPrefs.GetFloat("sensitivity", 0.25f);
    }

    public static void SetSensitivity(float b)
    {
        PlayerPrefs.SetFloat("sensitivity", b);
    }

	/// <summary>
	/// The login and social values from here on default to 0 until their setters store something.
	/// </summary>
	public static int GetGoogleLogin()
    {
        return PlayerPrefs.GetInt("googlelogin", 0);
    }
	
	public static void SetGoogleLogin(int b)
    {
        PlayerPrefs.SetInt("googlelogin", b);
    }
	
	public static int GetFbLogin()
    {
        return PlayerPrefs.GetInt("fblogin", 0);
    }
	
	public static void SetFbLogin(int b)
    {
        PlayerPrefs.SetInt("fblogin", b);
    }
	
	public static int GetFbInvited()
    {
        return PlayerPrefs.GetInt("fbinvited", 0);
    }
	
	public static void SetFbInvited(int b)
    {
        PlayerPrefs.SetInt("fbinvited", b);
    }
	
	public static int GetFbLiked()
    {
        return PlayerPrefs.GetInt("fblike", 0);
    }
	
	public static void SetFbLiked(int b)
    {
        PlayerPrefs.SetInt("fblike", b);
    }
	
	public static int GetYoutubeSubscribed()
    {
        return PlayerPrefs.GetInt("youtubesubscribed", 0);
    }
	
	public static void SetYoutubeSubscribed(int b)
    {
        PlayerPrefs.SetInt("youtubesubscribed", b);
    }
	
	public static int GetGoogleFollowed()
    {
        return PlayerPrefs.GetInt("googlefollowed", 0);
    }
	
	public static void SetGoogleFollowed(int b)
    {
        PlayerPrefs.SetInt("googlefollowed", b);
    }
	
	public static int GetInstaFollowed()
    {
        return PlayerPrefs.GetInt("instafollow", 0);
    }
	
	public static void SetInstaFollowed(int b)
    {
        PlayerPrefs.SetInt("instafollow", b);
    }
	
	/// <summary>
	/// Kept as an int, so any value the caller stores must fit in 32 bits; it defaults to 0.
	/// </summary>
	public static int GetLastTimeRewardedVideo()
    {
        return PlayerPrefs.GetInt("lastrewarded", 0);
    }
	
	public static void SetLastTimeRewardedVideo(int b)
    {
        PlayerPrefs.SetInt("lastrewarded", b);
    }
	
	public static int GetFbScoreShared()
    {
        return PlayerPrefs.GetInt("fbscoreshared", 0);
    }
	
	public static void SetFbScoreShared(int b)
    {
        PlayerPrefs.SetInt("fbscoreshared", b);
    }
	
	public static int GetFbShared()
    {
        return PlayerPrefs.GetInt("fbshared", 0);
    }

    public static void SetFbShared(int b)
    {
        PlayerPrefs.SetInt("fbshared", b);
    }

    /// <summary>
    /// The profile strings default to an empty string and are stored exactly as passed, under fixed
    /// keys.
    /// </summary>
    public static string GetFBUserID()
    {
        return PlayerPrefs.GetString("fbuserid", string.Empty);
    }

	public static void SetFBUserID(string b)
    {
        PlayerPrefs.SetString("fbuserid", b);
    }
	
	public static string GetFBName()
    {
        return PlayerPrefs.GetString("fbname", string.Empty);
    }

	public static void SetFBName(string b)
    {
        PlayerPrefs.SetString("fbname", b);
    }
	
	public static string GetFBEmail()
    {
        return PlayerPrefs.GetString("fbemail", string.Empty);
    }

	public static void SetFBEmail(string b)
    {
        PlayerPrefs.SetString("fbemail", b);
    }
	
	public static int GetFbShareUnlockVehicle()
    {
        return PlayerPrefs.GetInt("sharefbunlockvehicle", 0);
    }
	
	public static void SetFbShareUnlockVehicle(int b)
    {
        PlayerPrefs.SetInt("sharefbunlockvehicle", b);
    }
	
	/// <summary>
	/// Reads 0 until SetReached200MPH has stored a value.
	/// </summary>
	public static int GetReached200MPH()
    {
        return PlayerPrefs.GetInt("reach200mph", 0);
    }
	
	public static void SetReached200MPH(int b)
    {
        PlayerPrefs.SetInt("reach200mph", b);
    }
	
	/// <summary>
	/// Keyed by player slot with the id appended directly, so p_id 1 gives mpplayerveh1. A slot
	/// never set returns 0.
	/// </summary>
	public static int GetMPPlayerVeh(int p_id)
    {
        return PlayerPrefs.GetInt("mpplayerveh"+p_id, 0);
    }
	
	public static void SetMPPlayerVeh(int p_id, int veh_id)
    {
        PlayerPrefs.SetInt("mpplayerveh"+p_id, veh_id);
    }
	
}
