// Stand-in for the Unity engine: Time, yield instructions and the scene and resource loaders.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now, fixed_time, unscaled;
		internal static bool in_fixed;
		static float delta;

		public static float time => (float)(in_fixed ? fixed_time : now);
		public static float deltaTime => in_fixed ? fixedDeltaTime : delta;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float unscaledDeltaTime { get; private set; }
		public static int frameCount { get; private set; }

		internal static void BeginFrame(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaled += dt;
			delta = dt * timeScale;
			now += delta;
		}

		internal static void BeginFixed()
		{
			fixed_time += fixedDeltaTime;
			in_fixed = true;
		}

		internal static void Reset()
		{
			now = fixed_time = unscaled = 0;
			in_fixed = false;
			delta = unscaledDeltaTime = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int yield_frame;
		internal float resume_at;
		internal bool done;
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Only 0 or 1 here; Unity reports values in between while loading.
		/// </summary>
		public float progress => isDone ? 1f : 0f;
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static bool isPlaying => true;
		public static AsyncOperation LoadLevelAsync(string name) => Engine.QueueLoad(name, false);
		public static AsyncOperation LoadLevelAdditiveAsync(string name) => Engine.QueueLoad(name, true);
	}

	public static class Resources
	{
		public static Object Load(string path) => Engine.LoadResource(path);
		public static T Load<T>(string path) where T : Object => Load(path) as T;

		/// <summary>
		/// Returns an operation already done and unloads nothing, where Unity unloads unused assets
		/// over time.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
	}

	public static class ScreenCapture
	{
		/// <summary>No renderer here: writes a blank image of the screen's size under that name.</summary>
		public static void CaptureScreenshot(string filename)
		{
			System.IO.File.WriteAllBytes(filename, Png.Blank(Screen.width, Screen.height));
		}
	}

	/// <summary>
	/// Never fetches the url: done at once, always with an error and a 1×1 texture, unlike Unity's
	/// WWW, which downloads.
	/// </summary>
	public class WWW : IDisposable
	{
		public WWW(string url) { this.url = url; }

		public string url { get; private set; }
		public bool isDone => true;
		public string error => "no network in the stand-in";
		public Texture2D texture => new Texture2D(1, 1);
		public void Dispose() { }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string name) => Engine.QueueLoad(name, false);
	}
}
