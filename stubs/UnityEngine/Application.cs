// Stand-in for the Unity engine (not Unity's code): the player's static services (Application, Screen, Time,
// Debug, GUIUtility) and their enums, answering from EngineHost's settings and simulated clock.
using System;
using System.IO;

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum SystemLanguage
	{
		English = 10,
		Russian = 30
	}

	public enum ScreenOrientation
	{
		Portrait = 1,
		LandscapeLeft = 3
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Application
	{
		public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

		public static int targetFrameRate { get; set; } = -1;

		// The bundle id of this build.
		public static string identifier
		{
			get { return "com.example.security"; }
		}

		public static string persistentDataPath
		{
			get { return Folder("persistent"); }
		}

		public static string temporaryCachePath
		{
			get { return Folder("cache"); }
		}

		public static NetworkReachability internetReachability
		{
			get { return EngineHost.InternetReachability; }
		}

		public static void OpenURL(string url)
		{
			EngineHost.OpenedUrls.Add(url);
		}

		// As on a device without an advertising id: the callback comes on the loop with an empty id,
		// tracking off and an error text.
		public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
		{
			if (delegateMethod != null)
			{
				EngineHost.Post(() => delegateMethod(string.Empty, false, "Advertising identifier is not available on this device"));
			}
			return true;
		}

		static string Folder(string name)
		{
			string path = Path.Combine(EngineHost.DataPath, name);
			Directory.CreateDirectory(path);
			return path;
		}

		internal static void ResetSettings()
		{
			targetFrameRate = -1;
		}
	}

	// A phone held in landscape at first; turning to portrait swaps width and height.
	public static class Screen
	{
		const int LongSide = 1280;
		const int ShortSide = 720;

		static ScreenOrientation current = ScreenOrientation.LandscapeLeft;

		public static int width
		{
			get { return IsPortrait ? ShortSide : LongSide; }
		}

		public static int height
		{
			get { return IsPortrait ? LongSide : ShortSide; }
		}

		public static ScreenOrientation orientation
		{
			get { return current; }
			set { current = value; }
		}

		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		static bool IsPortrait
		{
			get { return current == ScreenOrientation.Portrait; }
		}

		internal static void ResetSettings()
		{
			current = ScreenOrientation.LandscapeLeft;
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}

	// Simulated time: EngineHost.Frame advances it by EngineHost.FrameTime.
	public static class Time
	{
		public static float time
		{
			get { return (float)EngineHost.time; }
		}

		public static float deltaTime
		{
			get { return EngineHost.FrameTime; }
		}

		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Write(null, message);
		}

		public static void LogWarning(object message)
		{
			Write("Warning: ", message);
		}

		public static void LogError(object message)
		{
			Write("Error: ", message);
		}

		public static void LogError(object message, Object context)
		{
			Write("Error: ", message);
		}

		public static void LogException(Exception exception)
		{
			Write("Exception: ", exception);
		}

		static void Write(string prefix, object message)
		{
			if (EngineHost.LogToConsole)
			{
				Console.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
			}
		}
	}

	public static class GUIUtility
	{
		// The stand-in has no GUI offset: GUI and screen points coincide.
		public static Vector2 GUIToScreenPoint(Vector2 guiPoint)
		{
			return guiPoint;
		}
	}
}
