// Plain stand-in for the mobile controls pack's JoystickUnity: the on-screen steering joystick, only its keyboard switch.
using UnityEngine;

public class JoystickUnity : MonoBehaviour
{
	public bool isKeyboardForSteeringWheel;
}
