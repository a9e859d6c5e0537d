/// <summary>
/// The red envelope runs' endless modes, beside GameLevelType's.
/// </summary>
public class GameDataConst
{
	public const int VALUE_ENDLESS_RED_JUMP = 2;
	public const int VALUE_ENDLESS_NO_NORMAL = 3;
}
