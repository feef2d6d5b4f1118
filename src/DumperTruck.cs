using UnityEngine;

/// <summary>
/// Tips its body with dipper_dir; each pour the excavator drops in adds to the load shown on the
/// gameplay load bar.
/// </summary>
public class DumperTruck : MonoBehaviour
{
	public Vehicle vehicle;
	public Transform dipper;
	[HideInInspector]
	public float dipper_dir = 0.0f;
	public float dipper_down_angle = 0.0f;
	public float dipper_up_angle = 50.0f;
	public AudioSource sound_loop1;

	// Soil in the body:
	public GameObject pamant;
	public AudioSource sound_pamant;
	public float load_per_pour = 0.25f;
	[HideInInspector]
	public float load = 0.0f;

	void FixedUpdate ()
	{
		VehicleTool.Turn (dipper, 0, dipper_dir, dipper_down_angle, dipper_up_angle, sound_loop1);
	}

	/// <summary>
	/// true while a pour lands in the body (the excavator credits it once), false when it ends.
	/// </summary>
	public void AddPamant (bool pouring)
	{
		if (pouring) {
			load = Mathf.Min (load + load_per_pour, 1.0f);
			pamant.SetActive (true);
			sound_pamant.Play ();
			vehicle.main.progressbar_load_percent.value = load;
			vehicle.main.val_load_progress.text = Mathf.RoundToInt (load * 100.0f) + "%";
		} else {
			sound_pamant.Stop ();
		}
	}
}
