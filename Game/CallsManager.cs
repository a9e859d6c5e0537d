/*
 * Holds three config tables loaded from files (call entries, red-paper rewards, red-paper distance
 * entries), each keyed by ID and rebuilt whenever the config loader reports an update. Callers
 * read them through a single lazily created instance after Initialize has run. The two interval
 * methods step one shared cursor through the call or distance table and return "interval,price"
 * strings, refusing when the daily counter would exceed 99. The rest reads or writes small player
 * flags and counts through PlayerUtils and checks item ownership through ItemManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

public class CallsManager
{
    /// <summary>
    /// Each name is both the file key passed to loadConfig and the value OnCfgUpdateResult matches
    /// to decide which table to rebuild.
    /// </summary>
    private const string c_calls_attrs_name = "callsItemsAttrs";
    private const string c_redPaper_attrs_name = "redpaperAttrs";
    private const string c_redPaperDistance_attrs_name = "redpaperDistanceAttrs";

    /// <summary>
    /// One cursor shared by getCallsInterValWithClear and getRedIntervalWithClear, so advancing
    /// through one table also moves the position used by the other.
    /// </summary>
    int m_accessID = 0;
    private static CallsManager _instance;
    public static CallsManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CallsManager();
            }
            return _instance;
        }
    }

    private Dictionary<int, CallsItem> m_dicCallsItems = new Dictionary<int, CallsItem>();
    private Dictionary<int, RedPaperItem> m_dicRedPaperItems = new Dictionary<int, RedPaperItem>();
    private Dictionary<int, RedPaperDistance> m_dicRedPaperDistance = new Dictionary<int, RedPaperDistance>();

    public void Initialize()
    {
        loadCallsItemsAttrs();
        loadRedPaperRewards();
        loadRedPaperDistanceRewards();
    }

    /// <summary>
    /// Returns the first entry, in the dictionary's enumeration order, whose goal is above price.
    /// With goals 10, 20, 30 in that order and price 15, the goal-20 entry comes back; a price of
    /// 30 or more gets null.
    /// </summary>
    public RedPaperItem getRedPerReward(int price)
    {
        foreach (KeyValuePair<int ,RedPaperItem> kp in m_dicRedPaperItems)
        {
            if (price < kp.Value.goal)
            {
                return kp.Value;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Keeps rewards whose item is not a role, rider, pet or equipment, or is one of those but not
    /// yet owned (Count of 0 or less), so owned unique items are not offered again.
    /// </summary>
    public List<RedPaperItem> getRandomRedPaperReward(int price ,ref int count)
    {
        List<RedPaperItem> redPaperList = new List<RedPaperItem>();
        IEnumerator<int> keys = m_dicRedPaperItems.Keys.GetEnumerator();
        int ids = 0;

        while (keys.MoveNext())
        {
            ids = keys.Current;
            RedPaperItem paperItem = m_dicRedPaperItems[ids];
            Item temm1 = ItemManager.instance.GetItem(paperItem.rewardID);
            if (temm1.tag == "role" || temm1.tag == "rider" || temm1.tag == "pet" || temm1.tag == "equipment")
            {
                if (temm1.Count <= 0)
                {
                     redPaperList.Add(paperItem);
                }
            }
            else
            {
                redPaperList.Add(paperItem);
            }
        }
        // count reports how many were eligible before trimming. With 5 eligible, count is 5 and
        // two random removals leave 3 entries.
        count = redPaperList.Count;
        if (redPaperList.Count > 3)
        {
            while (redPaperList.Count > 3)  //总几率为3个
            {
                redPaperList.RemoveAt(UnityEngine.Random.Range(0, redPaperList.Count));//从列表中随机取一个非必然条件去除
            }
        }
        return redPaperList;
    }

    private void loadCallsItemsAttrs()
    {
        List<CallsItem> list = new List<CallsItem>();
        // The update callback reloads through these same methods; each load clears its table
        // first, so only a duplicate ID within one load makes Dictionary.Add throw.
        FileUtil.loadConfig<List<CallsItem>>(c_calls_attrs_name, ref list, OnCfgUpdateResult, false);
        m_dicCallsItems.Clear();

        foreach (CallsItem s in list)
        {
            // init runs on each entry before it is keyed by ID, so every stored entry has been
            // initialized.
            s.init();
            m_dicCallsItems.Add(s.ID, s);
        }
    }

    private void loadRedPaperRewards()
    {
        List<RedPaperItem> redPaperItems = new List<RedPaperItem>();
        FileUtil.loadConfig<List<RedPaperItem>>(c_redPaper_attrs_name, ref redPaperItems, OnCfgUpdateResult, false);
        m_dicRedPaperItems.Clear();

        foreach (RedPaperItem s in redPaperItems)
        {
            s.init();
            m_dicRedPaperItems.Add(s.ID, s);
        }
    }
    private void loadRedPaperDistanceRewards()
    {
        List<RedPaperDistance> redPaperItems = new List<RedPaperDistance>();
        FileUtil.loadConfig<List<RedPaperDistance>>(c_redPaperDistance_attrs_name, ref redPaperItems, OnCfgUpdateResult, false);
        m_dicRedPaperDistance.Clear();

        foreach (RedPaperDistance s in redPaperItems)
        {
            s.init();
            m_dicRedPaperDistance.Add(s.ID, s);
        }
    }

    /// <summary>
    /// Names other than the three config keys are ignored.
    /// </summary>
    private void OnCfgUpdateResult(string cfgName)
    {
        if (cfgName.Equals(c_calls_attrs_name))
        {
            loadCallsItemsAttrs();
        }
        else if (cfgName.Equals(c_redPaper_attrs_name))
        {
            loadRedPaperRewards();
        }
        else if (cfgName.Equals(c_redPaperDistance_attrs_name))
        {
            loadRedPaperDistanceRewards();
        }
    }

    /// <summary>
    /// Passing true restarts the cursor at ID 1. The cursor then rises by one per call but is
    /// capped at the table size, so with 3 entries calls read IDs 1, 2, 3, 3, 3 and keep repeating
    /// the last one until the next reset.
    /// </summary>
    public string getCallsInterValWithClear(bool bl) 
    {
        if (bl) 
        {
            m_accessID = 1;
        }
        int id = m_accessID;
        m_accessID = Mathf.Min(m_accessID + 1, m_dicCallsItems.Count);

        CallsItem temp = m_dicCallsItems[id];
        int nowCallsCount = GameDataManager.getVali(G_DataType.Disposable, G_Disposable.packageDayLimenNumber);
        // Unity's integer Random.Range excludes the upper bound, so minInterval 10 and maxInterval
        // 20 give 10 to 19.
        int time = UnityEngine.Random.Range(temp.minInterval, temp.maxInterval);
        // The daily counter plus this entry's price must stay at or below 99: a counter of 95 with
        // price 5 gives 100 and returns "-1,0", while price 4 gives 99 and goes through.
        if ((nowCallsCount + m_dicCallsItems[id].price) > 99)
        {
            return "-1,0";
        }

        return time + "," + m_dicCallsItems[id].price;
    }

    /// <summary>
    /// Works like getCallsInterValWithClear over the distance table, using the same cursor and
    /// reset to ID 1.
    /// </summary>
    public string getRedIntervalWithClear(bool bl) 
    {
        if (bl)
        {
            m_accessID = 1;
        }
        int id = m_accessID;
        m_accessID = Mathf.Min(m_accessID + 1, m_dicRedPaperDistance.Count);

        RedPaperDistance temp = m_dicRedPaperDistance[id];
        Debug.LogError("getRedIntervalWithClear:0:" + GameDataManager.getVali(G_DataType.Disposable, G_Disposable.dayLimenNumber) + " 1: "
            + GameDataManager.getVali(G_DataType.Disposable, G_Disposable.packageDayLimenNumber) + " price: " + m_dicRedPaperDistance[id].price);

        // The limit check reads the same daily counter as the calls method, not the other counter
        // that is also logged above.
        int nowRedCount = GameDataManager.getVali(G_DataType.Disposable, G_Disposable.packageDayLimenNumber);
        if ((nowRedCount + m_dicRedPaperDistance[id].price) > 99)
            return "-1,0";
        return (UnityEngine.Random.Range(temp.minInterval, temp.maxInterval) + "," + m_dicRedPaperDistance[id].price);
    }

    /// <summary>
    /// Kept in memory only; nothing here persists it.
    /// </summary>
    public int getCountryID()
    {
        return m_countryID;
    }

    public void setCountryID(int id)
    {
        m_countryID = id;
    }
    private int m_countryID;

    /// <summary>
    /// Flags are stored as the Open or Close enum value, defaulting to Close. The luckyCat key
    /// appends today's long date string, so its flag reads as Close again once the local date
    /// changes; other types keep one key.
    /// </summary>
    public bool getBollonProgress(int i)
    {
        if (i == (int)ballonPackageUIType.luckyCat)
        {
            return PlayerUtils.GetInt("ballonPackageUI" + i + System.DateTime.Now.ToLongDateString(), ((int)packageButtonType.Close)) == ((int)packageButtonType.Open);
        }
        else
        {
            return PlayerUtils.GetInt("ballonPackageUI" + i , ((int)packageButtonType.Close)) == ((int)packageButtonType.Open);
        }
    }
    public void setBollonProgress(int i,bool data)
    {
        if (i == (int)ballonPackageUIType.luckyCat)
        {
            PlayerUtils.Save("ballonPackageUI" + i + System.DateTime.Now.ToLongDateString(), (data == true) ? ((int)packageButtonType.Open) : ((int)packageButtonType.Close));
        }
        else
        {
            PlayerUtils.Save("ballonPackageUI" + i, (data == true) ? ((int)packageButtonType.Open) : ((int)packageButtonType.Close));
        }
    }

    /// <summary>
    /// True only when both balloon flags are Open and all three ownership checks pass; it stops at
    /// the first failure.
    /// </summary>
    public bool getAllBollonProgress() 
    {
        if (!getBollonProgress((int)ballonPackageUIType.luckyCat))
            return false;
        if (!getBollonProgress((int)ballonPackageUIType.newer))
            return false;
        if (!isZXJPackage())
            return false;
        if (!isXAPackage())
            return false;
        if (!isLXEPackage())
            return false;

        return true;
    }

    /// <summary>
    /// Requires every listed item to have a nonzero Count; one unowned item makes it false.
    /// </summary>
    public bool isZXJPackage()  //新需求解锁卡片
    {
        int[] idList = { 103, 930, 853 };
        foreach (int id in idList)
        {
            Item item = ItemManager.instance.GetItem(id);
            if (item.Count == 0)
                return false;
        }
        return true;
    }

    public bool isXAPackage()  //继续新手礼包 解锁卡片
    {
        Item item = ItemManager.instance.GetItem(130);
        return item.Count > 0;
    }
    public bool isLXEPackage()
    {
        Item item = ItemManager.instance.GetItem(131);
        return item.Count > 0;
    }

    /// <summary>
    /// Persisted under a fixed key and read back as 0 when nothing has been saved.
    /// </summary>
    public int getCallsReserveCount()
    {
        int callsCount = PlayerUtils.GetInt("calls_reserve_count", 0);
        return callsCount;
        
    }

    public void setCallReserveCount(int i)
    {
        PlayerUtils.Save("calls_reserve_count", i);
        
    }

}
