using UnityEngine;

/// <summary>
/// Pays a skill's upgrade (UpgradeAllUI) as RiderUpgradeManager pays a rider's: fragments, else
/// coins or diamonds (buying the missing ones), else money; once paid the skill goes to toLevel,
/// no higher than maxLevel.
/// </summary>
public class SkillUpgradeManager
{
	static private PayConfigItem _payItem;
	static private ItemID _itemId;
	static private int _toLevel;
	static private int _maxLevel;
	static private DealSkillReason _reason;

	static public void dealPay(PayConfigItem payItem, ItemID itemId, int toLevel, int maxLevel, DealSkillReason reason, bool force)
	{
		_payItem = payItem;
		_itemId = itemId;
		_toLevel = toLevel;
		_maxLevel = maxLevel;
		_reason = reason;

		if (tryPay(payItem, itemId, toLevel, force))
		{
			ItemManager.instance.UpgradeItemTo(itemId, Mathf.Min(toLevel, maxLevel));
		}
	}

	static private bool tryPay(PayConfigItem payItem, ItemID itemId, int toLevel, bool force)
	{
		if (payItem.buyInFragmentId > 0 && ItemManager.instance.UseItem(payItem.buyInFragmentId, payItem.priceInFragment))
		{
			return true;
		}
		ItemID moneyType = 0;
		int moneyValue = 0;
		if (payItem.priceInCoin > 0)
		{
			moneyType = ItemID.ITEM_ID_COIN;
			moneyValue = payItem.priceInCoin;
		}
		else if (payItem.priceInDiamond > 0)
		{
			moneyType = ItemID.ITEM_ID_GOLD;
			moneyValue = payItem.priceInDiamond;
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

		if (moneyType != 0)
		{
			if (ItemManager.instance.UseItem(moneyType, moneyValue))
			{
				return true;
			}
			PaymentManager.instance.StartBuyItem(-1, (int)moneyType, payItem.priceInLess, OnPayResult);
			return false;
		}
		if (force)
		{
			return true;
		}
		PaymentManager.instance.StartUpgrade(-1, toLevel, (int)itemId, OnPayResult);
		return false;
	}

	static public void OnPayResult(bool result, int param1, int param2)
	{
		if (result)
		{
			dealPay(_payItem, _itemId, _toLevel, _maxLevel, _reason, true);
		}
	}
}
