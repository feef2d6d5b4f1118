/*
 * Knocks a fence piece loose when it is hit hard enough. Impact force is relative speed times the
 * other body's mass: 3 m/s from a 2 kg body gives 6, which beats the default 1. Past that
 * threshold, a Rigidbody of MassOfFinalObject is added and this script destroys itself, so this
 * happens only once.
 */
using UnityEngine;

public class Fence : MonoBehaviour
{
    private float force;
    private Rigidbody body;
    public float MinImpactForce = 1f;
    public float MassOfFinalObject = 200f;

    void OnCollisionEnter(Collision collision)
    {
        force = collision.relativeVelocity.magnitude * collision.gameObject.GetComponent<Rigidbody>().mass;
        if (force > MinImpactForce)
        {
            body = gameObject.AddComponent<Rigidbody>();
            body.mass = MassOfFinalObject;
            Destroy(this);
        }
    }
}
