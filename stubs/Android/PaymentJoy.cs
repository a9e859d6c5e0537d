// Stand-in for the Java payment SDK com.aldenia.PaymentSdkV2.PaymentJoy. A billing service: a
// charge answers unpaid (result 2 through UnitySendMessage to JavaInterface.handleResult) unless a
// test's own call sets PaidByTest. It records the charges it was asked for; the sound switch is on;
// it has a network when the engine stand-in reports one (WWW_LOCAL_ROOT set); the help page's text
// is its own.
using System.Collections.Generic;

namespace AndroidStubs
{
	[UnityEngine.StandIn.JavaClass("com.aldenia.PaymentSdkV2.PaymentJoy")]
	public static class PaymentJoy
	{
		public const string ResultReceiver = "JavaInterface";

		/// <summary>Only a test sets this; nothing in the program does.</summary>
		public static bool PaidByTest;
		public static readonly List<string> Charges = new List<string>();
		public static bool Created;

		public static void onCreate(Activity activity) { Created = true; }

		public static void doCharge(int chargeId) { Charge(chargeId.ToString()); }

		public static void pay_uuc_third(Activity activity, string chargeId) { Charge(chargeId); }

		static void Charge(string chargeId)
		{
			Charges.Add(chargeId);
			UnityPlayer.UnitySendMessage(ResultReceiver, "handleResult", PaidByTest ? "1" : "2");
		}

		public static string getprice() { return "30"; }
		public static bool isCMuser() { return false; }
		public static bool IsHaveInternet(Activity activity) { return UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable; }
		public static void pause(Activity activity) { }
		public static void exitGame(Activity activity) { }
		public static bool haveMoreGame() { return false; }
		public static void startMoreGame(Activity activity) { }
		/// <summary>The player's sound switch in the SDK's settings: on, unless a test turns it off.</summary>
		public static bool MusicOn = true;
		public static bool isMusicon() { return MusicOn; }
		public static string getaboutstr() { return ""; }
		public static string gethelpstr() { return "左右滑动屏幕换道，上滑跳跃，下滑翻滚；收集金币升级角色，划得越远得分越高。"; }
		public static bool isCT() { return false; }
	}
}
