// Stand-in for the Unity engine (UnityEngine): Time, driven by the stand-in's fixed game clock.
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time, s_Unscaled, s_Realtime, s_LevelLoad;
		internal static int s_Frame;
		static float s_Delta = Engine.FrameSeconds, s_Scale = 1f;

		public static float time => (float)s_Time;
		public static float deltaTime => s_Delta;
		/// <summary>
		/// Unsmoothed here, unlike Unity.
		/// </summary>
		public static float smoothDeltaTime => s_Delta;
		public static float timeScale { get => s_Scale; set => s_Scale = value < 0f ? 0f : value; }
		public static float unscaledTime => (float)s_Unscaled;
		public static float unscaledDeltaTime => Engine.FrameSeconds;
		/// <summary>
		/// Steps by a fixed frame time here; Unity's follows the wall clock.
		/// </summary>
		public static float realtimeSinceStartup => (float)s_Realtime;
		public static float fixedDeltaTime { get; set; } = Engine.FrameSeconds;
		public static float fixedTime => (float)s_Time;
		public static int frameCount => s_Frame;
		public static float timeSinceLevelLoad => (float)(s_Time - s_LevelLoad);

		internal static void BeginFrame()
		{
			s_Frame++;
			s_Delta = Engine.FrameSeconds * s_Scale;
		}
		internal static void EndFrame()
		{
			s_Time += s_Delta;
			s_Unscaled += Engine.FrameSeconds;
			s_Realtime += Engine.FrameSeconds;
		}
	}
}
