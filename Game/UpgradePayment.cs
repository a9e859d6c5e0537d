/// <summary>
/// The payment the upgrade managers share, in RiderUpgradeManager's and EquipmentUpgradeManager's
/// order: the fragment price when the player has the fragments, else coins or diamonds, else
/// money through the payment SDK (a purchase to unlock, to upgrade or to level at once); coins or
/// diamonds that are short, with no money price, start a purchase of priceInLess of them. Pay is true when the price is
/// settled now (a free price or force, the replay after a paid purchase, included); a purchase
/// answers onPaid later and grants nothing unless it is paid.
/// </summary>
internal static class UpgradePayment
{
	public enum Kind
	{
		Unlock,
		Upgrade,
		QuickUpgrade,
	}

	public static bool Pay(PayConfigItem payItem, int itemId, int toLevel, Kind kind, bool force, CallBack_Void_BII onPaid)
	{
		if (payItem == null)
		{
			UnityEngine.Debug.LogError("UpgradePayment: item " + itemId + " has no price");
			return false;
		}
		if (payItem.buyInFragmentId > 0 && ItemManager.instance.UseItem(payItem.buyInFragmentId, payItem.priceInFragment))
			return true;

		ItemID currency = ItemID.INVALID_ID;
		int price = 0;
		if (payItem.priceInCoin > 0)
		{
			currency = ItemID.COIN;
			price = payItem.priceInCoin;
		}
		else if (payItem.priceInDiamond > 0)
		{
			currency = ItemID.DIAMOND;
			price = payItem.priceInDiamond;
		}
		else if (payItem.priceInMoney <= 0)
		{
			if (payItem.priceInFragment > 0)
			{
				UIManager.instance.showAlertTip("碎片不足");
				return false;
			}
			return true;
		}

		if (currency != ItemID.INVALID_ID && ItemManager.instance.UseItem(currency, price))
			return true;

		if (payItem.priceInMoney > 0)
		{
			if (force)
				return true;
			switch (kind)
			{
			case Kind.Unlock:
				PaymentManager.instance.StartBuyItem(-1, itemId, 1, onPaid);
				break;
			case Kind.Upgrade:
				PaymentManager.instance.StartUpgrade(-1, toLevel, itemId, onPaid);
				break;
			case Kind.QuickUpgrade:
				PaymentManager.instance.StartOneUpgrade(-1, itemId, onPaid);
				break;
			}
		}
		else
		{
			PaymentManager.instance.StartBuyItem(-1, (int)currency, payItem.priceInLess, onPaid);
		}
		return false;
	}
}
