using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On-screen stick: dragging sets parameterDelta in -1..1 on each axis, releasing returns it to
/// zero, and every change calls the handlers in onChange.
/// </summary>
public class JoystickNGUI : MonoBehaviour
{
	public float radius = 100.0f;
	public List<EventDelegate> onChange = new List<EventDelegate> ();
	[HideInInspector]
	public Vector2 parameterDelta;

	private Vector2 drag;

	void OnDrag (Vector2 delta)
	{
		drag += delta;
		parameterDelta = new Vector2 (Mathf.Clamp (drag.x / radius, -1.0f, 1.0f), Mathf.Clamp (drag.y / radius, -1.0f, 1.0f));
		EventDelegate.Execute (onChange);
	}

	void OnPress (bool isDown)
	{
		if (!isDown) {
			drag = Vector2.zero;
			parameterDelta = Vector2.zero;
			EventDelegate.Execute (onChange);
		}
	}
}
