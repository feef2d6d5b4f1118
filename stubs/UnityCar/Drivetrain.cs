// Plain stand-in for the car physics package's drivetrain: an engine that runs from the start,
// its rpm following the throttle and idling after (one that stalled stays off until startEngine
// cranks it), a gearbox (0 R, 1 N, 2 and up forward) that pushes the car's body along its
// forward axis, brakes, and steering that turns the body. No tyre or suspension model.
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
	public int gear = 1;
	public float rpm;
	public float minRPM = 800f;
	public float maxRPM = 5000f;
	public bool canStall;
	public bool automatic = true;
	public bool autoClutch = true;

	// Inputs, 0..1 (steer -1..1); clutch is the pedal, 1 pressed.
	public float throttle;
	public float brake;
	public float handbrake;
	public float clutch;
	public float steer;
	public bool startEngine;

	public float acceleration = 3f;
	public float gearTopSpeed = 8f;
	public float reverseTopSpeed = 5f;
	public float maxSteerAngle = 30f;
	public float wheelbase = 4f;

	bool running = true;
	Rigidbody body;

	void Awake()
	{
		body = GetComponent<Rigidbody>();
	}

	float TopSpeed(int g) => g == 0 ? reverseTopSpeed : gearTopSpeed * (g - 1);

	void FixedUpdate()
	{
		float dt = Time.deltaTime;
		bool engaged = gear != 1 && (autoClutch || clutch < 0.5f);
		float speed = body.isKinematic ? 0f : Vector3.Dot(body.velocity, transform.forward);

		if (!running)
		{
			// The starter cranks towards idle; past half of idle the engine runs.
			rpm = startEngine ? Mathf.MoveTowards(rpm, minRPM, 800f * dt) : Mathf.MoveTowards(rpm, 0f, 2000f * dt);
			running = startEngine && rpm >= minRPM * 0.5f;
		}
		else
		{
			rpm = Mathf.MoveTowards(rpm, minRPM + throttle * (maxRPM - minRPM), 3000f * dt);
			if (canStall && engaged && !autoClutch && Mathf.Abs(speed) < 0.5f && throttle < 0.1f)
				running = false;
		}

		if (automatic && running)
		{
			if (gear == 1 && throttle > 0f && !startEngine)
				gear = 2;
			else if (gear >= 2 && gear < 7 && speed > TopSpeed(gear) * 0.9f)
				gear++;
			else if (gear > 2 && speed < TopSpeed(gear - 1) * 0.5f)
				gear--;
		}

		if (body.isKinematic)
			return;
		if (running && engaged && throttle > 0f)
		{
			float dir = gear == 0 ? -1f : 1f;
			speed = Mathf.Clamp(speed + dir * throttle * acceleration * dt, -reverseTopSpeed, Mathf.Max(TopSpeed(gear), speed));
		}
		else
			speed = Mathf.MoveTowards(speed, 0f, 0.5f * dt);
		speed = Mathf.MoveTowards(speed, 0f, Mathf.Clamp01(brake + handbrake) * 8f * dt);

		float yaw = speed / wheelbase * Mathf.Tan(steer * maxSteerAngle * Mathf.Deg2Rad) * Mathf.Rad2Deg * dt;
		transform.rotation = Quaternion.AngleAxis(yaw, Vector3.up) * transform.rotation;
		body.velocity = transform.forward * speed + new Vector3(0f, body.velocity.y, 0f);
	}
}
