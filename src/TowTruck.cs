using UnityEngine;

/// <summary>
/// Turns its hook arm with hook_dir and counts the cars lying on it into main.cars_transported.
/// </summary>
public class TowTruck : MonoBehaviour
{
	public Vehicle vehicle;
	public Transform hook;
	[HideInInspector]
	public float hook_dir = 0.0f;
	public float hook_down_angle = -30.0f;
	public float hook_up_angle = 30.0f;
	public AudioSource sound_loop1;

	public BoxCollider inside_trigger_col;
	private GameObject[] cars;

	void Start ()
	{
		cars = GameObject.FindGameObjectsWithTag ("car");
	}

	void FixedUpdate ()
	{
		VehicleTool.Turn (hook, 0, hook_dir, hook_down_angle, hook_up_angle, sound_loop1);
	}

	void LateUpdate ()
	{
		vehicle.main.cars_transported = VehicleTool.CountInside (inside_trigger_col, cars);
	}
}
