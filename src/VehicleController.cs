using UnityEngine;

/// <summary>
/// Hands the driver's inputs to the Drivetrain and reads the speed back. Drivetrain gear 0 is R,
/// 1 is N, 2 and up are forward gears.
/// </summary>
public class VehicleController : MonoBehaviour
{
	[HideInInspector]
	public float gas;
	[HideInInspector]
	public float brakeValue;
	[HideInInspector]
	public float handbrakeValue;
	[HideInInspector]
	public float clutch;
	[HideInInspector]
	public float steer;
	[HideInInspector]
	public int gear_to_change = -1;
	[HideInInspector]
	public bool start_engine;
	[HideInInspector]
	public float vehicleSpeed;
	[HideInInspector]
	public Drivetrain drivetrain;

	// Steering follows the input faster with a higher sensitivity.
	private float steer_speed;
	private Rigidbody body;

	void Awake ()
	{
		drivetrain = GetComponent<Drivetrain> ();
		body = GetComponent<Rigidbody> ();
		RefreshSteeringMode ();
	}

	public void RefreshSteeringMode ()
	{
		steer_speed = 1.0f + Level.GetSensitivity () * 8.0f;
	}

	public void GearForward ()
	{
		drivetrain.gear = 2;
	}

	public void GearReverse ()
	{
		drivetrain.gear = 0;
	}

	void Update ()
	{
		// gear_to_change is the H-shifter's gate, applied once.
		if (gear_to_change >= 0) {
			drivetrain.gear = gear_to_change;
			gear_to_change = -1;
		}
		drivetrain.throttle = gas;
		drivetrain.brake = brakeValue;
		drivetrain.handbrake = handbrakeValue;
		drivetrain.clutch = clutch;
		drivetrain.startEngine = start_engine;
		drivetrain.steer = Mathf.MoveTowards (drivetrain.steer, steer, steer_speed * Time.deltaTime);

		// km/h, or mph when Level.GetSpeed() is 1.
		float ms = body.velocity.magnitude;
		if (Level.GetSpeed () == 0) {
			vehicleSpeed = ms * 3.6f;
		} else {
			vehicleSpeed = ms * 2.237f;
		}
	}
}
