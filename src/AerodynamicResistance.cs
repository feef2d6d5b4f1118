using UnityEngine;

public class AerodynamicResistance : MonoBehaviour {
	
	// Drag coefficient
	public float Cx = 0.30f;
	// Frontal area in square meters
	public float Area = 1.858f;
	// Magnitude of the air resistance.
	public float dragForce = 0.0f;
	
	private Rigidbody body;
	private CarDynamics cardynamics;
		
	// Use this for initialization
	void Start () {
		body = GetComponent<Rigidbody>();
		cardynamics = GetComponent<CarDynamics>();
	}

	/**
	 * Physics update: computes the air drag force and applies it against the velocity
	 */
	void FixedUpdate () {
		// avoid unnecessary computation if the speed is minimal
		if(body.velocity.sqrMagnitude > 0.001f) {
			// F = ½·Cx·A·ρ·v². With the defaults, ρ = 1.2 and 30 m/s, that is
			// 0.5·0.30·1.858·1.2·900 ≈ 301 N.
			dragForce = 0.5f * Cx * Area * cardynamics.airDensity * body.velocity.sqrMagnitude;			
		} else
		{			
			dragForce = 0.0f;
		}

		// The force opposes the velocity. Below the threshold dragForce is 0, so nothing is added.
		body.AddForce(-dragForce * body.velocity.normalized);

	}
}
