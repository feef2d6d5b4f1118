using UnityEngine;

/// <summary>
/// Game controller button flags.
/// </summary>
public class InputController : MonoBehaviour
{
	public static bool menuPressed;

	public static void RestartPressed ()
	{
		menuPressed = false;
	}
}
