using UnityEngine;

/// <summary>
/// A traffic path: its children are the waypoints in order.
/// </summary>
public class Waypoints : MonoBehaviour
{
	public bool closed;
	public bool Highway;
	public int max_cars = 2;
	public bool AllowTrucks;
}
