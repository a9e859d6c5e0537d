/// <summary>
/// How an obstacle moves: it stands still, follows a curve, goes between two points, or follows a
/// broken line (ObstacleComponent.type).
/// </summary>
public enum ObstacleType
{
	静止,
	曲线移动,
	两点移动,
	折线移动,
}
