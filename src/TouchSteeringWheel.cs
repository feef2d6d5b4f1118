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
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive (value); }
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
		if (!swheel_mode || (!pressed && angle == 0.0f)) {
			return;
		}
		if (!pressed) {
			angle = Mathf.MoveTowards (angle, 0.0f, return_speed * Time.deltaTime);
		}
		wheel.transform.localEulerAngles = new Vector3 (0.0f, 0.0f, -angle);
		main.vehicles [main.currVehicle].vehicleController.steer = angle / max_angle;
	}
}
