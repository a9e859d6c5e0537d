/// <summary>
/// The player's health ran out (Healthy): the game goes to its Die state and the player's death
/// flow (revival or game over) starts.
/// </summary>
public class CharacterDieEvent : GameEvent
{
	public const string EVT_TAG = "CHARACTER_DIE_EVT";

	public CharacterDieEvent() : base(EVT_TAG)
	{
	}
}
