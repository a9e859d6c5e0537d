/// <summary>
/// Switches a character's movement state (CharacterEventReceiver): sent by GroundManager when the
/// player enters a segment, Running for a lane road, SplineRun for a spline one.
/// </summary>
public class CharacterStateChangeEvent : GameEvent
{
	public const string EVT_TAG = "CHARACTER_STATE_CHANGE_EVT";
	public CharacterStateType characterStateType;
	public CharacterControl playerControl;

	public CharacterStateChangeEvent(CharacterStateType characterStateType, CharacterControl playerControl) : base(EVT_TAG)
	{
		this.characterStateType = characterStateType;
		this.playerControl = playerControl;
	}
}
