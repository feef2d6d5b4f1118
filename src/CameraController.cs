/*
 * Copies a vehicle camera point's position and rotation onto this camera every LateUpdate;
 * SwitchVehicle or UpdateTargets choose that point from curr_cam.
 */
using UnityEngine;

/// <summary>
/// Follows the camera point curr_cam of the current vehicle.
/// </summary>
public class CameraController : MonoBehaviour
{
	[HideInInspector]
	public MainGameplay main;
	[HideInInspector]
	public VehicleCameras veh_cameras;
	[HideInInspector]
	public int curr_cam;

	private Transform target;

	public void UpdateTargets ()
	{
		// An index outside points throws, and a changed curr_cam takes effect only once this runs
		// again.
		target = veh_cameras.points [curr_cam];
	}

	public void SwitchVehicle (VehicleCameras cameras)
	{
		veh_cameras = cameras;
		UpdateTargets ();
	}

	void LateUpdate ()
	{
		if (target != null) {
			transform.position = target.position;
			transform.rotation = target.rotation;
		}
	}
}
