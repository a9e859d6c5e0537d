using System.Collections.Generic;

/// <summary>
/// An offer of the page before a level (table "propPageCfg", PropPageManager): its kind (type, as
/// PropUI's PropConfigType numbers it), how it shows (isPush: 0 with a buy button, 1 without, 2 not
/// at all), its text, the items it sells ("itemId_count,..." in itemsStr, made into items by Init),
/// its price (the pay config payConfigItem, used for a prop offer when useConfigPrice is above 0),
/// the levels it is offered on ("3,4,5"; every level when empty) and its weight among them.
/// </summary>
public class PropPageConfig
{
	public int id;
	public int type;
	public int isPush;
	public string desc = "";
	public string itemsStr = "";
	public List<Item> items = new List<Item>();
	public int payConfigItem;
	public int useConfigPrice;
	public string levelsStr = "";
	public List<int> levels;
	public int rate = 1;

	public void Init()
	{
		items.Clear();
		if (!string.IsNullOrEmpty(itemsStr))
		{
			foreach (string pair in itemsStr.Split(','))
			{
				string[] parts = pair.Split('_');
				int itemId, count;
				if (parts.Length == 2 && int.TryParse(parts[0], out itemId) && int.TryParse(parts[1], out count))
					items.Add(ItemManager.instance.CloneItem(itemId, count));
				else
					UnityEngine.Debug.LogError("解析关前推送物品出错: " + pair);
			}
		}
		if (!Equipment.resolve(ref levelsStr, out levels))
			UnityEngine.Debug.LogError("解析关前推送关卡出错");
	}

	public bool IsOfferedOn(int level)
	{
		return levels.Count == 0 || levels.Contains(level);
	}
}
