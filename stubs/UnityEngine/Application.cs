// Stand-in for the engine's Application, Time, Screen, Debug and Input (a desktop player: mouse and keys, no touches).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
		public static bool isPlaying => true;
		/// <summary>
		/// Defaults to English and can be set here; in Unity it is read-only and reports the
		/// device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static int targetFrameRate { get; set; } = -1;
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static void LoadLevel(string name) => Driver.QueueLoad(name);
		public static AsyncOperation LoadLevelAsync(string name) => Driver.QueueLoad(name);
		public static void Quit() { Debug.Log("Application.Quit"); Driver.QuitRequested = true; }
	}

	public static class Time
	{
		internal static double t, rt;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = Driver.FrameTime;
		public static float timeScale { get; set; } = 1;
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed to a 480 x 800 screen, where Unity reports the real window size.
		/// </summary>
		public static int width => 480;
		public static int height => 800;
	}

	public static class Debug
	{
		public static bool isDebugBuild => false;
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void Log(object message, Object context) => Log(message);
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) { Driver.Errors.Add(message + ""); Console.Error.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) => LogError(message);
	}

	public static class Input
	{
		internal static Vector3 nextPosition;
		internal static bool nextHeld, held, wasHeld;
		internal static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		internal static void BeginFrame() { wasHeld = held; held = nextHeld; mousePosition = nextPosition; keys = nextKeys; nextKeys = new HashSet<KeyCode>(); }
		internal static void Clear() { nextHeld = held = wasHeld = false; nextPosition = mousePosition = Vector3.zero; keys.Clear(); nextKeys.Clear(); }

		/// <summary>
		/// Only the left button (0) is ever reported held; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
		public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
		/// <summary>
		/// Only "Fire1" is known, read from the left mouse button; any other name gives false,
		/// where Unity looks the name up in its input settings.
		/// </summary>
		public static bool GetButton(string name) => name == "Fire1" && GetMouseButton(0);
		public static bool GetButtonDown(string name) => name == "Fire1" && GetMouseButtonDown(0);
		public static bool GetButtonUp(string name) => name == "Fire1" && GetMouseButtonUp(0);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static Touch[] touches => new Touch[0];
		public static int touchCount => 0;
	}
}
