/// <summary>
/// What a task counts (TaskManager.onTaskProgress): the runner's actions (param 1 jump, 2 roll,
/// 3 left, 4 right), revivals, and games played.
/// </summary>
public enum TaskType
{
	kitty_action,
	kitty_revive,
	palyGameTime,
}
