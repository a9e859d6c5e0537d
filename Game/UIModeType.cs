/// <summary>
/// How the level HUD fills its bar: PropRace by the race goal (minNumber), Normal by the stars.
/// </summary>
public enum UIModeType
{
    Normal,
    PropRace,
}
