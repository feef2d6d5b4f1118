/*
 * Holds the rigidbody kinematic until it collides with something on layer 8, then lets physics
 * take over.
 */
using UnityEngine;

public class FallingObject : MonoBehaviour
{
	private Rigidbody rigidbody;

	void Awake ()
	{
		rigidbody = gameObject.GetComponent<Rigidbody> ();
		rigidbody.isKinematic = true;
	}

	void OnCollisionEnter (Collision col)
	{
		if (col.gameObject.layer == 8) {
			rigidbody.isKinematic = false;
		}
	}
}
