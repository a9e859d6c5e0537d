/// <summary>
/// How the runner moves now (Master.gameMode): along the track lanes, or along a segment's spline.
/// </summary>
public enum GameMode
{
	NormalRun,
	SplineRun,
}
