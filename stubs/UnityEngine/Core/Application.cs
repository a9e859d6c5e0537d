// Stand-in for the Unity engine (UnityEngine): Application (the shipped Android build; paths; level loading).
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11, LinuxPlayer = 13, LinuxEditor = 16,
		WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20, PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static void RegisterLogCallback(LogCallback handler) { logMessageReceived += handler; }
		internal static void RaiseLog(string message, string stackTrace, LogType type) => logMessageReceived?.Invoke(message, stackTrace, type);

		/// <summary>
		/// Fixed here: Unity reports the platform and editor state it actually runs on, and the
		/// version and bundle identifier from the build.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static bool isMobilePlatform => true;
		// Reachable only when WWW answers from a local folder (WWW_LOCAL_ROOT): the stand-in's network.
		public static NetworkReachability internetReachability => string.IsNullOrEmpty(Environment.GetEnvironmentVariable("WWW_LOCAL_ROOT")) ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string version => "1.0";
		public static string bundleIdentifier => "com.standin.game";
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }

		// Where the player's own files go: UNITY_PERSISTENT_DATA_PATH when set (read on each access).
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p))
					p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "UnityStandIn", "persistent");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static string temporaryCachePath
		{
			get { var p = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(p); return p; }
		}
		/// <summary>
		/// On Android, Unity gives the .apk's path here and a jar: URL inside it for streaming
		/// assets; in this stub both are plain folders under the program's base directory.
		/// </summary>
		public static string dataPath => AppContext.BaseDirectory;
		public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

		// Recorded only: nothing is closed.
		public static void Quit() { Engine.QuitRequested = true; }

		// ---- levels (scenes registered with Engine.RegisterScene) ----
		public static int loadedLevel => Engine.CurrentScene;
		public static string loadedLevelName => Engine.SceneName(Engine.CurrentScene);
		public static int levelCount => Engine.SceneCount;
		public static void LoadLevel(int index) => Engine.RequestLoad(index);
		public static void LoadLevel(string name) => Engine.RequestLoad(Engine.SceneIndex(name));
		public static AsyncOperation LoadLevelAsync(int index) => Engine.RequestLoad(index);
		public static AsyncOperation LoadLevelAsync(string levelName) => Engine.RequestLoad(Engine.SceneIndex(levelName));
	}
}
