/// <summary>
/// The current run's measures, which the runner adds to as it goes: the time run, in seconds, the
/// distance rowed, in metres, and the score (the distance plus the combo and obstacle points).
/// </summary>
public static class DynamicData
{
    public static float RunTime;
    public static float RunDistance;
    public static float RunScore;
}
