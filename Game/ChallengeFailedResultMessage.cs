/// <summary>
/// A run that ended early: the level and the result it reached, which is scored as the run's end.
/// </summary>
public class ChallengeFailedResultMessage
{
    public ModelLevelMessage Full_Message;
    public int targetPoint;

    public ChallengeFailedResultMessage(ModelLevelMessage message, int resultNum)
    {
        Full_Message = message;
        targetPoint = resultNum;
    }
}
