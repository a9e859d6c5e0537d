/// <summary>
/// The player met a death that no health saves (an invisible obstacle marks a fall off the road):
/// its Healthy dies with this death type.
/// </summary>
public class CharacterGetDeathEvent : GameEvent
{
	public const string EVT_TAG = "CHARACTER_GET_DEATH_EVT";
	public DeathType deathType;

	public CharacterGetDeathEvent(DeathType deathType) : base(EVT_TAG)
	{
		this.deathType = deathType;
	}
}
