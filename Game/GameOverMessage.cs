using System.Collections.Generic;

/// <summary>
/// A finished level run: the stars won, the best before it, and the completion items rolled from
/// the level's drop odds (granted by ModelLevelManager.gameOverAndGetReward).
/// </summary>
public class GameOverMessage : ModelLevelShowMessage
{
    public int bestStarNum;
    public List<Item> rewardItems;
    public string[] starTarget;

    public GameOverMessage(ModelLevelMessage message, int starNumber, int vipLevel, int bestStarNum)
        : base(message, starNumber, vipLevel)
    {
        this.bestStarNum = bestStarNum;
        rewardItems = message.getLevelCompleteReward();
        starTarget = starTargets;
    }
}
