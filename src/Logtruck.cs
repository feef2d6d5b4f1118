/*
 * Drives the log loader's four joints every fixed step from the *_dir inputs through VehicleTool,
 * each with its own loop sound. After each frame it writes the number of logs inside the trigger
 * to main.loaded_logs.
 */
using UnityEngine;

/// <summary>
/// Log loader crane: turns its base, raises the arm, extends it and closes the claw; counts the
/// logs lying on the truck into main.loaded_logs.
/// </summary>
public class Logtruck : MonoBehaviour
{
	public Vehicle vehicle;
	public Transform base_pivot;
	public Transform brat2;
	public Transform bratext;
	public Transform claw;
	[HideInInspector]
	public float base_dir = 0.0f;
	[HideInInspector]
	public float brat2_dir = 0.0f;
	[HideInInspector]
	public float bratext_dir = 0.0f;
	[HideInInspector]
	public float claw_dir = 0.0f;
	public float brat2_down_angle = -20.0f;
	public float brat2_up_angle = 60.0f;
	public float bratext_in_pos = 0.0f;
	public float bratext_out_pos = 3.0f;
	public float claw_open_angle = 0.0f;
	public float claw_closed_angle = 40.0f;
	public AudioSource sound_loop1;
	public AudioSource sound_loop2;
	public AudioSource sound_loop3;
	public AudioSource sound_loop4;

	public BoxCollider inside_trigger_col;
	private GameObject[] logs;

	void Start ()
	{
		// Logs are found only once, so log objects created or activated later are never counted.
		logs = GameObject.FindGameObjectsWithTag ("log");
	}

	void FixedUpdate ()
	{
		// The infinite limits let the base spin freely about y; dir 1 turns it 0.775 degrees per
		// step.
		VehicleTool.Turn (base_pivot, 1, base_dir, -Mathf.Infinity, Mathf.Infinity, sound_loop1);
		VehicleTool.Turn (brat2, 0, brat2_dir, brat2_down_angle, brat2_up_angle, sound_loop2);
		// Extends along z by 0.01 * dir per step, so dir 1 needs 300 steps to go from 0 to 3.
		VehicleTool.Slide (bratext, 2, bratext_dir, 0.01f, bratext_in_pos, bratext_out_pos, sound_loop3);
		VehicleTool.Turn (claw, 0, claw_dir, claw_open_angle, claw_closed_angle, sound_loop4);
	}

	void LateUpdate ()
	{
		vehicle.main.loaded_logs = VehicleTool.CountInside (inside_trigger_col, logs);
	}
}
