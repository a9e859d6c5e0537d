/// <summary>Raised when the runner picks up a pet (petId: its item id); the HUD's skill button follows it.</summary>
public class PickUpPetEvent : GameEvent
{
	public const string EVENT_TYPE = "PickUpPetEvent";
	public int petId;

	public PickUpPetEvent(int petId)
		: base(EVENT_TYPE)
	{
		this.petId = petId;
	}
}
