/// <summary>
/// Moves a character to a lane (-1, 0 or 1): sent when a bounce lands the character on another
/// lane.
/// </summary>
public class CharacterChangeTrackEvent : GameEvent
{
	public const string EVT_TAG = "CHARACTER_CHNAGE_TRACK_EVT";
	public CharacterControl characterCtrl;
	public int targetTrackId;

	public CharacterChangeTrackEvent(CharacterControl characterCtrl, int targetTrackId) : base(EVT_TAG)
	{
		this.characterCtrl = characterCtrl;
		this.targetTrackId = targetTrackId;
	}
}
