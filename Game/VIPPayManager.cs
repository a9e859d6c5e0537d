/*
 * Buys a chosen VIP level through PaymentManager and reports the result to a stored callback. Pay
 * keeps the level and callback in static fields, so a second Pay before the first result replaces
 * them. On success, the VIP item is given if missing and raised to the bought level, never
 * lowered. m_vipInfoString holds the congratulation text only while the callback runs, so a reward
 * tip built inside the callback can start with it.
 */
using System;
using System.Linq;

public class VIPPayManager
{
    private static int level = -1;
    private static CallBack_Void_B callback;

    public static void Pay(int lv,CallBack_Void_B cb)
    {
        callback = cb;
        level = lv;

        Item i = ItemManager.instance.GetItem(ItemID.GOLD);
        UnityEngine.Debug.LogError("金币数量:" + i.Count);
        LogSender.SaveIntentPayInfo(PayReason.OPENVIP, 803, level, -1, PayPos.VIP面板, "");
        PaymentManager.instance.StartBuyItem(-1, 803, level, OnBuyResult);
    }

    public static string m_vipInfoString = "";

    public static void OnBuyResult(bool result, int param1, int param2)
    {
        if (result)
        {
            if (ItemManager.instance.GetItem(ItemID.VIP).Count <= 0)
            {
                ItemManager.instance.AddItem(ItemID.VIP, 1);
            }
            if (VIPManager.getVipLevel() < level)
            {
                ItemManager.instance.UpgradeItemTo(ItemID.VIP, level);
            }
            Item i = ItemManager.instance.GetItem(ItemID.GOLD);
            UnityEngine.Debug.LogError("金币数量:" + i.Count);
            string vipName = VIPManager.getMessage(level).vipName;
            m_vipInfoString = "恭喜您已经升级为：" + vipName + "!\n";
            if (callback != null)
            {
                callback(true);
            }
            m_vipInfoString = "";
        }
        else
        {
            UIManager.instance.showAlertTip("购买VIP失败！");
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
