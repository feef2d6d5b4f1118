/*
 * Runs the demo scenes Effects, Props, Demo and Streaming frame by frame and checks their scene
 * pieces: shader globals, sliding panels, the swinging sign, wipers, lightning, breakable props,
 * hull sound, air drag, the demo switcher, prefab streaming and F9 screenshots. Contacts such as
 * OnTriggerEnter and OnCollisionEnter are sent directly as messages rather than waiting for
 * physics. Timed behaviour is sampled by stepping frames until Time.time passes a mark. The
 * screenshot tests run inside a temporary folder so the files written there can be listed and
 * removed.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>The scene pieces, run in the scenes of example/DemoScenes.</summary>
public class PiecesTest : GameTest
{
	/// <summary>
	/// Steps whole frames, so it can overshoot the mark by up to one frame. Marks such as 2.1 and
	/// 3.9 leave that slack around the 2 s lightning events.
	/// </summary>
	static void RunTo(float time)
	{
		while (Time.time < time)
			Engine.Frame();
	}

	/// <summary>
	/// Compares by distance rather than per component, and prints both vectors on failure.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float within = 1e-3f)
	{
		Assert.True(Vector3.Distance(expected, actual) <= within, "expected " + expected + ", got " + actual);
	}

	static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

	[Fact]
	public void Effects_scene_runs_its_weather_and_effects()
	{
		Engine.LoadScene("Effects");
		Engine.Frame();
		Assert.Equal(0.6f, Shader.GetGlobalFloat("_LayerStrength"));
		SunShafts shafts = Get<SunShafts>("Main Camera");
		Assert.Same(GameObject.Find("SunGlow").transform, shafts.sunTransform);

		// Under water the sun shafts go off; anything in the zone hides the house.
		Collider water = Get<Collider>("Water");
		Renderer[] house = GameObject.Find("House").GetComponentsInChildren<Renderer>();
		shafts.SendMessage("OnTriggerEnter", water);
		GameObject.Find("Zone").SendMessage("OnTriggerEnter", water);
		Assert.False(shafts.enabled);
		Assert.All(house, r => Assert.False(r.enabled));
		shafts.SendMessage("OnTriggerExit", water);
		GameObject.Find("Zone").SendMessage("OnTriggerExit", water);
		Assert.True(shafts.enabled);
		Assert.All(house, r => Assert.True(r.enabled));

		// The panel slides in, slides out (gone the frame after), and goes at once while paused.
		FlyPanel panel = Get<FlyPanel>("Panel");
		Assert.False(panel.main_obj.activeSelf);
		// The slide starts from local y 683.
		panel.Show(true);
		Assert.True(panel.main_obj.activeInHierarchy && panel.anim.IsPlaying("top_slide_anim"));
		Near(new Vector3(0, 683, 0), panel.main_obj.transform.localPosition);
		panel.Hide(true);
		Assert.True(panel.main_obj.activeSelf && panel.anim.IsPlaying("out_slide_anim"));
		Engine.Frame();
		Assert.False(panel.main_obj.activeSelf || panel.active);
		panel.Show(false);
		// paused is a static field, so it stays set for the rest of this test, including the timed
		// checks below.
		MainGameplay.paused = true;
		panel.Hide(true);
		Assert.False(panel.main_obj.activeSelf || panel.active);

		ReturningSlider slider = Get<ReturningSlider>("Slider");
		// canreturn_slider is false while the slider is held and true again once it is released.
		slider.SendMessage("OnPress", true);
		Assert.False(slider.main.canreturn_slider);
		slider.SendMessage("OnPress", false);
		Assert.True(slider.main.canreturn_slider);

		// Setting white first proves that OnDrawGizmos itself set the half-transparent red.
		Gizmos.color = Color.white;
		GameObject.Find("Gizmo").SendMessage("OnDrawGizmos");
		Assert.Equal(new Color(1f, 0f, 0f, 0.5f), Gizmos.color);

		// Over time: the sign swings within ±25° and slows, the wipers sweep, the bolt is gone,
		// the lightning jumps every 2 s, the path indicator emits every 0.2 s at its yaw.
		Transform sign = GameObject.Find("Sign").transform, lightning = GameObject.Find("Lightning").transform;
		Wipers wipers = Get<Wipers>("Wipers");
		ParticleSystem particles = Get<ParticleSystem>("PathIndicator");
		wipers.wipering = 1;
		float swing = 0f, sweep = 0f;
		// Sampling stops at 1.9 s, before the first 2 s lightning jump, and the two wipers must
		// match on every frame, not just at the end.
		while (Time.time < 1.9f)
		{
			Engine.Frame();
			// DeltaAngle maps the 0 to 360 euler z into -180 to 180, so a tilt reading 340° counts
			// as a 20° swing.
			swing = Math.Max(swing, Math.Abs(Mathf.DeltaAngle(0f, sign.localEulerAngles.z)));
			sweep = Math.Max(sweep, wipers.wipers[0].localEulerAngles.z);
			Assert.Equal(wipers.wipers[0].localEulerAngles.z, wipers.wipers[1].localEulerAngles.z);
		}
		Assert.InRange(swing, 20f, 25f);
		Assert.InRange(sweep, 80f, 90f);
		Assert.Null(GameObject.Find("LightningBolt"));
		Assert.Equal(Vector3.zero, lightning.localPosition);
		// Just past 2 s the lightning sits at y 45 with a whole-number x from -200 to 199, and it
		// stays there until just after 4 s.
		RunTo(2.1f);
		Vector3 strike = lightning.localPosition;
		Assert.Equal(45f, strike.y);
		Assert.InRange(strike.x, -200f, 199f);
		Assert.Equal(Math.Round(strike.x), strike.x);
		RunTo(3.9f);
		Assert.Equal(strike, lightning.localPosition);
		RunTo(4.1f);
		Assert.NotEqual(strike, lightning.localPosition);

		wipers.wipering = 0;
		// With wipering 0 the wipers settle within 1° of rest by 7 s and stay still through 9 s.
		RunTo(7f);
		float rest = wipers.wipers[0].localEulerAngles.z;
		Assert.InRange(rest, 0f, 1f);
		int emitted = particles.particleCount;
		// From 7 s to 9 s, emitting every 0.2 s adds 2 / 0.2 = 10 particles. Turning to yaw 180
		// makes startRotation π radians, and the sign's peak swing has dropped from 20 to 25° to
		// 10 to 20°.
		particles.transform.eulerAngles = new Vector3(0, 180, 0);
		swing = 0f;
		while (Time.time < 9f)
		{
			Engine.Frame();
			swing = Math.Max(swing, Math.Abs(Mathf.DeltaAngle(0f, sign.localEulerAngles.z)));
		}
		Assert.InRange(swing, 10f, 20f);
		Assert.Equal(rest, wipers.wipers[0].localEulerAngles.z);
		Assert.Equal(emitted + 10, particles.particleCount);
		Assert.Equal(Mathf.PI, particles.startRotation, 1e-4);
	}

	[Theory]
	[InlineData(0.05f, 1)]
	[InlineData(0.15f, 2)]
	[InlineData(0.3f, 3)]
	[InlineData(0.4f, 2)]
	[InlineData(0.55f, 1)]
	public void Lightning_bolt_shows_the_material_of_the_last_threshold_passed(float seconds, int material)
	{
		Engine.LoadScene("Effects");
		LightningBolt bolt = Get<LightningBolt>("LightningBolt");
		Material[] materials = { bolt.lightningBolt1, bolt.lightningBolt2, bolt.lightningBolt3 };
		Engine.Run(seconds);
		// Across the cases the material goes 1, 2, 3 by 0.3 s, then back through 2 to 1 by 0.55 s,
		// so both rising and falling thresholds are checked.
		Assert.Same(materials[material - 1], bolt.GetComponent<Renderer>().material);
	}

	[Fact]
	public void Props_wake_on_a_vehicle_and_the_hull_sounds_on_a_hit()
	{
		Engine.LoadScene("Props");
		Engine.Frame();
		GameObject car = GameObject.Find("Car"), rock = GameObject.Find("Rock");
		Rigidbody crate = Get<Rigidbody>("Crate");
		Assert.True(crate.isKinematic);
		// A hit by the rock leaves the crate kinematic; only the car's hit wakes it.
		crate.SendMessage("OnCollisionEnter", new Collision(rock, Vector3.forward));
		Assert.True(crate.isKinematic);
		crate.SendMessage("OnCollisionEnter", new Collision(car, Vector3.forward));
		Assert.False(crate.isKinematic);

		// A rock of 100 kg at 5 m/s on the bumper: 0.05 of deform force, volume 0.25.
		AudioSource audio = car.GetComponent<CarHull>().Audio;
		car.transform.Find("Bumper").SendMessage("OnCollisionEnter", new Collision(rock, Vector3.forward * 5f));
		Assert.True(audio.isPlaying);
		Assert.InRange(audio.pitch, 0.2f, 1f);
		Assert.Equal(0.25f, audio.volume, 1e-4);
		float pitch = audio.pitch;
		// This second, slower hit is sent to the car itself rather than the bumper and leaves the
		// pitch and volume where the first hit set them.
		car.SendMessage("OnCollisionEnter", new Collision(rock, Vector3.forward));
		Assert.Equal(pitch, audio.pitch);
		Assert.Equal(0.25f, audio.volume, 1e-4);
	}

	// The fence takes 3000 (speed times the car's 1000 kg) without breaking.
	[Theory]
	[InlineData(2f, false)]
	[InlineData(3f, false)]
	[InlineData(5f, true)]
	public void Fence_breaks_once_into_a_body_only_above_its_force(float speed, bool breaks)
	{
		Engine.LoadScene("Props");
		Engine.Frame();
		GameObject fence = GameObject.Find("Fence"), car = GameObject.Find("Car");
		// The hit is sent twice, a frame apart, so breaking again would add a second Rigidbody.
		// Speeds 2 and 3 give 2000 and 3000, not above the limit, while 5 gives 5000.
		for (int i = 0; i < 2; i++)
		{
			fence.SendMessage("OnCollisionEnter", new Collision(car, Vector3.forward * speed));
			Engine.Frame();
		}
		Rigidbody[] bodies = fence.GetComponents<Rigidbody>();
		Assert.Equal(breaks ? 1 : 0, bodies.Length);
		Assert.All(bodies, b => Assert.Equal(200f, b.mass));
	}

	[Theory]
	[InlineData(30f, 301f)]
	[InlineData(0.04f, 0.000535f)]
	[InlineData(0.03f, 0f)]
	public void Air_drag_goes_with_the_square_of_speed_above_a_crawl(float speed, float drag)
	{
		Engine.LoadScene("Props");
		Rigidbody body = Get<Rigidbody>("Car");
		// At 30 m/s the force is 301, about 0.334 per (m/s)²; 0.04 m/s gives 0.000535 at that same
		// ratio, and 0.03 m/s falls under the crawl cutoff and gives 0. One fixed step then slows
		// the body by force / mass × fixedDeltaTime.
		body.velocity = new Vector3(0, 0, speed);
		Engine.Frame(Time.fixedDeltaTime);
		float force = body.GetComponent<AerodynamicResistance>().dragForce;
		// The tolerance is a thousandth of the expected force plus 1e-6, so the zero case still
		// has some slack.
		Assert.Equal(drag, force, drag / 1000f + 1e-6f);
		Assert.Equal(speed - force / body.mass * Time.fixedDeltaTime, body.velocity.z, 1e-5);
	}

	[Fact]
	public void Demo_scene_switches_character_car_and_tank()
	{
		Engine.LoadScene("Demo");
		Engine.Frame();
		DemoSwitcherUnity demo = Get<DemoSwitcherUnity>("DemoSwitcher");
		Transform cam = GameObject.Find("Main Camera").transform;
		// Checks that only the given panel is active and that the camera is the given distance
		// from a point up metres above the target.
		void Shows(GameObject panel, Transform target, float up, float distance)
		{
			Assert.Equal(new[] { panel }, new[] { demo.panelCharacter, demo.panelCar, demo.panelTank }.Where(p => p.activeSelf));
			Assert.Equal(distance, Vector3.Distance(cam.position, target.position + Vector3.up * up), 1e-3);
		}
		Shows(demo.panelCar, demo.car, 0f, 3f);

		// The character walks at 6 m/s; the FPS controllers walk a half stick at 1.5 m/s.
		demo.OnClickCharacter();
		Transform character = demo.character, fps = GameObject.Find("FPS").transform, proxy = GameObject.Find("FPS GIPROXY").transform;
		Vector3 start = character.position, fpsStart = fps.position, proxyStart = proxy.position;
		CharController walker = character.GetComponent<CharController>();
		Input.SetAxis("Vertical", 0.5f);
		// OnMove (1, 0) is fed on every one of the 60 frames, moving the character 6 m along x.
		// With the vertical axis at 0.5, the FPS object moves 1.5 m along z and its proxy 1.5 m
		// along x.
		for (int i = 0; i < 60; i++)
		{
			walker.OnMove(new Vector2(1f, 0f));
			Engine.Frame();
		}
		Near(start + new Vector3(6, 0, 0), character.position, 0.01f);
		Near(fpsStart + new Vector3(0, 0, 1.5f), fps.position, 0.05f);
		Near(proxyStart + new Vector3(1.5f, 0, 0), proxy.position, 0.05f);
		Shows(demo.panelCharacter, character, 5f, 25f);
		// The chat label hangs under the HUD object yet is placed at the character's position.
		Transform chat = character.GetComponent<ChatParticipant>().hudText.transform;
		Assert.Same(GameObject.Find("HUD").transform, chat.parent);
		Near(character.position, chat.position);

		// Shoot spawns a shell moving at 250 m/s along z, and Jump lifts the character within the
		// same frame.
		walker.Shoot();
		Input.SetButton("Jump", true);
		Engine.Frame();
		Rigidbody shell = Get<Rigidbody>("Shell(Clone)");
		Near(new Vector3(0, 0, 250), shell.velocity);
		Assert.True(character.position.y > start.y + 0.1f);
		Input.SetButton("Jump", false);
		// Gravity slows the 8 m/s jump over time: 0.3 s later it stands 1.5 m up.
		Engine.Run(0.3f);
		Assert.True(character.position.y > start.y + 1.4f);

		// Clicking the character again returns it to its start. The tank and car are pushed 20 m
		// away before their clicks to show each click returns them to x -10 and x 10.
		demo.OnClickCharacter();
		Near(start, character.position);
		demo.tank.position += Vector3.forward * 20f;
		demo.OnClickTank();
		Engine.Frame();
		Near(new Vector3(-10, 0, 0), demo.tank.position);
		Shows(demo.panelTank, demo.tank, 2f, 7f);
		demo.car.position += Vector3.forward * 20f;
		demo.car.GetComponent<Rigidbody>().velocity = Vector3.forward * 5f;
		demo.OnClickCar();
		Engine.Frame();
		Near(new Vector3(10, 0, 0), demo.car.position);

		// One checkbox turns on keyboard input for the steering wheel, gearbox and both pedals
		// together.
		demo.OnCheckboxCarKeyboardControl(true);
		Assert.True(demo.steeringWheel.isKeyboardForSteeringWheel && demo.manualGearbox.isKeyboard && demo.pedalAccelerate.isKeyboard && demo.pedalBrake.isKeyboard);
		demo.OnClickNextScene();
		Engine.Frame();
		Assert.Equal("Effects", Engine.ActiveScene);
	}

	[Fact]
	public void Streaming_puts_the_prefabs_in_place_once()
	{
		Engine.LoadScene("Streaming");
		Engine.Frame();
		Transform city = GameObject.Find("City").transform, house = city.Find("House");
		// After a further second of frames, House is still the transform found after the first
		// frame, so streaming swaps placeholders once and not again.
		Engine.Run(1f);
		Assert.Same(house, city.Find("House"));
		Assert.NotNull(house.Find("Roof"));
		Assert.NotNull(city.Find("Park/Tree/Leaves"));
		// City ends with exactly Lamp, Park and House as direct children; both sides are sorted so
		// child order does not matter.
		Assert.Equal(new[] { "Lamp", "Park", "House" }.OrderBy(n => n), city.Cast<Transform>().Select(t => t.name).OrderBy(n => n));
	}

	[Theory]
	[InlineData("House", true)]
	[InlineData("Park/Tree", true)]
	[InlineData("Park", false)]
	[InlineData("Lamp", false)]
	public void Streaming_keeps_the_pose_of_swapped_placeholders_and_leaves_the_rest(string path, bool swapped)
	{
		Engine.LoadScene("Streaming");
		// The placeholder is looked up before the first frame. House and Park/Tree come back as
		// new objects while Park and Lamp stay the same, and in either case parent, local
		// position, scale and facing carry over.
		Transform city = GameObject.Find("City").transform, before = city.Find(path);
		Transform parent = before.parent;
		Vector3 position = before.localPosition, scale = before.localScale, forward = before.forward;
		Engine.Frame();
		Transform after = city.Find(path);
		Assert.Equal(swapped, after != before);
		Assert.Same(parent, after.parent);
		Near(position, after.localPosition);
		Near(scale, after.localScale);
		Near(forward, after.forward);
	}

	// Runs in an empty temporary folder holding the files named; returns the files there afterwards.
	static string[] InFolder(string[] existing, Action run)
	{
		// CreateTempSubdirectory makes a new empty folder, and the working directory moves there
		// so relative file names land in it. The finally block restores the directory and deletes
		// the folder even when run throws.
		string home = Environment.CurrentDirectory, folder = Directory.CreateTempSubdirectory().FullName;
		try
		{
			Environment.CurrentDirectory = folder;
			// Each taken name is created as an empty file before run.
			foreach (string f in existing)
				File.WriteAllText(f, "");
			run();
			// Names are sorted so the result can be compared whatever order the directory lists
			// them in.
			return Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n).ToArray();
		}
		finally
		{
			Environment.CurrentDirectory = home;
			Directory.Delete(folder, true);
		}
	}

	static void PressF9()
	{
		// F9 is held for 0.1 s, then released with one more frame, so each call is one press
		// however many frames the key stays down.
		Input.SetKey(KeyCode.F9, true);
		Engine.Run(0.1f);
		Input.SetKey(KeyCode.F9, false);
		Engine.Frame();
	}

	[Fact]
	public void F9_writes_one_picture_a_press()
	{
		string[] files = InFolder(new string[0], () =>
		{
			Engine.LoadScene("Effects");
			Engine.Frame();
			PressF9();
			PressF9();
		});
		// Two presses write screenshot1 and screenshot2, numbering up from 1.
		Assert.Equal(new[] { "screenshot1.png", "screenshot2.png" }, files);
	}

	[Theory]
	[InlineData("screenshot1.png", "screenshot2.png")]
	[InlineData("screenshot1.png screenshot2.png screenshot4.png", "screenshot3.png")]
	public void F9_skips_the_names_already_taken(string taken, string written)
	{
		// With 1, 2 and 4 taken the write goes to 3, the lowest free number rather than one past
		// the highest.
		string[] existing = taken.Split(' ');
		string[] files = InFolder(existing, () =>
		{
			Engine.LoadScene("Effects");
			Engine.Frame();
			PressF9();
		});
		Assert.Equal(existing.Append(written).OrderBy(n => n), files);
	}
}
