/// <summary>
/// Where collected rewards come from, for the collect log (LogSender.SendCollectInfo). The level
/// screens log their rewards (the card draw, the map's drop box) as 14.
/// </summary>
public static class PutModuleID
{
    public const int DropBox = 14;
}
