// Stand-in for the Unity engine: audio, animation, particles, camera, lights, renderers and their
// assets. Nothing is heard or drawn; each keeps the state the scripts read back.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>
		/// Every clip reports a length of 0 here, whereas Unity gives the clip's duration in
		/// seconds.
		/// </summary>
		public float length => 0f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
		public static float volume = 1f;
	}

	/// <summary>A placeholder clip has no length: playing lasts until the frame after Play.</summary>
	public class Animation : Behaviour
	{
		int played_frame = -1;

		string playing;
		public bool isPlaying => played_frame == Time.frameCount;

		public bool Play() => Play("");

		public bool Play(string animation)
		{
			playing = animation;
			played_frame = Time.frameCount;
			return true;
		}

		public bool IsPlaying(string animation) => isPlaying && playing == animation;
		public void Stop() { played_frame = -1; }
	}

	public class Animator : Behaviour
	{
		string state;

		/// <summary>
		/// Only the state name is kept: transitionDuration is ignored and nothing is animated,
		/// whereas Unity fades into the state over that time.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration) { state = stateName; }
	}

	public class ParticleSystem : Component
	{
		public float startRotation;
		public bool isPlaying { get; private set; }
		public int particleCount { get; private set; }

		/// <summary>
		/// The count only grows through Emit and only falls through Clear. Unity's particles die
		/// after their lifetime and Play starts emitting, but neither happens here.
		/// </summary>
		public void Emit(int count) { particleCount += count; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { particleCount = 0; }
	}

	public class Camera : Behaviour
	{
		public float farClipPlane = 1000f;
		public float[] layerCullDistances = new float[32];
	}

	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour
	{
		public LightShadows shadows;
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		public bool Resize(int width, int height)
		{
			this.width = width;
			this.height = height;
			return true;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Material() { }
		/// <summary>
		/// Only the name, color and mainTexture are copied, whereas Unity's copy constructor copies
		/// every property of the source material.
		/// </summary>
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }

		public Color color = Color.white;
		public Texture mainTexture;

		// No renderer: nothing is drawn with it.
		public void SetTextureOffset(string propertyName, Vector2 offset) { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;

		/// <summary>No renderer here: seen when enabled, active and within the far plane of an enabled camera.</summary>
		public bool isVisible => enabled && gameObject.activeInHierarchy &&
			Object.FindObjectsOfType<Camera>().Any(c => c.enabled && Vector3.Distance(c.transform.position, transform.position) <= c.farClipPlane);
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public static class Shader
	{
		internal static readonly Dictionary<string, float> globals = new Dictionary<string, float>();

		public static void SetGlobalFloat(string name, float value) { globals[name] = value; }
		public static float GetGlobalFloat(string name) => globals.TryGetValue(name, out float v) ? v : 0f;
	}

	public static class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	public class TerrainLayer : Object { }

	/// <summary>Heights (0..1 of size.y) and texture weights; arrays are [row z, column x] as in Unity.</summary>
	public class TerrainData : Object
	{
		float[,] heights = new float[33, 33];
		float[,,] alphas = new float[16, 16, 1];
		TerrainLayer[] layers = new TerrainLayer[1];

		public Vector3 size = new Vector3(100, 100, 100);

		public int heightmapResolution
		{
			get { return heights.GetLength(0); }
			set { heights = new float[value, value]; }
		}

		public int alphamapResolution
		{
			get { return alphas.GetLength(0); }
			set { alphas = new float[value, value, layers.Length]; }
		}

		public int alphamapLayers => layers.Length;

		public TerrainLayer[] terrainLayers
		{
			get { return layers; }
			set { layers = value; alphas = new float[alphamapResolution, alphamapResolution, value.Length]; }
		}

		public float[,] GetHeights(int xBase, int yBase, int width, int height)
		{
			float[,] r = new float[height, width];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
					r[y, x] = heights[yBase + y, xBase + x];
			return r;
		}

		public void SetHeights(int xBase, int yBase, float[,] values)
		{
			for (int y = 0; y < values.GetLength(0); y++)
				for (int x = 0; x < values.GetLength(1); x++)
					heights[yBase + y, xBase + x] = Mathf.Clamp01(values[y, x]);
		}

		public float[,,] GetAlphamaps(int x, int y, int width, int height)
		{
			float[,,] r = new float[height, width, layers.Length];
			for (int j = 0; j < height; j++)
				for (int i = 0; i < width; i++)
					for (int l = 0; l < layers.Length; l++)
						r[j, i, l] = alphas[y + j, x + i, l];
			return r;
		}

		public void SetAlphamaps(int x, int y, float[,,] map)
		{
			for (int j = 0; j < map.GetLength(0); j++)
				for (int i = 0; i < map.GetLength(1); i++)
					for (int l = 0; l < map.GetLength(2); l++)
						alphas[y + j, x + i, l] = map[j, i, l];
		}
	}

	public class Terrain : Behaviour
	{
		public TerrainData terrainData;

		public static Terrain activeTerrain => Object.FindObjectsOfType<Terrain>().LastOrDefault(t => t.enabled);

		public Vector3 GetPosition() => transform.position;
	}
}
