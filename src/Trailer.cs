using UnityEngine;

/// <summary>
/// Follows the hitch of the vehicle it is attached to.
/// </summary>
public class Trailer : MonoBehaviour
{
	[HideInInspector]
	public Rigidbody rigidbody;
	[HideInInspector]
	public Vehicle vehicle;

	void Awake ()
	{
		rigidbody = GetComponent<Rigidbody> ();
	}

	void FixedUpdate ()
	{
		if (vehicle != null) {
			transform.position = vehicle.hitch.position;
			transform.rotation = vehicle.transform.rotation;
		}
	}
}
