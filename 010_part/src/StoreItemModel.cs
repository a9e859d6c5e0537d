using System;

/// <summary>
/// A row of the shop's table (shopCfg, shopCfg2 on the CMMM channel): count of an item for a price
/// in yuan.
/// </summary>
[Serializable]
public class StoreItemModel
{
	public int id;
	public int itemId;
	public int count;
	public int price;
}
