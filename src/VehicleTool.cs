using UnityEngine;

/// <summary>
/// What the vehicles' tools share: a joint turned or slid per fixed step within its limits, as
/// Forklift turns its arm, and the count of loads lying inside a trigger, as FlatBedTrailer counts
/// pallets.
/// </summary>
public static class VehicleTool
{
	/// <summary>
	/// Past the 0.25 dead zone the joint turns 0.025 + |dir| * 0.75 degrees about its local axis
	/// (0 x, 1 y, 2 z), kept between min and max as a signed angle; its loop sound plays meanwhile.
	/// </summary>
	public static void Turn (Transform joint, int axis, float dir, float min, float max, AudioSource sound)
	{
		if (Mathf.Abs (dir) > 0.25f) {
			float angle = Mathf.DeltaAngle (0.0f, joint.localEulerAngles [axis]);
			Vector3 e = Vector3.zero;
			e [axis] = Mathf.Clamp (angle + Mathf.Sign (dir) * (0.025f + Mathf.Abs (dir) * 0.75f), min, max);
			joint.localEulerAngles = e;
		}
		Sound (dir, sound);
	}

	/// <summary>
	/// Past the dead zone the joint slides speed * dir along its local axis, within min and max.
	/// </summary>
	public static void Slide (Transform joint, int axis, float dir, float speed, float min, float max, AudioSource sound)
	{
		if (Mathf.Abs (dir) > 0.25f) {
			Vector3 p = joint.localPosition;
			p [axis] = Mathf.Clamp (p [axis] + speed * dir, min, max);
			joint.localPosition = p;
		}
		Sound (dir, sound);
	}

	static void Sound (float dir, AudioSource sound)
	{
		if (Mathf.Abs (dir) > 0.25f) {
			if (!sound.isPlaying) {
				sound.Play ();
			}
		} else if (sound.isPlaying) {
			sound.Stop ();
		}
	}

	/// <summary>
	/// How many of the objects have their pivot inside the trigger's world bounds.
	/// </summary>
	public static int CountInside (BoxCollider trigger, GameObject[] objs)
	{
		int n = 0;
		for (int i = 0; i < objs.Length; i++) {
			if (objs [i] != null && trigger.bounds.Contains (objs [i].transform.position)) {
				n++;
			}
		}
		return n;
	}
}
