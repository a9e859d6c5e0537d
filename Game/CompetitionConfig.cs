using UnityEngine;
using System;
/// <summary>
/// 这是赛事配置信息
/// </summary>
[Serializable]
public class CompetitionConfig
{
	public int Id;

	/// <summary>
	/// A comma-separated list of integers, and every piece must parse.
	/// </summary>
	public string freeitem_ids;//这是免费道具对应的道具ID们

	public string freeitem_needNums;//这是免费道具对应的道具需要花费的数量
}
