/*
 * Charges for equipment unlocks and upgrades and applies the result. dealPay stores its arguments
 * in static fields and asks payForItem to pay from fragments, coin or diamond, applying the change
 * at once when that succeeds. Otherwise payForItem opens a payment whose OnPayResult callback
 * replays dealPay with force set. Only the latest request is kept, so a new dealPay replaces any
 * pending one.
 */
using UnityEngine;

public class EquipmentUpgradeManager {
	private static PayConfigItem m_payItem;
	private static ItemID m_equipmentID;
	private static int m_toLevel;
	private static DealEquipmentReason m_reason;

	public static void dealPay (PayConfigItem payItem, ItemID equipmentId, int toLevel, DealEquipmentReason reason, bool force) {
		m_payItem = payItem;
		m_equipmentID = equipmentId;
		m_toLevel = toLevel;
		m_reason = reason;
		Equipment equipment = EquipmentManage.instance.getEquipment((int) m_equipmentID);
		bool  isFree = payForItem (payItem, equipmentId, toLevel, reason, force);

		Item targetItem = ItemManager.instance.GetItem (equipmentId);

		if (isFree) {
			switch (reason) {
				case DealEquipmentReason.Unlock:
					// Unlock adds one copy only if none is held, and sets the level to 1.
					if( targetItem.Count <= 0 ) {
						ItemManager.instance.AddItem (equipmentId, 1);
					}
					if( targetItem.Level <= 5 ) {
						ItemManager.instance.UpgradeItemTo (equipmentId, 1);
					}
					break;
				case DealEquipmentReason.Upgrade:
					if( targetItem.Level < toLevel ) {
						int upgradeCount = EquipmentManage.instance.getEquipmentUpgradeCount((int)equipmentId);
						Item item = ItemManager.instance.GetItem((int)equipmentId);
						// An upgrade first fills the step counter for the current level. With
						// upgradeCounts[0] = 3 and a stored count of 1, two paid upgrades raise it
						// to 3 while the level stays at 1, and the next one moves to toLevel.
						if (upgradeCount < equipment.upgradeCounts[item.Level-1]){
							EquipmentManage.instance.setEquipmentUpgardeCount((int)equipmentId, upgradeCount + 1);
							ItemManager.instance.UpgradeItemTo(equipmentId, item.Level);
						}else
						ItemManager.instance.UpgradeItemTo (equipmentId, toLevel);
					}
					break;
				case DealEquipmentReason.QuickUpgrade:
					ItemManager.instance.UpgradeItemTo (equipmentId, 5);
					break;
			}
		}
	}

	private static bool payForItem (PayConfigItem payItem, ItemID equipmentId, int toLevel, DealEquipmentReason reason, bool force) {
		ItemID costItemID = ItemID.INVALID_ID;
		int priceValue = 0;
		// Fragments are tried first; if too few are held, the coin, diamond and money prices below
		// still apply.
		if (payItem.buyInFragmentId > 0) {
			if( ItemManager.instance.UseItem(payItem.buyInFragmentId, payItem.priceInFragment) ) {
				return true;
			}
		}
		
		if (payItem.priceInCoin > 0) {
			costItemID = ItemID.COIN;
			priceValue = payItem.priceInCoin;
		} else if (payItem.priceInDiamond > 0) {
			costItemID = ItemID.DIAMOND;
			priceValue = payItem.priceInDiamond;
		} else if (payItem.priceInMoney > 0) {
			priceValue = payItem.priceInMoney;
		} else{
			// With no other price, a fragment price here means too few fragments, while a config
			// with no price at all counts as free.
			if(payItem.priceInFragment > 0 && payItem.buyInFragmentId > 0 ) {
				UIManager.instance.showAlertTip ("碎片不足");
				return false;
			}
			return true;
		}
		
		if (costItemID != ItemID.INVALID_ID) {
			if( ItemManager.instance.UseItem( costItemID, priceValue) ) {
				return true;
			}
		}

		if( payItem.priceInMoney > 0 ){
			// force comes from a completed payment, so the money price counts as paid.
			if(force){
				return true;
			}

			switch (reason) {
			case DealEquipmentReason.Unlock:
				PaymentManager.instance.StartBuyItem (-1, (int)equipmentId, 1, OnPayResult);
				break;
			case DealEquipmentReason.Upgrade:
				PaymentManager.instance.StartUpgrade (-1, toLevel, (int)equipmentId, OnPayResult);
				break;
			case DealEquipmentReason.QuickUpgrade:
				PaymentManager.instance.StartOneUpgrade(-1,(int)equipmentId,OnPayResult);
				break;
			}
		}else{
			// Coin or diamond fell short, so this starts a purchase of that currency for
			// priceInLess.
			PaymentManager.instance.StartBuyItem ( -1, (int)costItemID, payItem.priceInLess, OnPayResult );
		}
		return false;
	}

	public static void OnPayResult (bool result, int params1, int params2) {
		if (result) {
			dealPay (m_payItem, m_equipmentID, m_toLevel, m_reason, true);
		}
	}
}
