/// <summary>
/// A character ran into an obstacle; the sender is the ObstacleComponent, which the receiver
/// knocks away or destroys.
/// </summary>
public class CharacterGetObstacleEvent : GameEvent
{
	public const string EVT_TAG = "CHARACTER_GET_OBSTACLE_EVT";
	public CharacterControl playerControl;

	public CharacterGetObstacleEvent(CharacterControl playerControl) : base(EVT_TAG)
	{
		this.playerControl = playerControl;
	}
}
