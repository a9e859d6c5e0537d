/*
 * In-game offer for bomb items. refresh reads the price from a "cost_amount" string parameter and
 * shows either the real-money cost view or a diamond cost. onClickOK then pays by tag or spends
 * diamonds. Closing also refreshes GameRunUI and resumes the game, and a successful purchase leads
 * to that same close.
 */
using UnityEngine;

public class UIGameProp : MonoBehaviour 
{
    public const string c_name = "GamePropUI";
    public static UIGameProp s_instance;
    public GameObject m_objectCost0;
    public GameObject m_objectCost1;
    public UILabel m_labelCostNumber;
    public UISprite m_spriteCostKind;
    public UILabel m_labelInfo;
    private int m_pay1;
    private int m_pay2;
    
    public void Awake()
    {
        s_instance = this;
    }

    public static void Show()
    {
        UIManager.instance.ShowPanel(c_name, 0);
        s_instance.refresh();
    }

    private void refresh()
    {
       // "10_3" means a price of 10 diamonds for 3 bombs; the default "-1_5" selects real-money
       // payment for 5. A part that cannot be parsed falls back to -1 or 5.
       string str = DataController.instance.GetStringParam("redPapperBuyMoney", "-1_5");
       string[] strs = str.Split('_');
       if (!int.TryParse(strs[0], out m_pay1))
       {
           m_pay1 = -1;
       }
       if (!int.TryParse(strs[1], out m_pay2))
       {
           m_pay2 = 5;
       }
        if (m_pay1 == -1)
        {
            m_objectCost0.SetActive(true);
            m_objectCost1.SetActive(false);
        }
        else
        {
            m_objectCost0.SetActive(false);
            m_objectCost1.SetActive(true);
            m_labelCostNumber.text = "X" + m_pay1;
            m_spriteCostKind.spriteName = ItemManager.instance.GetItem(ItemID.Diamond).spriteName;
        }
        m_labelInfo.text = "红包炸弹x" + m_pay2;
    }

    public void onClickClose()
    {
        UIManager.instance.HidePanel(c_name, false);
        GameRunUI.instance.refreshRedPaper();
        LTUIInterface.instance.ResumeGame();
    }

    public void onClickUpgradeAll()
    {
        UpgradeInGame.Show(RoleManager.instance.curRoleID, false);
    }

    public void onClickOK()
    {
        if (m_pay1 == -1)
        {
            // Item 808 is the one buyRedPaperBuyDiamond grants; OnBuyResult closes the panel only
            // on success.
            LogSender.SaveIntentPayInfo(PayReason.SHOP, 808, -1, -1, PayPos.GAME_PROP, "");
            PaymentManager.instance.StartPayByTag(-1, "bomb", 1, OnBuyResult);
        }
        else
        {
            buyRedPaperBuyDiamond(true,1,1);
        }
    }

    public void OnBuyResult(bool result, int param1, int param2)
    {
        if (result)
        {
            onClickClose();
        }
    }

    /// <summary>
    /// Spends m_pay1 diamonds and adds m_pay2 of item 808. If the player lacks diamonds, it starts
    /// a diamond purchase with itself as the callback, so a successful payment retries the spend.
    /// </summary>
    private void buyRedPaperBuyDiamond(bool result, int parm1,int parm2)
    {
        if (result)
        {
            if (ItemManager.instance.UseItem(ItemID.Diamond, m_pay1))
            {
                ItemManager.instance.AddItem(808, m_pay2);
                onClickClose();
            }
            else
            {
                LogSender.SaveIntentPayInfo(PayReason.SHOP, 1, 70, -1, PayPos.GAME_PROP, "");
                PaymentManager.instance.StartBuyItem(40, 1, 70, buyRedPaperBuyDiamond);
            }
        }
    }
}
