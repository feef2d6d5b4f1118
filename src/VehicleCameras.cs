using UnityEngine;

/// <summary>
/// A vehicle's camera points; CameraController follows the one numbered curr_cam.
/// </summary>
public class VehicleCameras : MonoBehaviour
{
	public Transform[] points;
}
