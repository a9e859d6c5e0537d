/// <summary>
/// The movement state a CharacterStateChangeEvent switches the character to: the lane run
/// (CharacterControl.running) or the spline run (CharacterControl.splineRun).
/// </summary>
public enum CharacterStateType
{
	Running,
	SplineRun,
}
