/// <summary>
/// Sounds the level screens ask the game to play (ModelLevelInf.PlayMusic).
/// </summary>
public enum PlayMusicID
{
    切换界面,
    获得奖励,
}
