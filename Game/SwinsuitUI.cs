/*
 * Shows an offer for one of two outfit items and sells it through PaymentManager. refresh decides
 * which outfit to show, switches to the matching texture and loads that texture at most once per
 * successful load. It plays the outfit's sound and fills the labels. On a successful payment,
 * OnPayResult grants the role item tied to each owned outfit, closes the panel and updates
 * MainUI's outfit button.
 */
using UnityEngine;

public class SwinsuitUI : MonoBehaviour {
    /// <summary>
    /// Outfit 130 pairs with role item 104 and outfit 131 with 105, as refresh and OnPayResult use
    /// them.
    /// </summary>
    public const int c_swinsCloth = 130;
    public const int c_xiaoai = 104;
    public const int c_zhanglanxing = 105;
    public const int c_swinsClothZLX = 131;

    public const string c_name = "SwinsuitUI";

    public UITexture m_textureXA;
    public UITexture m_textureZLX;
    public UILabel m_labelName;
    public UILabel m_labelDescription;
    public UILabel m_labelTip;
    public GameObject m_objectFinger;

    public static SwinsuitUI instance;

    public CallBack_Void_BII m_callback = null;
    private Item m_item = null;
    private bool isZLXUpdated = false;
    private bool isXAUpdated = false;

    public static void Show(int itemID, bool isFinger = false) {
        UIManager.instance.ShowPanel(c_name, 0);
        instance.m_objectFinger.SetActive(isFinger);
        instance.refresh(itemID);
    }

    private void refresh(int itemID) {
        // && binds tighter than ||, so each clause pairs a role with its own outfit: asking for
        // 104 while 130 is unowned shows 130.
        if (itemID == c_xiaoai && ItemManager.instance.GetItem(c_swinsCloth).Count == 0 ||
            itemID == c_zhanglanxing && ItemManager.instance.GetItem(c_swinsClothZLX).Count == 0) {
            m_item = ItemManager.instance.GetItem(itemID == c_xiaoai ? c_swinsCloth : c_swinsClothZLX);
        } else {
            // Otherwise a random side is chosen, and its outfit is swapped for the other when its
            // Count is exactly 1. For example, a roll of 0 with 131 owned once shows 130.
            m_item =
                ItemManager.instance.GetItem(Random.Range(0, 2) == 0
                    ? ItemManager.instance.GetItem(c_swinsClothZLX).Count == 1 ? c_swinsCloth : c_swinsClothZLX
                    : ItemManager.instance.GetItem(c_swinsCloth).Count == 1 ? c_swinsClothZLX : c_swinsCloth);
        }
        if (m_item.itemId == c_swinsClothZLX) {
            m_textureXA.gameObject.SetActive(false);
            m_textureZLX.gameObject.SetActive(true);
            // The flag is set only in the callback, and only when a non-null texture arrives, so a
            // failed load is retried on the next refresh.
            if (!isZLXUpdated) {
                FileUtil.getImg("skinZLX", OnLoadResResultZLX);
            }
        } else {
            m_textureXA.gameObject.SetActive(true);
            m_textureZLX.gameObject.SetActive(false);
            if (!isXAUpdated) {
                FileUtil.getImg("skinXA", OnLoadResResultXA);
            }
        }

        if (m_item.itemId == c_swinsCloth) {
            MusicManager.instance.PlayXASkin();
        } else if (m_item.itemId == c_swinsClothZLX) {
            MusicManager.instance.PlayZLXSkin();
        }
        m_labelName.text = m_item.name;
        m_labelDescription.text = m_item.description;
        // The tip names the role item that matches the outfit being shown.
        m_labelTip.text = string.Format("立即拥有{0}并直接换装",
            m_item.itemId == c_swinsCloth ? ItemManager.instance.GetItem(c_xiaoai).name : ItemManager.instance.GetItem(c_zhanglanxing).name);
    }

    public void OnLoadResResultZLX(Texture ret, bool isNewVerResDirty = false) {
        if (ret != null) {
            isZLXUpdated = true;
            m_textureZLX.mainTexture = ret;
        }
    }

    public void OnLoadResResultXA(Texture ret, bool isNewVerResDirty = false) {
        if (ret != null) {
            isXAUpdated = true;
            m_textureXA.mainTexture = ret;
        }
    }

    public void Awake() {
        instance = this;
        // Assigned here so that onClickBuy can pass OnPayResult as the payment callback.
        m_callback = OnPayResult;
    }

    public void onClickBuy() {
        LogSender.SaveIntentPayInfo(PayReason.SHOP, m_item.itemId, 1, -1, PayPos.WIN_SUIT, "");
        PaymentManager.instance.StartBuyItem(-1, m_item.itemId, 1, m_callback);
    }

    public void OnPayResult(bool result, int params1, int params2) {
        if (result) {
            // Both outfits are checked whatever was bought; a role item is added only when the
            // player has none.
            Item item = ItemManager.instance.GetItem(c_swinsCloth);
            if (item.Count > 0) {
                Item item2 = ItemManager.instance.GetItem(c_xiaoai);
                if (item2.Count <= 0)
                    ItemManager.instance.AddItem(c_xiaoai, 1);
            }
            Item item3 = ItemManager.instance.GetItem(c_swinsClothZLX);
            if (item3.Count > 0) {
                Item item4 = ItemManager.instance.GetItem(c_zhanglanxing);
                if (item4.Count <= 0)
                    ItemManager.instance.AddItem(c_zhanglanxing, 1);
            }
            onClickClose();
            if (MainUI.instance != null && MainUI.instance.gameObject.activeSelf) {
                // The button stays visible while either outfit is still unowned.
                MainUI.instance.m_buttonSwinsuit.gameObject.SetActive(item.Count == 0 || item3.Count == 0);

                MainUI.instance.RefreshRoleInfo(true);
            }
        }
    }

    public void onClickClose() {
        UIManager.instance.HidePanel(c_name, false);
    }

    public void OnClose() {
        onClickClose();
    }
}
