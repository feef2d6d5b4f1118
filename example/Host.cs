// The host's input: each line is what a player does, then one frame runs.
//   click <object>               sends OnClick
//   press <object> / release <object>   sends OnPress(true) / OnPress(false) and OnDragEnd
//   drag <object> <dx> <dy>      sends OnDragStart and OnDrag(dx, dy)
//   slide <object> <value>       moves a slider
//   enter|exit <object> <other>  sends OnTriggerEnter / OnTriggerExit with the other's collider
//   hit <object> <other> <speed> sends OnCollisionEnter from the other at that speed
//   call <Component>.<Method> [arg]   a button wired in a scene
//   key <KeyCode>                presses and releases a key; down / up <KeyCode> hold or let go
//   wait <seconds>               runs frames
//   show                         the scene, open panels and the texts of the visible labels
//   show <object>                its position, rotation and active children
// After each line the host prints what came on screen. An object is named as in the scene;
// "name#2" is the second object of that name.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Host
{
	public static string Start(string scene)
	{
		Engine.LoadScene(scene);
		return Step();
	}

	public static string Do(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return "";
		if (w[0] == "show")
			return w.Length > 1 ? Pose(w[1]) : Show();
		string[] before = Screen();
		string said = Act(w, line);
		return said + string.Concat(Screen().Except(before).Select(l => l + "\n"));
	}

	static string Act(string[] w, string line)
	{
		try
		{
			switch (w[0])
			{
				case "wait": return Run(float.Parse(w[1], CultureInfo.InvariantCulture));
				case "key": Input.SetKey(Key(w[1]), true); Step(); Input.SetKey(Key(w[1]), false); break;
				case "down": Input.SetKey(Key(w[1]), true); break;
				case "up": Input.SetKey(Key(w[1]), false); break;
				case "click": Find(w[1]).SendMessage("OnClick"); break;
				case "press": Find(w[1]).SendMessage("OnPress", true); break;
				case "release": Find(w[1]).SendMessage("OnPress", false); Find(w[1]).SendMessage("OnDragEnd"); break;
				case "drag":
					Find(w[1]).SendMessage("OnDragStart");
					Find(w[1]).SendMessage("OnDrag", new Vector2(Number(w[2]), Number(w[3])));
					break;
				case "slide": Find(w[1]).GetComponent<UISlider>().value = Number(w[2]); break;
				case "enter": Find(w[1]).SendMessage("OnTriggerEnter", Find(w[2]).GetComponent<Collider>()); break;
				case "exit": Find(w[1]).SendMessage("OnTriggerExit", Find(w[2]).GetComponent<Collider>()); break;
				case "hit":
					GameObject other = Find(w[2]);
					Find(w[1]).SendMessage("OnCollisionEnter", new Collision(other, other.transform.forward * Number(w[3])));
					break;
				case "call": Call(w[1], w.Length > 2 ? w[2] : null); break;
				default: return "unknown line: " + line + "\n";
			}
		}
		catch (Exception e)
		{
			return "cannot " + line + ": " + (e.InnerException ?? e).Message + "\n";
		}
		return Step();
	}

	/// <summary>Runs frames for the seconds given; what went wrong in them is returned.</summary>
	public static string Run(float seconds)
	{
		StringBuilder s = new StringBuilder();
		for (int n = Mathf.CeilToInt(seconds * 60f - 1e-3f); n > 0; n--)
			s.Append(Step());
		return s.ToString();
	}

	static string Step()
	{
		int errors = Engine.Errors.Count;
		try
		{
			Engine.Frame();
		}
		catch (InvalidOperationException e)
		{
			return e.Message + "\n";
		}
		return string.Concat(Engine.Errors.Skip(errors).Select(e => "error: " + e.GetType().Name + ": " + e.Message + "\n"));
	}

	static string Pose(string name)
	{
		try
		{
			Transform t = Find(name).transform;
			return t.name + " " + t.position + " " + t.eulerAngles + string.Concat(t.Cast<Transform>().Where(c => c.gameObject.activeSelf).Select(c => " " + c.name)) + "\n";
		}
		catch (ArgumentException e)
		{
			return "cannot show " + name + ": " + e.Message + "\n";
		}
	}

	public static string Show() => string.Concat(Screen().Select(l => l + "\n"));

	static string[] Screen() =>
		new[] { "scene: " + Engine.ActiveScene }
		.Concat(UnityEngine.Object.FindObjectsOfType<CustomPanel>().Where(p => p.is_active).Select(p => "panel: " + p.name))
		.Concat(UnityEngine.Object.FindObjectsOfType<FlyPanel>().Where(p => p.active).Select(p => "panel: " + p.name + Shown(p.main_obj.transform)))
		.Concat(UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.enabled && l.alpha > 0f && !string.IsNullOrEmpty(l.text))
			.Select(l => l.name + ": " + l.text.Replace("\n", " / ")))
		.ToArray();

	// The pictures a panel shows: its active parts that are not labels.
	static string Shown(Transform content) =>
		string.Concat(content.Cast<Transform>().Where(c => c.gameObject.activeSelf && c.GetComponent<UILabel>() == null).Select(c => " " + c.name));

	/// <summary>The active object of that name; "name#n" is the n-th one.</summary>
	public static GameObject Find(string name)
	{
		string[] parts = name.Split('#');
		int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
		GameObject g = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(o => o.name == parts[0]).Skip(n - 1).FirstOrDefault();
		if (g == null)
			throw new ArgumentException("no active object named " + name);
		return g;
	}

	static void Call(string target, string arg)
	{
		string[] parts = target.Split('.');
		Type type = typeof(MainMenu).Assembly.GetType(parts[0]) ?? throw new ArgumentException("no component " + parts[0]);
		UnityEngine.Object c = UnityEngine.Object.FindObjectsOfType(type).FirstOrDefault() ?? throw new ArgumentException("no active " + parts[0]);
		MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.First(x => x.Name == parts[1] && x.GetParameters().Length == (arg == null ? 0 : 1));
		object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
		m.Invoke(c, args);
	}

	static KeyCode Key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
}
