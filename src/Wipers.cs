/*
 * Sweeps the wiper transforms between 0 and 90 degrees on local z while wipering is 1 (slow) or 2
 * (fast); once switched off, they keep sweeping until the first wiper nears zero.
 */
using UnityEngine;

public class Wipers : MonoBehaviour {
	public Transform[] wipers;
	[HideInInspector]
	public float speed = 75;
	[HideInInspector]
	public  int wipering = 0;

	[HideInInspector]
	public  bool returned_wipers = true;
	private float fake_time;

	public bool bus;

	private void FixedUpdate () {
		if (wipering == 1) {
			speed = 75;
			returned_wipers = false;
		} else if (wipering == 2) {
			speed = 150;
			returned_wipers = false;
		} else if (returned_wipers == false) {
			// Waiting for the sweep to come back near zero parks the wipers at rest.
			if (wipers [0].localEulerAngles.z <= 1) {
				returned_wipers = true;
			}
		}

		if (returned_wipers == false) {
			if (!bus) {
				for (int i = 0; i < wipers.Length; i++) {
					wipers [i].localEulerAngles = new Vector3 (wipers [i].localEulerAngles.x, wipers [i].localEulerAngles.y, Mathf.PingPong (-Time.time * speed, 90));
				}
			} else {
				wipers [0].localEulerAngles = new Vector3 (wipers [0].localEulerAngles.x, wipers [0].localEulerAngles.y, Mathf.PingPong (-Time.time * speed, 90));
				// On a bus, the second wiper mirrors the first's angle.
				wipers [1].localEulerAngles = new Vector3 (wipers [0].localEulerAngles.x, wipers [0].localEulerAngles.y, -wipers [0].localEulerAngles.z);
			}
		}
	}
}
