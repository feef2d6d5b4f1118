// Stand-in for the Unity engine: Input (set by the host), KeyCode and PlayerPrefs (in memory).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly Dictionary<string, bool> held = new Dictionary<string, bool>();
		static readonly Dictionary<string, int> changed = new Dictionary<string, int>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static string[] joysticks = new string[0];

		public static bool GetKey(KeyCode key) => GetKey(Name(key));
		public static bool GetKeyDown(KeyCode key) => GetKeyDown(Name(key));
		public static bool GetKeyUp(KeyCode key) => GetKeyUp(Name(key));
		/// <summary>
		/// An unknown key name simply reads as not held in this stub, whereas Unity throws an
		/// ArgumentException for a key name it does not know.
		/// </summary>
		public static bool GetKey(string name) => Held("key:" + Normal(name));
		public static bool GetKeyDown(string name) => Held("key:" + Normal(name)) && Now("key:" + Normal(name));
		public static bool GetKeyUp(string name) => !Held("key:" + Normal(name)) && Now("key:" + Normal(name));
		/// <summary>
		/// A button name that was never set gives false here; Unity throws an ArgumentException
		/// when the button is not set up in the input manager.
		/// </summary>
		public static bool GetButton(string name) => Held("button:" + name);
		/// <summary>
		/// An axis that was never set reads as 0 in this stub, unlike Unity, which throws for an
		/// undefined axis; the value is also returned exactly as set, with no smoothing.
		/// </summary>
		public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;
		public static string[] GetJoystickNames() => (string[])joysticks.Clone();

		// The stand-in's own: the host sets keys, buttons, axes and joysticks. A change counts for
		// GetKeyDown/Up in the next frame only.
		public static void SetKey(KeyCode key, bool down) => Set("key:" + Normal(Name(key)), down);
		public static void SetButton(string name, bool down) => Set("button:" + name, down);
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void SetJoystickNames(params string[] names) { joysticks = names; }

		internal static void Reset()
		{
			held.Clear();
			changed.Clear();
			axes.Clear();
			joysticks = new string[0];
		}

		static void Set(string id, bool down)
		{
			if (Held(id) == down)
				return;
			held[id] = down;
			changed[id] = Time.frameCount + 1;
		}

		static bool Held(string id) => held.TryGetValue(id, out bool v) && v;
		static bool Now(string id) => changed.TryGetValue(id, out int f) && f == Time.frameCount;
		static string Name(KeyCode key) => key.ToString();
		static string Normal(string name) => name.Replace(" ", "").ToLowerInvariant();
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl,
		Mouse0 = 323, Mouse1, Mouse2,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
		/// <summary>
		/// Save does nothing in this stub, and the values live only in memory for the process,
		/// whereas Unity writes the preferences to disk.
		/// </summary>
		public static void Save() { }
	}
}
