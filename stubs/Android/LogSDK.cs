// Stand-in for the Java log SDK com.quatanex.logsdk.LogSDK: records the step logs it was sent.
using System.Collections.Generic;

namespace AndroidStubs
{
	[UnityEngine.StandIn.JavaClass("com.quatanex.logsdk.LogSDK")]
	public static class LogSDK
	{
		public static readonly List<int> Steps = new List<int>();

		public static void sendLog(Activity activity, int step, int appId)
		{
			Steps.Add(step);
		}
	}
}
