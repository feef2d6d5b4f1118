using UnityEngine;

/// <summary>
/// On-screen steering wheel: dragging turns it, releasing lets it turn back, and while it is
/// shown in steering-wheel mode its angle steers the current vehicle.
/// </summary>
public class TouchSteeringWheel : MonoBehaviour
{
	public MainGameplay main;
	public GameObject wheel;
	public float max_angle = 270.0f;
	public float return_speed = 540.0f;
	[HideInInspector]
	public bool swheel_mode;

	private float angle;
	private bool pressed;

	public bool visible {
		get { return wheel.activeSelf; }
		set { wheel.SetActive (value); }
	}

	void OnPress (bool isDown)
	{
		pressed = isDown;
	}

	void OnDrag (Vector2 delta)
	{
		angle = Mathf.Clamp (angle + delta.x, -max_angle, max_angle);
	}

	void Update ()
	{
		if (!visible || !swheel_mode) {
			return;
		}
		if (!pressed && angle != 0.0f) {
			angle = Mathf.MoveTowards (angle, 0.0f, return_speed * Time.deltaTime);
		}
		wheel.transform.localEulerAngles = new Vector3 (0.0f, 0.0f, -angle);
		if (pressed || angle != 0.0f) {
			main.vehicles [main.currVehicle].vehicleController.steer = angle / max_angle;
		}
	}
}
