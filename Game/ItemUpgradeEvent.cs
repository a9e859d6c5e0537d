/// <summary>
/// Raised by ItemManager when the level of an item is set (UpgradeItem, UpgradeItemTo), also when
/// it is set to the level it had: a paid step that does not raise the level still reports.
/// </summary>
public class ItemUpgradeEvent : GameEvent
{
	public const string EVENT_TYPE = "ItemUpgradeEvent";

	/// <summary>The item whose level was set.</summary>
	public ItemID itemId;

	public ItemUpgradeEvent(ItemID itemId)
		: base(EVENT_TYPE)
	{
		this.itemId = itemId;
	}
}
