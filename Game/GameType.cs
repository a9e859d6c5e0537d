/*
 * Defines serializable data holders: a position triple with a head-icon point, and a
 * per-competition config that keeps its reward item IDs and counts as strings.
 */
using UnityEngine;

[System.Serializable]
public class PositionData
{
    public Vector3 from;
    public Vector3 to;
    public Vector3 HeadIconPosition;
}

/// <summary>
/// 每个活动的静态配置（客户端只读取）
/// </summary>
[System.Serializable]
public class CompetitionConfig
{
    public int competition_id = 0;
    public int buystar_payid = 0;
    //额外获取奖励活动需要的物品的ID
    public string freeitem_ids = "";

    //额外获取奖励活動需要的物品的ID對應的物品的數量
    public string freeitem_needNums = "";

};
