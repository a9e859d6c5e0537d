/// <summary>Raised by PetModelManager when a pet's model has been downloaded (petId: the pet's item id).</summary>
public class OnPetModelDownloadedEvent : GameEvent
{
	public const string EVENT_TYPE = "OnPetModelDownloadedEvent";
	public int petId;

	public OnPetModelDownloadedEvent(int petId)
		: base(EVENT_TYPE)
	{
		this.petId = petId;
	}
}
