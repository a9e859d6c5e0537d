/// <summary>
/// Holds a copy of one level's display data taken from a ModelLevelMessage. The constructor copies
/// the star thresholds into a new array, so changing starConditions here leaves the level's own
/// array alone. It also copies the icon, target ID, unit, tween icon, minimum number and level
/// type.
/// </summary>
public class ModelLevelGameMessage
{
    public ModelLevelGameMessage(ModelLevelMessage message)
    {
        this.starConditions = new int[message.getStarCondition().Length];
        System.Array.Copy(message.getStarCondition(), this.starConditions, this.starConditions.Length);

        this.iconSpriteName = message.iconSpriteName;

        this.targetID = message.levelTargetID;

        this.unit = message.Unit;

        this.gameRewardTweenIconSpriteName = message.gameTweenIconSprite;

        this.minNumber = message.minNumber;

        this.levelType = message.levelType;
    }

    public string iconSpriteName;

    public int[] starConditions;

    public int targetID;

    public string unit;

    public string gameRewardTweenIconSpriteName;

    public float minNumber;

    public int levelType;


}
