using UnityEngine;
using PathologicalGames;

/// <summary>
/// Pooled traffic car that drives from waypoint to waypoint of its path, goes round a closed path,
/// and returns itself to the "Traffic" pool at the end of an open path or far from the player.
/// </summary>
public class AI_Car : MonoBehaviour
{
	[HideInInspector]
	public Transform player;
	public float speed = 10.0f;
	public float highway_speed = 20.0f;
	public float truck_speed = 8.0f;
	public GameObject headlights;

	private AI_Traffic traffic_script;
	private bool closedTrack;
	private Transform[] waypoints;
	private int next_waypoint;
	private float curr_speed;
	private bool go;
	private float despawn_distance = 400.0f;
	private float lastTime;

	public void Initiate (AI_Traffic tScript, bool closed, Transform[] m_waypoints, int next, Transform m_player, bool highway, bool lights_on, bool truck)
	{
		traffic_script = tScript;
		closedTrack = closed;
		waypoints = m_waypoints;
		next_waypoint = next;
		player = m_player;
		curr_speed = truck ? truck_speed : (highway ? highway_speed : speed);
		headlights.SetActive (lights_on);
		lastTime = Time.time;
		go = true;
	}

	void Update ()
	{
		if (!go || MainGameplay.paused) {
			return;
		}
		Vector3 target = waypoints [next_waypoint].position;
		transform.LookAt (target);
		transform.position = Vector3.MoveTowards (transform.position, target, curr_speed * Time.deltaTime);
		if (Vector3.Distance (transform.position, target) < 0.5f) {
			next_waypoint++;
			if (next_waypoint >= waypoints.Length) {
				if (closedTrack) {
					next_waypoint = 0;
				} else {
					KillMe ();
					return;
				}
			}
		}
		// Like AI_Human, the distance check runs at most every 3 seconds.
		if (Time.time - lastTime > 3.0f) {
			lastTime = Time.time;
			if (player != null && Vector3.Distance (player.position, transform.position) > despawn_distance) {
				KillMe ();
			}
		}
	}

	/// <summary>
	/// Lowers the spawner's count, so it must run once per spawn.
	/// </summary>
	public void KillMe ()
	{
		go = false;
		traffic_script.DecreaseCars ();
		PoolManager.Pools ["Traffic"].Despawn (transform);
	}
}
