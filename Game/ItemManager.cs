using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The player's inventory: an Item (count and level) for every item id.
/// <para>
/// Names, icons, tags and prices come from the shipped item table "itemattrs"
/// (Resources/config/itemattrs.json, a list of Item rows). A row's Count and Level are what a new
/// player starts with (the level is also the level an item has before it is first gained); an id
/// with no row is a blank item with nothing of it.
/// </para>
/// <para>
/// Every change is saved at once with the player's data (a file named by MD5Code under
/// persistentDataPath, see FileUtil) and read back on the first use after a start. A change of
/// count raises ItemCountChangeEvent and a change of level ItemUpgradeEvent through
/// GameEventDispatcher, after the change is saved.
/// </para>
/// </summary>
public class ItemManager
{
	// The shipped item table (Resources/config/itemattrs.json).
	const string ITEM_TABLE = "itemattrs";

	static readonly string SAVE_NAME = MD5Code.Encode("_ITEM_FILE");

	// One saved entry (the saved file is a list of them).
	class SavedItem
	{
		public int itemId;
		public int count;
		public int level;
	}

	static ItemManager s_instance;

	/// <summary>The inventory, loaded on first use.</summary>
	public static ItemManager instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new ItemManager();
				s_instance.Load();
			}
			return s_instance;
		}
	}

	readonly Dictionary<int, Item> table = new Dictionary<int, Item>();
	readonly Dictionary<int, Item> items = new Dictionary<int, Item>();
	// Entries that were ever changed; the saved file holds these.
	readonly HashSet<int> saved = new HashSet<int>();

	ItemManager()
	{
	}

	// ---- reading ----

	/// <summary>The inventory's entry for the item (never null; an item never gained has Count 0).</summary>
	public Item GetItem(int itemId)
	{
		Item item;
		if (!items.TryGetValue(itemId, out item))
		{
			item = NewEntry(itemId);
			items[itemId] = item;
		}
		return item;
	}

	public Item GetItem(ItemID itemId)
	{
		return GetItem((int)itemId);
	}

	/// <summary>The entry for an id given as another enum whose values are item ids (PropType).</summary>
	public Item GetItem(Enum itemId)
	{
		return GetItem(Convert.ToInt32(itemId, CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// A new Item, not part of the inventory, describing `count` of the item (a reward, a price):
	/// the table's name, icon, tag and price, and the table's level.
	/// </summary>
	public Item CloneItem(int itemId, int count)
	{
		Item item = Template(itemId).Copy();
		item.Count = count;
		return item;
	}

	/// <summary>The inventory's entries with that tag (every item of the table and every item gained), by id.</summary>
	public List<Item> getItemsByTag(string tag)
	{
		SortedSet<int> ids = new SortedSet<int>(table.Keys);
		ids.UnionWith(items.Keys);
		List<Item> list = new List<Item>();
		foreach (int id in ids)
		{
			Item item = GetItem(id);
			if (item.tag == tag)
				list.Add(item);
		}
		return list;
	}

	// ---- changing ----

	/// <summary>
	/// Adds `count` of the item (a negative count takes some away, never below 0) and returns its
	/// entry. Nothing happens for 0.
	/// </summary>
	public Item AddItem(int itemId, int count)
	{
		Item item = GetItem(itemId);
		if (count == 0)
			return item;
		long next = (long)item.Count + count;
		item.Count = (int)Math.Max(0, Math.Min(int.MaxValue, next));
		Changed(item);
		GameEventDispatcher.dispatcherEvent(this, new ItemCountChangeEvent((ItemID)itemId, item.Count));
		return item;
	}

	public Item AddItem(ItemID itemId, int count)
	{
		return AddItem((int)itemId, count);
	}

	/// <summary>
	/// Spends `count` of the item: true when the player had that many (they are taken away);
	/// false, with nothing changed, when there are too few or count is negative. Spending 0 succeeds
	/// and changes nothing.
	/// </summary>
	public bool UseItem(int itemId, int count)
	{
		if (count < 0 || GetItem(itemId).Count < count)
			return false;
		AddItem(itemId, -count);
		return true;
	}

	public bool UseItem(ItemID itemId, int count)
	{
		return UseItem((int)itemId, count);
	}

	/// <summary>Raises the item's level by `levels` (never below 0).</summary>
	public void UpgradeItem(int itemId, int levels)
	{
		Item item = GetItem(itemId);
		SetLevel(item, (long)item.Level + levels);
	}

	public void UpgradeItem(ItemID itemId, int levels)
	{
		UpgradeItem((int)itemId, levels);
	}

	/// <summary>Sets the item's level (never below 0); reports even when the level stays the same.</summary>
	public void UpgradeItemTo(int itemId, int level)
	{
		SetLevel(GetItem(itemId), level);
	}

	public void UpgradeItemTo(ItemID itemId, int level)
	{
		UpgradeItemTo((int)itemId, level);
	}

	// ---- inside ----

	/// <summary>Item.Save: saves the entry if it is the inventory's own.</summary>
	internal void SaveEntry(Item item)
	{
		Item own;
		if (item != null && items.TryGetValue(item.itemId, out own) && own == item)
			Changed(item);
	}

	void SetLevel(Item item, long level)
	{
		item.Level = (int)Math.Max(0, Math.Min(int.MaxValue, level));
		Changed(item);
		GameEventDispatcher.dispatcherEvent(this, new ItemUpgradeEvent((ItemID)item.itemId));
	}

	void Changed(Item item)
	{
		saved.Add(item.itemId);
		Save();
	}

	Item Template(int itemId)
	{
		Item row;
		if (table.TryGetValue(itemId, out row))
			return row;
		row = new Item();
		row.itemId = itemId;
		return row;
	}

	Item NewEntry(int itemId)
	{
		Item item = Template(itemId).Copy();
		item.itemId = itemId;
		return item;
	}

	void Load()
	{
		List<Item> rows = null;
		if (FileUtil.loadConfig(ITEM_TABLE, ref rows, null, false) && rows != null)
		{
			foreach (Item row in rows)
			{
				if (row == null)
					continue;
				row.name = row.name ?? "";
				row.description = row.description ?? "";
				row.spriteName = row.spriteName ?? "";
				row.tag = row.tag ?? "";
				table[row.itemId] = row;
			}
		}
		else
		{
			Debug.LogError("ItemManager: the item table " + ITEM_TABLE + " is missing; items have no names");
		}

		List<SavedItem> list = null;
		if (FileUtil.loadConfig(SAVE_NAME, ref list, null, false) && list != null)
		{
			foreach (SavedItem s in list)
			{
				if (s == null)
					continue;
				Item item = GetItem(s.itemId);
				item.Count = Math.Max(0, s.count);
				item.Level = Math.Max(0, s.level);
				saved.Add(s.itemId);
			}
		}
	}

	void Save()
	{
		List<SavedItem> list = new List<SavedItem>();
		SortedSet<int> ids = new SortedSet<int>(saved);
		foreach (int id in ids)
		{
			Item item = GetItem(id);
			list.Add(new SavedItem { itemId = id, count = item.Count, level = item.Level });
		}
		FileUtil.writeConfigToFile(SAVE_NAME, list, true);
	}
}
