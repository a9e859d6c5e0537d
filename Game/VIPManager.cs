/*
 * Holds the VIP level table loaded from the VipCfg config and answers VIP questions from the
 * player's VIP item in ItemManager. The item's Count says whether the player has VIP, and its
 * Level is the VIP level. The table maps levels to VipMessage rows. Daily reward collection and
 * free resurrections are counted under PlayerUtils keys built from the local year, month and day,
 * so they start fresh when the date changes. Init must run first, because it stores the interface
 * the VIP screens use and fills the table.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class VIPManager
{
    private const string CFG_NAME = "VipCfg";
    private static Dictionary<int, VipMessage> messages = new Dictionary<int, VipMessage>();
    public static VIPInf mInf;
    public static void Init(VIPInf inf)
    {
        mInf = inf;
        LoadCfg();
    }

    private static void LoadCfg()
    {
        List<VipMessage> list = new List<VipMessage>();
        // OnCfgUpdateResult is passed to the loader as a callback, and it reloads the table only
        // for this config's name.
        FileUtil.loadConfig(CFG_NAME, ref list, OnCfgUpdateResult);

        // An empty or null list leaves the previous table in place. Otherwise the table is
        // rebuilt, and Add throws if two rows share a level.
        if (list != null && list.Count > 0)
        {
            messages.Clear();
            int count = list.Count;
            VipMessage message;
            for (int i = 0; i < count; i++)
            {
                message = list[i];
                message.Init();
                messages.Add(message.level, message);
            }
        }
    }

    public static void OnCfgUpdateResult(string cfgName)
    {
        if (cfgName == CFG_NAME)
        {
            LoadCfg();
        }
    }

    /// <summary>
    /// 获取vip信息
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static VipMessage getMessage(int level = -1)
    {
        // A negative level means the player's own level, with level 1 used when the player has no
        // VIP. A level missing from the table returns null.
        if (level < 0)
        {
            Item vip = ItemManager.instance.GetItem(ItemID.VIP);
            if (vip.Count <= 0)
            {
                level = 1;
            }
            else
            {
                level = vip.Level;
            }
        }
        if (messages.ContainsKey(level))
        {
            return messages[level];
        }
        return null;
    }

    public static int getVipLevel()
    {
        Item vip = ItemManager.instance.GetItem(ItemID.VIP);
        // Returns 0 when the player holds no VIP item.
        if (vip.Count > 0)
        {
            return vip.Level;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 提高vip等级
    /// </summary>
    /// <returns></returns>
    public static bool levelUp()
    {
        // A player without VIP is first given the item, and the item is then upgraded by one.
        Item vip = ItemManager.instance.GetItem(ItemID.VIP);
        if (vip.Count <= 0)
        {
            ItemManager.instance.AddItem(ItemID.VIP, 1);
        }
        ItemManager.instance.UpgradeItem(ItemID.VIP, 1);
        return true;
    }

    /// <summary>
    /// 是否拥有vip
    /// </summary>
    /// <returns></returns>
    public static bool HasVip()
    {
        Item vip = ItemManager.instance.GetItem(ItemID.VIP);
        return vip.Count > 0;
    }

    /// <summary>
    /// 是否有下一等级的VIP可以升级
    /// </summary>
    /// <returns></returns>
    public static bool hasNextLevel(int level = -1)
    {
        Item vip = ItemManager.instance.GetItem(ItemID.VIP);
        if (level < 0)
        {
            if (vip.Count <= 0)
            {
                level = 1;
            }
            else
            {
                level = vip.Level;
            }
        }
        // True when the table has at least level + 1 rows, which assumes levels run from 1 to
        // Count without gaps. For example, 5 rows and level 4 gives 5 >= 5, so true.
        level++;
        return messages.Count >= level;
    }

    /// <summary>
    /// 今天是否领取
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static bool isTodayHasCollected(int level)
    {
        DateTime date = DateTime.Now;
        // The key has no zero padding (month 3, day 2 ends in _3_2) and includes the level, so
        // each level has its own daily flag.
        string today = date.Year + "_" + date.Month + "_" + date.Day;
        int i = PlayerUtils.GetInt("collection_vip_reward_" + today + "_" + level);
        return i > 0;
    }

    /// <summary>
    /// 设置今天是否领取
    /// </summary>
    /// <param name="level">当前等级 </param>
    /// <param name="isCollection">是否领取</param>
    public static void setTodayHasCollected(int level, bool isCollection)
    {
        DateTime date = DateTime.Now;
        string today = date.Year + "_" + date.Month + "_" + date.Day;
        PlayerUtils.Save("collection_vip_reward_" + today + "_" + level, isCollection ? 1 : 0);
    }

    /// <summary>
    /// 是否可以免费复活
    /// </summary>
    /// <returns></returns>
    public static bool canResurrect()
    {
        Item vip = ItemManager.instance.GetItem(ItemID.VIP);
        if (vip.Count > 0)
        {
            DateTime date = DateTime.Now;
            string today = "vip_resurrect_" + date.Year + "_" + date.Month + "_" + date.Day;
            int i = PlayerUtils.GetInt(today);
            // Free resurrections per day are capped at the VIP level; for example, level 2 allows
            // two, because counts 0 and 1 pass.
            if (i < vip.Level)
            {
                return true;
            }
        }
        return false;
    }

    public static void AddResurrectd()
    {
        DateTime date = DateTime.Now;
        string today = "vip_resurrect_" + date.Year + "_" + date.Month + "_" + date.Day;
        int i = PlayerUtils.GetInt(today);
        // Counts one use for today, which canResurrect compares against the VIP level.
        PlayerUtils.Save(today, i + 1);
    }
}
