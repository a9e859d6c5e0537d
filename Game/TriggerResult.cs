/// <summary>
/// What an obstacle does to the character that runs into it: a plain hit (knocked away or hurting),
/// a bounce to its target, a speed-up, or showing its pickup groups.
/// </summary>
public enum TriggerResult
{
	碰撞击飞,
	弹跳,
	加速,
	生成收集物组,
}
