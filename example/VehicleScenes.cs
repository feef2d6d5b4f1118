// The vehicle prefabs "Vehicles/<name>", each with its tool, the flatbed's trailer and the
// multiplayer load "load_mp".
using UnityEngine;

public static class VehicleScenes
{
	// Resources "Vehicles/<name>", numbered as Vehicle.id and MainGameplay.SetVehicleGUI count them.
	static readonly string[] vehicle_names = { "dumpertruck", "excavator", "cathaul", "bulldozer", "logtruck", "forklift", "flatbed", "macara", "garbagetruck", "cementtruck", "towtruck", "snowtruck" };

	/// <summary>
	/// The dumper's bena collider is put on this layer, and the excavator's bena_layermask is built
	/// from the same number: 1 &lt;&lt; 9 = 512 selects only that layer.
	/// </summary>
	public const int BenaLayer = 9;

	public static void Register()
	{
		// id copies i so each resource builder keeps its own index. A vehicle's position in
		// vehicle_names is its id.
		for (int i = 0; i < vehicle_names.Length; i++)
		{
			int id = i;
			Engine.RegisterResource("Vehicles/" + vehicle_names[id], () => Vehicle(id));
		}
		Engine.RegisterResource("Vehicles/flatbed_trailer", FlatbedTrailer);
		// load_mp is a load object tagged "pallet".
		Engine.RegisterResource("load_mp", () => Load("load_mp", "pallet"));
	}

	public static GameObject Load(string name, string tag)
	{
		GameObject g = new GameObject(name);
		g.tag = tag;
		g.AddComponent<BoxCollider>();
		g.AddComponent<Rigidbody>();
		return g;
	}

	/// <summary>
	/// Every vehicle gets the same body, mass, drivetrain, cameras and controller, then the switch
	/// adds the tool for its id. Ids 6, 9 and 11 match no case and get no tool.
	/// </summary>
	static GameObject Vehicle(int id)
	{
		GameObject g = new GameObject(vehicle_names[id]);
		BoxCollider body = g.AddComponent<BoxCollider>();
		body.size = new Vector3(2.5f, 3, 8);
		// The centre is 1.5 up, so the 3-high box's bottom sits at the vehicle's origin.
		body.center = new Vector3(0, 1.5f, 0);
		g.AddComponent<Rigidbody>().mass = 10000;
		g.AddComponent<Drivetrain>();
		g.AddComponent<CarDynamics>();
		g.AddComponent<SoundController>();
		g.AddComponent<VehicleCameras>().points = new[] { GameplayScenes.Child("camera_chase", g.transform, 0, 4, -12), GameplayScenes.Child("camera_cabin", g.transform, 0, 2.5f, 1) };
		g.AddComponent<VehicleController>();
		Vehicle v = g.AddComponent<Vehicle>();
		v.id = id;
		v.hitch = GameplayScenes.Child("hitch", g.transform, 0, 1, -4);
		Transform t = g.transform;
		switch (id)
		{
			case 0:
				DumperTruck dumper = Tool<DumperTruck>(v);
				dumper.dipper = GameplayScenes.Child("dipper", t, 0, 1, -1);
				// The bena box is 2.5 × 1 × 4 and is put on BenaLayer, so the excavator's
				// bena_layermask matches it.
				BoxCollider bena = dumper.dipper.gameObject.AddComponent<BoxCollider>();
				bena.size = new Vector3(2.5f, 1, 4);
				bena.gameObject.layer = BenaLayer;
				dumper.pamant = GameplayScenes.Child("pamant", dumper.dipper, 0, 0.5f, 0).gameObject;
				break;
			case 1:
				Excavator e = Tool<Excavator>(v);
				e.base_pivot = GameplayScenes.Child("base_pivot", t, 0, 1.5f, 0);
				e.boom = GameplayScenes.Child("boom", e.base_pivot, 0, 0.5f, 0.5f);
				e.stick = GameplayScenes.Child("stick", e.boom, 0, 0, 4);
				e.bucket = GameplayScenes.Child("bucket", e.stick, 0, 0, 3);
				e.follow_point = GameplayScenes.Child("follow_point", e.bucket, 0, -0.5f, 0);
				e.falling_particles = GameplayScenes.Child("falling_particles", e.bucket, 0, 0, 0).gameObject.AddComponent<ParticleSystem>();
				e.boom_up_angle = 30; e.boom_down_angle = -30;
				e.stick_up_angle = 30; e.stick_down_angle = -30;
				e.bucket_up_angle = 60; e.bucket_down_angle = -40;
				e.bena_layermask = 1 << BenaLayer;
				e.myLayerMask = Physics.DefaultRaycastLayers;
				break;
			case 2:
				Cathaul c = Tool<Cathaul>(v);
				c.dipper = GameplayScenes.Child("dipper", t, 0, 1, -1);
				c.inside_trigger_col = Inside(c.dipper);
				break;
			case 3:
				Bulldozer bd = Tool<Bulldozer>(v);
				// Joint returns the new part so it can carry the next one: bucket is placed under
				// brat, and brat under the body.
				Joint(bd, "bucket", Joint(bd, "brat", t, 0, 1, 3), 0, -0.5f, 1.5f);
				break;
			case 4:
				Logtruck lt = Tool<Logtruck>(v);
				// Read from the inside out: base_pivot is under the body, brat2 under base_pivot,
				// bratext under brat2, and claw under bratext.
				Joint(lt, "claw", Joint(lt, "bratext", Joint(lt, "brat2", Joint(lt, "base_pivot", t, 0, 2, 1), 0, 1, 0), 0, 0, 0), 0, -0.5f, 3);
				lt.inside_trigger_col = Inside(t);
				break;
			case 5:
				Forklift f = Tool<Forklift>(v);
				Joint(f, "furca", Joint(f, "brat", t, 0, 0.5f, 2), 0, 0, 0.5f);
				f.furca_in_pos = 0;
				f.furca_out_pos = 3;
				f.brat_angle_min = -10;
				f.brat_angle_max = 10;
				break;
			case 7:
				// The extensions start drawn in, the hook at the top of its cable.
				Macara mc = Tool<Macara>(v);
				// The chain runs baza, brat, bratext, lant, with lant 8 ahead of bratext and 1
				// below it.
				Joint(mc, "lant", Joint(mc, "bratext", Joint(mc, "brat", Joint(mc, "baza", t, 0, 2, 0), 0, 1, 0), 0, 0, 0), 0, -1, 8);
				break;
			case 8:
				GarbageTruck gt = Tool<GarbageTruck>(v);
				Joint(gt, "base_pivot", t, 0, 1.5f, -4);
				gt.inside_trigger_col = Inside(t);
				break;
			case 10:
				TowTruck tw = Tool<TowTruck>(v);
				Joint(tw, "hook", t, 0, 1, -4);
				tw.inside_trigger_col = Inside(t);
				break;
		}
		// Fill runs on each MonoBehaviour after the switch, so the tool fields set above are kept
		// and only the rest get placeholders.
		foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>())
			Placeholders.Fill(m);
		return g;
	}

	static T Tool<T>(Vehicle v) where T : Component
	{
		// Every tool type must have a public field named vehicle; otherwise GetField returns null
		// and SetValue throws.
		T tool = v.gameObject.AddComponent<T>();
		typeof(T).GetField("vehicle").SetValue(tool, v);
		return tool;
	}

	// A moving part of a tool, named after the tool's field, under the part that carries it.
	static Transform Joint(Component tool, string field, Transform parent, float x, float y, float z)
	{
		// field must name a public Transform field of the tool, because the new part is stored
		// there by reflection.
		Transform joint = GameplayScenes.Child(field, parent, x, y, z);
		tool.GetType().GetField(field).SetValue(tool, joint);
		return joint;
	}

	// The load space behind the cab, where loads are counted.
	static BoxCollider Inside(Transform parent)
	{
		// The trigger is 2.5 × 2 × 5, centred 2 behind and 1.5 above the parent, so it spans z =
		// -4.5 to 0.5.
		BoxCollider c = GameplayScenes.Child("inside_trigger", parent, 0, 1.5f, -2).gameObject.AddComponent<BoxCollider>();
		c.size = new Vector3(2.5f, 2, 5);
		c.isTrigger = true;
		return c;
	}

	static GameObject FlatbedTrailer()
	{
		GameObject g = new GameObject("flatbed_trailer");
		g.AddComponent<Rigidbody>().mass = 3000;
		g.AddComponent<Trailer>();
		FlatBedTrailer trailer = g.AddComponent<FlatBedTrailer>();
		// The trailer's trigger is twice as long and centred 6 behind, spanning z = -11 to -1.
		// load_spawn_mp sits at its centre.
		trailer.inside_trigger_col = GameplayScenes.Child("inside_trigger", g.transform, 0, 1.5f, -6).gameObject.AddComponent<BoxCollider>();
		trailer.inside_trigger_col.size = new Vector3(2.5f, 2, 10);
		trailer.inside_trigger_col.isTrigger = true;
		trailer.load_spawn_mp = GameplayScenes.Child("load_spawn_mp", g.transform, 0, 1.5f, -6);
		Placeholders.Fill(trailer);
		return g;
	}
}
