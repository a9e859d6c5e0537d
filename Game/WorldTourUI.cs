/*
 * Runs a slide-in panel that shows the invited country item, its price and collected counts for
 * items 2000 through 2006, and starts a game from it. Awake stores the instance and subscribes to
 * item count changes. OnEnable reads the invited country id. The static Show relies on Awake
 * having set s_instance. Playing resolves a price first: a money price goes to the payment
 * manager, a coin or diamond price is spent directly, and a shortfall buys currency and then
 * retries. Every route to play ends in goToGame.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldTourUI : MonoBehaviour {

    private const string c_name = "WorldTourUI";
    public static WorldTourUI s_instance;

    public UILabel labButton;
    public TweenPosition m_tweenPosition;
    public UILabel m_labelName;
    public UILabel m_labelDescription;
    private int m_countryID;

    public UILabel m_labelMoney;
    public UISprite m_spriteMoney;

    public List<UILabel> m_listCountyNumber;

    public static void Show( bool isFinger =false ){

        UIManager.instance.ShowPanel(c_name, 0);
        s_instance.m_tweenPosition.PlayForward();
        s_instance.refresh(isFinger);
    }

    #region unity funciton

    public void OnEnable()
    {
        // m_countryID is read here, so refresh and the purchase handlers use the id from the
        // latest enable.
        m_countryID = DataController.instance.GetCountryInvitation();
        Refresh();
    }
    public void Awake()
    {
        s_instance = this;

        GameEventDispatcher.addListener("ItemCountChangeEvent", callback_count);
    }

    void Refresh()
    {
        if (null != labButton)
        {
            // The button reads as a claim only when the held count of item 2001 reaches the
            // required invitation count for that item.
            if (ItemManager.instance.GetItem(2001).Count >= DataController.instance.GetCountryInvitationCount(2001))
            {
                labButton.text = "领  奖";
            }
            else
            {
                labButton.text = "查  看";
            }
        }

        // Item ids 2000 to 2006 map to list slots 0 to 6; for example, id 2003 writes slot 3. The
        // list therefore needs at least seven labels.
        for (int i = 2000; i <= 2006; i++)
        {
            Item inv = ItemManager.instance.GetItem(i);
            m_listCountyNumber[i - 2000].text = inv.Count + "/" + DataController.instance.GetCountryInvitationCount(i);
        }

    }

    void callback_count(object sender, GameEvent evt)
    {
        ItemCountChangeEvent e = evt as ItemCountChangeEvent;

        // Only changes to the seven counted items trigger a redraw, and other item events are
        // ignored.
        if ((int)e.itemId >= 2000 && (int)e.itemId <= 2006)
        {
            Refresh();
        }


    }
    #endregion



    void refresh(bool isFinger)
    {
        Item m_item = ItemManager.instance.GetItem(m_countryID);
        m_labelName.text = m_item.name;
        m_labelDescription.text = m_item.description;


        refreshBuyInfo(m_item.price);
    }

    #region 不使用服务器价格
    void refreshBuyInfo(int price)
    {
        PayConfigItem pci = PayConfigManager.getPayConfig(price);

        ItemID itemID = ItemID.None;
        int itemCount = 0;

        // Coin wins over diamond, and diamond over money. A money price leaves itemCount at 0, so
        // the label shows X0. With priceInCoin 0 and priceInDiamond 30, the label becomes X30 with
        // the diamond sprite.
        if (pci.priceInCoin > 0)
        {
            itemID = ItemID.Coin;
            itemCount = pci.priceInCoin;
        }
        else if (pci.priceInDiamond > 0)
        {
            itemID = ItemID.Diamond;
            itemCount = pci.priceInDiamond;
        }
        else if (pci.priceInMoney > 0)
        {
            itemID = ItemID.Money;
        }

        if (itemID == ItemID.None)
        {
            m_labelMoney.text = "";
            m_spriteMoney.spriteName = "";
        }
        else
        {
            m_labelMoney.text = "X" + itemCount;
            m_spriteMoney.spriteName = ItemManager.instance.GetItem(itemID).spriteName;

        }
    }


    #endregion


    public void OnDestroy()
    {
        // Drops the subscription made in Awake so the dispatcher stops calling back into this
        // panel after it is destroyed.
        GameEventDispatcher.removeListener("ItemCountChangeEvent", callback_count);
    }

    public void onClickClose()
    {

        ExcitingEventsUI.Show(ExcitEnterFrom.NONE);
       
        m_tweenPosition.PlayReverse();
        // Hiding waits for the reverse tween's duration, so the slide-out finishes before the
        // panel closes.
        Invoke("close", m_tweenPosition.duration);

        
    }

    void close()
    {
        UIManager.instance.HidePanel(c_name);
    }

    public void onClickFreeGame()
    {
        // Unlike onClickGame1, which writes 0 here, the free route writes -1, fixes the country to
        // 2001 and sets SELEC_COUNTRY to 1.
        GameDataManager.setVal(G_DataType.JUST_SHOW_MAP, -1);
        CallsManager.instance.setCountryID(2001); 
        GameDataManager.setVal(G_DataType.SELEC_COUNTRY, 1);

        goToGame();
    }
    void goToGame()
    {
        ModelLeveLDebugLog.SendButtonLog(ButtonID.WorldTour);

        UIManager.instance.HidePanel("MainPanel");
        UIManager.instance.HidePanel(c_name);

        UIManager.instance.HidePanel("SelectModelUI");
        UIMapManager.instance.Hide(false);

        // If the select screen is open, the game starts through it with the event flag set.
        // Otherwise the flag is cleared and the level controller ends endless mode.
        if (SelectModelUI.s_instance && SelectModelUI.s_instance.gameObject.activeSelf
            )
        {
            ExcitingEventsUI.s_eventUI = true;
            SelectModelUI.s_instance.StarExcting();
        }
            
        else
        {
            ExcitingEventsUI.s_eventUI = false;
            ModelLevelUIController.ModelLevelImpl.EndEndless();
        }
            
    }

	public void onClickGame()
    {


        LogSender.SaveIntentPayInfo(PayReason.Simple_Buy, m_countryID, -1, -1, PayPos.OtherCountry, "");

        Item item = ItemManager.instance.GetItem(m_countryID);
        PayConfigItem pci = PayConfigManager.getPayConfig(item.price);

        ItemID itemID = ItemID.None;
        int itemCount = 0;

        if (pci.priceInCoin > 0)
        {
            itemID = ItemID.Coin;
            itemCount = pci.priceInCoin;
        }
        else if (pci.priceInDiamond > 0)
        {
            itemID = ItemID.Diamond;
            itemCount = pci.priceInDiamond;
        }
        else if (pci.priceInMoney > 0)
        {
            itemID = ItemID.Money;
        }

        // A money price buys the tour itself; only a paid purchase goes on to the game.
        if (itemID == ItemID.Money)
        {
            PaymentManager.instance.StartBuyItem(-1, m_countryID, 1, buyPhysicalMoneyResult);
        }
        else if (ItemManager.instance.UseItem((int)itemID, itemCount))
        {
            GameDataManager.setVal(G_DataType.SELEC_COUNTRY, m_countryID);
            onClickGame1();
        }
        else
        {
            // When the held currency is too low, priceInLess is sent to the payment manager to buy
            // more. OnPayResult then reruns onClickGame to try spending again.
            PaymentManager.instance.StartBuyItem(-1, (int)itemID, pci.priceInLess, OnPayResult);
        }
	}
    public void buyPhysicalMoneyResult(bool result, int param1, int param2)
    {
        if (result)
        {
            onClickGame1();
        }
    }
    // 购买成功  
    public void OnPayResult(bool result, int param1, int param2)
    {
        if (result)
        {

            onClickGame();
        }
    }
    void onClickGame1()
    {
        GameDataManager.setVal(G_DataType.JUST_SHOW_MAP, 0);
        CallsManager.instance.setCountryID(  m_countryID);
        goToGame();
    }

    public void OnClose()
    {
        onClickClose();
    }

    public void onClickGetReward()
    {
        AldeniaManager.instance.aldeniaSDK.openOldRank("", "photo");
    }

    
}
