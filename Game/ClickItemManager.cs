/*
 * Keeps one static list of ClickItem objects, shared by all code in the process; it starts empty.
 */
using System.Collections.Generic;

/// <summary>
/// 点步的物体（类似于道具系统那块）
/// </summary>
public class ClickItemManager
{
	public static List<ClickItem> clickItems = new List<ClickItem>();
}
