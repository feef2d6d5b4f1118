/*
 * Controls one pooled pedestrian. It walks a spline path through a splineMove component, pauses
 * when a short forward ray hits something, and resumes after the way has been clear for a second.
 * It returns itself to the "Humans" pool when it is far from the player or unseen. AI_Pedestrians
 * spawns it and then calls Initiate, which sets go. LateUpdate does nothing until go is set.
 * KillMe reports back through DecreaseHumans, and Hit turns the body into a ragdoll and freezes
 * it.
 */
using UnityEngine;
using PathologicalGames;
using SWS;

public class AI_Human : MonoBehaviour
{
	[HideInInspector]
	public MainGameplay main;
	public bool been_taken;
	public Animator animator;
	public GameObject human;
	public SkinnedMeshRenderer mesh_renderer;
	public AI_Pedestrians traffic_script;
	public int sex;
	public splineMove path_script;
	Transform player;
	bool obstacle;
	public Transform ray_F;
	public LayerMask myLayerMask;

	public Collider main_collider;
	private bool go;
	private float lastTime;
	private bool moving = true;
	private float despawn_distance = 200f;
	[HideInInspector]
	public bool hit;

	public Transform look_at_point;

	float init_arrow_pos;

	bool waving_for_taxi = false;
	public GameObject taxi_enter_point;
	public Transform arrow;

	public PathManager path_enter_car;

	bool entering_car;
	int enter_car_state;
	bool exiting_car;
	int exit_car_state;
	Vehicle vehicle;

	public Transform enter_path_0;
	public Transform enter_path_1;
	public Transform enter_path_2;
	public Transform enter_path_3;
	public Transform enter_path_4;
	public Transform enter_path_5;
	public Transform wave_pos;
	public Transform human_pos;
	public Transform entercar_finish_pos;

	Vector3 last_exitpoint;
	bool waiting_for_special_pickup;
	float last_update_resume_movement;
	bool resumed_movement;
	bool go_to_wave_pos;
	bool entered_car;
	public bool debug_obstacle;
	bool closedTrack;
	float spawn_time;
	public AudioSource[] sounds_call_taxi;
	bool played_call_sound;

	void Awake()
	{
		SetRagdoll(false);
	}
	/// <summary>
	/// Call this after every pool spawn. It replaces the splineMove component so no path state
	/// carries over from the instance's previous use, starts the walk at curr_waypoint, loops only
	/// for closed paths, and picks one of "walking0" to "walking3".
	/// </summary>
	public void Initiate(AI_Pedestrians tScript, PathManager path, int curr_waypoint, bool closed, Transform m_player)
	{
		been_taken = false;
		traffic_script = tScript;
		player = m_player;

		RecreateSplineScript(false);

		path_script.pathContainer = path;
		path_script.startPoint = curr_waypoint;
		if(closed)
		{
			path_script.loopType = splineMove.LoopType.loop;
		}else{
			path_script.loopType = splineMove.LoopType.none;
		}


		path_script.StartMove();
		
		path_script.closeLoop = true;

		SetRagdoll(false);
		spawn_time = Time.time;

		init_arrow_pos = arrow.localPosition.y;

		taxi_enter_point.SetActive(false);

		int pick = Random.Range(0, 4);
		animator.CrossFade("walking"+pick, 0.1f);

		hit = false;

		entered_car = false;

		go = true;
	}

	/// <summary>
	/// Overload for a pedestrian with no path. Setting waiting_for_special_pickup keeps
	/// LateUpdate's distance check from despawning it.
	/// </summary>
	public void Initiate (Transform m_player)
	{
		waiting_for_special_pickup = true;

		init_arrow_pos = arrow.localPosition.y;
		player = m_player;
		taxi_enter_point.SetActive(false);

		SetRagdoll(false);
		go = true;
	}

	/// <summary>
	/// Builds a fresh mover with speed 1.5 and X rotation locked. When linear is true it uses
	/// straight segments between waypoints; otherwise it uses CatmullRom curves through them.
	/// </summary>
	void RecreateSplineScript(bool linear)
	{
		if(path_script != null)
		{
			Destroy(path_script);
		}

		path_script = gameObject.AddComponent<splineMove>();
		path_script.pathMode = DG.Tweening.PathMode.Full3D;
		
		if(linear)
		{
			path_script.pathType = DG.Tweening.PathType.Linear;
		}else{
			path_script.pathType = DG.Tweening.PathType.CatmullRom;
		}

		path_script.speed = 1.5f;
		path_script.lockRotation = DG.Tweening.AxisConstraint.X;
	}

	void LateUpdate()
	{		
		if(!MainGameplay.paused)
		{
			if(go)
			{
			// Once hit, the path is stopped on every frame and the return below skips all other
			// logic.
			if(hit)
			{
				if(path_script != null)
				{
					path_script.Stop();
				}
			}
			
			if(player == null || hit) { return; }

			// Obstacle avoidance runs only while the pedestrian is plainly walking, not during any
			// taxi or car step.
			if(!waving_for_taxi && !entering_car && !go_to_wave_pos && !entered_car)
			{
				CheckInFront();

				if(debug_obstacle)
				{
					Debug.Log("Obstacle: "+obstacle);
				}

				if(obstacle)
				{
					// The moving flag makes the pause and idle animation happen once per blockage.
					// Animations only change within 120 units of the player.
					if(moving)
					{
						
						resumed_movement = false;

						path_script.Pause();

						int pick = Random.Range(0, 6);
						if(Vector3.Distance(player.transform.position, transform.position) < 120f)
						{	
							animator.CrossFade("idle"+pick, 0.1f);
						}
						moving = false;
					}
				}
				else
				{
					// The first clear frame stamps the time, and later clear frames resume only
					// after more than 1 second. For example, clear at 10.0 resumes on the first
					// frame after 11.0.
					if(!resumed_movement)
					{
						last_update_resume_movement = Time.time;
						resumed_movement = true;
					}else{
						if(Time.time - last_update_resume_movement > 1f)
						{
							if(!moving)
							{	
								path_script.Resume();

								int pick = Random.Range(0, 4);
								if(Vector3.Distance(player.transform.position, transform.position) < 120f)
								{	
									animator.CrossFade("walking"+pick, 0.01f);
								}
								moving = true;
							}
						}
					}
				}
			}

			
			// This check runs at most every 3 seconds. A pedestrian is killed beyond 200 units, or
			// when it is older than 10 seconds, not visible to any camera, and more than 50 units
			// away.
			if(Time.time - lastTime >3f)	
			{	
				if(!waiting_for_special_pickup && !waving_for_taxi)
				{	
					lastTime = Time.time;
					if(Vector3.Distance(player.transform.position, transform.position) > despawn_distance)
					{
						KillMe();
						
					}else{
						if(Vector3.Distance(player.transform.position, transform.position) <= despawn_distance)
						{
							if(Time.time - spawn_time > 10f && !mesh_renderer.isVisible && Vector3.Distance(player.transform.position, transform.position) > 50f)
							{
								KillMe();
							}
						}
					}
				}
			}
			}
		}
	}

	
	/// <summary>
	/// Sets obstacle from a 2-unit ray along ray_F's forward axis that hits only myLayerMask
	/// layers.
	/// </summary>
	void CheckInFront()
	{
		Vector3 fwd = ray_F.transform.TransformDirection (Vector3.forward);
		if (Physics.Raycast(ray_F.position, fwd, 2f, myLayerMask)) {
			obstacle = true;
		}else{
			obstacle = false;
		}
		Debug.DrawRay(ray_F.position, fwd*2f, Color.green);
	}

	/// <summary>
	/// SetRagdoll(true) also disables main_collider, so both lines leave it off.
	/// </summary>
	public void Hit()
	{
		main_collider.enabled = false;
		SetRagdoll(true);
		if(path_script != null)
		{
			path_script.Stop();
		}
		arrow.gameObject.SetActive(false);
		hit = true;
	}

	/// <summary>
	/// Resets the pickup flags so the pooled instance starts clean, then lowers the spawner's
	/// count. Each call decrements the count once.
	/// </summary>
	public void KillMe()
	{
		waiting_for_special_pickup = false;
		played_call_sound = false;
		waving_for_taxi = false;
		if(path_script != null)
		{
			path_script.Stop();
		}
		traffic_script.DecreaseHumans();
		hit = false;
		go= false;
		Destroy(path_script);
		PathologicalGames.PoolManager.Pools["Humans"].Despawn(transform);
	}

	/// <summary>
	/// When on is true, this enables every collider under human, disables main_collider and makes
	/// the child rigidbodies non-kinematic. When on is false, it does the reverse.
	/// </summary>
	public void SetRagdoll(bool on)
	{
		Collider[] colliders = human.GetComponentsInChildren<Collider>();
		foreach (Collider collider in colliders) {
			collider.enabled = on;
		}

		on = !on;
		
		main_collider.enabled = on;
	

		Rigidbody[] rigidBodies = human.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody rigidBody in rigidBodies) {
			rigidBody.isKinematic = on;
		}
	}
	
}
