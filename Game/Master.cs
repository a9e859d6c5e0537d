/// <summary>
/// The run's shared state: what the game is doing now (waiting to start, running, paused, dead,
/// level won), which the runner's scripts all check each frame, and how the character moves.
/// </summary>
public static class Master
{
	public static GameState GameState = GameState.NONE;
	public static GameMode gameMode = GameMode.NormalRun;
}
