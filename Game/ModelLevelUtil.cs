using System.Collections.Generic;

/// <summary>
/// Reads the level table's reward texts: "itemId_count" items joined by ',' and, for one list per
/// star or VIP level, lists joined by '#' ("2_100,1_5#2_200#2_300").
/// </summary>
public class ModelLevelUtil
{
    public static List<Item>[] ChangeStringToItemListArray(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return new List<Item>[0];
        }
        string[] groups = text.Split('#');
        List<Item>[] lists = new List<Item>[groups.Length];
        for (int i = 0; i < groups.Length; i++)
        {
            lists[i] = ChangeStringToItems(groups[i]);
        }
        return lists;
    }

    public static List<Item> ChangeStringToItems(string text)
    {
        List<Item> items = new List<Item>();
        if (string.IsNullOrEmpty(text))
        {
            return items;
        }
        foreach (string entry in text.Split(','))
        {
            string[] parts = entry.Split('_');
            items.Add(ItemManager.instance.CloneItem(int.Parse(parts[0]), int.Parse(parts[1])));
        }
        return items;
    }

    public static List<int> ChangeStringToIntList(string text)
    {
        List<int> values = new List<int>();
        if (string.IsNullOrEmpty(text))
        {
            return values;
        }
        foreach (string entry in text.Split(','))
        {
            values.Add(int.Parse(entry));
        }
        return values;
    }

    /// <summary>True with the given chance in percent.</summary>
    public static bool Probability(int percent)
    {
        return UnityEngine.Random.Range(0, 100) < percent;
    }
}
