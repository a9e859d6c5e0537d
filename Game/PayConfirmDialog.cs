/*
 * Asks whether to buy more of a missing item, shown 500 above the top depth. Confirm hides the
 * panel and then calls the listener's OnConfirm; closing hides it and then calls OnCancel.
 */
using UnityEngine;

public class PayConfirmDialog : MonoBehaviour {

    const string Name = "PayConfirmDialog";

    public UISprite spLogo;
    public UILabel labMessage;

    OnConfirmPaymentListener callback;
    static PayConfirmDialog instance;

    ItemID itemId;
    int nums;
    public static void Show(ItemID itemId, int nums, OnConfirmPaymentListener callback)
    {
        UIManager.instance.ShowPanel(Name, LTUIInterface.instance.GetTopDepth() + 500);
        instance.ShowPage(itemId, nums, callback);
    }

    void Awake()
    {
        instance = this;
    }
    void ShowPage(ItemID itemId, int nums, OnConfirmPaymentListener callback)
    {
        this.itemId = itemId;
        this.nums = nums;
        this.callback = callback;
        Refresh();
    }
    void Refresh()
    {

        spLogo.spriteName = ItemManager.instance.GetItem(itemId).spriteName;
        // Only DIAMOND gets the diamond text; every other item id shows the coin text.
        if (itemId == ItemID.DIAMOND)
        {
            labMessage.text = "" + "钻石不足，是否立即购买?";
        }
        else
        {
            labMessage.text = "" + "金币不足，是否立即购买?";
        }
    }
    public void OnConfirm()
    {
        ClosePage(true);

        if (callback != null)
        {
            callback.OnConfirm();
        }   
    }
    public void OnClose()
    {
        ClosePage(false);
    }
    void ClosePage(bool result)
    {
        UIManager.instance.HidePanel(Name, false);
        // Confirm passes true here, so it triggers OnConfirm alone and never OnCancel as well.
        if (!result && callback != null)
        {
            callback.OnCancel();
        }
    }
}
