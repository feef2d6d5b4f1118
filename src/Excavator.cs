/*
 * Drives an excavator's arm and its dig-and-dump cycle. FixedUpdate turns the base, boom, stick
 * and bucket from the four *_dir inputs, keeping each joint inside its angle limits and looping a
 * sound per joint. LateUpdate reads the bucket's tilt to step through a small state machine. The
 * bucket is armed on entering diggable terrain, loaded when it curls, and unloading when it tips.
 * After 2.5 seconds the dump is reported to a dump truck or to the multiplayer layer. The three
 * indicator icons, the particle systems and particles_state follow that state, and the deformer
 * sphere is kept on follow_point.
 */
using UnityEngine;

public class Excavator : MonoBehaviour
{

    // The vehicle:
    public Vehicle vehicle;

    // Pivot points:
	public Transform base_pivot;
	public Transform boom;
	public Transform stick;
	public Transform bucket;

	// Rotation directions: set by VehicleController
	[HideInInspector]
	public float base_dir = 0.0f;
	[HideInInspector]
	public float boom_dir = 0.0f;
	[HideInInspector]
	public float stick_dir = 0.0f;
	[HideInInspector]
	public float bucket_dir = 0.0f;

	// Rotation boundaries: (using localEulerAngle.x for boom, stick and bucket, and .y for base_pivot)
	public float boom_up_angle;
	public float boom_down_angle;
	public float stick_up_angle;
	public float stick_down_angle;
	public float bucket_up_angle;
	public float bucket_down_angle;

	// Deformer sphere
	public Deformer deformer;
	public Transform follow_point;

	// Taking load
	private bool can_take_load = false;
	private bool loaded = false;
	private bool unloading = false;
	/// <summary>
	/// Time.time when the dump began; the dump effects run for 2.5 seconds from here.
	/// </summary>
	private float last_update_unloading = 0.0f;
	/// <summary>
	/// Shown only while the bucket holds a load.
	/// </summary>
	public GameObject pamant_cupa;
    
    // Raycast checkings
    public LayerMask myLayerMask;
    public LayerMask bena_layermask;

    // Adding Pamant
    private bool added_pamant = false;

    //	 States: 0 = none, 1 = taking load, 2 = unloading load:
    public int particles_state = 0;

	// Taking and unloading particles:
	public ParticleSystem taking_particles;
	public ParticleSystem falling_particles;
	public ParticleSystem impact_particles;

	// Rotate sounds:
	public AudioSource sound_loop1; 
	public AudioSource sound_loop2;
	public AudioSource sound_loop3;
	public AudioSource sound_loop4;

	// Unload sound: 
	public AudioSource sound_gravel_falling;

	// Track materials:
	public Material mat_sinal_l;
	public Material mat_sinal_r;
	/// <summary>
	/// Used directly as the horizontal texture offset of both track materials whenever it is
	/// nonzero.
	/// </summary>
	public float sina_movement;

	// Indicator icons:
	public GameObject icon_in;
	public GameObject icon_ok;
	public GameObject icon_out;

	/// <summary>
	/// Every icon update in this class turns exactly one of the three icons on; this one starts
	/// with icon_out.
	/// </summary>
	void Awake ()
	{
		icon_in.SetActive (false);
		icon_ok.SetActive (false);
		icon_out.SetActive (true);
	}
	
	void Start ()
	{
		pamant_cupa.SetActive (false);
		// The deformer is looked up by name only outside free ride; otherwise the inspector
		// reference is kept.
		if (Level.freeride == 0) {
			deformer = GameObject.Find ("deformer_sphere").GetComponent<Deformer> ();
	}
}
	void OnTriggerEnter (Collider col)
	{
		// Arms digging only for an empty bucket touching terrain tagged TerenExcavabil while
		// tilted open. DeltaAngle > 30 means local x lies between 180 and 330, e.g. x = 320 gives
		// 40.
		if (!loaded && col.tag == "TerenExcavabil") { 
			if (Mathf.DeltaAngle (bucket.localEulerAngles.x, 0.0f) > 30.0f) {
				can_take_load = true;
				Debug.Log ("Can take a load");
				icon_in.SetActive (true);
				icon_ok.SetActive (false);
				icon_out.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Leaving the terrain disarms only an empty bucket and stops its taking particles; a loaded
	/// one keeps its state.
	/// </summary>
	void OnTriggerExit (Collider col)
	{
		if (!loaded && col.tag == "TerenExcavabil") {
			can_take_load = false;
			taking_particles.Stop ();
			particles_state = 0;
		}
	}

	void LateUpdate ()
	{
		// For an idle, empty bucket, icon_ok shows when it is tilted open past 30 and icon_out
		// shows otherwise.
		if (!can_take_load && !loaded) {
			if (Mathf.DeltaAngle (bucket.localEulerAngles.x, 0.0f) > 30.0f) {
				icon_in.SetActive (false);
				icon_ok.SetActive (true);
				icon_out.SetActive (false);
			} else {
				icon_in.SetActive (false);
				icon_ok.SetActive (false);
				icon_out.SetActive (true);
			}
		}
		if (can_take_load && !loaded) {
			// Curling the bucket back past x = 5 (DeltaAngle below -5) takes the load. The
			// deformer then cuts, smooths, and writes heights and alphas, and the load mesh
			// appears.
			if (Mathf.DeltaAngle (bucket.localEulerAngles.x, 0.0f) < -5.0f) {
				loaded = true;
				can_take_load = false;
				pamant_cupa.SetActive (true);
				deformer.SubtractNow ();
				deformer.Smooth ();
				deformer.SetHeights ();
				deformer.SetAlphas ();
				taking_particles.Stop ();
				particles_state = 0;
				added_pamant = false;
				icon_in.SetActive (false);
				icon_ok.SetActive (true);
				icon_out.SetActive (false);
				Debug.Log ("Loaded");
			}
		}
		// While the bucket is armed and within 15 of level or curled, the taking particles play.
		// They stop on load or on leaving the trigger.
		if (can_take_load) {
			if (Mathf.DeltaAngle (bucket.localEulerAngles.x, 0.0f) < 15.0f) {
				if (!taking_particles.isPlaying) {
					taking_particles.Play ();
				}
				particles_state = 1;
			}
		}
		if (loaded) {
			// Tipping a loaded bucket open past 5 (local x below 355) starts a dump and stamps its
			// start time.
			if (Mathf.DeltaAngle (bucket.localEulerAngles.x, 0.0f) > 5.0f) {
				last_update_unloading = Time.time;
				unloading = true;
				loaded = false;
			}
			Vector3 fwd = falling_particles.transform.TransformDirection (Vector3.forward);
			// While loaded, icon_out shows when the falling-particle emitter points at a
			// bena-layer collider within 15 units.
			if (Physics.Raycast (falling_particles.transform.position, fwd, 15, bena_layermask)) {
				icon_in.SetActive (false);
				icon_ok.SetActive (false);
				icon_out.SetActive (true);
			}
		}
		if (unloading) {
			// For the first 2.5 seconds the dump effects run, and the impact particles sit where
			// the 15-unit ray hits myLayerMask.
			if (Time.time - last_update_unloading < 2.5f) {
				Vector3 fwd = falling_particles.transform.TransformDirection (Vector3.forward);
				RaycastHit hit;
				if (Physics.Raycast (falling_particles.transform.position, fwd, out hit, 15, myLayerMask)) {
					impact_particles.transform.position = hit.point;
				}
				Debug.DrawRay (falling_particles.transform.position, fwd * 15, Color.green);
				// In single player, the first frame the ray reaches the truck bed calls
				// AddPamant(true) on vehicles[0]'s dump truck, once per dump.
				if (Level.multiplayer == 0) {
					if (Physics.Raycast (falling_particles.transform.position, fwd, 15, bena_layermask) && !added_pamant) {
						vehicle.main.vehicles [0].dumpertruck.AddPamant (true);
						added_pamant = true;
					}
				}
				// World rotations are forced so the falling stream points straight down and the
				// impact particles lie level, whatever the bucket's pose.
				falling_particles.transform.eulerAngles = new Vector3 (90, 0, 0);
				impact_particles.transform.eulerAngles = new Vector3 (0, 0, 0);
				if (!taking_particles.isPlaying) {
					taking_particles.Play ();
				}
				if (!falling_particles.isPlaying) {
					falling_particles.Play ();
				}
				if (!impact_particles.isPlaying) {
					impact_particles.Play ();
				}

				particles_state = 2;
                
				if (!sound_gravel_falling.isPlaying) {
					sound_gravel_falling.Play ();
				}
			} else {
				// After 2.5 seconds the dump ends. Single player calls AddPamant(false) on
				// vehicles[0]'s truck, and multiplayer passes the bucket position to
				// AddPamantToClosest. Then all effects, the sound and the load mesh are stopped or
				// hidden.
				if (Level.multiplayer == 0) {
					vehicle.main.vehicles [0].dumpertruck.AddPamant (false);
				} else {
					vehicle.main.multiplayer_gpgs.AddPamantToClosest (bucket.transform.position);
				}
				falling_particles.Stop ();
				impact_particles.Stop ();
				taking_particles.Stop ();
				particles_state = 0;
				pamant_cupa.SetActive (false);
				if (sound_gravel_falling.isPlaying) {
					sound_gravel_falling.Stop ();
				}
				unloading = false;
			}
		}

		// Keeps the deformer sphere on follow_point every frame, so SubtractNow cuts at that spot.
		if (deformer != null) {
			deformer.gameObject.transform.position = new Vector3 (follow_point.position.x, follow_point.position.y, follow_point.position.z);
		}

		if (sina_movement != 0.0f) {
			mat_sinal_l.SetTextureOffset ("_MainTex", new Vector2 (sina_movement, 0.0f));
			mat_sinal_r.SetTextureOffset ("_MainTex", new Vector2 (sina_movement, 0.0f));
		}

	}

	/// <summary>
	/// Each joint moves 0.1 + |dir| × 0.75 degrees per physics step, e.g. 0.85 at dir = 1 and 0.4
	/// at dir = 0.4. Its sound loops while input is held, even at a limit, and stops once the input
	/// falls idle.
	/// </summary>
	void FixedUpdate ()
	{

		// Base pivot:
		if (base_dir > 0.25f) {
			// The base has no limits and turns on local y.
			base_pivot.localEulerAngles = new Vector3 (0.0f, base_pivot.localEulerAngles.y + (0.1f + Mathf.Abs (base_dir) * 0.75f), 0.0f);
			if (!sound_loop1.isPlaying) {
				sound_loop1.Play ();
			}
		} else if (base_dir < -0.15f) {
			base_pivot.localEulerAngles = new Vector3 (0.0f, base_pivot.localEulerAngles.y - (0.1f + Mathf.Abs (base_dir) * 0.75f), 0.0f);
			if (!sound_loop1.isPlaying) {
				sound_loop1.Play ();
			}
		} else if (sound_loop1.isPlaying) {
			sound_loop1.Stop ();
		}
		
		// Boom:
		if (boom_dir > 0.25f) {
			// Raising x lowers DeltaAngle, so this direction moves only while DeltaAngle is inside
			// (boom_down_angle + 1, boom_up_angle + 1); the opposite branch shifts both bounds by
			// -1. With limits -30 and 60, raising x stops once DeltaAngle reaches -29.
			if (Mathf.DeltaAngle (boom.localEulerAngles.x, 0.0f) < boom_up_angle + 1.0f) {
				if (Mathf.DeltaAngle (boom.localEulerAngles.x, 0.0f) > boom_down_angle + 1.0f) {
					boom.localEulerAngles = new Vector3 (boom.localEulerAngles.x + (0.1f + Mathf.Abs (boom_dir) * 0.75f), 0.0f, 0.0f);
				}
			}
			if (!sound_loop2.isPlaying) {
				sound_loop2.Play ();
			}
		} else if (boom_dir < -0.25f) {
			if (Mathf.DeltaAngle (boom.localEulerAngles.x, 0.0f) < boom_up_angle - 1.0f) {
				if (Mathf.DeltaAngle (boom.localEulerAngles.x, 0.0f) > boom_down_angle - 1.0f) {
					boom.localEulerAngles = new Vector3 (boom.localEulerAngles.x - (0.1f + Mathf.Abs (boom_dir) * 0.75f), 0.0f, 0.0f);
				}
			}
			if (!sound_loop2.isPlaying) {
				sound_loop2.Play ();
			}
		} else if (sound_loop2.isPlaying) {
			sound_loop2.Stop ();
		}
		
		// Stick:
		if (stick_dir < -0.25f) {
			if (Mathf.DeltaAngle (stick.localEulerAngles.x, 0.0f) < stick_up_angle + 1.0f) {
				if (Mathf.DeltaAngle (stick.localEulerAngles.x, 0.0f) > stick_down_angle + 1.0f) {
					stick.localEulerAngles = new Vector3 (stick.localEulerAngles.x + (0.1f + Mathf.Abs (stick_dir) * 0.75f), 0.0f, 0.0f);
				}
			}
			if (!sound_loop3.isPlaying) {
				sound_loop3.Play ();
			}
		} else if (stick_dir > 0.25f) {
			if (Mathf.DeltaAngle (stick.localEulerAngles.x, 0.0f) < stick_up_angle - 1.0f) {
				if (Mathf.DeltaAngle (stick.localEulerAngles.x, 0.0f) > stick_down_angle - 1.0f) {
					stick.localEulerAngles = new Vector3 (stick.localEulerAngles.x - (0.1f + Mathf.Abs (stick_dir) * 0.75f), 0.0f, 0.0f);
				}
			}
			if (!sound_loop3.isPlaying) {
				sound_loop3.Play ();
			}
		} else if (sound_loop3.isPlaying) {
			sound_loop3.Stop ();
		}

		// Bucket:
		if (bucket_dir > 0.25f) {
			if (Mathf.DeltaAngle (bucket.localEulerAngles.x, 0.0f) < bucket_up_angle + 1.0f) {
				if (Mathf.DeltaAngle (bucket.localEulerAngles.x, 0.0f) > bucket_down_angle + 1.0f) {
					bucket.localEulerAngles = new Vector3 (bucket.localEulerAngles.x + (0.1f + Mathf.Abs (bucket_dir) * 0.75f), 0.0f, 0.0f);
				}
			}
			if (!sound_loop4.isPlaying) {
				sound_loop4.Play ();
			}
		} else if (bucket_dir < -0.25f) {
			if (Mathf.DeltaAngle (bucket.localEulerAngles.x, 0.0f) < bucket_up_angle - 1.0f) {
				if (Mathf.DeltaAngle (bucket.localEulerAngles.x, 0.0f) > bucket_down_angle - 1.0f) {
					bucket.localEulerAngles = new Vector3 (bucket.localEulerAngles.x - (0.1f + Mathf.Abs (bucket_dir) * 0.75f), 0.0f, 0.0f);
				}
			}
			if (!sound_loop4.isPlaying) {
				sound_loop4.Play ();
			}
		} else if (sound_loop4.isPlaying) {
			sound_loop4.Stop ();
		}
	}
}
