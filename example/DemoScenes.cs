// The scenes of the scene pieces: weather and effects (with the screenshot key on the camera), props,
// the character demo and the streamed city.
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds four scenes from code on plain GameObjects. Place makes positioned children, and
/// Placeholders gives blank objects to the component references left unset.
/// </summary>
public static class DemoScenes
{
	/// <summary>
	/// Maps four names to their builders. "Demo" names "Effects" as its next scene, so both names
	/// must stay registered together.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Effects", Effects);
		Engine.RegisterScene("Props", Props);
		Engine.RegisterScene("Demo", Demo);
		Engine.RegisterScene("Streaming", Streaming);
	}

	static void Effects()
	{
		// SunShafts is added with the camera so that the DisableEffectUnderWater added next can be
		// handed this same instance.
		GameObject cam = new GameObject("Main Camera", typeof(Camera), typeof(SunShafts), typeof(SunShaftPosition), typeof(TakeScreenshot));
		cam.tag = "MainCamera";
		cam.AddComponent<DisableEffectUnderWater>()._SunShaftsEffect = cam.GetComponent<SunShafts>();
		new GameObject("SunGlow");
		new GameObject("Water", typeof(BoxCollider)).tag = "Water";

		// Placeholders.Add fills the bolt's unset public references, so an unset Material in
		// lightningBolt1 is already a blank Material when the next line puts it on the renderer.
		LightningBolt bolt = Placeholders.Add<LightningBolt>("LightningBolt");
		bolt.gameObject.AddComponent<MeshRenderer>().material = bolt.lightningBolt1;
		new GameObject("Lightning", typeof(RandomLightningPositionMobile));
		new GameObject("SnowPeak", typeof(DynamicSnow_Height_C)).transform.position = new Vector3(0, 400, 0);

		// The roof is one unit above the house and has its own renderer. The zone's DisableObjects
		// is pointed at the whole house, roof included.
		GameObject house = new GameObject("House", typeof(MeshRenderer));
		Place("Roof", house.transform, Vector3.up, 0f).gameObject.AddComponent<MeshRenderer>();
		new GameObject("Zone", typeof(BoxCollider)).AddComponent<DisableObjects>().theObject = house;

		Wipers wipers = new GameObject("Wipers").AddComponent<Wipers>();
		// Place parents before positioning, so the wipers sit one unit left and right of the
		// Wipers object in its local space.
		wipers.wipers = new[] { Place("WiperLeft", wipers.transform, Vector3.left, 0f), Place("WiperRight", wipers.transform, Vector3.right, 0f) };
		new GameObject("Sign").AddComponent<Hanging>().hang = true;

		// Placeholders fills main_obj with a child GameObject when it is unset, which is why an
		// Animation can be added to it on the next lines.
		FlyPanel panel = Placeholders.Add<FlyPanel>("Panel");
		panel.start_hidden = true;
		panel.main_obj.AddComponent<Animation>();
		// The slider's gameplay stays inactive: only its slider flag is read.
		GameObject gameplay = new GameObject("MainGameplay");
		gameplay.SetActive(false);
		new GameObject("Slider").AddComponent<ReturningSlider>().main = gameplay.AddComponent<MainGameplay>();

		GameObject path = new GameObject("PathIndicator", typeof(ParticleSystem));
		path.transform.eulerAngles = new Vector3(0, 90, 0);
		path.AddComponent<SWS.PathIndicator>();
		new GameObject("Gizmo", typeof(DrawSolidCube));
	}

	static void Props()
	{
		new GameObject("Fence", typeof(BoxCollider)).AddComponent<Fence>().MinImpactForce = 3000f;
		new GameObject("Crate", typeof(Rigidbody), typeof(BoxCollider), typeof(FallingObject));
		new GameObject("Rock", typeof(BoxCollider)).AddComponent<Rigidbody>().mass = 100f;

		// ImpactDeformable ends up twice, once on the car and once on its bumper, and only the
		// bumper's instance goes into CarHull.Bumpers.
		GameObject car = new GameObject("Car", typeof(BoxCollider), typeof(CarDynamics), typeof(AerodynamicResistance), typeof(ImpactDeformable));
		car.layer = 8;
		car.AddComponent<Rigidbody>().mass = 1000f;
		Transform bumper = Place("Bumper", car.transform, Vector3.forward * 2f, 0f);
		CarHull hull = car.AddComponent<CarHull>();
		hull.Bumpers = new[] { bumper.gameObject.AddComponent<ImpactDeformable>() };
		// Fill returns the hull, so its Audio reference, made blank if it was unset, can be muted
		// at once.
		Placeholders.Fill(hull).Audio.volume = 0f;
	}

	static void Demo()
	{
		GameObject ground = new GameObject("Ground", typeof(BoxCollider));
		// The box is one unit thick and its centre is half a unit down, so its top face lies at y
		// = 0 and the character at y = 1 starts just above it.
		ground.transform.position = new Vector3(0, -0.5f, 0);
		ground.transform.localScale = new Vector3(200, 1, 200);

		CameraOrbitController orbit = new GameObject("Main Camera", typeof(Camera)).AddComponent<CameraOrbitController>();
		orbit.tag = "MainCamera";
		new GameObject("HUD", typeof(HUDRoot), typeof(ChatManager));

		CharController character = Placeholders.Add<CharController>("Character");
		character.gameObject.AddComponent<CharacterController>();
		character.transform.position = new Vector3(0, 1, 0);
		// The shell and chat-text prefabs are passed as builder functions, not as objects placed
		// in the scene.
		character.shellPrefab = Engine.Prefab(() => new GameObject("Shell", typeof(SphereCollider), typeof(Rigidbody)));
		character.gameObject.AddComponent<ChatParticipant>().prefab = Engine.Prefab(() => new GameObject("ChatText", typeof(HUDText)));

		DemoSwitcherUnity demo = new GameObject("DemoSwitcher").AddComponent<DemoSwitcherUnity>();
		demo.mainCamera = orbit;
		demo.character = character.transform;
		// With a null parent Place puts the objects at the root, so the car stands at x = 10 and
		// the tank at x = -10, turned 180 degrees.
		demo.car = Place("Car", null, new Vector3(10, 0, 0), 0f);
		demo.tank = Place("Tank", null, new Vector3(-10, 0, 0), 180f);
		demo.car.gameObject.AddComponent<Rigidbody>();
		demo.tank.gameObject.AddComponent<Rigidbody>();
		demo.nextSceneName = "Effects";
		// Fill runs after the fields set by hand and skips them, so it only adds placeholders for
		// references still unset.
		Placeholders.Fill(demo);

		Place("FPS", null, new Vector3(5, 1, 5), 0f).gameObject.AddComponent<FPSInputController>();
		Place("FPS GIPROXY", null, new Vector3(-5, 1, 5), 90f).gameObject.AddComponent<FPSInputControllerGIPROXY>();
	}

	static void Streaming()
	{
		MainLoader loader = new GameObject("MainLoader").AddComponent<MainLoader>();
		// The two prefab builders make objects named "House" and "Tree", the same names as the
		// objects placed in the city below.
		loader.prefabs = new List<GameObject> { Engine.Prefab(() => Building("House", "Roof")), Engine.Prefab(() => Building("Tree", "Leaves")) };

		// Children are positioned relative to the city. Turning (5, 0, 0) by 45 degrees gives
		// about (3.54, 0, -3.54), so the house lands near (103.5, 0, 46.5) in the world.
		Transform city = Place("City", null, new Vector3(100, 0, 50), 45f);
		city.gameObject.AddComponent<FastLoader>();
		Place("House", city, new Vector3(5, 0, 0), 30f).localScale = new Vector3(2, 2, 2);
		Transform park = Place("Park", city, new Vector3(0, 0, 20), 0f);
		Place("Tree", park, new Vector3(1, 0, 1), 90f).localScale = new Vector3(1.5f, 1.5f, 1.5f);
		Place("Lamp", city, new Vector3(-3, 0, 0), 0f);
	}

	/// <summary>
	/// Builds a prefab root with a renderer and one part, also with a renderer, one unit above it.
	/// </summary>
	static GameObject Building(string name, string part)
	{
		GameObject g = new GameObject(name, typeof(MeshRenderer));
		Place(part, g.transform, Vector3.up, 0f).gameObject.AddComponent<MeshRenderer>();
		return g;
	}

	/// <summary>
	/// SetParent with false keeps local values, which are set afterwards, so at and yaw are
	/// relative to parent, or to the world when parent is null. Only yaw is applied; pitch and roll
	/// stay zero.
	/// </summary>
	static Transform Place(string name, Transform parent, Vector3 at, float yaw)
	{
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		t.localPosition = at;
		t.localEulerAngles = new Vector3(0, yaw, 0);
		return t;
	}
}
