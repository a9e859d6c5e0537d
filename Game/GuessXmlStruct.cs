using System;
using UnityEngine;


/// <summary>
/// One rule set of the guessing game, read from the GuessConfigList file; several entries can share
/// a competition_version, and init picks among them.
/// </summary>
[Serializable]
public class GuessConfig
{
    /// <summary>
    /// 编号
    /// </summary>
    /// 1
    /// 2
    public int id;
    /// <summary>
    /// 使用道具编号
    /// </summary>
    /// 1547
    /// 1547
    public int use_itemid;
    /// <summary>
    /// 使用道具数量
    /// </summary>
    /// 1
    /// 1
    public int use_itemnum;
    /// <summary>
    /// 奖励道具编号
    /// </summary>
    /// 1495
    /// 1495
    public int rewarditem_id;
    /// <summary>
    /// 级别
    /// </summary>
    /// 1
    /// 1
    public int competition_version;
    /// <summary>
    /// 继续使用道具编号
    /// </summary>
    /// 1549
    /// 1549
    public int continue_itemid;
    /// <summary>
    /// 继续使用道具编号数量
    /// </summary>
    /// 1
    /// 1
    public int coutinue_itemnum;
    /// <summary>
    /// 图片路径
    /// </summary>
    /// Textures/img_34.png
    /// Textures/img_34.png
    public string imagepath = "";
    /// <summary>
    /// 数字概率
    /// </summary>
    /// 1:2,2:5,3:10,4:28,5:53
    /// 1:2,2:5,3:10,4:28,5:53
    public string chances = "";
    /// <summary>
    /// 是否从服务器获取概率
    /// </summary>
    public string fromserver = "";
    /// <summary>
    /// 是否记录星星
    /// </summary>
    /// 1
    /// 1
    public string ifsavestars = "";
    /// <summary>
    /// 是否组合图片
    /// </summary>
    /// 1
    /// 1
    public string ifsingle = "";
}
/// <summary>
/// One light colour read from the PaoMaDengColorsConfigList file; the channels are stored as whole
/// numbers.
/// </summary>
[Serializable]
public class PaoMaDengColorsConfig
{
    /// <summary>
    /// 颜色id
    /// </summary>
    public int colorid;
    /// <summary>
    /// r
    /// </summary>
    public int r;
    /// <summary>
    /// g
    /// </summary>
    public int g;
    /// <summary>
    /// b
    /// </summary>
    public int b;
    /// <summary>
    /// a
    /// </summary>
    public int a;
}

/// <summary>
/// One fake win announcement; its chance is a relative weight, and Start adds up all of them into
/// allchance, so an entry's share is chance divided by that total.
/// </summary>
[Serializable]
public class GuessBroadCastConfig
{
    /// <summary>
    /// 序号
    /// </summary>
    public int id;
    /// <summary>
    /// 道具信息
    /// </summary>
    /// 恭喜玩家获取啤酒*1
    /// 恭喜玩家获取回金币*1
    public string desc = "";
    /// <summary>
    /// 道具数量
    /// </summary>
    /// 1
    /// 1
    public int itemnum;
    /// <summary>
    /// 道具名称
    /// </summary>
    /// 啤酒
    /// 回金币
    public string itemname = "";
    /// <summary>
    /// 概率
    /// </summary>
    /// 20
    /// 20
    public int chance;
}
