/// <summary>
/// The words of rewards: a reward string is "itemId_count".
/// </summary>
public class WordConfig
{
	public static Item ParseReward(string reward)
	{
		string[] parts = reward.Split('_');
		return ItemManager.instance.CloneItem(int.Parse(parts[0]), parts.Length > 1 ? int.Parse(parts[1]) : 1);
	}

	/// <summary>The alert of a reward given: "获得金币x100".</summary>
	public static string GiveAward(string reward)
	{
		Item item = ParseReward(reward);
		return "获得" + item.name + "x" + item.Count;
	}
}
