using System.Collections.Generic;

/// <summary>
/// One level of a rider (table "riderlevelattrs", keyed by id; Rider.levelInfoIds lists a rider's
/// levels from level 1): its bonus and the bonuses shown (AdditionItem ids), grade sprite,
/// description and the pay config of the upgrade to it. propertyInfosStr is parsed as Equipment's
/// lists are.
/// </summary>
public class RiderLevelConfig
{
	public int id;
	public int additionId;
	public int upgradePayConfigId;
	public string gradeSpriteName = "";
	public string desc = "";
	public string propertyInfosStr = "";
	public List<int> propertyInfos;

	public void Init()
	{
		if (!Equipment.resolve(ref propertyInfosStr, out propertyInfos))
			UnityEngine.Debug.LogError("解析坐骑等级信息出错");
	}
}
