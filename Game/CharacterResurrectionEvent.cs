/// <summary>
/// The player came back to life (PlayerControl.Resurrection): its model and animation restart.
/// </summary>
public class CharacterResurrectionEvent : GameEvent
{
	public const string EVT_TAG = "CHARACTER_RESURRECTION_EVT";

	public CharacterResurrectionEvent() : base(EVT_TAG)
	{
	}
}
