// Stand-in for Unity's application, quality, time, maths and camera classes: the host engine
// is not on this machine. The host advances Time as it runs its frames.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate { get; set; }

		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "GameProfile");
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }

		public static int qualityLevel;

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			qualityLevel = index;
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;

		public static float realtimeSinceStartup
		{
			get { return time; }
		}

		/// <summary>
		/// Starts a frame that lasts the given seconds.
		/// </summary>
		public static void advance(float seconds)
		{
			deltaTime = seconds;
			time += seconds;
		}
	}

	public static class Mathf
	{
		/// <summary>
		/// Halves round to the even neighbour.
		/// </summary>
		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f, MidpointRounding.ToEven);
		}
	}

	public class Camera : Component
	{
		public float orthographicSize = 7.68f;
		public float aspect = 4f / 3f;
	}

	public class Shader : Object
	{
	}
}
