/// <summary>Raised by ItemManager when the count of an item changes.</summary>
public class ItemCountChangeEvent : GameEvent
{
	public const string EVENT_TYPE = "ItemCountChangeEvent";

	/// <summary>The item whose count changed.</summary>
	public ItemID itemId;
	/// <summary>How many the player has now.</summary>
	public int nums;

	public ItemCountChangeEvent(ItemID itemId, int nums)
		: base(EVENT_TYPE)
	{
		this.itemId = itemId;
		this.nums = nums;
	}
}
