using UnityEngine;
using System;
/// <summary>
/// 这是转盘的广播信息
/// </summary>
[Serializable]
public class BigWheelBroadCastConfig
{
	public int id;//这是广播的ID
	/// <summary>
	/// Rows of the active version are summed into allBroadCastchance.
	/// </summary>
	public int chance=100;//这个概率用来生成广播的人名和物品
	public string nameElements;//这是广播框名字信息，和物品一起产生广播
	
	public int competition_version;//这条广播所属的赛事版本
	
}
