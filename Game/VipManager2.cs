/*
 * Tracks the player's VIP tier as the level of the VIP item held by ItemManager, using per-level
 * data loaded from a config file. Initialize must run after Awake has set the singleton: it
 * restores the stored VIP start time, loads and sorts the levels, then consumes a VIP item if the
 * current level has expired. levelUp and getDailyReward both persist the start time. The daily
 * reward flag is stored under a key built from the prefix plus today's ticks, so each day starts
 * unclaimed (0) until a claim sets it to 1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
                 



public class VipManager2 : MonoBehaviour
{
    private const string VIP_MESSAGE_FILE_NAME = "VipLevelMessage";

    //vip创建时间

    private const string CREATE_VIP_TIME = "Create_Vip_Time";

    private const string VIP_MESSAGE_PREFIX = "VIP_Prefix";

    //VIP创建时间
    System.DateTime create_vip;

    //VIPLevel消息集
    List<VipLevelMessage> vipLevelMessages;

    /// <summary>
    /// Levels are 1-based, so level 1 reads index 0, and level 0 or a level above the count throws.
    /// </summary>
    public string getVIPNameByLevel(int level)
    {
        return vipLevelMessages[level - 1].name;
    }

    public int getVIPLevelNumber()
    {
        return vipLevelMessages.Count;
    }
    //获取当前标签所需要显示的信息
    public VIPPanelShowMessage getVIPShowMessage(int level)
    {
        // Level 0 means no VIP, and the panel then shows level 1's data.
        if (level == 0)
            level++;
        return new VIPPanelShowMessage(vipLevelMessages[level - 1]);
    }

    public VipLevelMessage getLevelMessage(int level)
    {
        return level > 0 ? vipLevelMessages[level - 1] : vipLevelMessages[0];
    }

    /// <summary>
    /// Restarts the countdown from today and resets today's flag to 0, so the new level's reward
    /// can be claimed even if one was already taken today.
    /// </summary>
    public bool levelUp()
    {
        Item item = ItemManager.instance.GetItem(ItemID.VIP);
        ItemManager.instance.UpgradeItem(ItemID.VIP, 1);
        create_vip = VipHelp.getToday();
        PlayerUtils.Save(VIP_MESSAGE_PREFIX + create_vip.Ticks.ToString(), 0);
        Save();
        return true;
    }


    /// <summary>
    /// 得到VIP剩余时间
    /// </summary>
    /// <returns></returns>
    public int getVipRemainTime()
    {
        if (getVipLevel() > 0)
        {
            System.DateTime nowTime = VipHelp.getToday();
            // For example, a start three days ago with a level time of 30 gives 27, and any
            // overrun clamps to 0.
            int runDay = (int)(nowTime - create_vip).TotalDays;
            runDay = vipLevelMessages[getVipLevel() - 1].time - runDay;
            return runDay >= 0 ? runDay : 0;
        }
        else
        {
            return 0;
        }
    }

    public int getVipLevel()
    {
        Item item = ItemManager.instance.GetItem(ItemID.VIP);
        // With no VIP item held, the stored level is reset to 0 and saved, so a stale level cannot
        // outlive the item.
        if (item.Count <= 0)
        {
            item.Level = 0;
            item.Save();
            return 0;
        }
        else
        {
            return item.Level;
        }
    }

    void modifyVipLevel()
    {
        int vipLevel = getVipLevel();
        // A level time of 0 or less never expires; otherwise, once the time runs out, one VIP item
        // is consumed.
        if (vipLevel > 0 && vipLevelMessages[vipLevel - 1].time > 0 && getVipRemainTime() <= 0)
        {
            ItemManager.instance.UseItem(ItemID.VIP, 1);
        }
    }

    /// <summary>
    /// 是否还有下级VIP
    /// </summary>
    /// <returns></returns>
    public bool hasNextLevel()
    {
        // Compares against the number of loaded levels, so it is true whenever the player is below
        // the top level.
        return getVipLevel() != vipLevelMessages.Count ? true : false;
    }




    private void Save()
    {
        PlayerUtils.Save(CREATE_VIP_TIME, create_vip.Ticks.ToString());
    }

    private void Load()
    {
        // With nothing stored, the start time falls back to a fixed default date.
        create_vip = new System.DateTime(long.Parse(PlayerUtils.GetString(CREATE_VIP_TIME, new DateTime(2014, 1, 1).Ticks.ToString())));
    }

    /// <summary>
    /// vip每日礼包领取标识
    /// </summary>
    /// <returns><c>true</c>, if today's daily reward can still be claimed, <c>false</c> otherwise.</returns>
    public bool isTodayCanGetDailyReward()
    {
        return PlayerUtils.GetInt(VIP_MESSAGE_PREFIX + VipHelp.getToday().Ticks.ToString(), 0) == 0 ? true : false;
    }

    /// <summary>
    /// vip等级每日奖励，领取后也在本类处理
    /// </summary>
    /// <returns>The daily reward.</returns>
    public List<Item> getDailyReward()
    {
        // Needs a VIP level of at least 1, because level 0 gives index -1 and throws.
        List<Item> items = vipLevelMessages[getVipLevel() - 1].getVipProps();
        foreach (Item item in items)
        {
            ItemManager.instance.AddItem(item.itemId, item.Count);
        }
        PlayerUtils.Save(VIP_MESSAGE_PREFIX + VipHelp.getToday().Ticks.ToString(), 1);
        Save();
        return items;
    }

    private static VipManager2 _instance = null;

    public static VipManager2 instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// The singleton is assigned only in Awake, so instance is null before then.
    /// </summary>
    private VipManager2()
    {
    }

    public void Initialize()
    {
        vipLevelMessages = new List<VipLevelMessage>();
        Load();
        LoadConfig();
    }

    public void LoadConfig()
    {
        List<VipLevelMessage> list = new List<VipLevelMessage>();
        // On failure a popup is shown, and loading still continues with the list that the call
        // returned.
        if (!FileUtil.loadConfig(VIP_MESSAGE_FILE_NAME, out list, false))
        {
            TopPopPanel.showTopPanelMsg("文件出错");
        }
        foreach (VipLevelMessage levelMessage in list)
        {
            levelMessage.Init();
            vipLevelMessages.Add(levelMessage);
        }
        // Sorting must happen before the level check so that index i-1 holds level i.
        vipLevelMessages.Sort();
        modifyVipLevel();
    }

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }
}

public enum VIPButtonID
{
    VIP领取按钮 = 19
};
public interface VIPInf
{

    bool GetShowFingerInButton();
    bool GetCloseAllColliderInVIPUI();

    GameObject RefreshModel(int itemId, int level, bool isNew,
                                         out string levelFlag, out bool isDefault);

    string GetAdditionDesc(int additionId);
}
public enum VIPPageID
{
    VIP界面 = 15,
};

public enum VipBuff
{
    Coin_Add = 0,
    Classic_Model_Score_Add = 1,
    Prop_Time_Add = 2
};
