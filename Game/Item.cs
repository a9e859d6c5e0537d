/// <summary>
/// One kind of item and how many the player has of it: currencies, props, roles, pets, riders,
/// skins, equipment, fragments, VIP...
/// <para>
/// The descriptive fields come from the item table (Resources/config/itemattrs.json); Count and
/// Level are the player's. An Item got from ItemManager.GetItem is the inventory's own entry:
/// change its numbers through ItemManager (which saves them and tells listeners), or set them
/// directly and call Save. An Item from CloneItem, from a list in a config, or made with new is a plain value
/// (a reward to show, a price) that is not part of the inventory.
/// </para>
/// </summary>
public class Item
{
	/// <summary>The item's id (an ItemID value).</summary>
	public int itemId;
	/// <summary>How many the player has (or, for a plain value, how many it stands for).</summary>
	public int Count;
	/// <summary>The item's level (roles, pets, riders, equipment, VIP...).</summary>
	public int Level;
	public string name = "";
	public string description = "";
	/// <summary>The item's icon in the UI atlas.</summary>
	public string spriteName = "";
	/// <summary>The item's kind: "role", "pet", "rider", "skin", "equipment", "fragment", "prop", "card"...; "" for none.</summary>
	public string tag = "";
	/// <summary>The id of the item's price in the pay config (PayConfigManager.getPayConfig).</summary>
	public int price;
	/// <summary>A rank or threshold that goes with the item where a table needs one (PrivilegeUI's spin costs).</summary>
	public int quality;

	/// <summary>
	/// Saves this entry's Count and Level as they are now, without telling listeners. Does nothing
	/// for an Item that is not the inventory's entry.
	/// </summary>
	public void Save()
	{
		ItemManager.instance.SaveEntry(this);
	}

	internal Item Copy()
	{
		return (Item)MemberwiseClone();
	}

	public override string ToString()
	{
		return "Item " + itemId + " (" + name + ") x" + Count + " Lv" + Level;
	}
}
