/*
 * Describes one VIP level. Init parses Daily_Props_Str into items through VipHelp, so getVipProps
 * returns null until Init has run.
 */
using System;
using System.Collections.Generic;


/// <summary>
/// VIP 数据
/// </summary>
[Serializable]
public class VipLevelMessage : IComparable
{
	public int level;
	public string name;
    public int time;
    public int payItemId;
	public string Daily_Props_Str;
    private List<Item> _Vip_Props;
    public int priceEarnTotal = 8888;//模拟数据

    public int additionId;
    public string IconName;
	public void Init()
	{
        _Vip_Props = new List<Item>();
        _Vip_Props = VipHelp.changeStringToItems(Daily_Props_Str);
        UnityEngine.Debug.Log(showMessage());
	}

	public string showMessage()
	{
		return "VIP等级为：" + level + "级\t名称是：" + name + "\t" + Daily_Props_Str;
	}

    public List<Item> getVipProps()
    {
        return _Vip_Props;
    }

    /// <summary>
    /// Instances sort by level. A null or non-VipLevelMessage argument compares lower, so it sorts
    /// first.
    /// </summary>
    public int CompareTo(object obj)
    {
        VipLevelMessage msg = obj as VipLevelMessage;

        if (msg == null)
        {
            return 1;
        }

        return level.CompareTo(msg.level);
    }
}
