/*
 * Rotates a forklift's brat and slides its furca along local y from brat_dir and furca_dir. Both
 * move in FixedUpdate, and each loops a sound while its input is held.
 */
using UnityEngine;

public class Forklift: MonoBehaviour
{

    // The vehicle:
    public Vehicle vehicle;

	// Pivot points:
	public Transform brat;
	public Transform furca;
    
	// Rotation directions: set by VehicleController
	[HideInInspector]
	public float brat_dir = 0.0f;
	[HideInInspector]
	public float furca_dir = 0.0f;
	
	// Rotation boundaries:
    public float brat_angle_max;
    public float brat_angle_min;
    public float furca_in_pos = 292.0f;
    public float furca_out_pos = 790.0f;

	// Rotate sounds:
	public AudioSource sound_loop1; 
	public AudioSource sound_loop2;

	void FixedUpdate ()
	{

		// Brat:
		if (brat_dir > 0.25f) {
			if (Mathf.DeltaAngle (brat.localEulerAngles.x, 0.0f) > brat_angle_min - 1.0f) {
				if (Mathf.DeltaAngle (brat.localEulerAngles.x, 0.0f) < brat_angle_max - 1.0f) {
					brat.localEulerAngles = new Vector3 (brat.localEulerAngles.x - (0.025f + Mathf.Abs (brat_dir) * 0.75f), 0.0f, 0.0f);
				}
			}
			if (!sound_loop1.isPlaying) {
				sound_loop1.Play ();
			}
		} else if (brat_dir < -0.25f) {
			if (Mathf.DeltaAngle (brat.localEulerAngles.x, 0.0f) < brat_angle_max + 1.0f) {
				if (Mathf.DeltaAngle (brat.localEulerAngles.x, 0.0f) > brat_angle_min + 1.0f) {
					brat.localEulerAngles = new Vector3 (brat.localEulerAngles.x + (0.025f + Mathf.Abs (brat_dir) * 0.75f), 0.0f, 0.0f);
				}
			}
			if (!sound_loop1.isPlaying) {
				sound_loop1.Play ();
			}
		} else if (sound_loop1.isPlaying) {
			sound_loop1.Stop ();
		}
		
		// Furca:
		if (furca_dir > 0.25f) {
			// furca moves 0.01 × furca_dir local units per step. The bound is checked before
			// moving, so a last step can carry it slightly past furca_out_pos or furca_in_pos.
			if (furca.localPosition.y < furca_out_pos) {
                furca.localPosition = new Vector3(furca.localPosition.x, furca.localPosition.y + 0.01f * furca_dir, furca.localPosition.z);
			}
			if (!sound_loop2.isPlaying) {
				sound_loop2.Play ();
			}
		} else if (furca_dir < -0.25f) {
			if (furca.localPosition.y > furca_in_pos) {
                furca.localPosition = new Vector3(furca.localPosition.x, furca.localPosition.y + 0.01f * furca_dir, furca.localPosition.z);
			}
			if (!sound_loop2.isPlaying) {
				sound_loop2.Play ();
			}
		} else if (sound_loop2.isPlaying) {
			sound_loop2.Stop ();
		}
	}
}
