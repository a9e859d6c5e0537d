/*
 * Holds the name strings that identify UI panels in UIManager show and hide calls. Several
 * constant names differ from their values, such as RoleChoosePanel holding RolesPanel, so lookups
 * go by the value. Other scripts also pass some of these values as literals, so changing a value
 * here does not change them.
 */
using System;

public class PanelNames
{
    /// <summary>
    /// This is a mutable static field, not a const. Its value matches PetAtlasUI.Name.
    /// </summary>
    public static String Name = "BearPetAtlasPanel";
    public static String RetreatPanel = "GameRetreatPanel";

    public const string MainPanel = "MainPanel";
    public const string ShopPanel = "ShopPanel";
    public const string UpgradeMaxPanel = "UpgradeMaxPanel";
    /// <summary>
    /// PauseUI hides this panel by the literal GamePausePanel.
    /// </summary>
    public const string GamePause = "GamePausePanel";
    public const string Resurrection = "ResurrectPanel";
    public const string GameOver = "GameOverPanel";
    public const string UnlockRole = "UnlockRolePanel";
    public const string AboutPanel = "AboutPanel";
    public const string HelpPanel = "HelpPanel";
    public const string LoadGameScene = "LoadGameScenePanel";
    public const string ChargePanel = "ChargePanel";
    public const string ExitGame = "ExitGamePanel";
    public const String TutorialPanel = "TutorialPanel";
    public const String SevenDayReward = "SevenDayReward";
    /// <summary>
    /// PauseUI's menu button opens this value as a literal.
    /// </summary>
    public const String BackMainPanel = "BackMainPanel";
    public const String UseGamePropsPanel = "UseGamePropsPanel";
    /// <summary>
    /// RankUI hides itself with the literal RankPanel.
    /// </summary>
    public const String RankPanel = "RankPanel";
    public const String NoNetworkAlertView = "NoNetworkAlertView";
    public const String ExchangePanel = "ExchangePanel";
    public const String ActivityPanel = "ActivityPanel";             // ACT_2016年4月27日 新增或修改活动  
    public const String LotteryPanel = "LotteryPanel";               // ACT_2016年5月1日 新增或修改抽奖
    public const String InputCodeView = "InputCodeView";             // ACT_2016年5月4日 输入兑换码
    public const String PopAdPanel = "PopAdPanel";                   // ACT_2016年5月9日 弹出广告  
    public const String GifPanel = "GifPanel";                       // ACT_2016年6月5日 礼包显示
    public const string SkipCGPanel = "SkipCGPanel";                 // ACT_2016年8月15日 新增遥控CG
    public const string UpdateNicknamePanel = "UpdateNicknamePanel"; // ACT_2016年9月5日 新增  修改昵称

    public const string BuyDiamondTipOnResurrection6 = "BuyDiamondTipOnResurrection6Panel";    //ACT_2016年8月25日 低级140给钻石弹窗(6)
    public const string BuyDiamondTipOnResurrection12 = "BuyDiamondTipOnResurrection12Panel";  //ACT_2016年8月25日 低级140给钻石弹窗(12)

    public const string ToyExchangePanel = "ToyExchangePanel";         // ACT_2016年9月23日 玩具兑换

    public const string RideChoosePanel = "RideChoosePanel"; 
    public const string PetChoosePanel = "PetChoosePanel"; 
    public const string RoleChoosePanel = "RolesPanel"; 
    /// <summary>
    /// PetAtlasUI uses this constant, while PetloadModelUI passes the same value as a literal.
    /// </summary>
    public const string LoadingAllPetAssetPanel = "LoadingAllPetAssetPanel";
    public const string TaskPanel = "BearTaskPanel";                   // ACT_2016年12月27日 新增  任务界面
    public const string GameRun = "BearGameRunPanel"; //跑酷广告界面
}
