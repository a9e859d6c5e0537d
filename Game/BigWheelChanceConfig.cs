using UnityEngine;
using System;

/// <summary>
/// 这是转盘每颗星所使用的概率配置
/// </summary>
[Serializable]
public class BigWheelChanceConfig
{
	public int id;//概率档次ID
	public string chances;//多组概率数据组成的字符串
	
	/// <summary>
	/// The manager loads all rows without filtering on this value.
	/// </summary>
	public int competition_version;//这个概率档次所属的赛事版本
}
