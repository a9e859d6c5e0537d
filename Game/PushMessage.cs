using System.Collections.Generic;

/// <summary>
/// A push offer (table "pushCfg", PushManager): after which levels (model level ids, "3,4"; every
/// level when empty), results (win: 0 any, 1 a win, 2 a loss) and pages (resurrect: 1 the revive
/// page, 0 the result page) it shows, and what it offers: a role, pet, rider, skin (its item) or
/// piece of equipment, or a kind of offer by its PushType number (a gift set, the prop gift).
/// A notice (table "pushNoticeCfg") is the text of an offer's kind, {0} the item's name and {1}
/// the level it goes to.
/// </summary>
public class PushMessage
{
	public int id;
	public string levelsStr = "";
	public List<int> levels;
	public int win;
	public int resurrect;
	public int type;
	public int roleId;
	public int petId;
	public int riderId;
	public int skinId;
	public int equipId;
	public string message = "";

	public void Init()
	{
		if (!Equipment.resolve(ref levelsStr, out levels))
			UnityEngine.Debug.LogError("解析推送关卡出错");
	}

	/// <summary>The kind of offer: the type given, else that of the first thing offered, else Random.</summary>
	public PushType calcType()
	{
		if (type > 0)
			return (PushType)type;
		if (roleId > 0)
			return PushType.Role;
		if (petId > 0)
			return PushType.Pet;
		if (riderId > 0)
			return PushType.Rider;
		if (skinId > 0)
			return PushType.Skin;
		if (equipId > 0)
			return PushType.Equip;
		return PushType.Random;
	}

	public bool Matches(int level, bool isWin, bool isResurrect)
	{
		return (levels.Count == 0 || levels.Contains(level))
			&& (win == 0 || win == (isWin ? 1 : 2))
			&& resurrect == (isResurrect ? 1 : 0);
	}

	internal PushMessage Copy()
	{
		return (PushMessage)MemberwiseClone();
	}
}
