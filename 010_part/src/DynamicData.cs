/// <summary>
/// The current run's measures, which the runner adds to as it goes: the time run, in seconds, and
/// the distance rowed, in metres.
/// </summary>
public static class DynamicData
{
    public static float RunTime;
    public static float RunDistance;
}
