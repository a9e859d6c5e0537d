using UnityEngine;
using System;
#if UNITY_EDITOR
using UnityEditor;
#endif
using System.Collections.Generic;

public class IOSSDKManager : MonoBehaviour
{
    public List<GameCenterUserInfoVO> friends = new List<GameCenterUserInfoVO>();
	#region 单例构建
    private static IOSSDKManager _instance = null;

    public static IOSSDKManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<IOSSDKManager>();
            }

            return _instance;
        }
    }
	#endregion

	#region 单独用途接口

    #region 提交成绩

    [HideInInspector]
    public string uid;
    [HideInInspector]
    public string nickName;
    [HideInInspector]
    public string channelId;

	/// <summary>
	/// 初始化成功返回App_id 和 uid
	/// </summary>
	/// <param name="data"></param>
	public void initSDK(string data)
    {
        Debug.Log("IOSSDK_Init_Success." + data);
        if (data.Length < 1)
        {
            return;
        }
        var json = JsonParser.Deserialize(data) as Dictionary<string, object>;
        Debug.Log("parse end");
        channelId = string.Concat(json["channel_id"]);
        Debug.Log("channelId = " + channelId);
        uid = string.Concat(json["uid"]);
        Debug.Log("uid = " + uid);
        nickName = string.Concat(json["nickname"]);
        Debug.Log("nickName = " + nickName);
    }
    /// <summary>
    /// IOS 是否有网络
    /// </summary>
    /// <returns></returns>
    public bool isHaveNetWork()
    {
        return IOSSDK.IsNetWork();
    }


    public string GetChannelID()
    {
        return IOSSDK.GetChannelID();
    }

    public string GetUid()
    {
        return uid;
    }

	#region unity与IOS的交互
	public void GetPuzzlePieces(OnServerCallback callback)
    {
        IOSSDK.GetPuzzlePiecesT(callback);
    }

    public void GetLogInit(OnServerCallback callback)
    {
        IOSSDK.GetLogInitT(callback);
    }
    public void AddRechargeLog(OnServerCallback callback,string score)
    {
        IOSSDK.AddRechargeLogT(callback, score);
    }

    public void AddRankData(string Score,OnServerCallback callback)
    {
        IOSSDK.AddRankDataT(Score, callback);
    }

    public void GetRankData(string type, OnServerCallback callback)
    {
        IOSSDK.GetAddRankT(type, callback);
    }

    public void GetRate(string score,OnServerCallback callback)
    {
        IOSSDK.GetRateT(score, callback);
    }

    public void GetPacksList(OnServerCallback callback)
    {
        Debug.LogError("IOS GetPacksList");
        IOSSDK.GetPacksListT(callback);
    }

    public void GetPacks(string cdkey, OnServerCallback callback)
    {
        IOSSDK.GetPacks(cdkey,callback);
    }

    public void GetCDKey(string cdkey, OnServerCallback callback)
    {
        IOSSDK.GetCDKey(cdkey, callback);
    }

    public void GetActionData( OnServerCallback callback)
    {
        IOSSDK.GetActionDataT(callback);
    }

    public void GetZhengBaiSai(string type,OnServerCallback callback)
    {
        IOSSDK.GetZhengBaiSai(type,callback);
    }

    public void AddScore(string data,string type, OnServerCallback callback)
    {
        IOSSDK.AddScore(data,type,callback);
    }

    public void MyGoods(string data,OnServerCallback callback)
    {
        IOSSDK.MyGoods(data,callback);
    }

    public void GetOtherPayData(string date_start, string date_end, OnServerCallback callback)
    {
        IOSSDK.GetOtherPayData(date_start, date_end, callback);
    }

    public void SetIsVIP(bool isVip)
    {
        IOSSDK.SetIsVip(isVip);
    }

    public void ShowOldRank(string list,string score)
    {
        IOSSDK.OldRank(list, score);
    }

    public void ShowKefu()
    {
        IOSSDK.ShowKefu();
    }

    public void ShowDaijingjuan(string list)
    {
        IOSSDK.ShowDaijingjuan(list);
    }

    public void ShowThirdBannerView()
    {
        IOSSDK.ShowThirdBannerView();
    }

    public void CloseThirdBanner()
    {
        IOSSDK.CloseThirdBanner();
    }

    public void ShareWeChat(string score)
    {
        Debug.Log("ShareWeChat__IOSSDKMANAGER");
        IOSSDK.ShareWeChat(score, new OnSendWeChatResult(onShareSuccess), null);
    }

    public bool isFirstShare
    {
        get { return PlayerPrefs.GetString("isFirstShare", "0") == "0"; }
        set { PlayerPrefs.SetString("isFirstShare", value ? "0" : "1"); }
    }

    private void onShareSuccess()
    {
        isFirstShare = false;
    }

    public void ShowBigAd()
    {
        IOSSDK.ShowBigAd();
    }

    public void ShowBannerAd(bool open)
    {
        IOSSDK.ShowBannerAd(open);
    }

    /// <summary>
    /// 提交分数到GameCenter
    /// </summary>
    /// <param name="score"></param>
    public void SubmitScoreToGameCenter(string score)
    {
        if (!IsGameCenterAuth())
            return;
        IOSSDK.SubmitScoreToGameCenter(score);
    }

    /// <summary>
    /// 显示Ios排行榜
    /// </summary>
    public void ShowIOSGameCenterLeaderboard()
    {
        Debug.Log("ShowIOSGameCenterLeaderboard");
        IOSSDK.ShowIOSGameCenterLeaderboard();
    }

    public void GetPkUserCount(OnServerCallback callback)
    {
        IOSSDK.GetpkUserCount(callback);
    }

    public void AddPkScore(string data,OnServerCallback callback)
    {
        IOSSDK.AddPkScore(data,callback);
    }

    public void PkBaomin(string type, OnServerCallback callback)
    {
        IOSSDK.PkBaomin(type,callback);
    }

    public void GetScoreList(string type, OnServerCallback callback)
    {
        IOSSDK.GetScoreList(type,callback);
    }

    public void AddScoreByMc(string data, OnServerCallback callback)
    {
        IOSSDK.AddScoreByMc(data, callback);
    }
    public void GetUserMsg(OnServerCallback callback)
    {
        IOSSDK.GetUserMsg(callback);
    }
    public void UpdateNickname(string nickname, OnServerCallback callback)
    {
        IOSSDK.UpdateNickname(nickname, callback);
    }
    #region IOS GameCenter
    /// <summary>
    /// 显示IOS授权面板
    /// </summary>
    public void ShowGameCenterAuthenticateView()
    {
        IOSSDK.ShowGameCenterAuthenticateView();
    }

    Action<string> onGotFriendsCallback;
    /// <summary>
    /// 获得好友
    /// </summary>
    public void GetIOSGameCenterFriends(Action<string> callback)
    {   
        onGotFriendsCallback = callback;
        Debug.Log("GetIOSGameCenterFriends");
        IOSSDK.GetIOSGameCenterFriends(new OnServerCallback(onGotFriendsData));
        
    }

    void onGotFriendsData(string data)
    {  
        Debug.Log("onGotFriendsData:" + data);
        friends.Clear();
        friends = null;
        friends = new List<GameCenterUserInfoVO>();
        if (data.Length < 1)
        {
            if (onGotFriendsCallback != null) onGotFriendsCallback(data);
            return;
        }
        Debug.Log(data);
        var dicData = JsonParser.Deserialize(data) as List<object>;
        GameCenterUserInfoVO info = null;
        foreach(Dictionary<string,object> dic in dicData)
        {
            info = new GameCenterUserInfoVO();
            info.name = string.Concat(dic["name"]);
            info.alias = string.Concat(dic["alias"]);
            info.value = string.Concat(dic["value"]);
            info.rank = int.Parse(string.Concat(dic["rank"]));
            friends.Add(info);
        }
        if (onGotFriendsCallback != null)
        {
            onGotFriendsCallback(data);
        }
    }

    /// <summary>
    /// 通知GameCenter完成成就
    /// </summary>
    public void SubmitAchievementToGameCenter(string identify,double percent)
    {
        Debug.Log("SubmitAchievementToGameCenter");
        IOSSDK.SubmitAchievementToGameCenter(identify, percent);
    } 

    /// <summary>
    /// 是否授权GameCenter
    /// </summary>
    /// <returns></returns>
    public bool IsGameCenterAuth()
    {
        return IOSSDK.IsGameCenterAuth();
    }

    public string GameCenterGetUserDefaultData()
    {
        return IOSSDK.GameCenterGetUserDefaultData();
    }
    
    #endregion

    public void ShowThirdAdView(int site)
    {
        IOSSDK.ShowThirdAdView(site);
    }

    public void Show1006View()
    {
        IOSSDK.Show1006View();
    }

    public void IsSendShiWuT(string gid,string data,string payLimit,int type, OnServerCallback callback)
    {
        IOSSDK.isSendShiWuT(gid, data, payLimit, type+"",callback);
    }

    
    public void ShowCDKeyView(OnServerCallback callback)
    {
        IOSSDK.ShowCDKeyView(callback);
    }

    /// <summary>
    /// 该视频接口为旧版本使用，新版本视频和插屏广告统一调用ShowAdAndVideo
    /// </summary>
    /// <param name="position"></param>
    /// <param name="callback"></param>
    [Obsolete("该视频接口为旧版本使用，新版本视频和插屏广告统一调用ShowAdAndVideo", false)]
    public void ShowDomobVideo(int position, OnServerCallback callback)
    {
        IOSSDK.ShowDomobVideo(position, callback);
    }

    /// <summary>
    /// 显示插屏和视频广告
    /// position:广告位置
    /// 参数：1.是否播放成功；2.是否奖励；3.返回的广告类型；4.返回的播放视频时间
    /// 广告类型：0:未知，AdResultCode.NONE , 1：视频,AdResultCode.VIDEO , 2：插屏,AdResultCode.INTER
    /// </summary>
    public void ShowAdAndVideo(int position, Action<bool, int, AdResultCode, float> callback)
    {
        IOSSDK.ShowAdAndVideo(position, callback);
    }
    public string GetAbout()
    {
        return IOSSDK.GetAbout();
    }

    public string GetHelp()
    {
        return IOSSDK.GetHelp();
    }

    /// <summary>
    /// 初始化充值活动
    /// </summary>
    public void InitActivityData()
    {
        IOSSDK.InitActivityData();
    }

    /// <summary>
    /// 上报玩家评分
    /// </summary>
    /// <param name="score"></param>
    public void SetPlayerScore(int score)
    {
        IOSSDK.SetPlayerScore(score);
    }

    /// <summary>
    /// 上报玩家完成拼图行数
    /// </summary>
    /// <param name="dropCount"></param>
    public void SetPlayerDropCount(string dropCount)
    {
        IOSSDK.SetPlayerDropCount(dropCount);
    }

    /// <summary>
    /// 单日充值金额
    /// </summary>
    /// <param name="dayCharge"></param>
    public void SetPlayerDayCharge(int dayCharge)
    {
        IOSSDK.SetPlayerDayCharge(dayCharge);
    }
    /// <summary>
    /// 玩家等级
    /// </summary>
    /// <param name="level"></param>
    public void SetPlayerLevel(int level)
    {
        IOSSDK.SetPlayerLevel(level);
    }
    /// <summary>
    /// 充值总金额
    /// </summary>
    /// <param name="totalPrice"></param>
    public void SetPlayerTotalPrice(int totalPrice)
    {
        IOSSDK.SetPlayerTotalPrice(totalPrice);
    }
    public void SetPlayerData(string data)
    {
        IOSSDK.SetPlayerData(data);
    }

    /// <summary>
    /// 广告页
    /// </summary> 
    public void GetAdPage()
	{
        IOSSDK.GetAdPage();
	}  

	/// <summary>
	/// 活动页
	/// </summary> 
	public void GetActivityPage()
    {
        IOSSDK.GetActivityPage();
	}
    public bool GetActivityPageT()
    {
        return IOSSDK.GetActivityPageT();
    }
    /// <summary>
    /// 评论框
    /// </summary> 
    public void ShowCommentView(string commentCount)
	{
        IOSSDK.ShowCommentView(commentCount);
	}  

	public void GetMailPage()
    {
		IOSSDK.GetMailPage();
    }

    public int GetNeverReadMailNum()
    {
        return IOSSDK.GetNeverReadMailNum();
    }

    /// <summary>
    /// 获取邮件列表
    /// </summary>
    public void GetMailList(OnServerCallback callback)
    {
        IOSSDK.GetMailList(callback);
    }

    /// <summary>
    /// 游戏归档
    /// </summary>
    public void GameArchive(string gameData, OnServerCallback callback)
    {
        IOSSDK.GameArchive(gameData, callback);
    }
    
   
    #region 公共方法
    /// <summary>
    /// 公共方法
    /// </summary>
    /// <param name="methodKey">方法名</param>
    /// <param name="mothodValue">参数</param>
    public void CommonMethod(string methodKey, string mothodValue,OnServerCallback callback)
    {
        IOSSDK.CommonMethod(methodKey, mothodValue,callback);
    }
    #endregion
    /// <summary>
    /// 显示弹窗
    /// </summary>
    /// <param name="title">标题，不显示该进行空值处理</param>
    /// <param name="content">内容</param>
    /// <param name="leftLabel">显示左边名字 默认：是</param>
    /// <param name="rightLabel">右边名字 默认：否</param>
    public void ShowIOSAlertView(string title, string content, string leftLabel, string rightLabel, OnServerCallback callback)
    {
        IOSSDK.ShowIOSAlertView(title, content, leftLabel, rightLabel, callback);
    }
    /// <summary>
    /// 官方群
    /// </summary>
    public void ShowJoinGroupView()
    {
        IOSSDK.ShowJoinGroupView();
    }
    #region Pvp 相关接口
    /// <summary>
    /// 请求对手列表
    /// </summary>
    /// <param name="count">总过关数</param>
    /// <param name="score">总分</param>
    /// <param name="callback"></param>
    public void GetPvpUserList(string count, string score, OnServerCallback callback)
    {
        IOSSDK.GetPvpUserList(count, score, callback);
    }
    /// <summary>
    /// 请求玩家数据
    /// </summary>
    /// <param name="fuid">玩家ID</param>
    /// <param name="callback"></param>
    public void GetPvpUserData(string fuid, OnServerCallback callback)
    {
        IOSSDK.GetPvpUserData(fuid, callback);
    }
    /// <summary>
    /// 请求Pvp排行榜
    /// </summary>
    /// <param name="offset">起始位置</param>
    /// <param name="limit">显示个数</param>
    /// <param name="callback"></param>
    public void GetPvpRank(string offset, string limit, OnServerCallback callback)
    {
        IOSSDK.GetPvpRank(offset, limit, callback);
    }
    /// <summary>
    /// 上传分数
    /// </summary>
    /// <param name="count">总过关数</param>
    /// <param name="score">最高分数</param>
    /// <param name="result">是否过关</param>
    /// <param name="callback"></param>
    public void AddPvpScore(string count, string score, string result, OnServerCallback callback)
    {
        IOSSDK.AddPvpScore(count, score, result, callback);
    }
    #endregion
    #region Pve 相关接口
    /// <summary>
    /// 初始化Pve
    /// </summary>
    /// <param name="callback"></param>
    public void GamePveInit(OnServerCallback callback)
    {
        IOSSDK.GamePveInit(callback);
    }
    /// <summary>
    /// 拉取数据
    /// </summary>
    /// <param name="callback"></param>
    public void AddGamePve(OnServerCallback callback)
    {
        IOSSDK.AddGamePve(callback);
    }
    /// <summary>
    /// 上传成绩
    /// </summary>
    /// <param name="count">游戏进度（第几关）</param>
    /// <param name="time">总游戏时间（秒）</param>
    /// <param name="score">该局分数</param>
    /// <param name="maxScore">最高分</param>
    /// <param name="force">战力</param>
    /// <param name="callback"></param>
    public void AddPveScore(string count, string time, string score, string maxScore, string force, OnServerCallback callback)
    {
        IOSSDK.AddPveScore(count, time, score, maxScore, force, callback);
    }
    /// <summary>
    /// 获取排行榜
    /// </summary>
    /// <param name="offset">起始位置</param>
    /// <param name="limit">显示个数</param>
    /// <param name="callback"></param>
    public void GetPveRank(string offset, string limit, OnServerCallback callback)
    {
        IOSSDK.GetPveRank(offset, limit, callback);
    }
    /// <summary>
    /// 获取活动数据
    /// </summary>
    /// <param name="callback"></param>
    public void GetActData(OnServerCallback callback)
    {
        IOSSDK.GetActData(callback);
    }
    /// <summary>
    /// 上报请求活动数据
    /// </summary>
    /// <param name="paramJson"></param>
    public void ActItemClick(string paramJson)
    {
        IOSSDK.ActItemClick(paramJson);
    }
    #endregion

    /// <summary>
    /// 显示AppStore完整应用内评论
    /// </summary>
    public void ShowMoreGame()
    {
        IOSSDK.ShowMoreGame();
    }

    /// <summary>
    /// 判断能否显示广告
    /// </summary>
    /// <param name="type">广告类型</param>
    /// <returns></returns>
    public bool CanShowAd(int type)
    {
        return IOSSDK.CanShowAd(type);
    }

    /// <summary>
    /// 全屏打开网页
    /// </summary>
    /// <param name="url"></param>
    public void OpenWebPageFullScreen(string url)
    {
        IOSSDK.OpenWebPageFullScreen(url);
    }

    /// <summary>
    /// 分享链接到微信
    /// </summary>
    public void ShareToWechat(bool isShareFriend, string title, string desc, string iconUrl, string shareUrl, OnSendWeChatResult successBack, OnSendWeChatResult failBack)
    {
        IOSSDK.ShareToWechat(isShareFriend, title, desc, iconUrl, shareUrl, successBack, failBack);
    }

    /// <summary>
    /// 分享图片到微信
    /// </summary>
    public void ShareToWechatImage(bool isShareFriend, string title, string desc, string iconUrl, string imageData, OnSendWeChatResult successBack, OnSendWeChatResult failBack)
    {
        IOSSDK.ShareToWechatImage(isShareFriend, title, desc, iconUrl, imageData, successBack, failBack);
    }

    [Obsolete("该插屏接口为旧版本使用，新版本视频和插屏广告统一调用ShowAdAndVideo", false)]
    public void ShowThirdAdInActive(string value)
    {
        instance.ShowThirdAdView(0);
    }

    #region 本地推送
    //推送通知
    public void UnityPushNotification(string message, int second)
    {
        IOSSDK.UnityPushNotification(message, second);
    }
    //检查通知是否开启
    public void CheckNotificationStatus()
    {
        IOSSDK.CheckNotificationStatus();
    }
    #endregion

    #region 游戏推广接口
    /// <summary>
    /// 获取游戏推广数据
    /// </summary>
    /// <param name="type">类型（积分墙广告=1，首页大图=2，商城广告列表=3）</param>
    /// <param name="callback"></param>
    public void GetGamePromotionData(int type, OnServerCallback callback)
    {
        IOSSDK.GetGamePromotionData(type, callback);
    }
    /// <summary>
    /// AppStore游戏推广跳转
    /// </summary>
    /// <param name="appStoreUrl">跳转连接</param>
    /// <param name="position">积分墙广告位（类型=1）</param>
    /// <param name="ID">角标（类型=3）（位置=0、1、2）（0：CP官方、1：平台推荐、2：服务器推荐）</param>
    public void GamePromotionToAppStore(string appStoreUrl, int position, int ID)
    {
        IOSSDK.GamePromotionToAppStore(appStoreUrl, position, ID);
    }
    /// <summary>
    /// 发送某位置广告统计
    /// </summary>
    /// <param name="position">积分墙广告位（类型=1）</param>
    /// <param name="ID">角标（类型=3）（位置=0、1、2）（0：CP官方、1：平台推荐、2：服务器推荐）</param>
    public void SendGamePromotionLog(int position, int ID)
    {
        IOSSDK.GamePromotionLog(position, ID);
    }

    #endregion

    #region 版本检测接口
    /// <summary>
    /// 版本检测
    /// </summary>
    /// <param name="type"></param>
    /// <param name="callback"></param>
    public void CheckVersion(int type,OnServerCallback callback = null)
    {
        IOSSDK.CheckVersion(type, callback);
    }
    #endregion

    #region 用户信息接口
    /// <summary>
    /// 获取用户nickname
    /// </summary>
    /// <returns></returns>
    public string GetNickname()
    {
        return IOSSDK.GetNickname();
    }
    #endregion
    #endregion

	#endregion
	#endregion

	#region UnityAPI
	private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Debug.LogError("IOSManager已经存在了，重复添加");
        }

		_instance = this;

		DontDestroyOnLoad(gameObject);

        if (isAlreadyInit)
        {
            return;
        }
        Debug.LogError("Prepare Init IOSSDK");
        isAlreadyInit = true;
		IOSSDK.InitGameCenter(new OnServerCallback(initSDK));
        Debug.LogError("End Init IOSSDK");
    }
    static bool isAlreadyInit = false;
    public bool stopMusicOnAd = true;
    List<AudioSource> audios;

    internal void SetAudioState(bool pause)
    {
        if(!stopMusicOnAd)
        {
            return;
        }
        if (pause)
        {
            audios = new List<AudioSource>();
            var all = FindObjectsOfType<AudioSource>();
            if(all == null)
            {
                return;
            }
            for (int i = 0; i < all.Length; i++)
            {
                var audio = all[i];
                if (audio == null)
                {
                    continue;
                }
                if (!audio.mute)
                {
                    audio.mute = true;
                    audios.Add(audio);
                }
            }
        }
        else
        {
            if(audios == null)
            {
                return;
            }
            for (int i = 0; i < audios.Count; i++)
            {
                var audio = audios[i];
                if (audio == null)
                {
                    continue;
                }
                audio.mute = false;
            }

            audios.Clear();
        }
    }

#if UNITY_EDITOR
    [ContextMenu("检测IOS框架")]
    private void CheckFramework()
    {
        var flag = name != "IOSSDKManager";

        var manager = GameObject.Find("IOSSDKManager");
        if (manager == null)
        {
            manager = new GameObject("IOSSDKManager");
        }
        if (manager.GetComponent<IOSSDKManager>() == null)
        {
            manager.AddComponent<IOSSDKManager>();
        }
        if (manager.GetComponent<IOSSDK>() == null)
        {
            manager.AddComponent<IOSSDK>();
        }
        //Store Kit
        var skManager = GameObject.Find("StoreKitManager");
        if (skManager == null)
        {
            skManager = new GameObject("StoreKitManager");
        }
        if (skManager.GetComponent<StoreKitManager>() == null)
        {
            skManager.AddComponent<StoreKitManager>();
        }
        if (skManager.GetComponent<StoreKitBinding>() == null)
        {
            skManager.AddComponent<StoreKitBinding>();
        }
        if (skManager.GetComponent<IOSPaymentManager>() == null)
        {
            skManager.AddComponent<IOSPaymentManager>();
        }
        if (flag)
        {
            if (Application.isPlaying)
            {
                Destroy(this);
            }
            else
            {
                DestroyImmediate(this);
            }
        }
    }
#endif
    #endregion



}
public class GameCenterUserInfoVO
{
	public string alias = "";
	public string name = "";
	public string value = "";
	public int rank = 0;
}
