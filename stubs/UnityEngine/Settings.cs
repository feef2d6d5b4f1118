// Stand-in for the Unity engine: Debug, Screen, quality, render and system settings, and the blank
// image a screenshot writes.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>
		/// Goes to standard error here, not to Unity's console and log; the context overload
		/// ignores its context.
		/// </summary>
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.Error.WriteLine(e); }
		/// <summary>
		/// Draws nothing here; in Unity it draws a line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class QualitySettings
	{
		public static int level { get; private set; } = 2;

		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = index; }
	}

	public static class RenderSettings
	{
		public static bool fog = true;
		public static float fogStartDistance;
		public static float fogEndDistance = 300f;
	}

	public static class SystemInfo
	{
		public static string graphicsDeviceName => "Engine stand-in (no renderer)";
	}

	static class Png
	{
		public static byte[] Blank(int width, int height)
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				z.Write(new byte[(width * 3 + 1) * height], 0, (width * 3 + 1) * height);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			Write32(header, 0, width);
			Write32(header, 4, height);
			header[8] = 8;
			header[9] = 2;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[12 + data.Length];
			Write32(b, 0, data.Length);
			for (int i = 0; i < 4; i++)
				b[4 + i] = (byte)type[i];
			Array.Copy(data, 0, b, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			Write32(b, 8 + data.Length, (int)~crc);
			s.Write(b, 0, b.Length);
		}

		static void Write32(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}
	}
}
