using System.Collections.Generic;

/// <summary>
/// One pack of rewards a super egg can give (a row of the shipped table "eggRewardPacks"):
/// itemId is the item the pack goes with (the pet or rider the egg was opened for), -1 for any.
/// </summary>
[System.Serializable]
public class EggRewardPack
{
	public int itemId = -1;
	public List<Item> items = new List<Item>();

	/// <summary>The pack's rewards as new items (names and icons from the item table).</summary>
	public List<Item> getItems()
	{
		List<Item> ret = new List<Item>();
		foreach (Item item in items)
		{
			ret.Add(ItemManager.instance.CloneItem(item.itemId, item.Count));
		}
		return ret;
	}
}
