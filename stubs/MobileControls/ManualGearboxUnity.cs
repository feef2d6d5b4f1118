// Plain stand-in for the mobile controls pack's ManualGearboxUnity: the on-screen manual gearbox, only its keyboard switch.
using UnityEngine;

public class ManualGearboxUnity : MonoBehaviour
{
	public bool isKeyboard;
}
