/*
 * Charges for unlocking or upgrading a rider and then applies the result to its item. dealPay
 * saves its arguments in static fields, calls tryPay, and changes the item's count or level only
 * when payment completes at once. When tryPay starts a PaymentManager purchase instead, it returns
 * false; OnPayResult later calls dealPay again with the saved arguments and force set. The fields
 * hold one pending payment, so a second dealPay before the callback replaces them.
 */
using System;

public class RiderUpgradeManager
{
    static private PayConfigItem _payItem;
    static private ItemID _roleId;
    static private int _toLevel;
    static private DealRiderReason _reason;

    //已经确定该宠物是可解锁或可升级的。
    static public void dealPay(
        PayConfigItem payItem, 
        ItemID roleId, 
        int toLevel, 
        DealRiderReason reason,
        bool force)
    {
        _payItem = payItem;
        _roleId = roleId;
        _toLevel = toLevel;
        _reason = reason;

        //解锁：碎片（足够），物品（足够，不足）
        //      固定金额0，固定金额x
        //升级：道具（足够，不足）
        //      0，x，y，z

        bool bPayOver = tryPay(payItem, roleId, toLevel, reason, force);

        // Refresh and Exit
        Item item = ItemManager.instance.GetItem(roleId);
        if (bPayOver)
        {
            switch (reason)
            {
                // Unlock gives the item a count of one if it has none and raises its level to the
                // rider's minLevel when it is at or below it.
                case DealRiderReason.Unlock:
                    // Set Count
                    if (item.Count <= 0)
                    {
                        ItemManager.instance.AddItem(roleId, 1);
                    }
                    
                    // Set Level
                    Rider rider = RiderManager.instance.getRider((int)roleId);
                    if (item.Level <= rider.minLevel)
                    {
                        ItemManager.instance.UpgradeItemTo(roleId, rider.minLevel);
                    }
                    break;

                case DealRiderReason.Upgrade:
                    // Upgrades step within a level: while the stored upgrade count is below
                    // upgradeCounts[Level-1], each payment only increments that count and keeps
                    // the level; after that the item moves to toLevel. With upgradeCounts[0] = 3
                    // at level 1, the count goes 0 to 1, 1 to 2, 2 to 3, and the next payment
                    // upgrades.
                    if (item.Level <= toLevel)
                    {
                        int newRiderUpgradeCount = RiderManager.instance.getRiderUpgradeCount((int)roleId);
                        Item riderItem = ItemManager.instance.GetItem((int)roleId);
                        Rider curRider = RiderManager.instance.getRider((int)roleId);
                        // Indexing by Level-1 needs the item's level to be at least 1.
                        if (newRiderUpgradeCount < curRider.upgradeCounts[riderItem.Level - 1])
                        {
                            RiderManager.instance.setRiderUpgradeCount((int)roleId, newRiderUpgradeCount + 1);
                            ItemManager.instance.UpgradeItemTo(roleId, riderItem.Level);
                        }
                        else
                            ItemManager.instance.UpgradeItemTo(roleId, toLevel);
                    }
                    break;

                case DealRiderReason.QuickUpgrade:
                    // QuickUpgrade jumps straight to toLevel with no per-level count.
                    ItemManager.instance.UpgradeItemTo(roleId, toLevel);
                    break;
            }
        }
    }

    static private bool tryPay(
        PayConfigItem payItem, 
        ItemID roleId, 
        int toLevel, 
        DealRiderReason reason,
        bool force)
    {
        ItemID moneyType = 0;
        int moneyValue = 0;
        bool bPayOver = false;
        
        // Test for Fragment
        if (payItem.buyInFragmentId > 0)
        {
            // Fragments are tried first; if UseItem succeeds nothing else is charged, otherwise
            // the currency prices are checked.
            if (ItemManager.instance.UseItem(payItem.buyInFragmentId, payItem.priceInFragment))
            {
                return true;
            }
        }

        // Test for Money Item
        if (payItem.priceInCoin > 0)
        {
            // Coin takes precedence over diamond: when both prices are set, only the coin price is
            // used.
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
            // Reached when no coin, diamond or money price is set: a fragment price means the
            // fragments above were too few, so the tip is shown; with no price at all the payment
            // counts as complete.
            if (payItem.priceInFragment > 0)
            {
                UIManager.instance.showAlertTip("碎片不足");
                return false;
            }

            //纯碎片的方式，无需充值，故不存在随时获得的情况
            return true;
        }

        if (moneyType != 0)
        {
            // If UseItem fails the balance was too low, and the code falls through to the charge
            // logic.
            if (ItemManager.instance.UseItem(moneyType, moneyValue))
            {
                return true;
            }
        }

        // Test for Money Charge
        bPayOver = false;
        // bPayOver is still false here, so this reduces to a check of priceInMoney.
        if (!bPayOver && payItem.priceInMoney > 0)
        {
            if (force)
            {
                // force is set when OnPayResult re-enters after a successful purchase, so the
                // money price counts as paid; it only short-circuits this branch, and a coin or
                // diamond price is tried again with UseItem above.
                return true;
            }

            // Each reason starts its own purchase, all reporting to OnPayResult; tryPay returns
            // false and dealPay leaves the item unchanged until the callback.
            switch (reason)
            {
                case DealRiderReason.Unlock:
                    PaymentManager.instance.StartBuyItem(-1, (int)roleId, 1, OnPayResult);
                    break;
                case DealRiderReason.Upgrade:
                    PaymentManager.instance.StartUpgrade(-1, toLevel, (int)roleId, OnPayResult);
                    break;
                case DealRiderReason.QuickUpgrade:
                    PaymentManager.instance.StartOneUpgrade(-1, (int)roleId, OnPayResult);
                    break;
            }
        }
        else
        {
            // Coin or diamond was short and there is no money price, so priceInLess of that
            // currency is bought; after the callback the retry calls UseItem on it again.
            PaymentManager.instance.StartBuyItem(-1, (int)moneyType, payItem.priceInLess, OnPayResult);
        }

        return bPayOver;
    }

    static public void OnPayResult(bool result, int param1, int param2)
    {
        if (result)
        {
            // A false result applies nothing and leaves the saved arguments in place.
            dealPay(_payItem, _roleId, _toLevel, _reason, true);
        }
    }
}
