/*
 * Keeps up to maxCars pooled traffic cars on one waypoint loop around a target object called
 * truck. Go reads the container's children as waypoints, caps maxCars by device range and spawns a
 * first batch 15 to 50 units from the target. After that, LateUpdate starts MyUpdate every 2
 * seconds, which spawns within the minimum to maximum band. A spot is used only when no "Traffic"
 * collider lies within 15 units, or 30 on highways. Cars call DecreaseCars when removed, and
 * ChangeTarget swaps the target for the spawner and all live cars.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class AI_Traffic : MonoBehaviour {

	public MainGameplay main;
	public GameObject waypointContainer;
	public GameObject truck;
	public Transform[] waypoints;

	private int totalCars;

	float minimumDistance = 200f;
	float maximumDistance = 350f;

	Transform[] possibleWaypoints;
	int[] pWNumber;
	int pCounter;

	Transform[] lastWaypoints;

	int lCounter;

	int maxCars = 2;

	bool highway;

	bool closedTrack = true;

	bool main_menu;

	bool headlights_on;

	bool allow_trucks;

	float last_update;

	public void Go(

		MainGameplay m_main, 
		GameObject m_waypointContainer, 
		GameObject m_truck, 
		float minDist, 
		float maxDist, 
		bool closed, 
		bool hw,
		int mcars,
		bool m_main_menu,
		bool lights_on
		)
	{
		main = m_main;
		waypointContainer = m_waypointContainer;
		truck = m_truck;

		closedTrack = closed;
	
		GetWaypoints();

		possibleWaypoints = new Transform[3];
		lastWaypoints = new Transform[3];
		pWNumber = new int[3];

		minimumDistance = minDist;
		maximumDistance = maxDist;

		maxCars = mcars;

		main_menu = m_main_menu;

		headlights_on = lights_on;

		// The container must carry a Waypoints component. Its AllowTrucks setting widens the
		// prefab range in Spawn.
		allow_trucks = waypointContainer.GetComponent<Waypoints>().AllowTrucks;

		// Device range 0 gives 1 car and ranges 1 or 2 give 2 cars. Any other range keeps mcars.
		if(Level.GetDeviceRange() == 0)
		{
			maxCars = 1;
		}else if(Level.GetDeviceRange() == 1 || Level.GetDeviceRange() == 2){
			maxCars = 2;
		}

		highway = hw;

		SpawnAroundPlayer();
	}

	/// <summary>
	/// Returns false when wayp equals the position of any of the first pCounter entries of
	/// possibleWaypoints.
	/// </summary>
	bool IsNotChoosen(Vector3 wayp)
	{
		bool res = true;
		if(pCounter > 0)
		{
			for(int i = 0; i < pCounter; i++)
			{
				if(wayp == possibleWaypoints[i].position)
				{
					res = false;
				}
			}
		}
		return res;
	}

	/// <summary>
	/// Returns false when wayp is any entry of lastWaypoints.
	/// </summary>
	bool IsNotLast(Transform wayp)
	{
		bool res = true;
		for(int i = 0; i < lastWaypoints.Length; i++)
		{
			if(wayp == lastWaypoints[i])
			{
				res = false;
			}
		}
		return res;
	}

	void LateUpdate()
	{	
		if(Time.time - last_update > 2f)
		{	
			StartCoroutine(MyUpdate());

			last_update = Time.time;

		}
	}
	
	/// <summary>
	/// A coin flip decides which heading is accepted. For example, take a waypoint 30 units from
	/// the target whose next waypoint is 40 away. If nearDist becomes 40, then 40 &gt; 30 and a car
	/// spawns driving away. If nearDist becomes 30, the test fails. On the other flip, only cars
	/// heading toward the target spawn.
	/// </summary>
	void SpawnAroundPlayer()
	{
		for(int i = 0; i < waypoints.Length && totalCars < maxCars; i++)
		{
			Transform waypoint = waypoints[i];
			int next_waypoint;
			if (i + 1 <= waypoints.Length - 1) { next_waypoint = i+1; }else{ next_waypoint = 0; }

			if(waypoint != null && waypoints[next_waypoint] != null)
			{
				float distanceToTruck = Vector3.Distance(truck.transform.position, waypoint.position);
				float distToNext = Vector3.Distance(truck.transform.position, waypoints[next_waypoint].position);

				float nearDist;
				float farDist;

				if(Random.Range(0, 2) == 0)
				{
					nearDist = distToNext;
					farDist = distanceToTruck;
				}else{
					nearDist = distanceToTruck;
					farDist = distToNext;
				}
				if(distanceToTruck > 15f && distanceToTruck < 50f && nearDist > farDist)
				{
					if(!CheckSomethingNear(waypoint))
					{
						Spawn(waypoint, next_waypoint);
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs the same direction test as SpawnAroundPlayer, but uses the minimumDistance to
	/// maximumDistance band and skips the scan when the target is null.
	/// </summary>
	IEnumerator MyUpdate()
	{	
		if(!MainGameplay.paused)
		{
			if(totalCars < maxCars)
			{
				for(int i = 0; i < waypoints.Length && totalCars < maxCars; i++)
				{
					Transform waypoint = waypoints[i];
					int next_waypoint;
					if (i + 1 <= waypoints.Length - 1) { next_waypoint = i+1; }else{ next_waypoint = 0; }

					if(waypoint != null && waypoints[next_waypoint] != null && truck != null)
					{
						float distanceToTruck = Vector3.Distance(truck.transform.position, waypoint.position);
						float distToNext = Vector3.Distance(truck.transform.position, waypoints[next_waypoint].position);

						float nearDist;
						float farDist;

						if(Random.Range(0, 2) == 0)
						{
							nearDist = distToNext;
							farDist = distanceToTruck;
						}else{
							nearDist = distanceToTruck;
							farDist = distToNext;
						}
						if(distanceToTruck > minimumDistance && distanceToTruck < maximumDistance && nearDist > farDist)
						{
							if(!CheckSomethingNear(waypoint))
							{
								Spawn(waypoint, next_waypoint);
							}
						}
					}
				}
			}
			yield return null;
		}
	}

	bool CheckSomethingNear(Transform w)
	{
		bool foundSomething = false;
		float rad = 15f;
		if(highway)
		{
			rad = 30f;
		}
		Collider[]  overlaps = Physics.OverlapSphere(w.position, rad);
		for(int i = 0; i < overlaps.Length; ++i)
		{
			if(overlaps[i].tag == "Traffic" )
			{
				foundSomething = true;
			}
		}
		return foundSomething;
	}

	public void DecreaseCars()
	{
		totalCars--;
	}

	/// <summary>
	/// Spawns one of "traffic0" to "traffic12", or up to "traffic14" when trucks are allowed. Picks
	/// 13 and 14 are flagged as trucks. The waypoint transform is rotated to face the next one.
	/// </summary>
	void Spawn(Transform pos, int next_waypoint)
	{
		if(pos == null) { return; }

		totalCars++;
		
		pos.LookAt(waypoints[next_waypoint]);

		int prefabCount = 13;

		if(allow_trucks)
		{
			prefabCount = 15;
		}

		int pick = Random.Range(0, prefabCount);
		GameObject temp = PoolManager.Pools["Traffic"].Spawn("traffic"+pick, new Vector3(pos.position.x, pos.position.y+0.2f, pos.position.z), pos.rotation).gameObject;
		
		AI_Car chScript = temp.GetComponent<AI_Car>();

		bool trck = false;
		if(pick >= 13)
		{
			trck = true;
		}

		chScript.Initiate(this, closedTrack, waypoints, next_waypoint, truck.transform, highway, headlights_on, trck);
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

	void GetWaypoints()
	{
		waypoints = GetAllChildren(waypointContainer.transform);
	}

	Transform[] GetAllChildren(Transform t)
	{
		Transform[] objs = new Transform[t.childCount];
		int count = 0;
		foreach (Transform child in t) {
			objs[count++] = child;
		}
		return objs;
	}

	/// <summary>
	/// Calls KillMe on every AI_Car found under the "Traffic" pool's object.
	/// </summary>
	public void KillAllCars()
	{
		AI_Car[] cars = PoolManager.Pools["Traffic"].GetComponentsInChildren<AI_Car>();
		for(int i = 0; i < cars.Length; i++)
		{
			cars[i].KillMe();
		}
	}

	/// <summary>
	/// Points both future spawns and every car found under the pool at the new target.
	/// </summary>
	public void ChangeTarget(Transform p)
	{
		truck = p.gameObject;

		AI_Car[] cars = PoolManager.Pools["Traffic"].GetComponentsInChildren<AI_Car>();
		for(int i = 0; i < cars.Length; i++)
		{
			cars[i].player = p;
		}
	}
	
					
}
