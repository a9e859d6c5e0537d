// Stand-in for the Java class com.unity3d.player.UnityPlayer: the current activity and the
// UnitySendMessage channel from Java back to a scene object.
using UnityEngine.StandIn;

namespace AndroidStubs
{
	public class Activity
	{
	}

	[JavaClass("com.unity3d.player.UnityPlayer")]
	public static class UnityPlayer
	{
		public static Activity currentActivity = new Activity();

		public static void UnitySendMessage(string objectName, string method, string arg)
		{
			Engine.SendMessageLater(objectName, method, arg);
		}
	}
}
