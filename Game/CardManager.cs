/*
 * Loads the card table from the "cardCfg" config and draws cards from it at random. Each entry's
 * Parse clones an Item with the entry's count, so items hold ready reward items. When the config
 * is updated, the callback passed to the loader reloads it. One draw uses weighted rates, and the
 * other picks distinct cards uniformly while skipping listed ids.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardManager
{
    private static List<CardItem> items = new List<CardItem>();
    private const string CFG_NAME = "cardCfg";
    public static void Initilize()
    {
        // Loading happens only while the list is empty, so repeated calls keep the cards already
        // parsed.
        if (items == null || items.Count == 0)
        {
            LoadCfg();
        }
    }

    private static void LoadCfg()
    {
        List<CardItem> tempCfg = new List<CardItem>();
        FileUtil.loadConfig<List<CardItem>>(CFG_NAME, ref tempCfg, OnCfgUpgradeResult, false);
        // An empty load leaves the previous cards in place instead of clearing them.
        if (tempCfg.Count > 0)
        {
            int count = tempCfg.Count;
            items.Clear();
            for (int i = 0; i < count; i++)
            {
                CardItem cItem = tempCfg[i];
                cItem.Parse();
                items.Add(cItem);
            }
        }
    }

    /// <summary>
    /// Rates add up in list order until they reach a roll in 0 to 100, for example rates 30, 50, 20
    /// and roll 65: 30 is too low, 80 reaches it, so the second card wins. If the rates add up to
    /// less than the roll, null is returned.
    /// </summary>
    public static CardItem GetRandomCard()
    {
        int count = items.Count;
        CardItem cItem = null;
        float ran = Random.Range(0f, 100f);
        float totalR = 0;
        for (int i = 0; i < count; i++)
        {
            cItem = items[i];
            totalR += cItem.rate;
            if (totalR >= ran)
            {
                return cItem;
            }
        }
        return null;
    }

    public static List<CardItem> GetRandomCard(int nums, List<int> exceptIds)
    {
        List<CardItem> result = new List<CardItem>();
        List<CardItem> pickItems = new List<CardItem>();
        pickItems.AddRange(items);
        int count = pickItems.Count;
        while (result.Count < nums)
        {
            // A pick that is excluded or already chosen leaves the pool, so the loop does not keep
            // returning to it.
            CardItem pickItem = pickItems[Random.Range(0, pickItems.Count)];
            if (exceptIds.Contains(pickItem.id) 
                || result.Contains(pickItem))
            {
                pickItems.Remove(pickItem);
            }
            else
            {
                result.Add(pickItem);
            }
        }
        return result;
    }

    private static void OnCfgUpgradeResult(string cfgName)
    {
        if (cfgName == CFG_NAME)
        {
            LoadCfg();
        }
    }

    /// <summary>
    /// Writes three default-valued entries as a starting config file.
    /// </summary>
    public static void CreateDefaultCfg()
    {
        List<CardItem> tempCfg = new List<CardItem>();
        tempCfg.Add(new CardItem());
        tempCfg.Add(new CardItem());
        tempCfg.Add(new CardItem());
        FileUtil.writeConfigToFile<List<CardItem>>(CFG_NAME, tempCfg, false);
    }
}

public class CardItem
{
    public int id = 0;
    public int itemId = 0;
    public int count = 0;
    public Item item = null;
    public float rate = 0f;

    public void Parse()
    {
        item = ItemManager.instance.CloneItem(itemId,count);
    }
}
