using UnityEngine;

// A steer button as the scene wires it: held, MainGameplay steers that way; let go, the wheels straighten.
public class SteerButton : MonoBehaviour
{
	public MainGameplay main;
	public bool right;

	void OnPress(bool down)
	{
		if (right)
			main.steer_right = down;
		else
			main.steer_left = down;
		if (!down)
			main.vehicles[main.currVehicle].vehicleController.steer = 0f;
	}
}
