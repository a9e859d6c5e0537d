using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The riders (mounts): their table (Resources/config/riderCfg.json, a RiderConfig) and levels
/// ("riderlevelattrs"), loaded by Initialize (DataController at start; instance is null before).
/// The rider in use is G_DataType.RIDER (-1 for none); a change is raised under
/// "OnRiderEquipChangeEvent".
/// <para>
/// Riders are asked for by item id (930 and up) or by index from 0, as the callers have them
/// (the runner keeps the index). A level past a rider's last reads the last.
/// </para>
/// </summary>
public class RiderManager
{
	const int RIDER_FIRST_ID = (int)ItemID.HORSE;
	const string RIDER_TABLE = "riderCfg";
	const string RIDER_LEVEL_TABLE = "riderlevelattrs";

	public static RiderManager instance;

	public RiderConfig mConfig;

	readonly Dictionary<int, Rider> riderMap = new Dictionary<int, Rider>();
	readonly Dictionary<int, RiderLevelConfig> levelMap = new Dictionary<int, RiderLevelConfig>();
	readonly GameEvent mEquipChangeEvent = new GameEvent("OnRiderEquipChangeEvent");

	public static void Initialize()
	{
		if (instance == null)
			instance = new RiderManager();
		instance.Load();
		if (RiderModelManager.Instance != null)
			RiderModelManager.Instance.Initialize();
	}

	void Load()
	{
		RiderConfig config = new RiderConfig();
		if (FileUtil.loadConfig(RIDER_TABLE, ref config, OnCfgUpdateResult, false))
		{
			mConfig = config;
			riderMap.Clear();
			foreach (Rider rider in mConfig.mRiders)
			{
				rider.Init();
				riderMap[rider.itemId] = rider;
			}
		}
		List<RiderLevelConfig> levelRows = new List<RiderLevelConfig>();
		if (FileUtil.loadConfig(RIDER_LEVEL_TABLE, ref levelRows, OnCfgUpdateResult, false))
		{
			levelMap.Clear();
			foreach (RiderLevelConfig cfg in levelRows)
			{
				cfg.Init();
				levelMap[cfg.id] = cfg;
			}
		}
	}

	void OnCfgUpdateResult(string cfgName)
	{
		Load();
	}

	public int RiderCount
	{
		get { return riderMap.Count; }
	}

	/// <summary>The rider's row; null for an id with none.</summary>
	public Rider getRider(int riderId)
	{
		Rider rider;
		riderMap.TryGetValue(ToRiderId(riderId), out rider);
		return rider;
	}

	/// <summary>The rider's level (from 1); null when the rider has no levels.</summary>
	public RiderLevelConfig getRiderLevelCfg(int riderId, int level)
	{
		Rider rider = getRider(riderId);
		if (rider == null || rider.levelInfoIds.Count == 0)
			return null;
		int index = Mathf.Clamp(level, 1, rider.levelInfoIds.Count) - 1;
		RiderLevelConfig cfg;
		levelMap.TryGetValue(rider.levelInfoIds[index], out cfg);
		return cfg;
	}

	// ---- the rider in use ----

	/// <summary>The rider in use (its item id), -1 for none.</summary>
	public int curRiderId
	{
		get { return GameDataManager.getCurrentRiderId(); }
		set
		{
			if (value == curRiderId)
				return;
			GameDataManager.setVal(G_DataType.RIDER, value);
			GameEventDispatcher.dispatcherEvent(this, mEquipChangeEvent);
		}
	}

	/// <summary>The skill of the rider in use; -1 for none.</summary>
	public int curRiderSkillID
	{
		get
		{
			Rider rider = getRider(curRiderId);
			return rider == null ? -1 : rider.skillId;
		}
	}

	/// <summary>
	/// Rides the first owned rider whose model is here, or none; called when the rider in use has
	/// lost its model.
	/// </summary>
	public void UseValidateRider()
	{
		int newRiderId = -1;
		foreach (Rider rider in riderMap.Values)
		{
			if (ItemManager.instance.GetItem(rider.itemId).Count > 0 && RiderModelManager.Instance.HasRiderModel(rider.itemId))
			{
				newRiderId = rider.itemId;
				break;
			}
		}
		curRiderId = newRiderId;
		Debug.LogError("坐骑模型丢失，更改携带坐骑为：" + newRiderId);
	}

	// ---- owning and levelling ----

	public bool isAllRiderGot()
	{
		foreach (Rider rider in riderMap.Values)
			if (ItemManager.instance.GetItem(rider.itemId).Count <= 0)
				return false;
		return true;
	}

	/// <summary>Gives the player every rider, each at least at its first level.</summary>
	public void UnLockAllRider()
	{
		foreach (Rider rider in riderMap.Values)
		{
			Item item = ItemManager.instance.GetItem(rider.itemId);
			if (item.Count <= 0)
				ItemManager.instance.AddItem(rider.itemId, 1);
			if (item.Level < rider.minLevel)
				ItemManager.instance.UpgradeItemTo(rider.itemId, rider.minLevel);
		}
	}

	/// <summary>Sets each rider's skill to the cooldown and duration of the rider's level, as EquipmentManage.initSkillV2 does.</summary>
	public void initRiderSkill()
	{
		foreach (Rider rider in riderMap.Values)
		{
			SkillV2 skill = SkillConfigManager.getSkill(rider.skillId);
			if (skill == null)
				continue;
			int level = Mathf.Max(1, ItemManager.instance.GetItem(rider.itemId).Level);
			if (skill.durationList.Count > 0)
				skill.duration = skill.durationList[Mathf.Min(level, skill.durationList.Count) - 1];
			if (skill.cdTimeList.Count > 0)
				skill.cdTime = skill.cdTimeList[Mathf.Min(level, skill.cdTimeList.Count) - 1];
		}
	}

	/// <summary>The paid steps toward the rider's next level (as EquipmentManage counts them); 1 at a new level.</summary>
	public int getRiderUpgradeCount(int riderId)
	{
		return PlayerUtils.GetInt(UpgradeCountKey(riderId), 1);
	}

	public void setRiderUpgradeCount(int riderId, int count)
	{
		PlayerUtils.Save(UpgradeCountKey(riderId), count);
	}

	static string UpgradeCountKey(int riderId)
	{
		riderId = ToRiderId(riderId);
		return "rider_level_counts_" + riderId + "_" + ItemManager.instance.GetItem(riderId).Level;
	}

	static int ToRiderId(int riderId)
	{
		return riderId >= 0 && riderId < RIDER_FIRST_ID ? riderId + RIDER_FIRST_ID : riderId;
	}
}
