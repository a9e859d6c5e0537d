/// <summary>Raised by PetAnimsCtrl when a pet starts another animation.</summary>
public class PetUIAnimChangeEvent : GameEvent
{
	public const string EVENT_TYPE = "PetUIAnimChangeEvent";
	public PetAnimState animState;

	public PetUIAnimChangeEvent(PetAnimState animState)
		: base(EVENT_TYPE)
	{
		this.animState = animState;
	}
}
