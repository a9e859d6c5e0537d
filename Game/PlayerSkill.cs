using System.Collections.Generic;

/// <summary>
/// A skill the player upgrades with coins (table "player_skill_cfg", DataController.playerSkills):
/// its item (the skill's level is the item's level), its top level and the price of each upgrade
/// (PlayerSKillLevelCfg ids, levelIds[n] for the one from level n; "1,2,3" in levelIdsStr). A
/// top level of 0 is the number of those.
/// </summary>
public class PlayerSkill
{
	public int itemId;
	public int maxLevel;
	public string levelIdsStr = "";
	public List<int> levelIds;

	public void Init()
	{
		if (!Equipment.resolve(ref levelIdsStr, out levelIds))
			UnityEngine.Debug.LogError("解析玩家技能等级出错");
		if (maxLevel <= 0)
			maxLevel = levelIds.Count;
	}
}
