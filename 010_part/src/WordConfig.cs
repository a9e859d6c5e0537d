/// <summary>
/// The words of rewards: a reward string is "itemId_count".
/// </summary>
public class WordConfig
{
	public static Item ParseReward(string reward)
	{
		string[] parts = reward.Split('_');
		Item item = new Item();
		item.itemId = int.Parse(parts[0]);
		item.Count = parts.Length > 1 ? int.Parse(parts[1]) : 1;
		Item row = ItemManager.instance.GetItem(item.itemId);
		item.name = row.name;
		item.spriteName = row.spriteName;
		item.tag = row.tag;
		return item;
	}

	/// <summary>The alert of a reward given: "获得金币x100".</summary>
	public static string GiveAward(string reward)
	{
		Item item = ParseReward(reward);
		return "获得" + item.name + "x" + item.Count;
	}
}
