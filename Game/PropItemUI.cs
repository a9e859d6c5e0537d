using UnityEngine;

/// <summary>
/// A row of the pre-level exchange list (PropUI): the item, how many, its price; its button buys
/// them through PayItemManager (fragments, then coins or diamonds, then money).
/// </summary>
public class PropItemUI : MonoBehaviour
{
	public UISprite spLogo;
	public UILabel labName;
	public UILabel labNum;
	public UISprite spCurrencyLogo;
	public UILabel labPrice;

	private ExchangePropInfo info;

	public void BindItem(ExchangePropInfo info)
	{
		this.info = info;
		Item item = ItemManager.instance.GetItem(info.itemId);
		spLogo.spriteName = item.spriteName;
		labName.text = item.name;
		labNum.text = "x" + info.count;
		PayConfigItem pay = PayConfigManager.getPayConfig(info.payItemId);
		if (pay.buyInFragmentId > 0 && pay.priceInFragment > 0)
		{
			ShowPrice(ItemManager.instance.GetItem(pay.buyInFragmentId).spriteName, pay.priceInFragment + "");
		}
		else if (pay.priceInCoin > 0)
		{
			ShowPrice(ItemManager.instance.GetItem(ItemID.COIN).spriteName, pay.priceInCoin + "");
		}
		else if (pay.priceInDiamond > 0)
		{
			ShowPrice(ItemManager.instance.GetItem(ItemID.DIAMOND).spriteName, pay.priceInDiamond + "");
		}
		else
		{
			ShowPrice("", pay.priceInMoney + "元");
		}
	}

	void ShowPrice(string spriteName, string price)
	{
		spCurrencyLogo.gameObject.SetActive(spriteName != "");
		spCurrencyLogo.spriteName = spriteName;
		labPrice.text = price;
	}

	public void OnBuy()
	{
		PayItemManager.dealPay(PayConfigManager.getPayConfig(info.payItemId), (ItemID)info.itemId, info.count, false);
	}
}
