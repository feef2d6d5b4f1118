// Plain stand-in for the NGUI UI package's UICamera (the UI event dispatcher): only the selected object.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static GameObject selectedObject;
}
