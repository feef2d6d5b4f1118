// Plain stand-in for HUDText's HUDRoot (the parent of the floating texts): makes its object the root.
using UnityEngine;

public class HUDRoot : MonoBehaviour
{
	public static GameObject go;

	void Awake()
	{
		go = gameObject;
	}
}
