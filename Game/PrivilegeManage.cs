/*
 * Loads privilege configuration records into a dictionary keyed by ID, and keeps a pending reward
 * tally of six integers (coins, diamonds, collectibles, magnets, shields, double coins) in player
 * storage. Initialize must run before getPrivilegeItem can find anything. The lottery panel writes
 * the tally through setPrivilegeAward. UsePrivilege reads the tally back, credits part of it, and
 * saves the rest.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrivilegeManage
{
    const string c_privilege_attrs_filename = "privilegeattrs";

    static PrivilegeManage s_instance = null;
    public static PrivilegeManage instance
    {
        get
        {
            // The instance is created on first access; no locking is done.
            if (s_instance == null) { s_instance = new PrivilegeManage(); }
            return s_instance;
        }
    }

    /// <summary>
    /// Keyed by PrivilegeItem.ID. A later record with a duplicate ID overwrites the earlier one.
    /// </summary>
    private Dictionary<int, PrivilegeItem> m_dicPrivilege = new Dictionary<int, PrivilegeItem>();

    public void Initialize()
    {
        loadPrivilegeAttrs();
    }

    /// <summary>
    /// 加载特权的属性
    /// </summary>
    private void loadPrivilegeAttrs()
    {
        List<PrivilegeItem> weaponAttrConfig = new List<PrivilegeItem>();
        // The callback reloads this config when an update for the same name arrives. A reload
        // overwrites entries by ID but never clears the dictionary first, so entries that are no
        // longer in the config stay.
        FileUtil.loadConfig(c_privilege_attrs_filename, ref weaponAttrConfig, new CallBack_Void_S(OnCfgUpdateResult), false);
        foreach (var item in weaponAttrConfig)
        {
            item.init();
            m_dicPrivilege[item.ID] = item;
        }
    }

    private void OnCfgUpdateResult(string cfgName)
    {
        if (cfgName.Equals(c_privilege_attrs_filename))
        { loadPrivilegeAttrs(); }
    }

    public PrivilegeItem getPrivilegeItem(int id)
    {
        // The Dictionary indexer throws KeyNotFoundException for an ID that was not loaded.
        return m_dicPrivilege[id];
    }

    public Privilege getPrivilegeAward()
    {
        // The fields are assigned one by one with no constructor, which compiles only because
        // Privilege is a struct. A missing key reads as 0.
        Privilege pri;
        pri.coinNumber = PlayerUtils.GetInt("privilege_coin", 0);
        pri.diamondNumber = PlayerUtils.GetInt("privilege_diamond", 0);
        pri.collectNumber = PlayerUtils.GetInt("privilege_collection", 0);
        pri.magnetNum = PlayerUtils.GetInt("privilege_magnet", 0);
        pri.shildNum = PlayerUtils.GetInt("privilege_shildNum", 0);
        pri.doubleCoinNum = PlayerUtils.GetInt("privilege_doubleCoinNum", 0);
        return pri;
    }

    public void setPrivilegeAward(Privilege pri)
    {
        PlayerUtils.Save("privilege_coin", pri.coinNumber);
        PlayerUtils.Save("privilege_diamond", pri.diamondNumber);
        PlayerUtils.Save("privilege_collection", pri.collectNumber);
        PlayerUtils.Save("privilege_magnet", pri.magnetNum);
        PlayerUtils.Save("privilege_shildNum", pri.shildNum);
        PlayerUtils.Save("privilege_doubleCoinNum", pri.doubleCoinNum);
    }

    /// <summary>
    /// Zeroes all six fields of a caller-owned struct; it does not write to storage.
    /// </summary>
    public void initPrivilegeAward(out Privilege pri)
    {
        pri.coinNumber = 0;
        pri.diamondNumber = 0;
        pri.collectNumber = 0;
        pri.magnetNum = 0;
        pri.shildNum = 0;
        pri.doubleCoinNum = 0;
    }

    public void UsePrivilege()
    {
        Privilege pri = getPrivilegeAward();
        // Only coins, diamonds and collectibles are added here (the run's coins, the player's
        // diamonds, the run's collectibles), once; the magnet, shield and double-coin counts are
        // stored but not credited by this method.
        GameDataManager.addVal(G_DataType.JINBI, pri.coinNumber);
        ItemManager.instance.AddItem(ItemID.MONEY, pri.diamondNumber);
        GameDataManager.addVal(G_DataType.COLLECTION, pri.collectNumber);
        // Only the three credited counts are cleared, so the magnet, shield and double-coin counts
        // persist through the save.
        pri.coinNumber = pri.diamondNumber = pri.collectNumber = 0;
        setPrivilegeAward(pri);
    }
}
