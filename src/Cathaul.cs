using UnityEngine;

/// <summary>
/// Rock hauler: tips its body with dipper_dir, counts the rocks lying in it into
/// main.transported_rocks, and raises main.check_rocks_unload when it tips with rocks inside.
/// </summary>
public class Cathaul : MonoBehaviour
{
	public Vehicle vehicle;
	public Transform dipper;
	[HideInInspector]
	public float dipper_dir = 0.0f;
	public float dipper_down_angle = 0.0f;
	public float dipper_up_angle = 50.0f;
	public float tip_angle = 30.0f;
	public AudioSource sound_loop1;

	public BoxCollider inside_trigger_col;
	private GameObject[] rocks;
	private bool tipped;

	void Start ()
	{
		rocks = GameObject.FindGameObjectsWithTag ("rock");
	}

	void FixedUpdate ()
	{
		VehicleTool.Turn (dipper, 0, dipper_dir, dipper_down_angle, dipper_up_angle, sound_loop1);
	}

	void LateUpdate ()
	{
		int n = VehicleTool.CountInside (inside_trigger_col, rocks);
		vehicle.main.transported_rocks = n;
		if (!tipped && n > 0 && Mathf.DeltaAngle (0.0f, dipper.localEulerAngles.x) >= tip_angle) {
			tipped = true;
			vehicle.main.check_rocks_unload = true;
		}
	}

	/// <summary>
	/// After a multiplayer unload is paid, the next tip is reported again.
	/// </summary>
	public void UnloadedRocksMP ()
	{
		tipped = false;
	}
}
