/*
 * Keeps one persistent controller that starts the game's managers, loads the lottery and
 * player-skill configs, and answers server-tuned questions for the UI and payment code. Awake
 * publishes the static instance, subscribes to item-count changes, keeps the object across scene
 * loads and records the version code. Start then initializes the managers in a fixed sequence,
 * loads the three configs, registers this object as the UI and boss interface and clears the two
 * double-skill items. Most getters read a string from ServerData.Dynamicparams and fall back to a
 * caller default when the key is missing or not an integer. Boolean getters treat any parsed value
 * above zero as true.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DataController : MonoBehaviour, UIInf, BossInf
{
    /// <summary>
    /// Written to the "current_version" key in Awake whenever the stored value differs. For
    /// example, a missing key reads as 0, which differs from 2, so 2 is saved.
    /// </summary>
    public const int CurVerCode = 2;

    private int gameTimes = 0;
    /// <summary>
    /// Plain get and set with no checks; the count is held only in this component's field and is
    /// not saved here.
    /// </summary>
    public int GameTimes
    {
        get
        {
            return gameTimes;
        }

        set
        {
            gameTimes = value;
        }
    }

    /// <summary>
    /// Assigned in Awake, so it stays null until the first Awake runs, and a later Awake on another
    /// copy replaces it.
    /// </summary>
    public static DataController instance;

    /// <summary>
    /// Keyed by each skill's itemId and filled by LoadPlayerSkillCfg, which calls Init on every
    /// entry before it is stored.
    /// </summary>
    public Dictionary<int, PlayerSkill> playerSkills = new Dictionary<int, PlayerSkill>(); // 所有玩家技能
    /// <summary>
    /// Keyed by levelId and filled by LoadPlayerSkillLevelCfg.
    /// </summary>
    public Dictionary<int, PlayerSKillLevelCfg> playerSkillLevels = new Dictionary<int, PlayerSKillLevelCfg>(); // 所有玩家技能的等级

    public const int Score_Skill_Id = 171;//加分技能ID
    public const int Coin_Skill_Id = 170;//加金币技能ID
    /// <summary>
    /// These two names are both the file names passed to loadConfig and the values
    /// OnCfgUpgradeResult compares against, so a rename must keep the two uses equal.
    /// </summary>
    private const string PlayerSkillCfgName = "player_skill_cfg";
    private const string PlayerSkillLevelCfgName = "player_skill_level_cfg";

    /// <summary>
    /// Static and shared. LoadLotteryCfg replaces its contents only when a non-empty list loads, so
    /// a failed load keeps the previous items.
    /// </summary>
    public static List<LotteryItem> lotteryItems = new List<LotteryItem>() { };

    /// <summary>
    /// Public fallbacks used by GetRandomSkinRateInMain and GetRandomPackageRateInMain when the
    /// server value is absent or not an integer.
    /// </summary>
    public int defaultRandomSkinRate = 30;
    public int defaultRandomPackageRateInMain = 50;

    public bool isDebug = false;

    void Awake()
    {
        instance = this;
        // Paired with the removeListener call in OnDestroy using the same method, so the handler
        // is detached when this object goes away.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItmeAdded);
        // Keeps this object, and with it the event subscription, alive across scene loads.
        DontDestroyOnLoad(gameObject);

        int CurTryoutVer = PlayerUtils.GetInt("current_version", 0);
        if (CurTryoutVer != CurVerCode)
        {
            PlayerUtils.Save("current_version", CurVerCode);
        }
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItmeAdded);
    }

    /// <summary>
    /// Start runs after every Awake, so instance is already set when the managers it initializes
    /// call back into it. The config loads come after the manager initialization.
    /// </summary>
    void Start()
    {
        GameDataManager.Initialize();
        PaymentManager.instance.RegisterCallBack(new OnPaymentCallBackImpl());
        PetManager.SharedPetManager().Initialize(new PetInfImpl());
        RiderManager.Initialize();
        SkillConfigManager.Initialize();
        PropPageManager.Init();
        RoleManager.instance.Initialize();
        PayConfigManager.Initialize();
        ModelLevelManager.instance.Initialize();
        ModelLevelUIController.ModelLevelImpl = new LevelModelInterface();
        LoadLotteryCfg();
        LoadPlayerSkillCfg();
        LoadPlayerSkillLevelCfg();
        VIPManager.Init(new VIPInfImp());
        // Hands this object to AldeniaManager as its UIInf and to PortMgr as its BossInf. From
        // then on, those systems call the interface methods below.
        AldeniaManager.instance.RegisterUIInf(this);
        PortMgr.bossInf = this;
        PushManager.Initialize();
        // Resets the drive-view source to Invalid on each launch.
        GameDataManager.setVal(GlobalConfigID.SourceDriveView, (int)SourceDriveView.Invalid);
        LevelGiftManager.Initialize();
        EquipmentManage.instance.Initialize();
        PrivilegeManage.instance.Initialize();
        TaskCardsManager.intance.Initialize();
        CallsManager.instance.Initialize();
        SpeakSystem.instance.Initialize();
        // Each call passes minus the held count. For example, holding 3 passes -3, which empties
        // the stock of that double skill at every launch.
        ItemManager.instance.AddItem((int)ItemID.SocreDoubleSkill, -ItemManager.instance.GetItem((int)ItemID.SocreDoubleSkill).Count);//移除加分技能
        ItemManager.instance.AddItem((int)ItemID.CoinDoubleSkill, -ItemManager.instance.GetItem((int)ItemID.CoinDoubleSkill).Count);//移除加金币技能
    }

    /// <summary>
    /// loadConfig fills the list through ref and is given OnCfgUpgradeResult, which reloads the
    /// config by name. The shared list changes only when the result is non-null and non-empty.
    /// </summary>
    private void LoadLotteryCfg()
    {
        List<LotteryItem> lotteryData = new List<LotteryItem>();
        FileUtil.loadConfig<List<LotteryItem>>("lottery", ref lotteryData, OnCfgUpgradeResult, false);
        if (lotteryData != null && lotteryData.Count > 0)
        {
            lotteryItems.Clear();
            lotteryItems.AddRange(lotteryData);
        }
    }

    private void LoadPlayerSkillCfg()
    {
        List<PlayerSkill> sKillData = new List<PlayerSkill>();
        FileUtil.loadConfig<List<PlayerSkill>>(PlayerSkillCfgName, ref sKillData, OnCfgUpgradeResult, false);
        if (sKillData != null && sKillData.Count > 0)
        {
            // The old entries are cleared before the new ones are added. Dictionary.Add throws on
            // a repeated itemId, which stops the loop and leaves only the entries added before it.
            playerSkills.Clear();
            int count = sKillData.Count;
            PlayerSkill player;
            for (int i = 0; i < count; i++)
            {
                player = sKillData[i];
                player.Init();
                playerSkills.Add(player.itemId, player);
            }
        }
    }

    private void LoadPlayerSkillLevelCfg()
    {
        List<PlayerSKillLevelCfg> sKillData = new List<PlayerSKillLevelCfg>();
        FileUtil.loadConfig<List<PlayerSKillLevelCfg>>(PlayerSkillLevelCfgName, ref sKillData, OnCfgUpgradeResult, false);
        if (sKillData != null && sKillData.Count > 0)
        {
            // Same replace-then-fill pattern as the skills, keyed by levelId. A repeated levelId
            // makes Add throw.
            playerSkillLevels.Clear();
            int count = sKillData.Count;
            PlayerSKillLevelCfg level;
            for (int i = 0; i < count; i++)
            {
                level = sKillData[i];
                playerSkillLevels.Add(level.levelId, level);
            }
        }
    }

    /// <summary>
    /// Routes a config-update callback to the matching loader by name. Names that match none of the
    /// three are ignored.
    /// </summary>
    public void OnCfgUpgradeResult(string cfgName)
    {
        if (cfgName == "lottery")
        {
            LoadLotteryCfg();
        }
        else if (cfgName == PlayerSkillCfgName)
        {
            LoadPlayerSkillCfg();
        }
        else if (cfgName == PlayerSkillLevelCfgName)
        {
            LoadPlayerSkillLevelCfg();
        }
    }

    /// <summary>
    /// Clones the given prefab with Object.Instantiate and returns the copy.
    /// </summary>
    public GameObject InitializeObj(GameObject obj)
    {
        return Instantiate(obj) as GameObject;
    }

    public void TestPropGift()
    {
        OnPayByBossBuyBullet(0, true);
    }

    /// <summary>
    /// Pauses the game first and then shows either the bullet notice dialog or the prop pay page,
    /// depending on showDialog. This method never resumes play; in this class,
    /// OnConfirmBuyBulletResult and OnBuyPropResult call ResumeGame.
    /// </summary>
    public void OnPayByBossBuyBullet(int _count, bool showDialog)
    {
        LTUIInterface.instance.PauseGame();
        if (showDialog)
        {
            NoticeBuyBulletUI.Show(-1);
        }
        else
        {
            PushUI.ShowPageAsPayDialog(PushType.Prop, -1, -1);
        }
    }

    /// <summary>
    /// On confirm, starts a payment tagged "propgift" and resumes only when OnBuyPropResult fires.
    /// On decline, resumes at once.
    /// </summary>
    void OnConfirmBuyBulletResult(bool result)
    {
        if (result)
        {
            PaymentManager.instance.StartPayByTag(-1, "propgift", 1, OnBuyPropResult);
        }
        else
        {
            LTUIInterface.instance.ResumeGame();
        }
    }

    /// <summary>
    /// Resumes play whatever the payment result was.
    /// </summary>
    void OnBuyPropResult(bool result, int param1, int param2)
    {
        LTUIInterface.instance.ResumeGame();
    }
    /// <summary>
    /// Returns true for every level when the server list is null; otherwise it returns list
    /// membership. For example, with the list {3,5}, level 4 gives false and level 5 gives true.
    /// </summary>
    public bool IsPushSDK(int levelId)
    {
        if (ServerData.autoPayPropLevelIds != null)
        {
            return ServerData.autoPayPropLevelIds.Contains(levelId);
        }
        return true;
    }
    public void SaveGameData(int id)
    {
        Item gameItem = ItemManager.instance.GetItem(id);
        RoleAttr roleAttr = RoleManager.instance.getRoleAttr(gameItem.itemId);

        // These LTUIInterface flags are set on every call, before any value is written.
        LTUIInterface.instance.IsTestPet = false;
        LTUIInterface.instance.DisCheck = 1;
        LTUIInterface.instance.IsPre1000 = true;

        int petid = PetManager.SharedPetManager().m_OnBoatPetId;
        // An on-board pet whose model is not present is cleared to -1. This happens before
        // RandomPetID is written, so the game then receives -1 rather than a pet without a model.
        if (petid != -1)
        {
            if (!PetModelManager.SharedPetModelManager().HasPetModel(petid))
            {
                //设置一个无效的零时跑跑宠
                PetManager.SharedPetManager().m_OnBoatPetId = -1;
                UIManager.instance.showAlertTip("宠物未下载，请重新召唤");
            }
        }

        int riderId = RiderManager.instance.curRiderId;
        // Only positive rider ids are checked, whereas the pet check tests for anything other than
        // -1. A cleared rider is written as -1 to RandomRoiderId.
        if (riderId > 0)
        {
            if (!RiderModelManager.Instance.HasRiderModel(riderId))
            {
                RiderManager.instance.curRiderId = -1;
                UIManager.instance.showAlertTip("坐骑未下载，请重新召唤");
            }
        }

        // The level's blood value is written as both the current and the maximum life, so the run
        // starts at full health.
        RoleLevelAttr roleLevelAttr = RoleManager.instance.getRoleLevelAttr(gameItem.itemId, gameItem.Level);
        GameDataManager.setVal<int>(GlobalConfigID.RandomRoleID, roleAttr.roleId);
        GameDataManager.setVal<int>(GlobalConfigID.RandomPetID, PetManager.SharedPetManager().m_OnBoatPetId);
        GameDataManager.setVal<int>(GlobalConfigID.RandomRoleLifeValue, roleLevelAttr.blood);
        GameDataManager.setVal<int>(GlobalConfigID.RandomRoleLifeMaxValue, roleLevelAttr.blood);
        // The worn skin: the chosen one, the first while none is chosen (SelectedSkin -1).
        GameDataManager.setVal<int>(GlobalConfigID.RandomRoleSKinId, roleAttr.skinIds[RoleManager.instance.getSkinIDWithRoleID(roleAttr.roleId)]);
        GameDataManager.setVal<int>(GlobalConfigID.RandomRoiderId, RiderManager.instance.curRiderId);
        // Runs last, after every GlobalConfigID value for the run has been written.
        LTUIInterface.instance.SelectRole(roleAttr.roleId);
    }

    /// <summary>
    /// 当物品增加时
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="evt"></param>
    public void OnItmeAdded(System.Object sender, GameEvent evt)
    {
        // The cast assumes the dispatcher only sends ItemCountChangeEvent on this channel; any
        // other event type would throw InvalidCastException.
        ItemCountChangeEvent itemEvent = (ItemCountChangeEvent)evt;
        Item item = ItemManager.instance.GetItem(itemEvent.itemId);
        if (item.tag == "rider")
        {
            //如果检测到添加的这个坐骑有模型，并且没有坐骑时，自动使用
            if (RiderManager.instance.curRiderId < 0 && RiderModelManager.Instance.HasRiderModel(item.itemId))
            {
                RiderManager.instance.curRiderId = item.itemId;
            }
        }
        else if (item.tag == "pet")
        {
            //如果检测到添加的这个宠物有模型，并且没有宠物时，自动使用
            if (PetManager.SharedPetManager().m_OnBoatPetId < 0 && PetModelManager.SharedPetModelManager().HasPetModel(item.itemId))
            {
                PetManager.SharedPetManager().m_OnBoatPetId = item.itemId;
            }
        }
        else if (item.tag == "skin")
        {
            // findSkinOwner returns the owning role and fills skinIndex. When no role owns the
            // skin, getRoleAttr can return null, and the check below then skips the assignment.
            int roleId = -1;
            int skinIndex = -1;
            roleId = RoleManager.instance.findSkinOwner(item.itemId, ref skinIndex);
            RoleAttr attr = RoleManager.instance.getRoleAttr(roleId);
            // Only a role with no chosen skin (SelectedSkin below zero) gets the new skin
            // selected, so an existing choice is never overwritten.
            if (attr != null && attr.SelectedSkin < 0)
            {
                attr.SelectedSkin = skinIndex;
            }
        }
        if (item.itemId == 2007)
        {
            UnityEngine.Debug.LogError("添加2007__" + itemEvent.nums);
        }
    }

    public void ShowAlertTip(string message)
    {
        UIManager.instance.showAlertTip(message);
    }

    public void ShowPanel(string panelName, int depth = 0)
    {
        UIManager.instance.ShowPanel(panelName, depth);
    }

    public GameObject getPanel(string panelName)
    {
        return UIManager.instance.GetPanel(panelName);
    }

    #region UIInf
    /// <summary>
    /// Ignores from, reason and data, and always shows the NoNetworkAlertView panel.
    /// </summary>
    void UIInf.showNotePanel(NOTE_FROM from, NOTE_REASON reason, string data = "")
    {
        UIManager.instance.ShowPanel("NoNetworkAlertView");
    }
    #endregion

    /// <summary>
    /// Builds the price caption. A coin price wins over a diamond price, and a money price is
    /// appended after "或". On IsCX, a note with the charge price for priceInLess is added. For
    /// example, coin 100, money 6, simple false and not IsCX gives "花费100金币或6元即可立即获取". All prices
    /// at zero give "".
    /// </summary>
    public string GetAnnotateText(PayConfigItem payItem, bool simple)
    {
        if (payItem == null)
        {
            return "";
        }

        string btnDesc = "";

        //报价
        if (payItem.priceInCoin > 0)
        {
            btnDesc += payItem.priceInCoin + "金币";
        }
        else if (payItem.priceInDiamond > 0)
        {
            btnDesc += payItem.priceInDiamond + "钻石";
        }

        // The charge note is only added when a coin or diamond price was written.
        if (!string.IsNullOrEmpty(btnDesc))
        {
            if (AldeniaManager.instance.aldeniaSDK.IsCX())//是移动
            {
                if (payItem.priceInCoin > 0)
                {
                    chargeConfig config = PaymentManager.instance.getChargeConfig(ChargeType.ITEM, (int)ItemID.Coin, payItem.priceInLess);
                    btnDesc = btnDesc + "(若金币不足，则花费" + config.money + "元购买" + payItem.priceInLess + "金币)";
                }
                else if (payItem.priceInDiamond > 0)
                {
                    chargeConfig config = PaymentManager.instance.getChargeConfig(ChargeType.ITEM, (int)ItemID.Diamond, payItem.priceInLess);
                    btnDesc = btnDesc + "(若钻石不足，则花费" + config.money + "元购买" + payItem.priceInLess + "钻石)";
                }
            }
        }

        if (payItem.priceInMoney > 0)
        {
            if (!string.IsNullOrEmpty(btnDesc))
            {
                btnDesc += "或";
            }
            btnDesc += payItem.priceInMoney + "元";
        }

        // The "花费" prefix and the purchase suffix are added only when some price exists, so an
        // item with no price still returns an empty string.
        if (!string.IsNullOrEmpty(btnDesc))
        {
            btnDesc = "花费" + btnDesc;
            if (!simple)
            {
                if (AldeniaManager.instance.aldeniaSDK.IsCX())//是移动
                {
                    btnDesc += "即可立即购买";
                }
                else
                {
                    btnDesc += "即可立即获取";
                }
            }
        }
        return btnDesc;
    }

    /// <summary>
    /// 主页跳转页面弹出速率
    /// </summary>
    /// <param name="defaultRate"> 默认值 /</param>
    /// <returns></returns>
    public int getMainPageJumpRate(int defaultRate)
    {
        // A missing key leaves an empty string, which fails TryParse, so the default is returned.
        // For example, "25" returns 25 and "abc" returns defaultRate.
        string rateStr = "";
        if (ServerData.Dynamicparams.ContainsKey("pageJumpRateInMain"))
        {
            rateStr = ServerData.Dynamicparams["pageJumpRateInMain"];
        }
        int turnIndex = -1;
        if (int.TryParse(rateStr, out turnIndex))
        {
            defaultRate = turnIndex;
        }
        return defaultRate;
    }

    /// <summary>
    /// 是否显示跳转页面内的关闭按钮
    /// </summary>
    /// <param name="defaultVal">默认值</param>
    /// <returns></returns>
    public bool GetIsShowCloseInJumpPage(bool defaultVal = true)
    {
        // The parsed value is true only when it is above zero. So "1" gives true, "0" or "-1"
        // gives false, and an absent key gives defaultVal.
        string isShow = "";
        if (ServerData.Dynamicparams.ContainsKey("ShowCloseInJumpPage"))
        {
            isShow = ServerData.Dynamicparams["ShowCloseInJumpPage"];
        }
        int turnIndex = -1;
        if (int.TryParse(isShow, out turnIndex))
        {
            defaultVal = (turnIndex > 0);
        }
        return defaultVal;
    }

    /// <summary>
    /// 弹出关闭按钮时间（单位：秒）
    /// </summary>
    /// <param name="deaultTime">默认时间</param>
    /// <returns></returns>
    public int GetShowCloseButtonTime(int deaultTime = 3)
    {
        // Returns the server's "showCloseButtonTime" as an integer, with deaultTime when the value
        // is absent or unparsable.
        string timeStr = "";
        if (ServerData.Dynamicparams.ContainsKey("showCloseButtonTime"))
        {
            timeStr = ServerData.Dynamicparams["showCloseButtonTime"];
        }
        int turnIndex = -1;
        if (int.TryParse(timeStr, out turnIndex))
        {
            deaultTime = turnIndex;
        }
        return deaultTime;
    }

    /// <summary>
    /// 跳转页面弹出次数
    /// </summary>
    /// <param name="defaultTimes">默认弹出次数</param>
    /// <returns></returns>
    public int GetJumpPageShowTimes(int defaultTimes = 6)
    {
        // Same integer fallback pattern for "jumpPageShowTimes", with a default of 6.
        string timeStr = "";
        if (ServerData.Dynamicparams.ContainsKey("jumpPageShowTimes"))
        {
            timeStr = ServerData.Dynamicparams["jumpPageShowTimes"];
        }
        int turnIndex = -1;
        if (int.TryParse(timeStr, out turnIndex))
        {
            defaultTimes = turnIndex;
        }
        return defaultTimes;
    }

    public bool GetShowFingerInButton(bool defaultVal = false)
    {
        // Same above-zero boolean rule for "showFinger".
        string showStr = "";
        if (ServerData.Dynamicparams.ContainsKey("showFinger"))
        {
            showStr = ServerData.Dynamicparams["showFinger"];
        }
        int turnIndex = -1;
        if (int.TryParse(showStr, out turnIndex))
        {
            defaultVal = (turnIndex > 0);
        }
        return defaultVal;
    }

    /// <summary>
    /// 获取复活次数
    /// </summary>
    /// <param name="deaultVal">默认值</param>
    /// <returns>次数</returns>
    public int GetResurrectMax(int deaultVal = 50)
    {
        // Integer from "resurrectMax", with 50 by default.
        string numStr = "";
        if (ServerData.Dynamicparams.ContainsKey("resurrectMax"))
        {
            numStr = ServerData.Dynamicparams["resurrectMax"];
        }
        int turnIndex = -1;
        if (int.TryParse(numStr, out turnIndex))
        {
            deaultVal = turnIndex;
        }
        return deaultVal;
    }

    /// <summary>
    /// 在VIPUI界面，关闭其他所有界面
    /// </summary>
    /// <param name="defaultVal">默认值</param>
    /// <returns></returns>
    public bool GetCloseAllColliderInVIPUI(bool defaultVal = false)
    {
        // Above-zero boolean from "closeAllColliderInVIPUI".
        string isCloseStr = "";
        if (ServerData.Dynamicparams.ContainsKey("closeAllColliderInVIPUI"))
        {
            isCloseStr = ServerData.Dynamicparams["closeAllColliderInVIPUI"];
        }
        int turnIndex = -1;
        if (int.TryParse(isCloseStr, out turnIndex))
        {
            defaultVal = (turnIndex > 0);
        }
        return defaultVal;
    }

    /// <summary>
    /// 关卡描述界面是否尝试显示按钮
    /// </summary>
    /// <param name="level">关卡</param>
    /// <returns></returns>
    public bool GetIsTryShowButtonInLevelDescPanel(int level)
    {
        // Levels 4 and below always return false. Otherwise, a level listed in the
        // underscore-separated server value returns true, and anything else falls back to even
        // levels. For example, with "7_9", level 7 gives true, level 11 gives false and level 6
        // gives true.
        if (level <= 4)
        {
            return false;
        }
        if (ServerData.Dynamicparams.ContainsKey("showButtonInLevelDesc"))
        {
            string levelsStr = ServerData.Dynamicparams["showButtonInLevelDesc"];
            string[] levels = levelsStr.Split('_');
            int count = levels.Length;
            int levelId;
            for (int i = 0; i < count; i++)
            {
                // Entries that are not integers are skipped rather than failing the whole list.
                if (int.TryParse(levels[i], out levelId) && levelId == level)
                {
                    return true;
                }
            }
        }
        return level % 2 == 0;
    }

    public BackBtnType GetBackBtnType()
    {
        // The integer is cast to the enum without a range check, so an unknown server value
        // produces an undefined BackBtnType.
        return (BackBtnType)GetIntParam("backBtnType", 0);
    }

    /// <summary>
    /// 是否在关卡选择界面，是否有机会改变"购买体力（超级体力）"的按钮位置
    /// </summary>
    /// <param name="defaultVal">如果没有配置返回的默认值</param> 
    /// <returns></returns>
    public bool ChangeButtonPosition(bool defaultVal = true)
    {
        // Any recorded charge turns the position change off before the server setting is
        // consulted.
        if (PaymentManager.instance.getChargeCount() > 0)
        {
            return false;
        }
        return GetBoolParam("isChangeBtnPosition", defaultVal);
    }

    /// <summary>
    /// 改变按钮后，多少次后回到以前的状态
    /// </summary>
    /// <param name="defaultVal">如果没有配置返回的默认值</param> 
    /// <returns></returns>
    public int ChangeButtonAfterTimes(int defaultVal = 5)
    {
        return GetIntParam("changeBtnPositionAfterTime", defaultVal);
    }

    /// <summary>
    /// 关卡成功界面是否显示升级等级
    /// </summary>
    /// <param name="defaultVal"></param>
    /// <returns></returns>
    public bool ShowPlayerLevelUp(bool defaultVal = true)
    {
        return GetBoolParam("ShowLevelUp", defaultVal);
    }

    /// <summary>
    /// 是否在关卡选择界面，显示奖励宝箱
    /// </summary>
    /// <param name="defaultVal">如果没有配置返回的默认值</param>
    /// <returns></returns>
    public bool ShowDropBox(bool defaultVal = false)
    {
        return GetBoolParam("showDropBox", defaultVal);
    }
    /// <summary>
    /// 奖励掉落宝箱的几率，宝箱里面每次奖励多少
    /// </summary>
    /// <returns></returns>
    public string GetDropBoxRate()
    {
        // Returns the raw server string, or "" when it is absent; this method does no parsing.
        string rate = "";
        if (ServerData.Dynamicparams.ContainsKey("dropBoxRate"))
        {
            rate = ServerData.Dynamicparams["dropBoxRate"];
        }
        return rate;
    }

    /// <summary>
    /// 退出时奖励道具和名称
    /// </summary>
    /// <returns></returns>
    public Item GetRetreatPrice()
    {
        try
        {
            // The default "1_15" gives item 1 with a count of 15. A value with fewer than two
            // parts, or with non-integer parts, throws inside the try and the method returns null,
            // so callers must handle null.
            string rate = GetStringParam("retreatPrice", 1 + "_" + 15);
            string[] param = rate.Split('_');
            int id = int.Parse(param[0]);
            int num = int.Parse(param[1]);
            Item item = ItemManager.instance.CloneItem(id, num);
            return item;
        }
        catch (Exception)
        {

        }

        return null;
    }
    /// <summary>
    /// 获得随机角色的概率(3个以上角色解锁后有概率获得随机皮肤）
    /// </summary>
    /// <param name="defaultVal"></param>
    /// <returns></returns>
    public int GetRandomRoleRate(int defaultVal = 70)
    {
        // Returns 0 while the UnlockRole3 count is 3 or less, or on IsCX. Only after both checks
        // is the server rate or 70 used.
        if (ItemManager.instance.GetItem(ItemID.UnlockRole3).Count <= 3)
        {
            return 0;
        }
        else if(AldeniaManager.instance.aldeniaSDK.IsCX())
        {
            return 0;
        }

        return GetIntParam("randomRoleRate", defaultVal);
    }

    /// <summary>
    /// 24号礼包 （0为临时周卡，1为怀旧周卡）
    /// </summary>
    /// <returns></returns>
    public int GetCountryInvitation()
    {
        // The server value is offset by 2000, so the default 1 gives 2001. The id is returned only
        // if that item's tag is "invitation"; otherwise 2000 is returned.
        int id = GetIntParam("country_invitation", 1) + 2000;
        Item item = ItemManager.instance.GetItem(id);
        if (item.tag != null && item.tag == "invitation")
        {
            return id;
        }
        return 2000;//默认0
    }

    /// <summary>
    /// 设置周卡个数
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public int GetCountryInvitationCount(int i)
    {
        // The table is indexed before GetIntParam runs, so i must lie in 2000–2006, or an
        // IndexOutOfRangeException is thrown. For example, i=2001 reads
        // "country_invitation_count_1" with a default of 20.
        int[] countArr = new int[] { 7, 20, 5, 6, 4, 2, 6 };//位置上为0代表是怀旧周卡
        return GetIntParam("country_invitation_count_" + (i - 2000), countArr[i - 2000]);
    }

    /// <summary>
    /// VIP达到第7级，所赠送送的物品
    /// </summary>
    /// <returns></returns>
    public Item GetCardVipReward()
    {
        string retrestStr = GetStringParam("cardVipReward", "");
        // The default reward is P2 ×1000. It is replaced only when the value is "id_num" with both
        // parts parsed and positive. For example, "1005_3" gives item 1005 ×3, while "0_3" keeps
        // the default.
        Item item = ItemManager.instance.CloneItem((int)ItemID.P2, 1000);
        if (!string.IsNullOrEmpty(retrestStr))
        {
            string[] param = retrestStr.Split('_');
            if (param.Length >= 2)
            {
                int id = -1;
                int num = 0;
                if (int.TryParse(param[0], out id) && int.TryParse(param[1], out num))
                {
                    if (id > 0 && num > 0)
                    {
                        item = ItemManager.instance.CloneItem(id, num);
                    }
                }
            }
        }
        return item;
    }

    /// <summary>
    /// 如果VIP等级过高的话，在成功界面把获得的奖励藏起来，能看到的只有VIP奖励
    /// </summary>
    /// <param name="defaultVal"></param>
    /// <returns></returns>
    public CardType GetRewardShowType(CardType defaultVal)
    {
        // Integer cast to CardType with no range check.
        return (CardType)GetIntParam("levelRewardShowType", ((int)defaultVal));
    }

    public string GetBannerIDByPosition(int position, string defaultVal)
    {
        // The key is "bannerID" followed by the position, so position 2 reads "bannerID2".
        string bannerId = GetStringParam("bannerID" + position, defaultVal);
        return bannerId;
    }

    /// <summary>
    /// 给你随机皮肤的概率
    /// </summary>
    /// <returns></returns>
    public int GetRandomSkinRateInMain()
    {
        return GetIntParam("randomSkinInMain", defaultRandomSkinRate);
    }

    public int GetRandomRatePackageInMain()
    {
        return GetIntParam("randomPackageInMain", defaultRandomPackageRateInMain);
    }

    /// <summary>
    /// Shared rule: an absent or non-integer value keeps defaultVal, and any integer above zero
    /// means true.
    /// </summary>
    private bool GetBoolParam(string key, bool defaultVal)
    {
        string showStr = "";
        if (ServerData.Dynamicparams.ContainsKey(key))
        {
            showStr = ServerData.Dynamicparams[key];
        }
        int turnIndex = -1;
        if (int.TryParse(showStr, out turnIndex))
        {
            defaultVal = (turnIndex > 0);
        }
        return defaultVal;
    }

    /// <summary>
    /// An absent key gives an empty string, which fails TryParse, so deaultVal is returned.
    /// </summary>
    public int GetIntParam(string key, int deaultVal)
    {
        string valStr = "";
        if (ServerData.Dynamicparams.ContainsKey(key))
        {
            valStr = ServerData.Dynamicparams[key];
        }
        int numRes = -1;
        if (int.TryParse(valStr, out numRes))
        {
            deaultVal = numRes;
        }
        return deaultVal;
    }

    /// <summary>
    /// Unlike the other helpers, this returns the server string unchecked, even when it is empty.
    /// </summary>
    public string GetStringParam(string key, string defaultVal)
    {
        if (ServerData.Dynamicparams.ContainsKey(key))
        {
            defaultVal = ServerData.Dynamicparams[key];
        }
        return defaultVal;
    }
}
