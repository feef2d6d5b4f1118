/*
 * Deactivates the object in to_hide on Hide; Unhide schedules it to reappear once three seconds
 * have passed.
 */
using UnityEngine;

public class Point : MonoBehaviour
{
	public GameObject to_hide;
	private float last_update;
	private bool unhide;
	public int message_id; 
	public int required_vehicle_id;
	
	public Point ()
	{
		message_id = -1;
		required_vehicle_id = -1;
	}

	void LateUpdate ()
	{
		// Calling Unhide again restarts the three-second wait.
		if (unhide && Time.time - last_update > 3.0f) 
		{
			to_hide.SetActive (true);
			unhide = false;
		}
	}

	public void Hide ()
	{
		to_hide.SetActive (false);
	}

	public void Unhide ()
	{
		last_update = Time.time;
		unhide = true;
	}
}
