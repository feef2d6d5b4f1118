using UnityEngine;

/// <summary>
/// A drivable vehicle: finds its controller, sound, body and tool on its own object, works its
/// lights and turn signals, and counts the distance driven.
/// </summary>
public class Vehicle : MonoBehaviour
{
	// 0 dumper, 1 excavator, 2 cat haul, 3 bulldozer, 4 log truck, 5 forklift, 6 flatbed,
	// 7 crane, 8 garbage truck, 9 cement truck, 10 tow truck, 11 snow truck.
	public int id;
	// 0 while driving, 1 while working the tool.
	[HideInInspector]
	public int action;
	[HideInInspector]
	public MainGameplay main;

	[HideInInspector]
	public VehicleController vehicleController;
	[HideInInspector]
	public SoundController soundController;
	[HideInInspector]
	public Rigidbody rigidbody;
	[HideInInspector]
	public Trailer trailer;
	[HideInInspector]
	public FlatBedTrailer flatbed_trailer;
	[HideInInspector]
	public DumperTruck dumpertruck;
	[HideInInspector]
	public Cathaul cathaul;
	[HideInInspector]
	public GarbageTruck garbagetruck;
	[HideInInspector]
	public TowTruck towtruck;
	[HideInInspector]
	public Excavator excavator;
	[HideInInspector]
	public Bulldozer bulldozer;
	[HideInInspector]
	public Logtruck logtruck;
	[HideInInspector]
	public Forklift forklift;
	[HideInInspector]
	public Macara macara;

	public AudioSource start_engine;
	public AudioSource stop_engine;
	public Transform hitch;
	public GameObject lights_low;
	public GameObject lights_high;
	public GameObject blinker_left;
	public GameObject blinker_right;

	[HideInInspector]
	public bool handbrake;
	[HideInInspector]
	public bool cruiseControl;
	[HideInInspector]
	public bool leftBlinkers;
	[HideInInspector]
	public bool rightBlinkers;
	[HideInInspector]
	public float distance_in_game_km;

	private Vector3 last_position;

	void Awake ()
	{
		vehicleController = GetComponent<VehicleController> ();
		soundController = GetComponent<SoundController> ();
		rigidbody = GetComponent<Rigidbody> ();
		dumpertruck = GetComponent<DumperTruck> ();
		cathaul = GetComponent<Cathaul> ();
		garbagetruck = GetComponent<GarbageTruck> ();
		towtruck = GetComponent<TowTruck> ();
		excavator = GetComponent<Excavator> ();
		bulldozer = GetComponent<Bulldozer> ();
		logtruck = GetComponent<Logtruck> ();
		forklift = GetComponent<Forklift> ();
		macara = GetComponent<Macara> ();
		last_position = transform.position;
	}

	void FixedUpdate ()
	{
		distance_in_game_km += Vector3.Distance (transform.position, last_position) / 1000.0f;
		last_position = transform.position;
	}

	public void AttachTrailer ()
	{
		trailer.vehicle = this;
		trailer.transform.position = hitch.position;
		trailer.transform.rotation = transform.rotation;
	}

	/// <summary>
	/// 0 off, 1 low beams, 2 high beams.
	/// </summary>
	public void Headlights (int phase)
	{
		lights_low.SetActive (phase == 1);
		lights_high.SetActive (phase == 2);
	}

	/// <summary>
	/// -1 left, 0 off, 1 right.
	/// </summary>
	public void TurnSignals (int dir)
	{
		leftBlinkers = dir == -1;
		rightBlinkers = dir == 1;
		blinker_left.SetActive (leftBlinkers);
		blinker_right.SetActive (rightBlinkers);
	}

	public void StopMe ()
	{
		rigidbody.velocity = Vector3.zero;
		vehicleController.gas = 0.0f;
		vehicleController.brakeValue = 1.0f;
	}
}
