using UnityEngine;

/// <summary>
/// A map scene's data: its parts per level, free-ride spawn points and traffic paths.
/// </summary>
public class Map : MonoBehaviour
{
	public GameObject[] mapIndex;
	public Transform free_ride_spawn;
	public Transform free_ride_spawn2;
	public bool isHighway;
	public Waypoints[] waypoints;
	public Waypoints[] bike_waypoints;
}
