/// <summary>Raised when the run's exclusive equipment has been bought (GameRunUI.setBuyEquipment), heard by PlayerControl.</summary>
public class EquipmentUpdateEvent : GameEvent
{
	public const string EVENT_TYPE = "EquipmentUpdateEvent";

	public EquipmentUpdateEvent()
		: base(EVENT_TYPE)
	{
	}
}
