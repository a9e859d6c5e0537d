/// <summary>
/// Fixed texts and sprite names of the level screens.
/// </summary>
public static class ConstType
{
    // The result panel's title art for a win and a loss.
    public const string WIN_SPRTENAME = "result_win";
    public const string LOSE_SPRITENAME = "result_lose";
    // The red-envelope result art: this prefix and the level's score (4 after a loss).
    public const string c_lose_spriteName = "red_lose_";
    // The stamina widget's count once stamina is permanent.
    public const string PERMANENT_PHYSICAL = "无限";
}
