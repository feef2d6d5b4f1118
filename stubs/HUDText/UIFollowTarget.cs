// Plain stand-in for HUDText's UIFollowTarget: keeps its object at the target's position.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;

	void LateUpdate()
	{
		if (target != null) transform.position = target.position;
	}
}
