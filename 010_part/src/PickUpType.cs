/// <summary>
/// What a pickup on the road gives (PickupData.type): none is a plain coin; the others are counted
/// for the run under their own key in GameDataManager (the treasure boxes, the box items and the
/// collected cards the run screens show).
/// </summary>
public enum PickUpType
{
	none,
	BOX,
	BOX_ITEM,
	COLLECT_CARDS,
}
