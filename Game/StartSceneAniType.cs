/// <summary>
/// The menu stage's camera turns (StartSceneCtrl): to the pets, the riders, the equipment, and back
/// near to the role.
/// </summary>
public enum StartSceneAniType
{
	TURN_TO_LEFT,
	TURN_TO_RIGHT,
	TURN_TO_UP,
	TURN_TO_NEAR,
}
