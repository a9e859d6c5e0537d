/*
 * Holds one online reward tier whose reward strings are parsed into groups of items, one group
 * picked at random when claimed. anaylseData must run before getRewards or getDoubleRewards,
 * because the parsed lists are not serialized and start null.
 */
using System;
using System.Collections.Generic;
public class OnlineRewardData
{
    public int index;
    public int time;
    public string rewards;
    public string doubleRewards;
    public int costItemID = 1;
    public int costNumber = 10;
    [NonSerialized]
    List<List<Item> > onlineRewards;
    [NonSerialized]
    List<List<Item>> onlineDoubleRewards;

    public void anaylseData()
    {
        onlineRewards = explainString(rewards);
        onlineDoubleRewards = explainString(doubleRewards);
    }

    public List<Item> getRewards()
    {
        // Integer Random.Range excludes its upper bound, so each group has an equal chance.
        int randomIndex = UnityEngine.Random.Range(0, onlineRewards.Count);
        return onlineRewards[randomIndex];
    }

    public List<Item> getDoubleRewards()
    {
        int randomIndex = UnityEngine.Random.Range(0, onlineDoubleRewards.Count);
        return onlineDoubleRewards[randomIndex];
    }

    /// <summary>
    /// Groups split on '#', items on ',' and id from count on '_', so "1_5,2_3#4_1" gives [item 1
    /// x5, item 2 x3] and [item 4 x1].
    /// </summary>
    List<List<Item>> explainString(string rewards)
    {
        List<List<Item>> ret = new List<List<Item>>();
        string[] groups = rewards.Split('#');
        foreach(string g in groups)
        {
            List<Item> item = new List<Item>();
            string[] entries = g.Split(',');
            foreach (string e in entries)
            {
                int prop = int.Parse(e.Split('_')[0]);
                int num = int.Parse(e.Split('_')[1]);
                item.Add(ItemManager.instance.CloneItem(prop, num));
            }
            ret.Add(item);
        }
        return ret;
    }
}
