// Plain stand-in for the mobile controls pack's CameraOrbitController: keeps the camera at an angle and distance from its target.
using UnityEngine;

public class CameraOrbitController : MonoBehaviour
{
	public Transform target;
	public float offsetY;
	public float distance;

	private Quaternion angle = Quaternion.identity;

	public void SetAngle(Vector3 euler)
	{
		angle = Quaternion.Euler(euler);
	}

	void LateUpdate()
	{
		if (target == null)
		{
			return;
		}
		transform.position = target.position + Vector3.up * offsetY - angle * Vector3.forward * distance;
		transform.rotation = angle;
	}
}
