/*
 * Loads the "levelGiftCfg" item list and groups it by level into a static dictionary that both
 * lookup methods read. Until Initialize has run, both lookups return null. When the config is
 * reported as updated, the callback reloads and rebuilds the grouping. Within a level, items keep
 * their order in the loaded list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelGiftManager
{
    private static Dictionary<int, List<LevelGiftItem>> rewardItems = new Dictionary<int, List<LevelGiftItem>>();
    private static string CfgName = "levelGiftCfg";

    public static void Initialize()
    {
        LoadCfg();
    }

    private static void LoadCfg()
    {
        List<LevelGiftItem> items = new List<LevelGiftItem>();
        FileUtil.loadConfig<List<LevelGiftItem>>(CfgName, ref items, OnCfgUpgradeResult, false);
        // A null or empty load leaves the earlier grouping in place instead of clearing it.
        if (items != null && items.Count > 0)
        {
            rewardItems.Clear();
            for (int i = 0, max = items.Count; i < max; i++)
            {
                LevelGiftItem item = items[i];
                if (!rewardItems.ContainsKey(item.level))
                {
                    rewardItems.Add(item.level, new List<LevelGiftItem>());
                }
                rewardItems[item.level].Add(item);
            }
        }
    }

    static void OnCfgUpgradeResult(string name)
    {
        if (name == CfgName)
        {
            LoadCfg();
        }
    }

    /// <summary>
    /// progressLevel counts from 1, so 1 returns a level's first item, and it must lie between 1
    /// and that level's item count.
    /// </summary>
    public static LevelGiftItem getRewardItem(int level, int progressLevel)
    {
        if (rewardItems.ContainsKey(level))
        {
            return rewardItems[level][progressLevel - 1];
        }
        return null;
    }

    public static List<LevelGiftItem> getRewardItems(int level)
    {
        if (rewardItems.ContainsKey(level))
        {
            return rewardItems[level];
        }
        return null;
    }
}

[Serializable]
public class LevelGiftItem
{
    public int level = 1;
    public string spriteName = "";
    public int count = 10;
    public int rewardItemId = 1;
    public int rewardCount = 1;
    public int size;
    public string showName;
}
