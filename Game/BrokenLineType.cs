/// <summary>A stretch of a broken-line path: walked, or jumped (with the path's start speed and gravity).</summary>
public enum BrokenLineType
{
	移动,
	跳跃,
}
