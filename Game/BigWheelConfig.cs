using UnityEngine;
using System;
/// <summary>
/// 这是转盘的档次配置
/// </summary>
[Serializable]
public class BigWheelConfig
{
	/// <summary>
	/// This id is what gets saved per player and per version.
	/// </summary>
	public int id;//这是转盘档次的ID
	public string use_itemids ="";//玩一次转盘所需要的道具信息
	public string use_itemnums ="";//玩一次转盘所需要的道具数量信息

	public string results = "";//转盘的结果配置

	public string chancesid="";//对应的概率档次表
	public string fromserver="";
	public string ifsingle="";
	public int rewarditem_id;//这是转盘做出奖励的道具ID

	/// <summary>
	/// Tiers are grouped by this value when the manager is initialised.
	/// </summary>
	public int competition_version;//这个档次所属的赛事版本

}
