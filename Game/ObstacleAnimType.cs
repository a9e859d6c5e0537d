/// <summary>
/// An obstacle's animation: its clip as set, or the idle loop (its clip looping, with its idle clips
/// played now and then).
/// </summary>
public enum ObstacleAnimType
{
	无,
	待机循环,
}
