/*
 * Copies one VipLevelMessage into display fields. A positive time becomes a day count with the 天
 * suffix, and zero or less becomes 终身.
 */
using System.Collections.Generic;

public class VIPPanelShowMessage
{
    public int levelID;
    public string levelName;
    public List<Item> dailyRewards;
    public List<string> showMessages;
    public string time;
    public string iconName;
    public string vipNameSpriteName;
    public string adPriceSpriteName;
    public VIPPanelShowMessage(VipLevelMessage message)
    {
        this.levelID = message.level;
        this.levelName = message.name;
        this.dailyRewards = message.getVipProps();
        this.time = message.time > 0 ? message.time + "天" : "终身";
        this.iconName = message.IconName;
    }
}
