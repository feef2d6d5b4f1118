using UnityEngine;

/// <summary>
/// A level scene's data: spawn points, destinations, the goal of each mode, star times and hour.
/// </summary>
public class MapLevel : MonoBehaviour
{
	public enum WeatherType { Clear, Cloudy, Rain, Snow }

	public Transform SpawnPoint0;
	public Transform SpawnPoint1;
	public Transform[] multiplayer_spawnpoints;
	public Transform[] DestinationPoints;

	public int rocks_to_transport;
	public int logs_to_load;
	public int garbages_to_collect;
	public int cements_to_transport;
	public int cars_to_transport;

	// Seconds; time_3_stars is the fastest.
	public int time_1_stars;
	public int time_2_stars;
	public int time_3_stars;

	public float hour = 12.0f;
}
