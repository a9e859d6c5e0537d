/// <summary>
/// The game mode a run was started in (G_DataType.G_Game_Model); LTUIInterface logs where any
/// other mode was entered from.
/// </summary>
public enum GameModel
{
	RacingGame = 0,
}
