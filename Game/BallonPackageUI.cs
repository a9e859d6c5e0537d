/*
 * Runs a two-stage balloon gift panel with a shared countdown timer. Show opens the panel and
 * stores an optional callback, and refresh chooses a stage from the two progress flags kept by
 * CallsManager. Stage 0 grants a fixed free bundle and marks stage 0 done, then refreshes into
 * stage 1. Stage 1 sells the "EveryDayGift" charge item and closes when payment succeeds. While
 * the panel is enabled, a coroutine asks BallonTimeSystem each second to redraw the countdown,
 * whose phase is kept in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// One reward slot in the panel: a container to show or hide, plus a name/count label and an icon,
/// filled by index from the reward lists.
/// </summary>
[System.Serializable]
public class BallonRewardItem
{
    public GameObject m_objectContain;
    public UILabel m_labelNameAndNumber;
    public UISprite m_spriteIcon;
}
public class BallonPackageUI : MonoBehaviour
{
    public const string c_name = "BallonPackageUI";
    /// <summary>
    /// Set in Awake, so Show only works once the panel object has been awakened.
    /// </summary>
    public static BallonPackageUI instance;
    /// <summary>
    /// Each entry is "itemId_count", split on '_' when shown and when granted; "2_1000" means 1000
    /// of item 2.
    /// </summary>
    string[] m_rewardInfos = new string[3] { "2_1000", "3_2", "4_2" };
    /// <summary>
    /// Indexed by m_progress: stage 0 uses item 120 and stage 1 uses item 121 for the icon,
    /// description and name.
    /// </summary>
    int[] m_titleID = new int[2] { 120, 121 };
    /// <summary>
    /// Current stage: 0 is the free bundle and 1 is the paid gift; it also chooses between granting
    /// and paying in onClickGet.
    /// </summary>
    int m_progress;
    public UISprite m_spriteBallonIcon;
    public List<UILabel> m_listDescrition;
    public List<BallonRewardItem> m_listBallonRewardItem;
    public UILabel m_labelOne;
    public UILabel m_labelTime;
    public UILabel m_labelButton;
    public GameObject m_objectDaily;
    public GameObject m_objectFinger;
    public UIButton m_buttonClose;
    /// <summary>
    /// Invoked with true when the player presses get and with false when the panel closes.
    /// </summary>
    CallBack_Void_B m_callback;
    public void Awake()
    {

        instance = this;

    }
    public static void Show(CallBack_Void_B c=null)
    {
        UIManager.instance.ShowPanel(c_name);
        instance.init(c);

    }
    void init(CallBack_Void_B c)
    {
        m_callback = c;
        transform.localPosition = new Vector3(0, 0, -800);
        refresh();

    }
    void refresh()
    {
        // When both stages are complete, the panel object is destroyed rather than hidden.
        if (CallsManager.instance.getAllBollonProgress())
        {
            GameObject.Destroy(gameObject);

        }
        else
        {
            m_progress = 0;
            bool p0 = CallsManager.instance.getBollonProgress(0);
            bool p1 = CallsManager.instance.getBollonProgress(1);
            // Stage 0 is not done: show stage 0 whatever p1 holds. Stage 0 done and stage 1 not
            // done: show stage 1 with its timer. Both done: close the panel.
            if (p0)
            {
                if (!p1)
                {
                    m_progress = 1;
                    m_labelTime.gameObject.SetActive(true);
                    refreshByProgress1();
                }
                else
                {
                    onClickClose();
                }
            }
            else
            {
                m_progress = 0;
                m_labelTime.gameObject.SetActive(false);
                refreshByProgress0();
            }
        }
    }
    /// <summary>
    /// Paid-stage layout; the rewards come from the "EveryDayGift" charge item, not from
    /// m_rewardInfos.
    /// </summary>
    void refreshByProgress1()
    {
        Item titleItem = ItemManager.instance.GetItem(m_titleID[m_progress]);
        m_spriteBallonIcon.spriteName = titleItem.spriteName;
        m_listDescrition[0].text = titleItem.description;
        m_listDescrition[1].text = titleItem.name;
        switch (m_progress)
        {
            case 0:
                m_labelButton.text = "免费领取";
                m_objectDaily.SetActive(false);
                break;
            case 1:
                m_labelButton.text = "秒抢礼包";
                m_objectDaily.SetActive(true);
                break;
        }
        m_buttonClose.gameObject.SetActive(true);
        ChargeItem ci = PaymentManager.instance.FindChargeItemByTag("EveryDayGift");
        foreach (BallonRewardItem ballonRewardItem in m_listBallonRewardItem)
        {
            ballonRewardItem.m_objectContain.gameObject.SetActive(true);
        }
        m_labelOne.gameObject.SetActive(false);
        // Content entries map by index to reward slots, so the charge item needs at most as many
        // entries as m_listBallonRewardItem has slots.
        for (int i = 0; i < ci.content.Count; i++)
        {
            Item tempItem = ItemManager.instance.GetItem(ci.content[i].itemId);
            m_listBallonRewardItem[i].m_labelNameAndNumber.text = tempItem.name + "X" + ci.content[i].nums;
            m_listBallonRewardItem[i].m_spriteIcon.spriteName = tempItem.spriteName;
        }

    }
    void refreshByProgress0()
    {
        Item titleItem = ItemManager.instance.GetItem(m_titleID[m_progress]);
        m_spriteBallonIcon.spriteName = titleItem.spriteName;
        m_listDescrition[0].text = titleItem.description;
        m_listDescrition[1].text = titleItem.name;
        switch (m_progress)
        {
            case 0:
                m_labelButton.text = "免费领取";
                m_objectDaily.SetActive(false);
                break;
            case 1:
                m_labelButton.text = "秒抢礼包";
                m_objectDaily.SetActive(true);
                break;
        }
        Item item2 = ItemManager.instance.GetItem(ItemID.GUIDE_2);
        // The close button is hidden while the GUIDE_2 item count equals 1.
        m_buttonClose.gameObject.SetActive(item2.Count != 1);
        string[] tempArray = m_rewardInfos;
        foreach (BallonRewardItem ballonRewardItem in m_listBallonRewardItem)
        {
            ballonRewardItem.m_objectContain.gameObject.SetActive(true);
        }
        m_labelOne.gameObject.SetActive(false);
        // Parses each "itemId_count" entry to fill the matching slot, e.g. "3_2" shows item 3's
        // name followed by "X2".
        for (int i = 0; i < tempArray.Length; i++)
        {
            string[] strings = tempArray[i].Split('_');
            Item tempItem = ItemManager.instance.GetItem(int.Parse(strings[0]));
            m_listBallonRewardItem[i].m_labelNameAndNumber.text = tempItem.name + "X" + strings[1];
            m_listBallonRewardItem[i].m_spriteIcon.spriteName = tempItem.spriteName;
        }

    }
    /// <summary>
    /// Reports false to the callback, then hides the panel by name.
    /// </summary>
    public void onClickClose()
    {
        if (m_callback != null)
        {
            m_callback(false);
        }
        UIManager.instance.HidePanel(c_name);
    }
    public void OnClose()
    {
        onClickClose();
    }
    /// <summary>
    /// The callback fires with true before anything is granted or paid, so it runs even if a later
    /// payment fails.
    /// </summary>
    public void onClickGet()
    {
        if (m_callback != null)
        {
            m_callback(true);
        }
        LogSender.SaveIntentPayInfo(PayReason.PYR_NORMAL,et.et_click_channel_suitcase_all,-1,-1, PayPos.POS_BALLON,"");
        if (m_progress == 0)
        {
            string str = "恭喜你";
            string[] tempArray = m_rewardInfos;
            for (int i = 0; i < tempArray.Length; i++)
            {
                string[] strings = tempArray[i].Split('_');
                Item tempItem = ItemManager.instance.GetItem(int.Parse(strings[0]));
                // Items are added one at a time, and each line of the alert text is built as it
                // goes.
                ItemManager.instance.AddItem(int.Parse(strings[0]), int.Parse(strings[1]));
                str += "获得" + tempItem.name + "X" + strings[1] + "\n";
            }
            UIManager.instance.showAlertTip(str);
            // Marks stage 0 done before refresh, so refresh moves the panel to stage 1 or closes
            // it.
            CallsManager.instance.setBollonProgress(m_progress, true);
            refresh();
        }
        else
        {
            // The paid stage completes only in OnPayResult, the asynchronous payment callback.
            PaymentManager.instance.StartPayByTag(-1, "EveryDayGift", 1, OnPayResult);

        }
    }

    public void onClickVIP()
    {
        VIPUI.Show(-1, -1);
    }

    /// <summary>
    /// Only success acts: it marks the current stage done, lists the granted items, and closes. On
    /// failure the panel stays open.
    /// </summary>
    public void OnPayResult(bool result, int param1, int param2)
    {
        if (result)
        {
            CallsManager.instance.setBollonProgress(m_progress, true);
            ChargeItem ci = PaymentManager.instance.FindChargeItemByTag("EveryDayGift");
            string str = "";
            foreach (ChargeItemContent cics in ci.content)
            {
                Item tempItem = ItemManager.instance.GetItem(cics.itemId);
                str += "获得" + tempItem.name + cics.nums + "个" + "\n";
            }
            UIManager.instance.showAlertTip(str);
            onClickClose();

        }


    }
    public void OnEnable()
    {
        m_isTime = true;
        // Started and stopped by name, so the string must match the coroutine method.
        StartCoroutine("time");
    }
    public void OnDisable()
    {
        m_isTime = false;
        StopCoroutine("time");
    }
    bool m_isTime = false;
    /// <summary>
    /// Redraws the timer label once per second until OnDisable clears m_isTime.
    /// </summary>
    IEnumerator time()
    {
        while (m_isTime)
        {
            BallonTimeSystem.instance.showAllTime(m_labelTime);
            yield return new WaitForSeconds(1.0f);
        }
    }
}
/// <summary>
/// Lazily created singleton; its whole state lives in PlayerPrefs, so the cycle continues across
/// sessions.
/// </summary>
public class BallonTimeSystem
{
    static BallonTimeSystem s_instance;
    public static BallonTimeSystem instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new BallonTimeSystem();
            }
            return s_instance;
        }

    }
    /// <summary>
    /// Start of the current phase as DateTime ticks in string form; empty means the cycle has not
    /// started yet.
    /// </summary>
    string m_lastTime
    {
        get
        {
            return PlayerPrefs.GetString("ballonTime", "");
        }
        set
        {
            PlayerPrefs.SetString("ballonTime", value);
        }

    }
    /// <summary>
    /// True during the 300-second ready phase and false during the 150-second waiting phase.
    /// </summary>
    bool m_isReady
    {
        get
        {
            return (PlayerPrefs.GetInt("ballonTime0", 0) == 1);
        }
        set
        {
            PlayerPrefs.SetInt("ballonTime0", value ? 1 : 0);

        }
    }
    float m_showTime;
    /// <summary>
    /// Alternates 150 s waiting and 300 s ready. When a phase expires, a new phase starts from now,
    /// and the label shows the time left in it. Example: waiting with a phase start 100 s ago gives
    /// 150-100=50, so the label shows "00:50".
    /// </summary>
    public void showAllTime(UILabel label)
    {
        if (m_lastTime == "")
        {
            m_lastTime = System.DateTime.Now.Ticks.ToString();
            m_isReady = false;
        }
        System.DateTime dt = new System.DateTime(long.Parse(m_lastTime));
        int time = 0;

        if (m_isReady)
        {
            if ((System.DateTime.Now - dt).TotalSeconds >= 300)
            {
                m_lastTime = System.DateTime.Now.Ticks.ToString();
                m_isReady = false;
            }
        }
        else
        {
            if ((System.DateTime.Now - dt).TotalSeconds >= 150)
            {
                m_lastTime = System.DateTime.Now.Ticks.ToString();
                m_isReady = true;
            }

        }
        if (m_isReady)
        {
            time = 300 - (int)(System.DateTime.Now - new System.DateTime(long.Parse(m_lastTime))).TotalSeconds;

        }
        else
        {
            time = 150 - (int)(System.DateTime.Now - new System.DateTime(long.Parse(m_lastTime))).TotalSeconds;

        }
        // Minutes and seconds, each two digits: 95 becomes "01:35".
        label.text = string.Format("{0:D2}:{1:D2}", time / 60, time % 60);

    }
    /// <summary>
    /// Runs the same phase switch as showAllTime, but during the ready phase it shows a fixed label
    /// instead of a countdown.
    /// </summary>
    public void showReadyTime(UILabel label)
    {
        if (m_lastTime == "")
        {
            m_lastTime = System.DateTime.Now.Ticks.ToString();
            m_isReady = false;
        }
        System.DateTime dt = new System.DateTime(long.Parse(m_lastTime));

        if (m_isReady)
        {
            if ((System.DateTime.Now - dt).TotalSeconds >= 300)
            {
                m_lastTime = System.DateTime.Now.Ticks.ToString();
                m_isReady = false;
            }
        }
        else
        {
            if ((System.DateTime.Now - dt).TotalSeconds >= 150)
            {
                m_lastTime = System.DateTime.Now.Ticks.ToString();
                m_isReady = true;
            }

        }
        if (m_isReady)
        {
            label.text = "可领取";
        }
        else
        {
            int time = 150 - (int)(System.DateTime.Now - new System.DateTime(long.Parse(m_lastTime))).TotalSeconds;
            label.text = string.Format("{0:D2}:{1:D2}", time / 60, time % 60);
        }

    }
}
