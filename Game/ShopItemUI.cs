using UnityEngine;

/// <summary>
/// A cell of the shop (StoreUI, "UI/StoreItem"): the item, how many and the price. Its button buys
/// them: coins or diamonds are spent as PayItemManager spends them (too few: a purchase of what is
/// short); a money price is charged for the item itself, and a coin pack paid for plays the shop's
/// coin animation.
/// </summary>
public class ShopItemUI : MonoBehaviour
{
	public UISprite spLogo;
	public UILabel labName;
	public UILabel labPrice;
	public UISprite spPrice;

	private StoreItemModel model;

	public void BindItem(StoreItemModel model)
	{
		this.model = model;
		Item item = ItemManager.instance.GetItem(model.itemId);
		spLogo.spriteName = item.spriteName;
		labName.text = item.name + "x" + model.count;
		PayConfigItem price = PayConfigManager.getPayConfig(model.payConfigId);
		if (price.priceInMoney > 0)
		{
			labPrice.text = price.priceInMoney + "元";
			spPrice.spriteName = "";
		}
		else
		{
			ItemID currency = price.priceInCoin > 0 ? ItemID.COIN : ItemID.DIAMOND;
			labPrice.text = (price.priceInCoin > 0 ? price.priceInCoin : price.priceInDiamond).ToString();
			spPrice.spriteName = ItemManager.instance.GetItem(currency).spriteName;
		}
	}

	public void OnBuy()
	{
		PayConfigItem price = PayConfigManager.getPayConfig(model.payConfigId);
		if (price.priceInMoney > 0)
		{
			PaymentManager.instance.StartBuyItem(-1, model.itemId, model.count, OnPayResult);
		}
		else
		{
			PayItemManager.dealPay(price, (ItemID)model.itemId, model.count, false);
		}
	}

	void OnPayResult(bool result, int param1, int param2)
	{
		if (result && model.itemId == (int)ItemID.JEWELRY_2)
		{
			StoreUI.StartCoinAnim();
		}
	}
}
