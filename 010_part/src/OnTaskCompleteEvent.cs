/// <summary>A task was completed (TaskManager); the task notice shows it.</summary>
public class OnTaskCompleteEvent : GameEvent
{
	public const string EVT_TAG = "OnTaskCompleteEvent";
	public MainTaskModel task;

	public OnTaskCompleteEvent(MainTaskModel task) : base(EVT_TAG)
	{
		this.task = task;
	}
}
