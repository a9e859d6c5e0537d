/// <summary>
/// Four feeding outcomes with implicit values 0 to 3, where Success is 3.
/// </summary>
public enum FeedResult
{
	InsufficientFood,
	ReachToMaxLevel,
	EvoLimited,
	Success,
}
