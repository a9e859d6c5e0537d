/*
 * Shows the player's coin and diamond counts; Update rewrites both labels every frame, so they
 * follow count changes without events.
 */
using UnityEngine;

public class UpdateUserCurrency : MonoBehaviour {

	public UILabel labelCoin;
	public UILabel labelDiamond;

	public void UpdateUserCurrencyLabel() {
		labelCoin.text = ItemManager.instance.GetItem(ItemID.COIN).Count.ToString();
		labelDiamond.text = ItemManager.instance.GetItem(ItemID.DIAMOND).Count.ToString();
	}

	public void Update()
	{
		labelCoin.text = ItemManager.instance.GetItem(ItemID.COIN).Count.ToString();
		labelDiamond.text = ItemManager.instance.GetItem(ItemID.DIAMOND).Count.ToString();
	}

}
