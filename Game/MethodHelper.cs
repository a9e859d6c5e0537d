/*
 * Static helpers. One finds an item's display sprite name, using the small logo of a rider or an
 * equipment piece when the item is tagged that way. The other formats a gain message for the
 * game's tip view.
 */
using UnityEngine;

public static class MethodHelper
{
	public const int c_itemIDZXJPackage = 123;
	#region 特定物品图标
	/// <summary>
	/// 获取物品图标名称,针对paomadeng
	/// </summary>
	/// <param name="itemID">Item I.</param>
	private static int s_itemID = -2;
	private static string s_spriteName;
	/// <summary>
	/// Only the last lookup is cached, so a repeat call with the same itemID returns the stored
	/// name without querying the managers. s_itemID starts at -2 to mark that nothing is cached
	/// yet.
	/// </summary>
	public static string getItemSpriteName(int itemID)
	{
		if(s_itemID == itemID)
		{
			return s_spriteName;
		}
		s_itemID = itemID;
		Item item = ItemManager.instance.GetItem(s_itemID);
		if(item.tag == null)
		{
			s_spriteName = item.spriteName;
			return s_spriteName;
		}
		switch(item.tag)
		{
		case "rider":
			Rider r =  RiderManager.instance.getRider(item.itemId);
			s_spriteName = r.smallLogo;
			break;
		case "equipment":
			Equipment eq = EquipmentManage.instance.getEquipment(item.itemId);
			s_spriteName = eq.smallLogo;
			break;
		default:
			s_spriteName = item.spriteName;
			break;
		}
		
		return s_spriteName;
	}
	#endregion
	
	#region 显示提示信息
	/// <summary>
	/// Type 0 shows a "gained name:number" line, type 1 adds the 元 currency suffix, and type 2
	/// shows name+number. Any other type shows nothing.
	/// </summary>
	public static void showTipMessage(string name, string number, int type = 0)
	{
		switch(type)
		{
		case 0:
			GameRunUI.instance.showViewTips("获得"+name+":"+number);
			break;
		case 1:
			GameRunUI.instance.showViewTips("获得"+name+":"+number+"元");
			break;
		case 2:
			GameRunUI.instance.showViewTips(name+"+"+number);
			break;
		default:break;
		}
	}
	#endregion
}
