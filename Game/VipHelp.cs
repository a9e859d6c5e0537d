/*
 * Converts config strings into lists. changeStringToItems reads comma-separated pairs of integers
 * joined by an underscore and clones one item per pair, so 1_2,3_4 gives two items; int.Parse
 * throws on non-numbers. changeStringToStrings splits on #, and getToday drops the time part of
 * the local date.
 */
using System;
using System.Collections.Generic;

public class VipHelp
{
    public static List<Item> changeStringToItems(string str)
    {
        List<Item> items = new List<Item>();
        string[] strings = str.Split(',');
        foreach (string item in strings)
        {
            string[] tem = item.Split('_');
            Item temitem = ItemManager.instance.CloneItem(int.Parse(tem[0]), int.Parse(tem[1]));
            items.Add(temitem);
        }
        return items;
    }

    public static List<string> changeStringToStrings(string str)
    {
        List<string> items = new List<string>();
        items.AddRange(str.Split('#'));
        return items;
    }

    public static DateTime getToday()
    {
        DateTime date = DateTime.Now;
        return new DateTime(date.Year, date.Month, date.Day);
    }
}
