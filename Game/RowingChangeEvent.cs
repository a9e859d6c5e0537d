/// <summary>
/// The player starts or stops rowing (RowingChanger): its model plays the rowing loop while
/// isRowing holds.
/// </summary>
public class RowingChangeEvent : GameEvent
{
	public const string EVT_TAG = "ROWING_CHANGE_EVT";
	public bool isRowing;
	public PlayerControl playerControl;

	public RowingChangeEvent(bool isRowing, PlayerControl playerControl) : base(EVT_TAG)
	{
		this.isRowing = isRowing;
		this.playerControl = playerControl;
	}
}
