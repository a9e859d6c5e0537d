/// <summary>
/// The run's endless mode as the game over screen reads it (G_DataType.CurEndlessType): none, the
/// countries' run, the calls run; GameDataConst holds the red envelope runs.
/// </summary>
public enum GameLevelType
{
	NO_ENDLESS = -1,
	ENDLESS_OTHER = 0,
	ENDLESS_CALL = 1,
}
