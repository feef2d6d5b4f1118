/*
 * Keeps up to maxHumans pooled pedestrians on several waypoint paths. Go stores the paths and
 * collects each container's direct children as waypoints. After that, LateUpdate starts MyUpdate
 * every 2 seconds. MyUpdate scans every path for waypoints inside the distance band with no human
 * within 20 units and spawns there. Each spawned AI_Human calls DecreaseHumans when it despawns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using SWS;

public class AI_Pedestrians : MonoBehaviour
{
	public MainGameplay main;
	/// <summary>
	/// list_path_script, list_waypointContainer and list_closedPath are parallel lists. Index i of
	/// list_waypoints comes from container i and spawns onto path i.
	/// </summary>
	public List<PathManager> list_path_script;
	public List<GameObject> list_waypointContainer;
	public List<Transform[]> list_waypoints;
	public List<bool> list_closedPath;
	public GameObject player;

	float minimumDistance;
	float maximumDistance;

	int maxHumans;
	int totalHumans;

	float last_update;
	/// <summary>
	/// Holds a waypoint index but is compared on every path. The same index is skipped on the next
	/// path too.
	/// </summary>
	int last_wp = -1;

	public void Go(
		MainGameplay m_main, 
		List<PathManager> m_list_path_script, 
		List<GameObject> m_list_waypointContainer, 
		GameObject m_player, 
		float minDist, 
		float maxDist,
		List<bool> m_list_closedPath,
		int mhumans
		)
	{
		main = m_main;
		list_path_script = m_list_path_script;
		list_waypointContainer = m_list_waypointContainer;
		player = m_player;
		list_closedPath = m_list_closedPath;

		minimumDistance = minDist;
		maximumDistance = maxDist;

		maxHumans = mhumans;

		list_waypoints = new List<Transform[]>();

		GetWaypoints();

		SpawnAroundPlayer();
	}

	void LateUpdate()
	{
		if(Time.time - last_update > 2f)
		{
			StartCoroutine(MyUpdate());

			last_update = Time.time;

		}
	}

	void SpawnAroundPlayer()
	{

	}

	/// <summary>
	/// The body runs at once, up to the yield. It makes at most 3 spawns per path per pass, and it
	/// stops when totalHumans reaches maxHumans.
	/// </summary>
	IEnumerator MyUpdate()
	{
		if(!MainGameplay.paused)
		{
			if(totalHumans < maxHumans)
			{
				int index_pathScripts = 0;
				foreach (Transform[] waypoints in list_waypoints)
				{
					for (int i = 0, s = 0; s < waypoints.Length && totalHumans < maxHumans && i < 3; s++)
					{
						Transform waypoint = waypoints[s];
						int next_waypoint;
						// The last waypoint pairs with the first. For example, with 5 waypoints,
						// s=4 gives next_waypoint 0.
						if (s + 1 <= waypoints.Length - 1) { next_waypoint = s+1; }else{ next_waypoint = 0; }
						
						if(waypoint != null && waypoints[next_waypoint] != null && player != null && s != last_wp)
						{
							float distanceToPlayer = Vector3.Distance(player.transform.position, waypoint.position);
							float dist_to_next = Vector3.Distance(player.transform.position, waypoints[next_waypoint].position);
							if(distanceToPlayer > minimumDistance && distanceToPlayer < maximumDistance)
							{
								if(!CheckSomethingNear(waypoint))
								{
									last_wp = s;
									i++;
									Spawn(index_pathScripts, waypoint, next_waypoint, waypoints[next_waypoint]);
								}
							}
						}
						
					}

					index_pathScripts++;
				}
			}
		
			
			yield return null;
		}
	}

	/// <summary>
	/// Returns true when any collider tagged "human" lies within 20 units of w.
	/// </summary>
	bool CheckSomethingNear(Transform w)
	{
		bool foundSomething = false;
		float rad = 20f;
		Collider[]  overlaps = Physics.OverlapSphere(w.position, rad);
		for(int i = 0; i < overlaps.Length; ++i)
		{
			if(overlaps[i].tag == "human" )
			{
				foundSomething = true;
			}
		}
		return foundSomething;
	}

	public void DecreaseHumans()
	{
		totalHumans--;
	}

	/// <summary>
	/// Turns the waypoint transform itself to face the next one and spawns one of "human0" to
	/// "human15" 0.2 units above it. The human is told to start at next_waypoint.
	/// </summary>
	void Spawn(int pathscript_index, Transform pos, int next_waypoint, Transform t_next_waypoint)
	{
		if(pos == null) { return; }

		totalHumans++;
		
		pos.LookAt(t_next_waypoint);

		// The pool must hold prefabs "human0" through "human15".
		int prefabCount = 16;

		int pick = Random.Range(0, prefabCount);
		GameObject temp = PoolManager.Pools["Humans"].Spawn("human"+pick, new Vector3(pos.position.x, pos.position.y+0.2f, pos.position.z), pos.rotation).gameObject;
		
		AI_Human chScript = temp.GetComponent<AI_Human>();

		chScript.Initiate(this, list_path_script[pathscript_index], next_waypoint, list_closedPath[pathscript_index], player.transform);
	}

	

	/// <summary>
	/// Returns a reversed copy. For example, [a,b,c] becomes [c,b,a].
	/// </summary>
	public Transform[] InvertWaypoints(Transform[] w)
	{
		Transform[] l = new Transform[w.Length];
		
		
		int count = 0;
		for(int i = w.Length-1; i >= 0 ; i--)
		{
			
			l[count] = w[i];
			count++;
		}

		return l;
	}

	/// <summary>
	/// Collects only direct children, in hierarchy order.
	/// </summary>
	Transform[] GetAllChildren(Transform t)
	{
		Transform[] objs = new Transform[t.childCount];
		int count = 0;
		foreach (Transform child in t) {
			objs[count++] = child;
		}
		return objs;
	}


	void GetWaypoints()
	{
		foreach (GameObject item in list_waypointContainer)
		{
			list_waypoints.Add(GetAllChildren(item.transform));
		}
	}

	
					
}
