/*
 * Plays an impact sound when the hull's own deformable component or any listed bumper reports a
 * deforming force, subscribing on enable and unsubscribing on disable.
 */
using UnityEngine;

public class CarHull : MonoBehaviour {
	public AudioSource Audio;
	public ImpactDeformable[] Bumpers;
	
	void OnEnable() {
		GetComponent<ImpactDeformable>().OnDeformForce += new System.Action<ImpactDeformable, Vector3, Vector3>(CarHull_OnDeformForce);
		foreach(var bumper in Bumpers) {
			bumper.OnDeformForce += new System.Action<ImpactDeformable, Vector3, Vector3>(CarHull_OnDeformForce);
		}
	}
	
	void OnDisable() {
		GetComponent<ImpactDeformable>().OnDeformForce -= new System.Action<ImpactDeformable, Vector3, Vector3>(CarHull_OnDeformForce);
		foreach(var bumper in Bumpers) {
			bumper.OnDeformForce -= new System.Action<ImpactDeformable, Vector3, Vector3>(CarHull_OnDeformForce);
		}
	}
	
	void CarHull_OnDeformForce (ImpactDeformable impactDeformable, Vector3 point, Vector3 force)
	{
		if (!Audio.isPlaying) {
			Audio.pitch = Random.Range(0.2f, 1f);
			Audio.Play();
		}
		// Volume never drops here: a force magnitude of 0.1 gives 0.5, and a weaker later hit
		// keeps the louder level.
		Audio.volume = Mathf.Max(force.magnitude * 5f, Audio.volume);
	}
}
