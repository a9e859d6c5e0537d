/// <summary>
/// What a push page offers (PushUI, PushManager): a role, pet, rider, skin or piece of equipment,
/// a gift set, the prop gift, or one picked at random. None is no offer; OpenPanel is the page
/// that only opens (the runner's failure page).
/// </summary>
public enum PushType
{
	None = 0,
	Role,
	Pet,
	Rider,
	Skin,
	Equip,
	RoleGift,
	PetGift,
	RiderGift,
	Prop,
	Random,
	OpenPanel,
}
