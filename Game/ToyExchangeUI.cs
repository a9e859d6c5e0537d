/*
 * Shows the player's four toy card counts and offers an exchange through the SDK. Every OnEnable
 * refreshes the counts and sets the three coupon labels to zero. It also uses IsCM to show either
 * the exchange label or the exchange button, never both.
 */
using UnityEngine;

public class ToyExchangeUI : MonoBehaviour
{
    public UILabel toyCard1Num;
    public UILabel toyCard2Num;
    public UILabel toyCard3Num;
    public UILabel toyCard4Num;
    public UILabel exchangeLabel;
    public UIButton exchageButton;

    public UILabel Coupon5;
    public UILabel Coupon15;
    public UILabel Coupon30;

    void OnEnable()
    {
        toyCard1Num.text = ItemManager.instance.GetItem(ItemID.TOY_1).Count.ToString();
        toyCard2Num.text = ItemManager.instance.GetItem(ItemID.TOY_2).Count.ToString();
        toyCard3Num.text = ItemManager.instance.GetItem(ItemID.TOY_3).Count.ToString();
        toyCard4Num.text = ItemManager.instance.GetItem(ItemID.TOY_4).Count.ToString();

        Coupon5.text = "0";
        Coupon15.text = "0";
        Coupon30.text = "0";

        // exchangeLabel is optional; the button is not null-checked.
        if (exchangeLabel != null)
        {
            exchangeLabel.gameObject.SetActive(AldeniaManager.instance.aldeniaSDK.IsCM());
        }
        exchageButton.gameObject.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());
    }

    public void OnExchange()
    {
        // Passes an empty first argument and "exchange" as the second.
        AldeniaManager.instance.aldeniaSDK.openOldRank("", "exchange");
    }

    public void OnClose()
    {

        UIManager.instance.HidePanel("ToyExchangePanel");
    }
}
