/// <summary>
/// Raised by PetManager under "OnPetEquipChangeEvent" when the pet carried on the boat changes
/// (item ids, -1 for none).
/// </summary>
public class OnPetEquipChangeEvent : GameEvent
{
	public const string EVENT_TYPE = "OnPetEquipChangeEvent";
	public int curPetId;
	public int prePetId;

	public OnPetEquipChangeEvent(int curPetId, int prePetId)
		: base(EVENT_TYPE)
	{
		this.curPetId = curPetId;
		this.prePetId = prePetId;
	}
}
