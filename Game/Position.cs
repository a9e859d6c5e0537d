/// <summary>
/// Which of the three lanes the character stands on (Character.CheckTrack).
/// </summary>
public enum Position
{
	Left,
	Middle,
	Right,
}
