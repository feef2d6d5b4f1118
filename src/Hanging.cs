/*
 * Rocks the object about its z axis, and the swing slowly dies out.
 */
using UnityEngine;

public class Hanging : MonoBehaviour
{
	public bool hang;

	private float hang_angle = 50f;

	private void Update()
	{
		if (this.hang && this.hang_angle != 0f)
		{
			this.hang_angle = Mathf.Lerp(this.hang_angle, 0f, Time.deltaTime * 0.05f);
			// PingPong spans 0 to hang_angle and half is subtracted, so the first swing is ±25
			// degrees.
			base.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.PingPong(Time.time * (this.hang_angle * 1.5f), this.hang_angle) - this.hang_angle / 2f);
		}
	}
}
