using UnityEngine;

/// <summary>
/// A cell of the shop (StoreUI, "UI/StoreItem"): the item, how many and the price; its button buys
/// them with money.
/// </summary>
public class ShopItemUI : MonoBehaviour
{
	public UISprite spLogo;
	public UILabel labName;
	public UILabel labPrice;

	private StoreItemModel model;

	public void BindItem(StoreItemModel model)
	{
		this.model = model;
		Item item = ItemManager.instance.GetItem(model.itemId);
		spLogo.spriteName = item.spriteName;
		labName.text = item.name + "x" + model.count;
		labPrice.text = model.price + "元";
	}

	public void OnBuy()
	{
		PaymentManager.instance.StartBuyItem(-1, model.itemId, model.count, null);
	}
}
