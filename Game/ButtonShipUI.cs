/*
 * Drives a ship button: on enable it places or animates the button by the GUIDE_2 count, and it
 * grants 100 coins once per ready window of ShipTimeSystem. Each click also opens one of three
 * panels at random.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ButtonShipUI : MonoBehaviour
{
    public static ButtonShipUI instance;
    public TweenPosition m_tweenPostion;
    public List<ShipPoint> m_listShip;
    public UILabel m_labelTime;
    /// <summary>
    /// Stored flag marking that the coins for the current ready window were already claimed.
    /// </summary>
    bool m_isCoin
    {
        get
        {
            return PlayerUtils.GetInt("button_ship_coins_number",0)==1;
        }
        set
        {
            PlayerUtils.Save("button_ship_coins_number", value?1:0);

        }

    }
    public void Awake()
    {
        instance = this;
    }
    public void OnEnable()
    {
        Item item = ItemManager.instance.GetItem(ItemID.GUIDE_2);
        for (int i = 0; i < m_listShip.Count; i++)
        {
            // An exact match on the next level plays the tween from its start. If the next level
            // lies strictly between a point's bounds, the button is placed at that point's end
            // position with no animation.
            if (m_listShip[i].m_minLevel == item.Count + 1)
            {
                m_tweenPostion.from = m_listShip[i].m_fromPosition;
                m_tweenPostion.to = m_listShip[i].m_toPosition;
                m_tweenPostion.ResetToBeginning();
                m_tweenPostion.PlayForward();
                break;
            }
            else if (m_listShip[i].m_minLevel < item.Count + 1 && m_listShip[i].m_maxLevel > item.Count + 1)
            {
                transform.localPosition = m_listShip[i].m_toPosition;
                break;
            }
        }

        StartCoroutine("time");
    }
    public void OnDisable()
    {
        StopCoroutine("time");
    }
    IEnumerator time()
    {
        while(true)
        {
            yield return new WaitForSeconds(1.0f);
           
            // Once the ready window ends, the claimed flag is cleared so the next window can pay
            // out again.
            if(!ShipTimeSystem.instance.showReadyTime(m_labelTime))
            {
                if(m_isCoin)
                {
                    m_isCoin = false;
                }
            }
        }
    }
    public void onClickButton()
    {
        // Coins are granted only when the window is ready and the coins are not yet claimed; the
        // panel still opens in every case.
        if (ShipTimeSystem.instance.showReadyTime(m_labelTime) && m_isCoin==false)
        {

            m_isCoin = true;
            UIManager.instance.showAlertTip("恭喜你获得100金币");
            ItemManager.instance.AddItem(ItemID.COINS, 100);
        }
        // Three roughly equal ranges: below 0.333 opens VIPUI, below 0.666 opens the ship upgrade,
        // and the rest opens PushUIV4.
        float rand=Random.Range(0.0f,1.0f);
        if(rand<0.333f)
        {
            VIPUI.Show();
        }
        else if(rand<0.666f)
        {
           
                UpgradeInGame.Show(GameDataManager.getVali(G_DataType.SHIP));

        }
        else
        {
            PushUIV4.Show();
        }
    }
}
