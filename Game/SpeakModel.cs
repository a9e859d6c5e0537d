/*
 * Keeps speech config tables keyed by ID in one lazily created SpeakSystem and picks which speech
 * set to show. Initialize loads both tables, and the loader is handed OnCfgUpdateResult so that an
 * update to either config reloads only that table. isShow matches model levels against the current
 * count of the ITEMID_MONEY item. visit and isVisit store a per-count flag through PlayerUtils,
 * which lets once-only levels be skipped after they have been seen.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SpeakSystem
{
    const string c_speak_attrs_name = "speaksItemsAttrs";
    const string c_speak_model_level_name = "speakModelLevels";
    /// <summary>
    /// Created on the first read of instance and then reused.
    /// </summary>
    static SpeakSystem s_instance;

    Dictionary<int, SpeakItem> m_dicSpeakItems = new Dictionary<int, SpeakItem>();
    Dictionary<int, SpeakModelLevel> m_dicSpeakModel = new Dictionary<int, SpeakModelLevel>();

    public static SpeakSystem instance
    {
        get
        {
            if (s_instance == null)
                s_instance = new SpeakSystem();
            return s_instance;
        }
    }

    /// <summary>
    /// Call this before isShow or the getters; until then both dictionaries are empty and the
    /// getters throw.
    /// </summary>
    public void Initialize()
    {
        loadSpeaksItemsAttrs();
        loadSpeaksModelLevel();
    }

    void loadSpeaksItemsAttrs()
    {
        List<SpeakItem> speaks = new List<SpeakItem>();
        FileUtil.loadConfig(c_speak_attrs_name, ref speaks, OnCfgUpdateResult, false);
        m_dicSpeakItems.Clear();
        foreach (SpeakItem item in speaks)
        {
            item.init();
            // Dictionary.Add throws on a duplicate ID within one load; a reload through
            // OnCfgUpdateResult clears the existing entries first.
            m_dicSpeakItems.Add(item.ID, item);
        }
    }

    void loadSpeaksModelLevel()
    {
        List<SpeakModelLevel> models = new List<SpeakModelLevel>();
        FileUtil.loadConfig(c_speak_model_level_name, ref models, OnCfgUpdateResult, false);
        m_dicSpeakModel.Clear();
        foreach (SpeakModelLevel item in models)
        {
            item.init();
            m_dicSpeakModel.Add(item.ID, item);
        }
    }

    /// <summary>
    /// Matches the updated config name to its table; any other name is ignored.
    /// </summary>
    void OnCfgUpdateResult(string cfgName)
    {
        if (cfgName.Equals(c_speak_attrs_name))
        {
            loadSpeaksItemsAttrs();
        }
        else if (cfgName.Equals(c_speak_model_level_name))
        {
            loadSpeaksModelLevel();
        }
    }

    /// <summary>
    /// 检测是否显示，如果显示则返回其ID，反则显示-1
    /// </summary>
    public int isShow()
    {
        int level = ItemManager.instance.GetItem(ItemID.ITEMID_MONEY).Count;//"友谊值";
		foreach(KeyValuePair<int, SpeakModelLevel> pairsSpeak in m_dicSpeakModel)
		{
            // Levels that are not once-only always qualify; once-only levels qualify only while
            // the current count is unvisited. For example, with a count of 3 and a once-only level
            // 3 whose flag is stored as 1, that level is skipped. The first match found in
            // dictionary enumeration order wins.
            if(pairsSpeak.Value.level == level  &&(!pairsSpeak.Value.isOnce() || (pairsSpeak.Value.isOnce() && !isVisit())))
                return pairsSpeak.Value.ID;
		}
        return -1;
    }

    public SpeakModelLevel getSpeakModelLevel(int id)
    {
        // The indexer throws KeyNotFoundException for an unknown id.
        return m_dicSpeakModel[id];
    }

    public SpeakItem getSpeakItem(int id)
    {
        return m_dicSpeakItems[id];
    }

    
    /// <summary>
    /// 是否访问过
    /// </summary>
    public bool isVisit()
    {
        int level = ItemManager.instance.GetItem(ItemID.ITEMID_MONEY).Count;//"友谊值";
        // The key joins the prefix and the count, so a count of 5 reads "speak_system_level5". It
        // counts as visited only when the stored value is exactly 1, and the default is 0.
        return PlayerUtils.GetInt("speak_system_level" + level, 0) == 1;
    }

    public void visit()
    {
        int level = ItemManager.instance.GetItem(ItemID.ITEMID_MONEY).Count;//"友谊值";
        // The count is read again here, so if it changed after isShow, a different level gets
        // marked.
        PlayerUtils.Save("speak_system_level" + level, 1);
    }

}

/// <summary>
/// 显示的信息Item
/// </summary>
public class SpeakItem
{
    public int ID = 0;
    public string headIcon = "xx";
    public string messeage = "";
    public int showItemID = 0;//点击后玩家可以获得的物品ID
    public int appearWay = 0;//出现方式0：点击出现，1：战力达到一定出现。
    public string strBreak = "N";
    public float time = 0;
    public string name = "";
    public void init()
    {
    }
    /// <summary>
    /// 对话是否中断，如果为Y 则中断显示余下的对话
    /// </summary>
    public bool isBreak()
    {
        // Only an exact, case-sensitive "Y" breaks; "y" or any other value does not.
        return strBreak.Equals("Y");
    }
}
/// <summary>
/// 每个友谊度
/// </summary>
public class SpeakModelLevel 
{
    public int ID = 0;
    public int level = 0;
    public string speaks = "";
    public string once = "N";
    public List<int> speaksList;
    public int hasGuid = 0;
    public int guidItem;
    public int guidToType;
    public string guidMessage;
    public void init()
    {
        // Rebuilt on every init. For example, "3_7_x_9" gives [3, 7, 9], because pieces that don't
        // parse are dropped.
        speaksList = new List<int>();
        if (!string.IsNullOrEmpty(speaks))
        {
            string[] sp = speaks.Split('_');
            for (int i = 0; i < sp.Length; i++)
            {
                int result;
                if (int.TryParse(sp[i], out result))
                {
                    speaksList.Add(result);
                }
            }
        }
    }
    public bool isOnce()
    {
        // Same exact "Y" rule as isBreak.
        return once.Equals("Y");
    }
}
