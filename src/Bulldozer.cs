using UnityEngine;

/// <summary>
/// Raises the blade arm with brat_dir and tilts the blade with bucket_dir.
/// </summary>
public class Bulldozer : MonoBehaviour
{
	public Vehicle vehicle;
	public Transform brat;
	public Transform bucket;
	[HideInInspector]
	public float brat_dir = 0.0f;
	[HideInInspector]
	public float bucket_dir = 0.0f;
	public float brat_down_angle = -10.0f;
	public float brat_up_angle = 30.0f;
	public float bucket_down_angle = -30.0f;
	public float bucket_up_angle = 30.0f;
	public AudioSource sound_loop1;
	public AudioSource sound_loop2;

	void FixedUpdate ()
	{
		VehicleTool.Turn (brat, 0, brat_dir, brat_down_angle, brat_up_angle, sound_loop1);
		VehicleTool.Turn (bucket, 0, bucket_dir, bucket_down_angle, bucket_up_angle, sound_loop2);
	}
}
