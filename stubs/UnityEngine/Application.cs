// Stands in for Application, Screen, Input and Debug: the desktop player's level loading, settings, keys and log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Application
	{
		// the addresses OpenURL was given, for the host to print
		public static List<string> openedUrls = new List<string>();

		public static int targetFrameRate = -1;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static int loadedLevel { get; internal set; }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		public static void LoadLevel(int index) { Player.LoadLevel(index); }

		public static void OpenURL(string url) { openedUrls.Add(url); }
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>();

		public static int touchCount { get { return 0; } }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }

		// the host holds a key down (true) or lets it go (false)
		public static void SetKey(KeyCode key, bool down)
		{
			if (down) held.Add(key);
			else held.Remove(key);
		}

		internal static void Reset() { held.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}
}
