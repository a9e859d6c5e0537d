/*
 * One VIP level's row: level, name, reward string and bound model item and level, with defaults
 * set at construction.
 */
using System.Collections.Generic;


/// <summary>
/// 每级vip及奖励的各需要信息的类
/// </summary>
public class VipMessage
{
    public int level = 0;            // vip等级
    public string rewards = "1_2";       // vip等奖励物资
    public string vipName = "钻石VIP";     // vip等名称
    // 以下是拓展字段
    public int additionId = 1; // VIP加成信息
    public int bindItemId = 100; // 绑定的vip模型
    public int bindItemLevel = 1; // 绑定的vip模型等级
    // rewards:vip等级对应的奖励物品，格式为tableId_itemId,多种物品用,隔开。
    // vipName:vip对应的名称。
    // 拓展字段：
    // additionId:VIP加成信息id,用于描述vip会员等级带来的加成效果

    public int timeToRefresh = 100; // 多少秒自动刷新
    /// <summary>
    /// 获取奖奖品列表
    /// </summary>
    /// <returns>奖品物品列表</returns>
    public List<Item> getRewards()
    {
        // Each comma-separated entry needs an underscore, or currReward[1] throws. A non-numeric
        // part becomes 0, since TryParse writes 0 on failure; the default 1_2 clones one item from
        // 1 and 2.
        string[] rewardStrs = rewards.Split(',');
        int len = rewardStrs.Length;
        List<Item> items = new List<Item>();
        for (int i = 0; i < len; i++)
        {
            string rewardStr = rewardStrs[i];
            string[] currReward = rewardStr.Split('_');

            int tableId = -1;
            int itemId = -1;

            int.TryParse(currReward[0], out tableId);
            int.TryParse(currReward[1], out itemId);

            Item item = ItemManager.instance.CloneItem(tableId, itemId);
            items.Add(item);
        }
        return items;
    }

    public void Init()
    {
    }
}
