/// <summary>Raised by RiderModelManager when a rider's model has been downloaded (riderId: its item id).</summary>
public class OnRiderModelDownloadedEvent : GameEvent
{
	public const string EVENT_TYPE = "OnRiderModelDownloadedEvent";
	public int riderId;

	public OnRiderModelDownloadedEvent(int riderId)
		: base(EVENT_TYPE)
	{
		this.riderId = riderId;
	}
}
