/// <summary>
/// The pet Animator's state number (the int parameter "AnimaState" that PetAnimsCtrl sets);
/// Idle is the Animator's default 0.
/// </summary>
public enum AnimatorState
{
	Idle,
	Tap,
	Feed,
	Boat,
	Upgrade,
	Born,
}
