/*
 * Serializable data shapes for the payment system: per-charge success and failure tallies
 * (PayItem) rolled up into PayInfo, charge item definitions with their price configs (ChargeData),
 * and a pending-payment record. ChargeItemTmp is a flat form whose content string Parse turns into
 * a ChargeItem holding a list of ChargeItemContent entries.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PayItem
{
	public int chargeId;
	public float priceCount;
	public int successCount;
	public int failedCount;
}

[System.Serializable]
public class PayInfo  {
	public int version;
	public int chargeCount;
	public int failedCount;
	public string curDateStr;
	public float priceCount;
	public List<PayItem> curGameItems;
	public List<PayItem> curDayItems;
	public List<PayItem> items;

	/// <summary>
	/// Creates all three lists empty so callers can add to them without null checks on a fresh
	/// record.
	/// </summary>
	public PayInfo(){
		items = new List<PayItem> ();
		curDayItems = new List<PayItem> ();
		curGameItems = new List<PayItem> ();
	}

}


public class ChargeData
{
	public List<ChargeItem> chargeItems;
	public List<chargeConfig> configs;
}



[System.Serializable]
public class ChargeItem
{
	public int id=0;                           // 这个支付项对应的 Id, 
	public int itemId=0;	                      // 这个支付项对应的其他类物品 的Id 
	public int type=0;			              // 0：无含义  , 1：永久性物品    ， 2: 可升级物品   ，3：一键升级    , 4:多个物品
	public string tag= "tag";			              // 标签名称
	public string desciption="desc";		             // 描述说明 
	public List<ChargeItemContent> content;	  // 这个支付项携带的物品内容
}



[System.Serializable]
public class ChargeItemTmp
{
	public int id=0;                           
	public int itemId=0;	                     
	public int type=0;			               
	public string tag= "tag";
	public string content="";

	/// <summary>
	/// Copies the scalar fields and splits content on commas into entries of the form itemId_nums
	/// or itemId_nums_chargeId. For example "101_5,102_1_7" gives (101, 5, 0) and (102, 1, 7).
	/// </summary>
	public ChargeItem Parse()
	{ 
		ChargeItem item = new ChargeItem();
		item.id = this.id;
		item.itemId = this.itemId;
		item.type = this.type;
		item.tag = this.tag;

		string allStr = this.content;
		 
		string [] items = allStr.Split(new char []{','});  
		int len = items.Length;
		item.content = new List<ChargeItemContent>();
		 
		string [] parms = null;
		for(int i = 0;i<len;++i)
		{
			// Skips empty entries, such as the one left by a trailing comma or an empty content
			// string.
			if(string.IsNullOrEmpty(items[i]))continue;
			parms = items[i].Split(new char []{'_'});
			ChargeItemContent content = new ChargeItemContent();
			// A part that fails to parse leaves that field at 0 rather than throwing.
			int.TryParse(parms[0] , out content.itemId );
			int.TryParse(parms[1] , out content.nums) ;
			if(parms.Length > 2)
				int.TryParse(parms[2], out content.chargeId);

			item.content.Add(content);
		}
		
		return item;
	}
}
[System.Serializable]
public class ChargeItemContent
{
	public int itemId;
	public int nums;
	public int chargeId;	// 附带的 chargeId, 自动提交和确认
}



[System.Serializable]
public class chargeConfig
{
	public int chargeId = 0;                 // 充值计费点
	public float money = 0f;                 // 金额  单位：元
	public int count  = 1;               //  商品的数量
	public string desc  = "desc";            // 描述
	public string longDescInUI="不带价格二次确认框文字";//二次确认框描述
	public string longDescInUICMMM="带价格二次确认框文字";//带价格二次确认框描述

}

internal class LastPaymentRecord
{
	public int requestCode; // promptRequestCode
	public int chargeId;
	public bool flag; // false:未处理
}
