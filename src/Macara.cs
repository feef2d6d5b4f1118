/*
 * Moves the crane's base, boom, boom extension and hook cable every fixed step from the *_dir
 * inputs through VehicleTool, each with its own loop sound.
 */
using UnityEngine;

/// <summary>
/// Crane: turns its base, raises the boom, extends it and lowers the hook cable.
/// </summary>
public class Macara : MonoBehaviour
{
	public Vehicle vehicle;
	public Transform baza;
	public Transform brat;
	public Transform bratext;
	public Transform lant;
	[HideInInspector]
	public float baza_dir = 0.0f;
	[HideInInspector]
	public float brat_dir = 0.0f;
	[HideInInspector]
	public float bratext_dir = 0.0f;
	[HideInInspector]
	public float lant_dir = 0.0f;
	public float brat_down_angle = 0.0f;
	public float brat_up_angle = 70.0f;
	public float bratext_in_pos = 0.0f;
	public float bratext_out_pos = 8.0f;
	public float lant_up_pos = -1.0f;
	public float lant_down_pos = -15.0f;
	public AudioSource sound_loop1;
	public AudioSource sound_loop2;
	public AudioSource sound_loop3;
	public AudioSource sound_loop4;

	void FixedUpdate ()
	{
		// The infinite limits let the base spin freely about y.
		VehicleTool.Turn (baza, 1, baza_dir, -Mathf.Infinity, Mathf.Infinity, sound_loop1);
		VehicleTool.Turn (brat, 0, brat_dir, brat_down_angle, brat_up_angle, sound_loop2);
		// Extends along z by 0.02 * dir per step, up to 8.
		VehicleTool.Slide (bratext, 2, bratext_dir, 0.02f, bratext_in_pos, bratext_out_pos, sound_loop3);
		// The cable slides along y between -15 and -1, so a positive lant_dir raises the hook.
		VehicleTool.Slide (lant, 1, lant_dir, 0.02f, lant_down_pos, lant_up_pos, sound_loop4);
	}
}
