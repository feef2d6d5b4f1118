using UnityEngine;

/// <summary>
/// Turns its loader with base_dir and counts the garbage lying in it into main.collected_garbages.
/// </summary>
public class GarbageTruck : MonoBehaviour
{
	public Vehicle vehicle;
	public Transform base_pivot;
	[HideInInspector]
	public float base_dir = 0.0f;
	public float base_down_angle = 0.0f;
	public float base_up_angle = 120.0f;
	public AudioSource sound_loop1;

	public BoxCollider inside_trigger_col;
	private GameObject[] garbages;

	void Start ()
	{
		garbages = GameObject.FindGameObjectsWithTag ("garbage");
	}

	void FixedUpdate ()
	{
		VehicleTool.Turn (base_pivot, 0, base_dir, base_down_angle, base_up_angle, sound_loop1);
	}

	void LateUpdate ()
	{
		vehicle.main.collected_garbages = VehicleTool.CountInside (inside_trigger_col, garbages);
	}
}
