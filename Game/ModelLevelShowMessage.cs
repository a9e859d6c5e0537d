using System.Collections.Generic;

/// <summary>
/// What the level details panel shows of a level: its star goals and their rewards, its goal text
/// (a format with {0} to {3}), its likely drops and the rewards of the player's VIP level.
/// </summary>
public class ModelLevelShowMessage
{
    public int id;
    public int starNumber;
    public string[] starTargets;
    public List<Item>[] Star_Reward;
    public string target;
    public List<Item> vipReward;
    public List<string> probablyRewardSpriteName;
    public ModelLevelMessage Full_Message;

    public ModelLevelShowMessage(ModelLevelMessage message, int starNumber, int vipLevel)
    {
        id = message.levelID;
        this.starNumber = starNumber;
        starTargets = message.getTargetsDescription();
        Star_Reward = message.getStarReward();
        target = message.finishDescription;
        vipReward = message.getVIPRewardByVIPLevel(vipLevel);
        probablyRewardSpriteName = message.getLevelRewardSpriteNames();
        Full_Message = message;
    }
}
