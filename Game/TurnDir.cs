/// <summary>
/// The turn the player asked for at a fork (Character.SetTurnInput).
/// </summary>
public enum TurnDir
{
	None,
	Left,
	Right,
}
