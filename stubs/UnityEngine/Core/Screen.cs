// Stand-in for the Unity engine (UnityEngine): Screen and SystemInfo of a fixed 1280x720 phone.
namespace UnityEngine
{
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280x720 here, while Unity reports the real screen size.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
		public static float dpi => 320f;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier => "standin-device-0001";
		public static string deviceModel => "StandIn Phone";
		public static int systemMemorySize => 2048;
		public static string operatingSystem => "Android OS 4.4.2 / API-19";
	}
}
