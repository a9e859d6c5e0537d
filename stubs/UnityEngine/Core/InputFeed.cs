// Stand-in for the Unity engine (UnityEngine): InputFeed, the stand-in's way to give the keys and touches a player would.
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
	// Scripts input for the coming frames; Input reads it as a device would report it.
	public static class InputFeed
	{
		internal sealed class FrameInput
		{
			public readonly List<KeyCode> Press = new List<KeyCode>(), Release = new List<KeyCode>();
			public (Vector2 Pos, TouchPhase Phase)? Pointer;
		}

		static readonly List<FrameInput> s_Frames = new List<FrameInput>(); // [0] is the next frame
		public const int SwipeFrames = 4;

		static FrameInput At(int i)
		{
			while (s_Frames.Count <= i) s_Frames.Add(new FrameInput());
			return s_Frames[i];
		}

		// The first frame after the pointer gestures already scripted.
		static int PointerFree()
		{
			for (int i = s_Frames.Count - 1; i >= 0; i--) if (s_Frames[i].Pointer.HasValue) return i + 1;
			return 0;
		}

		internal static FrameInput NextFrame()
		{
			if (s_Frames.Count == 0) return null;
			var f = s_Frames[0];
			s_Frames.RemoveAt(0);
			return f;
		}

		// Down (and held) in the next frame, up in the one after.
		public static void Key(KeyCode key)
		{
			At(0).Press.Add(key);
			At(1).Release.Add(key);
		}

		// A tap: mouse button 0 and one finger down in one frame, up in the next.
		public static void Tap(Vector2 screenPos)
		{
			int i = PointerFree();
			At(i).Pointer = (screenPos, TouchPhase.Began);
			At(i + 1).Pointer = (screenPos, TouchPhase.Ended);
		}

		// Down at `from`, moving over SwipeFrames frames, up at `to`.
		public static void Swipe(Vector2 from, Vector2 to)
		{
			int i = PointerFree();
			At(i).Pointer = (from, TouchPhase.Began);
			for (int k = 1; k <= SwipeFrames; k++) At(i + k).Pointer = (Vector2.Lerp(from, to, k / (float)SwipeFrames), TouchPhase.Moved);
			At(i + SwipeFrames + 1).Pointer = (to, TouchPhase.Ended);
		}
	}
}
