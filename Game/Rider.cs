using System.Collections.Generic;

/// <summary>
/// A rider (mount) of RiderConfig: its item id (930 and up), skill (a SkillV2 id), grades, the pay
/// configs that unlock it and level it at once, its level range, the paid steps each level needs
/// (as Equipment's upgradeCounts), its levels (RiderLevelConfig ids, from level 1) and whether its
/// skill button shows in a run (useable above 0). The *Str fields are parsed as Equipment's are.
/// </summary>
public class Rider
{
	public int itemId;
	public int skillId;
	public string gradeSpriteName = "";
	public string smallLogo = "";
	public int unlockPayItemId;
	public int quickPayItemId;
	public int minLevel = 1;
	public int maxLevel = 5;
	public int useable = 1;
	public string strUpgradeCount = "";
	public List<int> upgradeCounts;
	public string levelInfoIdsStr = "";
	public List<int> levelInfoIds;

	public void Init()
	{
		if (!Equipment.resolve(ref strUpgradeCount, out upgradeCounts))
			UnityEngine.Debug.LogError("解析坐骑升级次数出错");
		if (!Equipment.resolve(ref levelInfoIdsStr, out levelInfoIds))
			UnityEngine.Debug.LogError("解析坐骑等级出错");
	}
}
