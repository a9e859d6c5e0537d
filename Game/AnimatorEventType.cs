/// <summary>
/// The character's actions sent to its model's animator as AnimatorEvent (PlayerModelController
/// plays the AnimatorControl clip of each).
/// </summary>
public enum AnimatorEventType
{
	Run,
	Resurrection,
	Jump,
	Roll,
	Turn_Left,
	Turn_Right,
	HighJump,
	Fall_To_Ground,
	Hurt,
	Fall,
	Dead,
}
