/// <summary>
/// What a pickup on the road gives (PickupData.type): none is a plain coin; the others are counted
/// for the run under their own key in GameDataManager (the treasure boxes and the collected cards
/// the run screens show). The pause page counts the boxes as BOX_ITEM.
/// </summary>
public enum PickUpType
{
	none,
	BOX,
	BOX_ITEM = BOX,
	COLLECT_CARDS,
}
