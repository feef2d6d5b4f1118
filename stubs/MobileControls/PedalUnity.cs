// Plain stand-in for the mobile controls pack's PedalUnity: the on-screen pedal, only its keyboard switch.
using UnityEngine;

public class PedalUnity : MonoBehaviour
{
	public bool isKeyboard;
}
