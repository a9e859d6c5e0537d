using UnityEngine;

/// <summary>
/// Throws a character from startPos to target (world positions) along a jump with the forward
/// speed speedX and the given gravity: sent by a springboard obstacle.
/// </summary>
public class CharacterBounceEvent : GameEvent
{
	public const string EVT_TAG = "CHARACTER_BOUNCE_EVT";
	public CharacterControl playerControl;
	public Vector3 startPos;
	public Vector3 target;
	public float speedX;
	public float gravity;

	public CharacterBounceEvent(CharacterControl playerControl, Vector3 startPos, Vector3 target, float speedX, float gravity) : base(EVT_TAG)
	{
		this.playerControl = playerControl;
		this.startPos = startPos;
		this.target = target;
		this.speedX = speedX;
		this.gravity = gravity;
	}
}
