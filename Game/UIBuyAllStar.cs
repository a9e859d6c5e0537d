/*
 * Purchase panel for a bundle that grants roles. Show opens the panel, and init captures MainUI's
 * refresh callback when the main UI is active. onClickBuy records every role item's count, then
 * starts payment. OnBuyResult compares counts to find newly unlocked roles, notifies the callback
 * with true, hides a role lock alert if one is up, and closes. Closing without buying notifies the
 * callback with false.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBuyAllStar : MonoBehaviour 
{
    const string c_name = "UIBuyAllStar";

    public static UIBuyAllStar instance;
    
    List<int> m_allStarCount=new List<int>();

    CallBack_Void_B m_callback;

    public void Awake()
    {
        instance = this;
    }
    public static void Show()
    {
        UIManager.instance.ShowPanel(c_name, 0);
        instance.init();
    }

    private void init()
    {
        // Pushes the panel to z = -1000 in its parent's space.
        transform.localPosition = new Vector3(0,0,-1000);
        if (MainUI.instance != null && MainUI.instance.gameObject.activeSelf)
        {
            m_callback = MainUI.instance.callback_refreshAllStar;
        }
        else
        {
            m_callback = null;
        }
    }

    public void OnClose()
    {
        if(m_callback!=null)m_callback(false);
        OnClose1();
    }
    public void OnClose1()
    {
        UIManager.instance.HidePanel(c_name);
    }
    public void onClickBuy()
    {
        LogSender.SaveIntentPayInfo(PayReason.Buyout, -103, 1, -1, PayPos.choosefuhuo, "");
        m_allStarCount.Clear();
        // Role items use ids from 100 upward, one per role: with 5 roles, ids 100 to 104 land at
        // list indexes 0 to 4.
        for (int i=100; i < 100 + RoleManager.instance.getRoleCount(); i++)
        {
            Item item = ItemManager.instance.GetItem(i);
            m_allStarCount.Add(item.Count);
        }
        PaymentManager.instance.StartPayByTag(-1, "AllStartGift", 1, OnBuyResult);
    }

    private void OnBuyResult(bool result,int param1, int param2)
    {
        // A failed payment changes nothing and leaves the panel open.
        if (result)
        {
            string str = "恭喜你";
            for (int i = 100; i < 100 + RoleManager.instance.getRoleCount(); i++)
            {
                Item item = ItemManager.instance.GetItem(i);
                // i - 100 maps the item id back to the index saved in onClickBuy.
                if (item.Count > m_allStarCount[i-100])
                {
                    str += "解锁"+item.name+"\n";
                }
            }
            if (m_callback != null)
            {
                m_callback(true);
                // Cleared so the success notice is sent once and a later close does not follow it.
                m_callback = null;
            }
            if (LockRoleViewUI.instance != null && LockRoleViewUI.instance.gameObject.activeSelf)
            {
                UIManager.instance.HidePanel("LockRoleAlertView");
            }
            // Closes without the false notification that OnClose sends.
            OnClose1();
        }
    }
}
