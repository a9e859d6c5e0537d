/// <summary>
/// The kind of a pre-level offer (PropPageConfig.type): props, a model, or one of the gift packs.
/// </summary>
public enum PropConfigType
{
	Normal = 0,
	Model,
	PropGift,
	RoleGift,
	PetGift,
	RiderGift,
}
