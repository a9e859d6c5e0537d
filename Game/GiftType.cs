/// <summary>
/// The gift packs GiftUI offers: the ZXJ package (item 123: a role, a rider and an equipment), all
/// the roles, all the pets.
/// </summary>
public enum GiftType
{
	ZJGift,
	Role,
	Pet,
}
