/// <summary>
/// The player was hurt by something that stays on the road (a catching obstacle): the hit follows
/// an obstacle's rules, with no obstacle removed.
/// </summary>
public class CharacterGetHurtEvent : GameEvent
{
	public const string EVT_TAG = "CHARACTER_GET_HURT_EVT";

	public CharacterGetHurtEvent() : base(EVT_TAG)
	{
	}
}
