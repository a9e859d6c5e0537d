using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The roles: their table (Resources/config/roleattrs.json, RoleAttr rows by item id from 100),
/// their levels ("rolelevelattrs") and skins ("skinattrs"), loaded by Initialize (DataController
/// at start). The role in use is G_DataType.ROLE.
/// <para>
/// Roles are asked for by item id or by index from 0 (id - 100), as the callers have them; skins
/// by id or by item id (ItemID.SKIN + id). A level past a role's last reads the last.
/// </para>
/// </summary>
public class RoleManager
{
	const int ROLE_FIRST_ID = (int)ItemID.GIRL;
	const string ROLE_TABLE = "roleattrs";
	const string ROLE_LEVEL_TABLE = "rolelevelattrs";
	const string SKIN_TABLE = "skinattrs";
	// The gift box shown on the stage for a gift set (GiftController).
	const string GIFT_MODEL = "Players/Gift/RoleGift";

	static RoleManager s_instance;

	public static RoleManager instance
	{
		get
		{
			if (s_instance == null)
				s_instance = new RoleManager();
			return s_instance;
		}
	}

	readonly List<RoleAttr> roles = new List<RoleAttr>();
	readonly Dictionary<int, RoleAttr> roleMap = new Dictionary<int, RoleAttr>();
	readonly Dictionary<int, RoleLevelAttr> levelMap = new Dictionary<int, RoleLevelAttr>();
	readonly Dictionary<int, Skin> skinMap = new Dictionary<int, Skin>();

	public void Initialize()
	{
		List<RoleAttr> roleRows = new List<RoleAttr>();
		if (FileUtil.loadConfig(ROLE_TABLE, ref roleRows, OnCfgUpdateResult, false))
		{
			roles.Clear();
			roleMap.Clear();
			foreach (RoleAttr attr in roleRows)
			{
				attr.Init();
				roles.Add(attr);
				roleMap[attr.roleId] = attr;
			}
		}
		List<RoleLevelAttr> levelRows = new List<RoleLevelAttr>();
		if (FileUtil.loadConfig(ROLE_LEVEL_TABLE, ref levelRows, OnCfgUpdateResult, false))
		{
			levelMap.Clear();
			foreach (RoleLevelAttr attr in levelRows)
				levelMap[attr.id] = attr;
		}
		List<Skin> skinRows = new List<Skin>();
		if (FileUtil.loadConfig(SKIN_TABLE, ref skinRows, OnCfgUpdateResult, false))
		{
			skinMap.Clear();
			foreach (Skin skin in skinRows)
				skinMap[skin.id] = skin;
		}
		if (RoleModelManager.Instance != null)
			RoleModelManager.Instance.Initialize();
	}

	void OnCfgUpdateResult(string cfgName)
	{
		Initialize();
	}

	// ---- the role in use ----

	/// <summary>The role in use (its item id).</summary>
	public int curRoleID
	{
		get { return GameDataManager.getVali(G_DataType.ROLE); }
		set { GameDataManager.setVal(G_DataType.ROLE, ToRoleId(value)); }
	}

	/// <summary>The skin index the current role wears in a run.</summary>
	public int getNewSkinID()
	{
		return getSkinIDWithRoleID(curRoleID);
	}

	// ---- roles ----

	public int getRoleCount()
	{
		return roles.Count;
	}

	/// <summary>A new list of the roles, in table order (RoleAttr sorts by showIndex).</summary>
	public List<RoleAttr> GetRoleAttrs()
	{
		return new List<RoleAttr>(roles);
	}

	/// <summary>The role's row; null for an id with none.</summary>
	public RoleAttr getRoleAttr(int roleId)
	{
		RoleAttr attr;
		roleMap.TryGetValue(ToRoleId(roleId), out attr);
		return attr;
	}

	/// <summary>The row of the role's level (from 1); null when the role has no levels.</summary>
	public RoleLevelAttr getRoleLevelAttr(int roleId, int level)
	{
		RoleAttr attr = getRoleAttr(roleId);
		if (attr == null || attr.levelInfoIds.Count == 0)
			return null;
		int index = Mathf.Clamp(level, 1, attr.levelInfoIds.Count) - 1;
		RoleLevelAttr levelAttr;
		levelMap.TryGetValue(attr.levelInfoIds[index], out levelAttr);
		return levelAttr;
	}

	public bool isAllRoleGot()
	{
		foreach (RoleAttr attr in roles)
			if (ItemManager.instance.GetItem(attr.roleId).Count <= 0)
				return false;
		return true;
	}

	/// <summary>How many roles run in the all-star race.</summary>
	public int getAllStarCount()
	{
		int count = 0;
		foreach (RoleAttr attr in roles)
			if (attr.allStar == 1)
				count++;
		return count;
	}

	/// <summary>Whether the player has every all-star role (what the all-star package sells).</summary>
	public bool isAllStarPackage()
	{
		foreach (RoleAttr attr in roles)
			if (attr.allStar == 1 && ItemManager.instance.GetItem(attr.roleId).Count <= 0)
				return false;
		return true;
	}

	/// <summary>Gives the player every role, each at least at its first level.</summary>
	public void UnlockAllRole()
	{
		foreach (RoleAttr attr in roles)
		{
			Item item = ItemManager.instance.GetItem(attr.roleId);
			if (item.Count <= 0)
				ItemManager.instance.AddItem(attr.roleId, 1);
			if (item.Level < attr.minLevel)
				ItemManager.instance.UpgradeItemTo(attr.roleId, attr.minLevel);
		}
	}

	/// <summary>
	/// The role a run relays to: the first owned role other than the current one, else the first
	/// one not owned (which the run offers to buy).
	/// </summary>
	public int getUnlockRoleID()
	{
		int cur = curRoleID;
		int notOwned = -1;
		foreach (RoleAttr attr in roles)
		{
			if (attr.roleId == cur)
				continue;
			if (ItemManager.instance.GetItem(attr.roleId).Count > 0)
				return attr.roleId;
			if (notOwned < 0)
				notOwned = attr.roleId;
		}
		return notOwned >= 0 ? notOwned : cur;
	}

	// ---- the current role's bonuses in a run ----

	/// <summary>The current role's bonus to the chance of a drop (a fraction for a rate).</summary>
	public float PlayerItemDropAdd()
	{
		AdditionItem add = CurrentRoleAddition();
		switch (add.dropAddType)
		{
		case AdditionType.Rate:
			return add.dropAddValue / 100f;
		case AdditionType.NUMBIC:
			return add.dropAddValue;
		}
		return 0;
	}

	/// <summary>
	/// Whether the current role revives by itself after `resurrections` revives this run: a flat
	/// bonus gives that many revives, a rate that chance in each death.
	/// </summary>
	public bool PlayerResurrectAdd(int resurrections)
	{
		AdditionItem add = CurrentRoleAddition();
		switch (add.resurrectionAddType)
		{
		case AdditionType.NUMBIC:
			return resurrections < add.resurrectionAddValue;
		case AdditionType.Rate:
			return Random.Range(0f, 100f) < add.resurrectionAddValue;
		}
		return false;
	}

	// The in-game bonus of the current role at its level (RoleAttr.gamePropertyInfos, as
	// AdditionManager counts it).
	AdditionItem CurrentRoleAddition()
	{
		RoleAttr attr = getRoleAttr(curRoleID);
		int level = ItemManager.instance.GetItem(curRoleID).Level;
		int id = -1;
		if (attr != null && level >= 1 && level <= attr.gamePropertyInfos.Count)
			id = attr.gamePropertyInfos[level - 1];
		return AdditionManager.instance.GetAddition(id);
	}

	// ---- skins ----

	/// <summary>The skin by its id or its item id; null for none.</summary>
	public Skin getSkin(int skinId)
	{
		Skin skin;
		skinMap.TryGetValue(ToSkinId(skinId), out skin);
		return skin;
	}

	/// <summary>
	/// The role whose skin it is (by skin id or item id), with the skin's index in its skinIds;
	/// -1 (and an index of -1) when no role has it.
	/// </summary>
	public int findSkinOwner(int skinId, ref int skinIndex)
	{
		skinId = ToSkinId(skinId);
		foreach (RoleAttr attr in roles)
		{
			int index = attr.skinIds.IndexOf(skinId);
			if (index >= 0)
			{
				skinIndex = index;
				return attr.roleId;
			}
		}
		skinIndex = -1;
		return -1;
	}

	/// <summary>The index of the skin the role wears: its chosen one, the first while none is chosen.</summary>
	public int getSkinIDWithRoleID(int roleId)
	{
		RoleAttr attr = getRoleAttr(roleId);
		return attr == null ? 0 : Mathf.Max(0, attr.SelectedSkin);
	}

	/// <summary>
	/// The role's look as the model's animations number it (its skins were roles once): the worn
	/// skin's index + 1.
	/// </summary>
	public int getOldRoleID(int roleId)
	{
		return getSkinIDWithRoleID(roleId) + 1;
	}

	public bool isAllSkinGot(int roleId)
	{
		RoleAttr attr = getRoleAttr(roleId);
		if (attr == null)
			return true;
		foreach (int skinId in attr.skinIds)
			if (ItemManager.instance.GetItem((int)ItemID.SKIN + skinId).Count <= 0)
				return false;
		return true;
	}

	// ---- models ----

	/// <summary>The role's model wearing the skin (index); -1 for the skin the role wears.</summary>
	public RoleModelItem getRoleModel(int roleId, int skinIndex = -1)
	{
		roleId = ToRoleId(roleId);
		if (skinIndex < 0)
			skinIndex = getSkinIDWithRoleID(roleId);
		return RoleModelManager.Instance.loadRoleModel(roleId, skinIndex);
	}

	/// <summary>A new gift box for the stage (StartSceneCtrl shows gift sets on it).</summary>
	public GameObject getRoleGiftModel()
	{
		return Object.Instantiate(Resources.Load(GIFT_MODEL, typeof(GameObject))) as GameObject;
	}

	// ---- ids ----

	static int ToRoleId(int roleId)
	{
		return roleId >= 0 && roleId < ROLE_FIRST_ID ? roleId + ROLE_FIRST_ID : roleId;
	}

	static int ToSkinId(int skinId)
	{
		return skinId >= (int)ItemID.SKIN ? skinId - (int)ItemID.SKIN : skinId;
	}
}
