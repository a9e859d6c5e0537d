/*
 * Shows a prompt offering the next VIP level and buys that level through PaymentManager. Show
 * raises the panel through UIManager and then uses the static instance that Awake stored, so the
 * panel must already exist when ShowPage runs. The purchase button logs the intent and asks for
 * item 803 at the current VIP level plus one. On success, OnBuyResult raises the VIP item by one
 * level, hides the panel and names the new level in a tip.
 */
using UnityEngine;

public class UI_VIPPurchasePanel : MonoBehaviour
{

    public const string Name = "VIPPurchasePanel";
    string vipName;
    public UILabel message;
    public UILabel labVipName;

    /// <summary>
    /// 显示进阶页面
    /// </summary>
    /// <param name="vipName"></param>
    /// <param name="depth"></param>
    public static void Show(string vipName, int depth = -1)
    {
        if (depth < 0)
        {
            // With no depth given, the panel goes 500 above the current top panel; for example, a
            // top of 1200 gives 1700.
            depth = UIManager.instance.GetTopPanelZ() + 500;
        }
        UIManager.instance.ShowPanel(Name, depth);

        instance.ShowPage(vipName);
    }

    private void ShowPage(string vipName)
    {
        this.vipName = vipName;
        Flush();
    }

    private void Flush()
    {
        // The bracketed hex codes are NGUI colour tags and each [-] ends one, so only the VIP name
        // gets the second colour.
        message.text = "[77574D]您当前未获得该特权，\n是否升级为[-]" + "[D90303]"+vipName+"[-]" + "[77574D]?[-]";
        labVipName.text = vipName;
    }

    

    /// <summary>
    /// 购买后的回调函数
    /// </summary>
    /// <param name="result">购买是否成功</param>
    /// <param name="param1">参数-1</param>
    /// <param name="param2">参数-2</param>
    public void OnBuyResult(bool result, int param1, int param2)
    {
        if (result)
        {
            VIPManager.levelUp();
            UIManager.instance.HidePanel(Name,false);
            // The name is read after levelUp, so the tip names the level just reached.
            UIManager.instance.showAlertTip("恭喜您已经升级为：" + VIPManager.getMessage(VIPManager.getVipLevel()).vipName + "!");
        }
        else
        {
            UIManager.instance.showAlertTip("购买VIP失败！");
        }
    }
    /// <summary>
    /// 关闭按钮处理函数
    /// </summary>
    public void OnClickCloseButton()
    {
        UIManager.instance.HidePanel(Name, false);       
    }

    public void OnClickPurchaseVIPButton()
    {
        LogSender.SaveIntentPayInfo(PayReason.OPENVIP, 803, VIPManager.getVipLevel() + 1, -1, PayPos.VIP面板, "");
        PaymentManager.instance.StartBuyItem(-1, 803, VIPManager.getVipLevel() + 1, OnBuyResult);
    }

    private void OnClose()
    {
        OnClickCloseButton();
    }

    private static UI_VIPPurchasePanel _instance;
    private void Awake()
    {
        _instance = this;
    }

    public static UI_VIPPurchasePanel instance
    {
        get { return _instance; }
    }
}
