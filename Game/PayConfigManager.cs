/*
 * Keeps price entries in a static dictionary keyed by id, filled from the "pay_config" file
 * through FileUtil.loadConfig. Initialize loads the file and registers OnConfigUpdateResult as the
 * update callback. That callback reloads the whole file and replaces the table in the same way.
 * getPayConfig returns null until a load succeeds, because the dictionary starts empty.
 * CreateDefaultPayConfig writes a sample table of eight entries under the same file name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class PayConfigItem
{
    public int id = 0;
    public string desc = "desc";
    public int priceInCoin = 0;
    public int priceInDiamond = 0;
    public int priceInMoney = 0;
    public int buyInFragmentId = 0;
    public int priceInFragment = 0;
    public int priceInLess = 0;
}

public class PayConfigManager
{
    public static string Pay_Config_File_Name = "pay_config"; // 计费配置文件名

    /// <summary>
    /// The same dictionary is cleared and refilled on each load, so references to it stay valid
    /// while its contents change.
    /// </summary>
    private static Dictionary<int, PayConfigItem> configs = new Dictionary<int, PayConfigItem>();    // 价格配置 key = 计费点id ， value =PayConfigItem 具体计费配置

    public static void Initialize()
    {
        // 加载价格配置文件
        List<PayConfigItem> configItems = new List<PayConfigItem>();
        // OnConfigUpdateResult is passed as the callback, so later updates to the file rebuild the
        // table.
        FileUtil.loadConfig(Pay_Config_File_Name, ref configItems, OnConfigUpdateResult, false);
        if (configItems != null && configItems.Count > 0)
        {
            int itemNum = configItems.Count;
            // Clearing happens only after a load returned items. An empty or null result keeps the
            // previous table and logs an error.
            configs.Clear();
            for (int i = 0; i < itemNum; i++) {
                PayConfigItem item = configItems[i];
                // Dictionary.Add throws on a duplicate id, which stops the loop with only the
                // earlier items in the table.
                configs.Add(item.id, item);
            }
        }
        else
        {
            UnityEngine.Debug.LogError("加载价格配置文件出错");
        }
    }

    public static void OnConfigUpdateResult(String param) {
        List<PayConfigItem> configItems = new List<PayConfigItem>();
        // The table is rebuilt by reading the file again and registering the same callback, just
        // as Initialize does.
        FileUtil.loadConfig(Pay_Config_File_Name, ref configItems, OnConfigUpdateResult, false);
        UnityEngine.Debug.LogError("计费配置文件更新");
        if (configItems != null && configItems.Count > 0)
        {
            int itemNum = configItems.Count;
            configs.Clear();
            for (int i = 0; i < itemNum; i++)
            {
                PayConfigItem item = configItems[i];
                configs.Add(item.id, item);
            }
        }
        else
        {
            UnityEngine.Debug.LogError("加载价格配置文件出错");
        }
    }

    public static PayConfigItem getPayConfig(int configId) {
        // Unknown ids give null, so callers must check the result before reading prices.
        if (configs.ContainsKey(configId)) {
            return configs[configId];
        }
        return null;
    }

    [ContextMenu("生成默认价格配置文件")]
    public static void CreateDefaultPayConfig() {
        // Builds ids 1 to 8 in order and writes them to the file that Initialize and the update
        // callback read.
        List<PayConfigItem> configItems = new List<PayConfigItem>();
        PayConfigItem item = new PayConfigItem();
        item.id = 1;
        item.desc = "免费";
        item.priceInCoin = 0;
        item.priceInDiamond = 0;
        item.buyInFragmentId = 0;
        item.priceInFragment = 0;
        item.priceInMoney = 0;
        item.priceInLess = 0;
        configItems.Add(item);
        // A new object is assigned to item before each entry, so the list holds eight distinct
        // items rather than one shared one.
        item = new PayConfigItem();
        item.id = 2;
        item.desc = "1000金币";
        item.priceInCoin = 1000;
        item.priceInDiamond = 0;
        item.buyInFragmentId = 0;
        item.priceInFragment = 0;
        item.priceInMoney = 0;
        item.priceInLess = 10000;
        configItems.Add(item);

        item = new PayConfigItem();
        item.id = 3;
        item.desc = "20钻石";
        item.priceInCoin = 0;
        item.priceInDiamond = 20;
        item.buyInFragmentId = 0;
        item.priceInFragment = 0;
        item.priceInMoney = 0;
        item.priceInLess = 70;
        configItems.Add(item);

        item = new PayConfigItem();
        item.id = 4;
        item.desc = "6元";
        item.priceInCoin = 0;
        item.priceInDiamond = 0;
        item.buyInFragmentId = 0;
        item.priceInFragment = 0;
        item.priceInMoney = 6;
        item.priceInLess = 0;
        configItems.Add(item);

        item = new PayConfigItem();
        item.id = 5;
        item.desc = "1040碎片";
        item.priceInCoin = 0;
        item.priceInDiamond = 0;
        // Entry 5 is priced by fragment: 10 fragments of id 1040, with every other price 0.
        item.buyInFragmentId = 1040;
        item.priceInFragment = 10;
        item.priceInMoney = 0;
        item.priceInLess = 0;
        configItems.Add(item);

        item = new PayConfigItem();
        item.id = 6;
        item.desc = "50钻石 或者 8元";
        item.priceInCoin = 0;
        item.priceInDiamond = 50;
        item.buyInFragmentId = 0;
        item.priceInFragment = 0;
        item.priceInMoney = 8;
        item.priceInLess = 70;
        configItems.Add(item);

        item = new PayConfigItem();
        item.id = 7;
        item.desc = "50000 或者 8元";
        item.priceInCoin = 50000;
        item.priceInDiamond = 0;
        item.buyInFragmentId = 0;
        item.priceInFragment = 0;
        item.priceInMoney = 8;
        item.priceInLess = 60000;
        configItems.Add(item);

        item = new PayConfigItem();
        item.id = 8;
        item.desc = "50钻石 或者 碎片";
        item.priceInCoin = 0;
        item.priceInDiamond = 50;
        item.buyInFragmentId = 1040;
        item.priceInFragment = 10;
        item.priceInMoney = 0;
        item.priceInLess = 70;
        configItems.Add(item);

        // Serializes the whole list under Pay_Config_File_Name, passing false as in the load
        // calls.
        FileUtil.writeConfigToFile<List<PayConfigItem>>(Pay_Config_File_Name, configItems, false);
    }
}
