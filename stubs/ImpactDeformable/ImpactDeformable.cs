// Plain stand-in for the Impact Deformable package: no mesh is bent, it only reports the force of each hit.
using UnityEngine;

public class ImpactDeformable : MonoBehaviour
{
	public float ForceScale = 0.0001f;
	public float MinForce = 0f;

	public event System.Action<ImpactDeformable, Vector3, Vector3> OnDeformForce;

	void OnCollisionEnter(Collision c)
	{
		float mass = c.rigidbody != null ? c.rigidbody.mass : 1f;
		Vector3 force = c.relativeVelocity * mass * ForceScale;
		if (force.magnitude > MinForce && OnDeformForce != null)
		{
			OnDeformForce(this, transform.position, force);
		}
	}
}
