/// <summary>
/// The direction of a swipe on the run screen (Character's last lane input, CharacterState.HandleSwipe).
/// None: no swipe this frame.
/// </summary>
public enum SwipeDir
{
	None,
	Left,
	Right,
	Up,
	Down,
}
