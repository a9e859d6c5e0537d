/*
 * Shows the same prompt panel as UI_VIPPurchasePanel, under the same panel name, but pays through
 * VIPPayManager. The panel closes only when payment succeeds, and the failure tip comes from
 * VIPPayManager. Show uses the static instance set in Awake, so it works only once the panel
 * exists.
 */
using UnityEngine;

public class VIPPurchaseUI : MonoBehaviour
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
            // With no depth given, the panel goes 500 above the current top panel.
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
        message.text = "[77574D]您当前未获得该特权，\n是否升级为[-]" + "[D90303]" + vipName + "[-]" + "[77574D]?[-]";
        labVipName.text = vipName;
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
        // A player without VIP (level 0) buys level 1.
        VIPPayManager.Pay(VIPManager.getVipLevel() + 1, OnPayResult);
    }

    void OnPayResult(bool result)
    {
        if (result)
        {
            UIManager.instance.HidePanel(Name, false);
        }
    }

    private void OnClose()
    {
        OnClickCloseButton();
    }

    private static VIPPurchaseUI _instance;
    private void Awake()
    {
        _instance = this;
    }

    public static VIPPurchaseUI instance
    {
        get { return _instance; }
    }
}
