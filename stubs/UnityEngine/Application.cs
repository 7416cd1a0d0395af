// Stand-in for the Unity engine: time, the application and its levels, the device, random numbers,
// logging and the settings the scripts touch.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float realtimeSinceStartup;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount;

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public static class Application
	{
		public static int loadedLevel;
		public static string loadedLevelName = "";

		/// <summary>The game is playing: the stand-in has no editor.</summary>
		public static bool isPlaying { get { return true; } }

		/// <summary>The folder the settings file is kept in; stand-in only: the host and tests set it.</summary>
		public static string persistentDataPath = System.IO.Path.GetTempPath();

		/// <summary>Stand-in only: Quit was asked for.</summary>
		public static bool quitRequested;

		/// <summary>Stand-in only: the addresses OpenURL was asked to open.</summary>
		public static List<string> openedURLs = new List<string>();

		/// <summary>Loads the scene at the end of this frame: its objects go, the host builds the new one.</summary>
		public static void LoadLevel(string name)
		{
			Scene.pendingLevel = name;
		}

		public static void Quit()
		{
			quitRequested = true;
			Console.WriteLine("[engine] Application.Quit");
		}

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Console.WriteLine("[engine] Application.OpenURL " + url);
		}

		internal static void Reset()
		{
			loadedLevel = 0;
			loadedLevelName = "";
			quitRequested = false;
			openedURLs.Clear();
		}
	}

	public static class SystemInfo
	{
		/// <summary>A stable id of this machine: a hash of its name and user.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
			}
		}
	}

	/// <summary>One deterministic sequence per seed (xorshift), as the settings file's encryption needs.</summary>
	public static class Random
	{
		private static uint state = 1;
		private static int seedValue;

		public static int seed
		{
			get { return seedValue; }
			set
			{
				seedValue = value;
				state = (uint)value * 2654435761u ^ 0x9E3779B9u;
				if (state == 0)
					state = 1;
			}
		}

		private static uint Next()
		{
			state ^= state << 13;
			state ^= state >> 17;
			state ^= state << 5;
			return state;
		}

		/// <summary>0 to 1, both included.</summary>
		public static float value { get { return (Next() & 0xFFFFFF) / (float)0xFFFFFF; } }

		public static float Range(float min, float max) { return min + (max - min) * value; }

		/// <summary>min included, max excluded (min when they are equal).</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : min + (int)(Next() % (uint)(max - min));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;

		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		public static Resolution[] resolutions { get { return new[] { currentResolution }; } }

		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			Console.WriteLine("[engine] Screen.SetResolution " + w + "x" + h);
		}
	}

	public static class RenderSettings
	{
		public static Color fogColor = Color.grey;
		public static Color ambientLight = Color.grey;
	}

	/// <summary>The immediate-mode GUI: focus calls are recorded only (nothing is drawn).</summary>
	public static class GUI
	{
		internal static string nextControlName;
		internal static string focusedControl;

		public static void SetNextControlName(string name) { nextControlName = name; }
		public static void FocusControl(string name) { focusedControl = name; }
	}
}
