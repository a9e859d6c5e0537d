/*
 * One serializable row of the wheel light color table, loaded as a list by the manager.
 */
using UnityEngine;
using System;

/// <summary>
/// 这是转盘在移动时，灯的颜色的配置表
/// </summary>

[Serializable]
public class BigWheelDengColorsConfig
{
	public int id;//这是配置表id

	public string light_colors="";
	public string grey_colors="";

}
