/// <summary>
/// An action of a character for its model to play (the sender is the character's CharacterControl;
/// its PlayerModelController plays it). param: 1 for a turn back, the death clip, the health on a
/// revival, 1 for a fall.
/// </summary>
public class AnimatorEvent : GameEvent
{
	public const string EVT_TAG = "ANIMATOR_EVT";
	public AnimatorEventType type;
	public int param;

	public AnimatorEvent(AnimatorEventType type, int param = 0) : base(EVT_TAG)
	{
		this.type = type;
		this.param = param;
	}
}
