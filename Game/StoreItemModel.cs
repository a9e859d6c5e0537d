using System;

/// <summary>
/// A row of the shop's table (shopCfg, shopCfg2 on the CMMM channel): count of an item for the price
/// the pay config payConfigId names (coins, diamonds or money).
/// </summary>
[Serializable]
public class StoreItemModel
{
	public int id;
	public int itemId;
	public int count;
	public int payConfigId;
}
