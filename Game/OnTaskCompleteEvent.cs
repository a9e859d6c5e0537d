/// <summary>Raised by TaskManager when a task is completed.</summary>
public class OnTaskCompleteEvent : GameEvent
{
	public const string EVENT_TYPE = "OnTaskCompleteEvent";
	public MainTaskModel task;

	public OnTaskCompleteEvent(MainTaskModel task)
		: base(EVENT_TYPE)
	{
		this.task = task;
	}
}
