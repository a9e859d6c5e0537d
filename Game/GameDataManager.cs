using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's global values: an int (or text) for each G_DataType key, some keys with numbered
/// sub-slots (STATISTICS, Disposable), and values under the keys of other tables' enums
/// (PickUpType, GlobalConfigID...), which are kept apart from the G_DataType ones.
/// <para>
/// A value never set reads as its plain default: 0 ("" for text), except ROLE 100 (the first
/// role), RIDER and PET -1 (none), MODEL_LEVEL_VALUE -999 (not in a model level), ENDLESS_GAME
/// -1 (GameLevelType.NO_ENDLESS, a plain run) and the props a 20-diamond purchase in a run gives,
/// G_GOLD_MAGNET_NUM and G_GOLD_SHIELD_NUM 4 (BuyDiamondType's d20_magnet4, d20_shield4). So
/// PAY_CONFIRM reads 0, which asks for no second confirmation.
/// </para>
/// <para>
/// The values are saved with the player's data (a file under persistentDataPath, written when a
/// value changes) and read back on the first use after a start. ResetInGame clears the counters
/// of one run (coins, pickups and revivals of the run).
/// </para>
/// The bool taken by getVali/getValstr chose between the value from the config server and the
/// local one; there is no server, so both read the local value.
/// </summary>
public static class GameDataManager
{
	struct Key : IEquatable<Key>
	{
		public readonly Type table;
		public readonly int id;
		public readonly int sub;

		public Key(Type table, int id, int sub)
		{
			this.table = table;
			this.id = id;
			this.sub = sub;
		}

		public bool Equals(Key other) { return table == other.table && id == other.id && sub == other.sub; }
		public override bool Equals(object obj) { return obj is Key && Equals((Key)obj); }
		public override int GetHashCode() { return (table.GetHashCode() * 31 + id) * 31 + sub; }
	}

	// One saved value (the saved file is a list of them). The key is saved by member name, so
	// saved values keep their keys when members are added to an enum.
	class SavedValue
	{
		public string table;
		public string key;
		public int sub;
		public string value;
	}

	static readonly string SAVE_NAME = MD5Code.Encode("_GAME_DATA");

	static readonly Dictionary<G_DataType, int> defaults = new Dictionary<G_DataType, int>
	{
		{ G_DataType.ROLE, 100 },
		{ G_DataType.RIDER, -1 },
		{ G_DataType.PET, -1 },
		{ G_DataType.MODEL_LEVEL_VALUE, -999 },
		{ G_DataType.ENDLESS_GAME, (int)GameLevelType.NO_ENDLESS },
		{ G_DataType.G_GOLD_MAGNET_NUM, 4 },
		{ G_DataType.G_GOLD_SHIELD_NUM, 4 },
	};

	/// <summary>The counters of one run (with an endless race's amount), cleared by ResetInGame.</summary>
	static readonly G_DataType[] runCounters =
	{
		G_DataType.CURRENT_COINS, G_DataType.COLLECTION_COIN, G_DataType.G_ENCRYPT_COINS_ROUND,
		G_DataType.ACTIVITY_PICK, G_DataType.PLAYER_RESURRECTION, G_DataType.G_resurrection_times,
		G_DataType.COLLECTION, G_DataType.EndlessRun,
	};

	static Dictionary<Key, string> values;
	static readonly Dictionary<ItemID, int> costItems = new Dictionary<ItemID, int>();

	/// <summary>Reads the saved values; later calls do nothing (the values are also read on first use).</summary>
	public static void Initialize()
	{
		Load();
	}

	/// <summary>Starts a run: its counters (coins, pickups, revivals of the run) go back to 0.</summary>
	public static void ResetInGame()
	{
		Load();
		bool changed = false;
		foreach (G_DataType key in runCounters)
			changed |= RemoveAll(typeof(G_DataType), (int)key);
		if (changed)
			Save();
	}

	// ---- ints ----

	public static int getVali(G_DataType key)
	{
		return ReadInt(typeof(G_DataType), (int)key, 0, Default(key));
	}

	public static int getVali(G_DataType key, bool fromServer)
	{
		return getVali(key);
	}

	/// <summary>The value in sub-slot `sub` of key (sub-slot 0 is the key's plain value).</summary>
	public static int getVali(G_DataType key, int sub)
	{
		return ReadInt(typeof(G_DataType), (int)key, sub, sub == 0 ? Default(key) : 0);
	}

	public static T getVali<T>(G_DataType key)
	{
		return ConvertTo<T>(getVali(key));
	}

	/// <summary>A value kept under another table's key (a PickUpType count, a GlobalConfigID setting).</summary>
	public static int getVali(Enum key)
	{
		return ReadInt(TableOf(key), IdOf(key), 0, 0);
	}

	public static T getVali<T>(Enum key)
	{
		return ConvertTo<T>(getVali(key));
	}

	public static void setVal(G_DataType key, int value)
	{
		Write(typeof(G_DataType), (int)key, 0, Format(value));
	}

	/// <summary>Sets a value under another table's key (GlobalConfigID...).</summary>
	public static void setVal<T>(Enum key, T value)
	{
		Write(TableOf(key), IdOf(key), 0, Format(value));
	}

	public static void addVal(G_DataType key, int amount)
	{
		setVal(key, getVali(key) + amount);
	}

	/// <summary>Adds to sub-slot `sub` of key.</summary>
	public static void addVal(G_DataType key, int sub, int amount)
	{
		Write(typeof(G_DataType), (int)key, sub, Format(getVali(key, sub) + amount));
	}

	// ---- text ----

	public static string getValstr(G_DataType key, bool fromServer)
	{
		string text = Read(typeof(G_DataType), (int)key, 0);
		if (text != null)
			return text;
		int d;
		return defaults.TryGetValue(key, out d) ? Format(d) : "";
	}

	// ---- what the player uses now ----

	/// <summary>The channel this build is made for.</summary>
	public static GameChannel getCurrentChannel()
	{
		return GameChannel.None;
	}

	/// <summary>The role in use: its item id (100 and up).</summary>
	public static int getCurrentRoleId()
	{
		return getVali(G_DataType.ROLE);
	}

	/// <summary>The role in use as an index from 0 (item id - 100).</summary>
	public static int getCurrentRoleIndex()
	{
		return getCurrentRoleId() - ROLE_FIRST_ID;
	}

	/// <summary>The rider (mount) in use: its item id (930 and up), -1 for none.</summary>
	public static int getCurrentRiderId()
	{
		return getVali(G_DataType.RIDER);
	}

	/// <summary>The rider in use as an index from 0 (item id - 930), -1 for none.</summary>
	public static int getCurrentRiderIndex()
	{
		int id = getCurrentRiderId();
		return id < RIDER_FIRST_ID ? -1 : id - RIDER_FIRST_ID;
	}

	/// <summary>The pet in use: its item id (31 and up), -1 for none.</summary>
	public static int getCurrentPetId()
	{
		return getVali(G_DataType.PET);
	}

	/// <summary>
	/// Records that `count` of item `id` were spent (ammunition, consumables): a running total per
	/// item for this start, and a line in the log.
	/// </summary>
	public static void addCostItem(ItemID id, int count)
	{
		int total;
		costItems.TryGetValue(id, out total);
		costItems[id] = total + count;
		Debug.Log("GameDataManager: spent " + count + " of item " + (int)id + " (" + (total + count) + " this session)");
	}

	const int ROLE_FIRST_ID = 100;
	const int RIDER_FIRST_ID = 930;

	// ---- storage ----

	static int Default(G_DataType key)
	{
		int d;
		return defaults.TryGetValue(key, out d) ? d : 0;
	}

	static Type TableOf(Enum key)
	{
		return key == null ? typeof(Enum) : key.GetType();
	}

	static int IdOf(Enum key)
	{
		return key == null ? 0 : System.Convert.ToInt32(key, CultureInfo.InvariantCulture);
	}

	static string Format<T>(T value)
	{
		if (value == null)
			return "";
		if (value is Enum)
			return System.Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
		IFormattable f = value as IFormattable;
		return f != null ? f.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
	}

	// Every value is set as an int; the typed reads convert the int read.
	static T ConvertTo<T>(int value)
	{
		return (T)System.Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
	}

	static int ReadInt(Type table, int id, int sub, int defaultValue)
	{
		string text = Read(table, id, sub);
		if (text == null)
			return defaultValue;
		int value;
		if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			return value;
		double d;
		if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
			return (int)d;
		return defaultValue;
	}

	static string Read(Type table, int id, int sub)
	{
		Load();
		string text;
		return values.TryGetValue(new Key(table, id, sub), out text) ? text : null;
	}

	static void Write(Type table, int id, int sub, string text)
	{
		if (table == typeof(Enum))
			return;
		Load();
		Key key = new Key(table, id, sub);
		string old;
		if (values.TryGetValue(key, out old) && old == text)
			return;
		values[key] = text;
		Save();
	}

	static bool RemoveAll(Type table, int id)
	{
		List<Key> remove = new List<Key>();
		foreach (Key k in values.Keys)
			if (k.table == table && k.id == id)
				remove.Add(k);
		foreach (Key k in remove)
			values.Remove(k);
		return remove.Count > 0;
	}

	static void Load()
	{
		if (values != null)
			return;
		values = new Dictionary<Key, string>();
		List<SavedValue> saved = null;
		if (!FileUtil.loadConfig(SAVE_NAME, ref saved, null, false) || saved == null)
			return;
		foreach (SavedValue v in saved)
		{
			Type table = v == null ? null : FindTable(v.table);
			if (table == null || string.IsNullOrEmpty(v.key))
				continue;
			object key;
			try
			{
				key = Enum.Parse(table, v.key);
			}
			catch (ArgumentException)
			{
				continue;
			}
			values[new Key(table, System.Convert.ToInt32(key, CultureInfo.InvariantCulture), v.sub)] = v.value ?? "";
		}
	}

	static void Save()
	{
		List<SavedValue> list = new List<SavedValue>();
		foreach (KeyValuePair<Key, string> kv in values)
		{
			object key = Enum.ToObject(kv.Key.table, kv.Key.id);
			list.Add(new SavedValue { table = kv.Key.table.FullName, key = key.ToString(), sub = kv.Key.sub, value = kv.Value });
		}
		FileUtil.writeConfigToFile(SAVE_NAME, list, true);
	}

	static Type FindTable(string name)
	{
		if (string.IsNullOrEmpty(name))
			return null;
		if (name == typeof(G_DataType).FullName)
			return typeof(G_DataType);
		Type t = typeof(GameDataManager).Assembly.GetType(name) ?? Type.GetType(name);
		return t != null && t.IsEnum ? t : null;
	}
}
