// Stand-in for the vendor's native iOS SDK bridge: the IOSSDK component (on the "IOSSDKManager"
// object, which receives the native side's answers) with its static calls, and the callback and
// result types it hands back. It answers as an iPhone with no account signed in (a guest account
// made from the device), no ad ready and no network: server calls answer with no data, ads and shares
// fail, GameCenter is not signed in. It records what it was sent (Sent). Answers come on a later
// frame, through this component's Update, as the native side's messages would.
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;

public delegate void OnServerCallback(string data);

public delegate void OnSendWeChatResult();

/// <summary>The kind of ad that played: unknown, video or interstitial.</summary>
public enum AdResultCode
{
	NONE = 0,
	VIDEO = 1,
	INTER = 2,
}

public class IOSSDK : MonoBehaviour
{
	public const string ChannelId = "AppStore";
	public const string GuestNickname = "Guest";

	/// <summary>Every call the SDK was sent, as "Method(arg, arg)"; getters are not listed.</summary>
	public static readonly List<string> Sent = new List<string>();

	/// <summary>Only a test sets this; nothing in the program signs in to GameCenter.</summary>
	public static bool GameCenterSignedInByTest;

	static readonly Queue<Action> answers = new Queue<Action>();

	void Update()
	{
		for (int n = answers.Count; n > 0; n--)
			answers.Dequeue()();
	}

	static void Record(string method, params object[] args)
	{
		string[] texts = Array.ConvertAll(args, a => Convert.ToString(a, CultureInfo.InvariantCulture));
		Sent.Add(method + "(" + string.Join(", ", texts) + ")");
	}

	static void Answer(OnServerCallback callback, string data)
	{
		if (callback != null)
			answers.Enqueue(() => callback(data));
	}

	/// <summary>A call that goes to the SDK's server: with no network it answers with no data.</summary>
	static void Server(OnServerCallback callback, string method, params object[] args)
	{
		Record(method, args);
		Answer(callback, "");
	}

	static void Fail(OnSendWeChatResult failed)
	{
		if (failed != null)
			answers.Enqueue(() => failed());
	}

	// Account
	public static void InitGameCenter(OnServerCallback callback)
	{
		Record("InitGameCenter");
		Dictionary<string, string> account = new Dictionary<string, string>
		{
			{ "channel_id", ChannelId }, { "uid", SystemInfo.deviceUniqueIdentifier }, { "nickname", GuestNickname },
		};
		Answer(callback, JsonMapper.ToJson(account));
	}

	public static bool IsNetWork() { return false; }
	public static string GetChannelID() { return ChannelId; }
	public static string GetNickname() { return GuestNickname; }
	public static string GetAbout() { return ""; }
	public static string GetHelp() { return ""; }
	public static void GetUserMsg(OnServerCallback callback) { Server(callback, "GetUserMsg"); }
	public static void UpdateNickname(string nickname, OnServerCallback callback) { Server(callback, "UpdateNickname", nickname); }
	public static void SetIsVip(bool isVip) { Record("SetIsVip", isVip); }

	// Scores and ranks
	public static void GetPuzzlePiecesT(OnServerCallback callback) { Server(callback, "GetPuzzlePiecesT"); }
	public static void GetLogInitT(OnServerCallback callback) { Server(callback, "GetLogInitT"); }
	public static void AddRechargeLogT(OnServerCallback callback, string score) { Server(callback, "AddRechargeLogT", score); }
	public static void AddRankDataT(string score, OnServerCallback callback) { Server(callback, "AddRankDataT", score); }
	public static void GetAddRankT(string type, OnServerCallback callback) { Server(callback, "GetAddRankT", type); }
	public static void GetRateT(string score, OnServerCallback callback) { Server(callback, "GetRateT", score); }
	public static void GetActionDataT(OnServerCallback callback) { Server(callback, "GetActionDataT"); }
	public static void GetZhengBaiSai(string type, OnServerCallback callback) { Server(callback, "GetZhengBaiSai", type); }
	public static void AddScore(string data, string type, OnServerCallback callback) { Server(callback, "AddScore", data, type); }
	public static void MyGoods(string data, OnServerCallback callback) { Server(callback, "MyGoods", data); }
	public static void GetOtherPayData(string dateStart, string dateEnd, OnServerCallback callback) { Server(callback, "GetOtherPayData", dateStart, dateEnd); }
	public static void GetScoreList(string type, OnServerCallback callback) { Server(callback, "GetScoreList", type); }
	public static void AddScoreByMc(string data, OnServerCallback callback) { Server(callback, "AddScoreByMc", data); }
	public static void OldRank(string list, string score) { Record("OldRank", list, score); }

	// Gifts and CD keys
	public static void GetPacksListT(OnServerCallback callback) { Server(callback, "GetPacksListT"); }
	public static void GetPacks(string cdkey, OnServerCallback callback) { Server(callback, "GetPacks", cdkey); }
	public static void GetCDKey(string cdkey, OnServerCallback callback) { Server(callback, "GetCDKey", cdkey); }
	public static void ShowCDKeyView(OnServerCallback callback) { Server(callback, "ShowCDKeyView"); }
	public static void isSendShiWuT(string gid, string data, string payLimit, string type, OnServerCallback callback) { Server(callback, "isSendShiWuT", gid, data, payLimit, type); }

	// PK, PvP, PvE
	public static void GetpkUserCount(OnServerCallback callback) { Server(callback, "GetpkUserCount"); }
	public static void AddPkScore(string data, OnServerCallback callback) { Server(callback, "AddPkScore", data); }
	public static void PkBaomin(string type, OnServerCallback callback) { Server(callback, "PkBaomin", type); }
	public static void GetPvpUserList(string count, string score, OnServerCallback callback) { Server(callback, "GetPvpUserList", count, score); }
	public static void GetPvpUserData(string fuid, OnServerCallback callback) { Server(callback, "GetPvpUserData", fuid); }
	public static void GetPvpRank(string offset, string limit, OnServerCallback callback) { Server(callback, "GetPvpRank", offset, limit); }
	public static void AddPvpScore(string count, string score, string result, OnServerCallback callback) { Server(callback, "AddPvpScore", count, score, result); }
	public static void GamePveInit(OnServerCallback callback) { Server(callback, "GamePveInit"); }
	public static void AddGamePve(OnServerCallback callback) { Server(callback, "AddGamePve"); }
	public static void AddPveScore(string count, string time, string score, string maxScore, string force, OnServerCallback callback) { Server(callback, "AddPveScore", count, time, score, maxScore, force); }
	public static void GetPveRank(string offset, string limit, OnServerCallback callback) { Server(callback, "GetPveRank", offset, limit); }
	public static void GetActData(OnServerCallback callback) { Server(callback, "GetActData"); }
	public static void ActItemClick(string paramJson) { Record("ActItemClick", paramJson); }

	// Ads: none is ready
	public static bool CanShowAd(int type) { return false; }
	public static void ShowBigAd() { Record("ShowBigAd"); }
	public static void ShowBannerAd(bool open) { Record("ShowBannerAd", open); }
	public static void ShowThirdBannerView() { Record("ShowThirdBannerView"); }
	public static void CloseThirdBanner() { Record("CloseThirdBanner"); }
	public static void ShowThirdAdView(int site) { Record("ShowThirdAdView", site); }
	public static void Show1006View() { Record("Show1006View"); }
	public static void GetAdPage() { Record("GetAdPage"); }
	public static void ShowDomobVideo(int position, OnServerCallback callback) { Server(callback, "ShowDomobVideo", position); }

	public static void ShowAdAndVideo(int position, Action<bool, int, AdResultCode, float> callback)
	{
		Record("ShowAdAndVideo", position);
		if (callback != null)
			answers.Enqueue(() => callback(false, 0, AdResultCode.NONE, 0f));
	}

	// Share: WeChat cannot be reached
	public static void ShareWeChat(string score, OnSendWeChatResult success, OnSendWeChatResult failed) { Record("ShareWeChat", score); Fail(failed); }

	public static void ShareToWechat(bool isShareFriend, string title, string desc, string iconUrl, string shareUrl, OnSendWeChatResult success, OnSendWeChatResult failed)
	{
		Record("ShareToWechat", isShareFriend, title, desc, iconUrl, shareUrl);
		Fail(failed);
	}

	public static void ShareToWechatImage(bool isShareFriend, string title, string desc, string iconUrl, string imageData, OnSendWeChatResult success, OnSendWeChatResult failed)
	{
		Record("ShareToWechatImage", isShareFriend, title, desc, iconUrl, imageData);
		Fail(failed);
	}

	// GameCenter: not signed in unless a test says so
	public static bool IsGameCenterAuth() { return GameCenterSignedInByTest; }
	public static string GameCenterGetUserDefaultData() { return ""; }
	public static void ShowGameCenterAuthenticateView() { Record("ShowGameCenterAuthenticateView"); }
	public static void SubmitScoreToGameCenter(string score) { Record("SubmitScoreToGameCenter", score); }
	public static void SubmitAchievementToGameCenter(string identify, double percent) { Record("SubmitAchievementToGameCenter", identify, percent); }
	public static void ShowIOSGameCenterLeaderboard() { Record("ShowIOSGameCenterLeaderboard"); }
	public static void GetIOSGameCenterFriends(OnServerCallback callback) { Server(callback, "GetIOSGameCenterFriends"); }

	// Pages and views
	public static void InitActivityData() { Record("InitActivityData"); }
	public static void GetActivityPage() { Record("GetActivityPage"); }
	public static bool GetActivityPageT() { return false; }
	public static void ShowCommentView(string commentCount) { Record("ShowCommentView", commentCount); }
	public static void GetMailPage() { Record("GetMailPage"); }
	public static int GetNeverReadMailNum() { return 0; }
	public static void GetMailList(OnServerCallback callback) { Server(callback, "GetMailList"); }
	public static void ShowKefu() { Record("ShowKefu"); }
	public static void ShowDaijingjuan(string list) { Record("ShowDaijingjuan", list); }
	public static void ShowJoinGroupView() { Record("ShowJoinGroupView"); }
	public static void ShowMoreGame() { Record("ShowMoreGame"); }
	public static void OpenWebPageFullScreen(string url) { Record("OpenWebPageFullScreen", url); }
	public static void ShowIOSAlertView(string title, string content, string leftLabel, string rightLabel, OnServerCallback callback) { Server(callback, "ShowIOSAlertView", title, content, leftLabel, rightLabel); }

	// Telemetry, cloud save, any other method
	public static void SetPlayerScore(int score) { Record("SetPlayerScore", score); }
	public static void SetPlayerDropCount(string dropCount) { Record("SetPlayerDropCount", dropCount); }
	public static void SetPlayerDayCharge(int dayCharge) { Record("SetPlayerDayCharge", dayCharge); }
	public static void SetPlayerLevel(int level) { Record("SetPlayerLevel", level); }
	public static void SetPlayerTotalPrice(int totalPrice) { Record("SetPlayerTotalPrice", totalPrice); }
	public static void SetPlayerData(string data) { Record("SetPlayerData", data); }
	public static void GameArchive(string gameData, OnServerCallback callback) { Server(callback, "GameArchive", gameData); }
	public static void CommonMethod(string methodKey, string methodValue, OnServerCallback callback) { Server(callback, "CommonMethod", methodKey, methodValue); }

	// Push, promotion, version check
	public static void UnityPushNotification(string message, int second) { Record("UnityPushNotification", message, second); }
	public static void CheckNotificationStatus() { Record("CheckNotificationStatus"); }
	public static void GetGamePromotionData(int type, OnServerCallback callback) { Server(callback, "GetGamePromotionData", type); }
	public static void GamePromotionToAppStore(string appStoreUrl, int position, int id) { Record("GamePromotionToAppStore", appStoreUrl, position, id); }
	public static void GamePromotionLog(int position, int id) { Record("GamePromotionLog", position, id); }
	public static void CheckVersion(int type, OnServerCallback callback) { Server(callback, "CheckVersion", type); }
}
