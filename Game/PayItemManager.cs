/*
 * Pays for an item by trying, in order, a fragment price, a coin or diamond price, and finally an
 * external purchase through PaymentManager. Once a payment succeeds it adds the bought items to
 * the inventory. The request is kept in static fields so that OnPayResult can replay dealPay with
 * force set after an external purchase reports success.
 */
using UnityEngine;

public class PayItemManager
{
    /// <summary>
    /// Last request passed to dealPay; a later call overwrites these, so a pending callback replays
    /// only the most recent request.
    /// </summary>
    private static PayConfigItem _payItem;
    private static ItemID _itemId;
    private static int _count;

    public static void dealPay(PayConfigItem payItem, ItemID itemId, int count, bool force)
    {
        _payItem = payItem;
        _itemId = itemId;
        _count = count;

        bool resultSuccess = false;
        ItemID shouldCostItemId = ItemID.NULL_ITEM;
        int shouldCostItemCount = 0;
        if (payItem.buyInFragmentId > 0)
            if(ItemManager.instance.UseItem(payItem.buyInFragmentId, payItem.priceInFragment))
                resultSuccess = true;
        if (!resultSuccess)
        {
            bool canBuy = true;
            if (payItem.priceInCoin > 0)
            {
                shouldCostItemId = ItemID.COIN;
                shouldCostItemCount = payItem.priceInCoin;
            }
            else if (payItem.priceInDiamond > 0)
            {
                shouldCostItemId = ItemID.DIAMOND;
                shouldCostItemCount = payItem.priceInDiamond;
            }
            else if (payItem.priceInMoney <= 0)
            {
                canBuy = false;
            }
            if (canBuy)
            {
                if (shouldCostItemId != ItemID.NULL_ITEM)
                {
                    if (ItemManager.instance.UseItem(shouldCostItemId, shouldCostItemCount))
                        resultSuccess = true;
                }
                if (!resultSuccess)
                {

                    if (shouldCostItemId == ItemID.NULL_ITEM)
                    {
                        //强制买
                        if (force)
                        {
                            resultSuccess = true;
                        }
                        else
                        {
                            PaymentManager.instance.StartBuyItem(-1, (int)itemId, count, OnPayResult);
                        }

                    }
                    else
                    {
                        // Not enough coins or diamonds: this buys that currency instead, in the
                        // amount priceInLess, and the replay after a successful purchase retries
                        // the spend.
                        PaymentManager.instance.StartBuyItem(-1, (int)shouldCostItemId, payItem.priceInLess, OnPayResult);
                    }

                }
            }
        }
        if (resultSuccess)
            ItemManager.instance.AddItem(itemId, count);
    }

    public static void OnPayResult(bool result, int param1, int param2)
    {
        if (result)
        {
            dealPay(_payItem, _itemId, _count, true);
        }
    }
}
