/*
 * Runs a twelve-sector prize wheel panel for one level, with a needle that speeds up, slows down
 * and snaps to the centre of a pre-chosen sector. A click on the lottery button picks the prize in
 * calculateAward, and m_startRot makes Update spin the needle. When the needle is slow enough,
 * adjustNeedle aligns it and getAward adds the prize to a tally that PrivilegeManage stores.
 * m_lockPanel is held from the prize pick until the award, and it blocks the lottery, close and
 * start buttons meanwhile. The spin price comes from a cost string, which the server can override,
 * chosen by the number of spins in this session, after a per-level allowance of free spins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrivilegeUI : MonoBehaviour
{
    public void onClickLottey()
    {
        // A spin is in progress, so a second spin is refused and a tip is shown instead.
        if (m_lockPanel)
        {
            UIManager.instance.showAlertTip(c_tips); return;
        }
        // The pay-intent log is sent on every accepted click, before the branch decides whether
        // the spin is free.
        LogSender.SaveIntentPayInfo(PayReason.PrilegeLottery, 801, -1, -1, PayPos.Privilege, "");

        // 判断是否为免费次数
        if (m_numFreeLettey < m_lettryFreeCount)
        {
            calculateAward();
            m_rotTime = 0f;
            m_startRot = true;

            ++m_count;
            ++m_numFreeLettey;
            refreshCostInfo();
            m_objectButton.SetActive(false);
            btnStart.gameObject.SetActive(false);
        }
        else if(mCost.itemId > 0)
        {
            // Spends the item when the player has enough. Otherwise the purchase flow starts, and
            // dealPayResult calls back into this method on success.
            if (ItemManager.instance.UseItem(mCost.itemId, mCost.Count))
            {
                calculateAward();
                m_rotTime = 0f;
                m_startRot = true;

                ++m_count;
                refreshCostInfo();

                m_objectButton.SetActive(false);
                btnStart.gameObject.SetActive(false);
            }
            else
            {
                // The lock has not been taken on this path; dealPayResult still clears it before
                // retrying.
                PaymentManager.instance.StartBuyItem(-1, mCost.itemId, mCost.Count,dealPayResult);
            }
        }
        else
        {
            calculateAward();
            m_rotTime = 0f;
            m_startRot = true;

            ++m_count;
            refreshCostInfo();
            m_objectButton.SetActive(false);
            btnStart.gameObject.SetActive(false);
        }
    }


    public void dealPayResult(bool isOK, int param1, int param2)
    {
        m_lockPanel = false;
        if (isOK)
            onClickLottey();
    }

    public void Awake()
    {
        // Static Show reaches the panel through this reference, so the panel must have woken once
        // before Show is called.
        s_instance = this;
        aniReward = rlReward.GetComponent<LTSlideScaleAnima>();
        if (aniReward != null)
        {
            // The reward animation reports intro or outro completion to OnAniEvent, which shows or
            // hides the buttons.
            aniReward.callback += OnAniEvent;
        }
    }
    // 刷新奖励列表
    public void OnEnable()
    {
        ResetToBegin();
        m_labelResult.gameObject.SetActive(false);
        m_labelIntro.gameObject.SetActive(true);
        // Each time the panel opens, the stored tally is reset to zero. m_count restarts, so the
        // cost table is walked from its first entry again.
        PrivilegeManage.instance.initPrivilegeAward(out m_privilegeData);
        PrivilegeManage.instance.setPrivilegeAward(m_privilegeData);
        m_count = 0;
        m_lockPanel = false;
    }

    private void calculateAward()
    {
        // The lock is released in getAward when the needle stops, or in dealPayResult.
        m_lockPanel = true;
        // A reward frame left from the previous spin is hidden before the new one starts.
        if (spFlag.gameObject.activeSelf) ResetReward();
        float m_rate = UnityEngine.Random.Range(0f, 100f);
        List<float> ratList = new List<float>();
        //type=1 高价值道具（钻石）;
        //type=2 低价值道具（金币）；

        if (mCost.itemId <= 0) ratList = m_privilegeItem.m_itemProbabilityForFree;//首次 免费
        else if(mCost.itemId == 2) ratList = m_privilegeItem.m_itemProbabilityForCoin;
        else if (mCost.itemId == 1) ratList = m_privilegeItem.m_itemProbabilityForDiamond;
        float curRat = 0;
        // Sums probabilities until the total passes the roll. For example, with [10, 20, 70] and a
        // roll of 25, the total reaches 30 at index 1, so index 1 wins. If the sums never pass the
        // roll, m_targetAward keeps its previous value. The list needs at least as many entries as
        // there are award objects.
        for (int i = 0; i < m_awardObjects.Count; i++)
        {
            curRat += ratList[i];
            if (curRat > m_rate)
            {
                m_targetAward = i;
                break;
            }
        }
    }

    // 进行旋转
    public void Update()
    {
        if (m_startRot)
        {
            m_rotTime += Time.deltaTime;
            // For the first 0.5 s the speed rises as sin(t), reaching about 25 × sin(0.5) ≈ 12
            // degrees per frame. After that it falls as cos(0.5t − 0.5).
            if (m_rotTime > 0.5f)
            {
                m_speed = m_privilegeSpeed * Mathf.Cos(Mathf.Min(m_rotTime * 0.5f - 0.5f, Mathf.PI / 2));
                // With the default speed of 25 and limit of 5, cos must drop below 0.2, which
                // happens after about 3.74 s. The spin then stops and the coroutine, started by
                // name, snaps the needle.
                if (m_speed < m_privilegeLimit) { endRotate(); StartCoroutine("adjustNeedle"); }
            }
            else
                m_speed = m_privilegeSpeed * Mathf.Sin(Mathf.Min(Mathf.PI / 2, m_rotTime));
            // The angle is in degrees per frame, so the spin's duration depends on the frame rate.
            m_needle.transform.RotateAround(m_needle.transform.position, m_needle.transform.forward, m_speed);
            float zAngle = m_needle.transform.localRotation.eulerAngles.z;
            refreshSelect(zAngle);
        }
    }

    public void OnDisable()
    {
        ResetToBegin();
        UI_ModelLevelShowPanel._instance.canClickEnterGameButton = true;
    }

    public void endRotate()
    {
        m_startRot = false;
    }

    /// <summary>
    /// The target is the centre of the chosen sector; award 2 gives 2 × 30 + 15 = 75°. Each frame
    /// the needle turns forward by one fifth of the remaining gap, clamped to 1–5°, until it is
    /// within 1°. For example, a gap of 65° gives a 5° step.
    /// </summary>
    IEnumerator adjustNeedle()
    {
        float m_angle = m_needle.transform.localRotation.eulerAngles.z;
        float targetAngle = m_targetAward * 30 + 15;
        float m_ostime = Mathf.Abs(m_needle.transform.localRotation.eulerAngles.z - targetAngle) / 5;
        while (Mathf.Abs(m_needle.transform.transform.localRotation.eulerAngles.z - targetAngle) % 360f > 1)
        {
            m_ostime = Mathf.Abs(m_needle.transform.localRotation.eulerAngles.z - targetAngle) % 360f / 5;
            m_needle.transform.RotateAround(m_needle.transform.position, m_needle.transform.forward, Mathf.Clamp(m_ostime, 1, 5));
            float zAngle = m_needle.transform.localRotation.eulerAngles.z;
            refreshSelect(zAngle);
            yield return null;
        }
        // The prize is granted only after the needle has settled.
        getAward();
        yield return null;
    }

    void ShowReward()
    {
        spFlag.gameObject.SetActive(true);
        rlNotice.SetActive(true);
        // Raises the reward frame's widgets above spFlag's depth so that they draw over the wheel.
        SetDepth(rlReward.transform, spFlag.depth, true);
        if (aniReward != null)
        {
            aniReward.startScale = Vector3.one * 0.8f;
            aniReward.endScale = Vector3.one * 1.3f;
            aniReward.startIntro();
        }
        else
        {
            // With no animation, the buttons appear at once instead of waiting for OnAniEvent.
            ShowButton(false);
        }
    }

    /// <summary>
    /// single = true hides both buttons. false lays them out side by side at ±posAtTwo.x and shows
    /// them above the flag.
    /// </summary>
    void ShowButton(bool single)
    {
        if (single)
        {
            SetDepth(btnLottery.transform, -spFlag.depth, false);
            SetDepth(btnStart.transform, -spFlag.depth, false);
            btnStart.gameObject.SetActive(false);
            btnLottery.gameObject.SetActive(false);
        }
        else
        {
            SetDepth(btnLottery.transform, spFlag.depth, true);
            SetDepth(btnStart.transform, spFlag.depth, true);
            btnLottery.transform.localPosition = new Vector3(-posAtTwo.x, posAtTwo.y, 0);
            btnStart.transform.localPosition = new Vector3(posAtTwo.x, posAtTwo.y, 0);
            btnStart.gameObject.SetActive(true);
            btnLottery.gameObject.SetActive(true);
        }
    }

    void ResetReward()
    {
        spFlag.gameObject.SetActive(false);
        SetDepth(rlReward.transform, spFlag.depth, false);
        if (aniReward != null)
        {
            aniReward.startScale = Vector3.one * 1f;
            aniReward.endScale = Vector3.one * 1.3f;
            aniReward.startOutro();
        }
        else
        {
            // With no outro animation to report completion, the buttons are hidden directly.
            ShowButton(true);
        }
        rlNotice.SetActive(false);
    }

    /// <summary>
    /// Puts the panel back into its idle layout: reward hidden, scale and position reset, and only
    /// the lottery button shown, centred.
    /// </summary>
    void ResetToBegin()
    {
        if (aniReward != null)
            aniReward.enabled = false;
        rlNotice.SetActive(false);
        spFlag.gameObject.SetActive(false);
        SetDepth(rlReward.transform, spFlag.depth, false);
        rlReward.transform.localScale = Vector2.one;
        rlReward.transform.localPosition = Vector3.zero;
        SetDepth(btnLottery.transform, -spFlag.depth, false);
        SetDepth(btnStart.transform, -spFlag.depth, false);
        btnLottery.transform.localPosition = new Vector3(0, posAtTwo.y, 0);
        btnStart.gameObject.SetActive(false);
        btnLottery.gameObject.SetActive(true);
    }

    /// <summary>
    /// Walks every descendant. Adding shifts widgets at or below the limit up by the limit, so with
    /// a limit of 50 a depth of 10 becomes 60. Removing shifts widgets above the limit down, so 60
    /// becomes 10 again.
    /// </summary>
    void SetDepth(Transform tran, int depthLimit, bool add)
    {
        foreach (Transform child in tran)
        {
            UIWidget widget = child.GetComponent<UIWidget>();
            if (widget != null)
            {
                if (add)
                {
                    if (widget.depth <= depthLimit)
                        widget.depth += depthLimit;
                }
                else
                {
                    if (widget.depth > depthLimit)
                        widget.depth -= depthLimit;
                }
            }
            if (child.childCount > 0) SetDepth(child, depthLimit, add);
        }
    }
    void getAward()
    {
        m_lockPanel = false;
        // -1 means no sector was picked, which is the value refresh sets, so only the reward frame
        // is shown.
        if (m_targetAward == -1) { ShowReward(); return; }
        m_labelResult.gameObject.SetActive(true);
        m_labelIntro.gameObject.SetActive(false);
        // Species -1 has no item entry; it uses the level's title sprite and counts as
        // collectibles.
        if (m_privilegeItem.m_itemSpecies[m_targetAward] != -1)
        {
            Item item = ItemManager.instance.GetItem(m_privilegeItem.m_itemSpecies[m_targetAward]);
            m_spriteResult.spriteName = item.spriteName;
        }
        else
        {
            m_spriteResult.spriteName = m_spriteTitle.spriteName;
        }
        m_labelResult.text = "X" + m_privilegeItem.m_itemNumbers[m_targetAward];
        // Species 1 adds to diamonds, 2 to coins, -1 to collectibles, 20 to magnets, 3 to shields
        // and 4 to double coins. Any other species is displayed but added to nothing.
        switch (m_privilegeItem.m_itemSpecies[m_targetAward])
        {
            case 1: m_privilegeData.diamondNumber += m_privilegeItem.m_itemNumbers[m_targetAward]; break;
            case 2: m_privilegeData.coinNumber += m_privilegeItem.m_itemNumbers[m_targetAward]; break;
            case -1: m_privilegeData.collectNumber += m_privilegeItem.m_itemNumbers[m_targetAward]; break;
            case 20: m_privilegeData.magnetNum += m_privilegeItem.m_itemNumbers[m_targetAward]; break; //磁铁
            case 3: m_privilegeData.shildNum += m_privilegeItem.m_itemNumbers[m_targetAward]; break;//护盾
            case 4: m_privilegeData.doubleCoinNum += m_privilegeItem.m_itemNumbers[m_targetAward]; break;//双倍金币 
            default:
                break;
        }
        // Saved right away, so PrivilegeManage.UsePrivilege sees the prize even if the panel
        // closes.
        PrivilegeManage.instance.setPrivilegeAward(m_privilegeData);
        ShowReward();
    }

    void refreshSelect(float needleZ)
    {
        // Splits the 0–360° euler angle into twelve 30° sectors, so 95° gives sector 3.
        // m_awardObjects needs at least twelve entries.
        m_intAngle = (int)Mathf.Abs((int)needleZ / 30 % 12);
        m_awardBlock.transform.localPosition = m_awardObjects[m_intAngle].rlContent.transform.localPosition;
    }

    public void onClickClose()
    {
        if (m_lockPanel)
        {
            UIManager.instance.showAlertTip(c_tips); return;
        }
        // The slide-out tween runs first, and the panel is hidden once the tween's duration has
        // passed.
        m_tweenPosition.PlayReverse();
        Invoke("close", m_tweenPosition.duration);
    }
    void close()
    {
        UIManager.instance.HidePanel(c_name);
    }

    /// <summary>
    /// Relies on ShowPanel activating the panel so that Awake has already set s_instance.
    /// </summary>
    public static void Show(int level, string label, string sprite)
    {
        UIManager.instance.ShowPanel(c_name);
        s_instance.init(level, label, sprite);
    }

    /// <summary>
    /// UIManager使用
    ///退回管理的界面
    /// </summary>
    public void OnClose()
    {
        onClickClose();
    }

    void init(int level, string label, string sprite)
    {
        // Positions the panel at z = -200 before the slide-in tween restarts.
        this.transform.localPosition = new Vector3(0, 0, -200);
        m_tweenPosition.ResetToBeginning();
        m_tweenPosition.PlayForward();
        m_objectButton.SetActive(true);
        refresh(level, label, sprite);
    }
    /// <summary>
    /// An editor-only action that rebuilds m_awardObjects from the children of container whose
    /// names start with "item", in hierarchy order. Each item gets a slide-and-scale intro.
    /// </summary>
    [ContextMenu("修正")]
    public void Fix()
    {
        m_awardObjects.Clear();
        GameObject t = new GameObject();
        foreach (Transform it in container)
        {
            if (it.name.StartsWith("item"))
            {
                LotteryItemUI item = new LotteryItemUI();
                item.rlContent = it.gameObject;
                item.spLogo = it.FindChild("spLogo").GetComponent<UISprite>();
                item.labNum = it.FindChild("Label").GetComponent<UILabel>();
                LTSlideScaleAnima ani = item.spLogo.GetComponent<LTSlideScaleAnima>();
                if (ani == null)
                {
                    ani = item.spLogo.gameObject.AddComponent<LTSlideScaleAnima>();
                }
                ani.startOnEnable = true;
                ani.disableAfterIntro = true;
                ani.startSpeed = 300;
                ani.accelerate = 500;
                ani.startScale = Vector3.one;
                ani.endScale = Vector3.one * 2;
                ani.revertProgress = 0.5f;
                // A helper object is parented under container2 and then under the item, which
                // turns container2's origin into the item's local coordinates for the start
                // position.
                t.transform.parent = container2;
                t.transform.localPosition = Vector3.zero;
                t.transform.parent = it;
                ani.startPos = t.transform.localPosition;
                ani.endPos = Vector3.zero;
                // Staggers the intros, so item k starts after timeDelay × k (0.05 s × k by
                // default).
                ani.timeToShow = timeDelay * m_awardObjects.Count;
                m_awardObjects.Add(item);
            }
        }
    }

    void refresh(int level, string label, string sprite)
    {
        int itemCount = m_awardObjects.Count;

        for (int i = 0; i < itemCount; ++i)
        {
            LotteryItemUI napItem = m_awardObjects[i];
            LTAnimation awardAni = napItem.spLogo.GetComponent<LTAnimation>();
            if (awardAni != null)
            {
                awardAni.reset();
                awardAni.startIntro();
            }
        }
        #region 价格重构
        // A non-empty server value replaces the cost string before parsing.
        if (ServerData.Dynamicparams != null && ServerData.Dynamicparams.ContainsKey("privilegePrice"))
        {
            string costStr = ServerData.Dynamicparams["privilegePrice"];
            if (!string.IsNullOrEmpty(costStr)) this.costStr= ServerData.Dynamicparams["privilegePrice"];
        }
        costs.Clear();
        string fi = this.costStr;
        // The entries are comma-separated quality_itemId_count. With the default string, a spin
        // while m_count < 1 is free (itemId -1), and spins while m_count < 999 cost 1000 of item
        // 1. int.Parse throws on a malformed field.
        string[] temps = fi.Split(',');
        int tmax = temps.Length;
        for (int j = 0; j < tmax; j++)
        {
            string v = temps[j];
            string[] temps1 = v.Split('_');
            int quality = int.Parse(temps1[0]);
            int itemid = int.Parse(temps1[1]);
            int count = int.Parse(temps1[2]);
            Item item = new Item();
            item.itemId = itemid;
            item.Count = count;
            item.quality = quality;
            costs.Add(item);
        }
        #endregion
        m_labelTitle.text = label;
        m_spriteTitle.spriteName = sprite;
        m_level = level;
        // The free allowance comes from the level controller. The used count is read per level
        // from storage through m_numFreeLettey.
        m_lettryFreeCount = (int)ModelLevelUIController.ModelLevelImpl.getLettryFreeNumic();
        m_privilegeItem = PrivilegeManage.instance.getPrivilegeItem(level);
        // Reset so that getAward treats the state as having no prize until calculateAward picks
        // one.
        m_targetAward = -1;
        for (int i = 0; i < m_awardObjects.Count; ++i)
        {
            LotteryItemUI napItem = m_awardObjects[i];
            napItem.labNum.text = "X" + m_privilegeItem.m_itemNumbers[i];
            if (m_privilegeItem.m_itemSpecies[i] != -1)
            {
                Item item = ItemManager.instance.GetItem(m_privilegeItem.m_itemSpecies[i]);
                napItem.spLogo.spriteName = item.spriteName;
            }
            else
            {
                napItem.spLogo.spriteName = m_spriteTitle.spriteName;
            }
        }
        refreshCostInfo();
    }

    /// <summary>
    /// Sets the button text, price label and mCost for the next spin. The free allowance comes
    /// first, then the cost table.
    /// </summary>
    void refreshCostInfo()
    {
        if (m_numFreeLettey < m_lettryFreeCount)
        {
            if (ModelLevelUIController.ModelLevelImpl.getCurRoleID() == 103)
            {
                m_labelButton.text = "试试手气";
                m_labelCostNumber.text = "免费X" + (m_lettryFreeCount - m_numFreeLettey);
            }
            else
            {
                m_labelButton.text = "免费一试";
                m_labelCostNumber.text = "";
            }
            m_spriteCostSpecies.spriteName = "";
            // itemId -1 makes the next click take the free branch and calculateAward use the free
            // probabilities.
            mCost.itemId = -1;
        }
        else
        {
            int max = costs.Count; Item item; bool matched = false;
            for (int i = 0; i < max; i++)
            {
                 item = costs[i];
                // The first entry whose quality is greater than the spins so far wins. With the
                // default string, m_count 0 picks the free entry and m_count 1 picks 1000 of item
                // 1.
                if (m_count < item.quality)
                {
                    mCost = item;
                    matched = true;
                    break;
                }
            }
            // If the entry is still free and a stored flag keyed by the stock-pile value is
            // positive, the second cost entry is used instead, which needs at least two entries.
            if (mCost.itemId <= 0)
            {
                int chujijugao = PlayerUtils.GetInt("privilege_lottery_" + GameDataManager.getVali(G_DataType.STOCK_PILE, false).ToString(), 0);
                if (chujijugao > 0) mCost = costs[1];
            }
            // When no threshold matched, the last entry is used for every further spin.
            if (!matched) mCost = costs[costs.Count - 1];
            if (mCost.itemId <= 0)
            {
                if (ModelLevelUIController.ModelLevelImpl.getCurRoleID() == 103)
                {
                    m_labelButton.text = "试试手气";
                    // For this entry, quality is the spin-count threshold, not a remaining count.
                    m_labelCostNumber.text = "免费X" + mCost.quality;
                }
                else
                {
                    m_labelButton.text = "免费一试";
                    m_labelCostNumber.text = "";
                }
                m_spriteCostSpecies.spriteName = "";
            }
            else
            {
                m_labelCostNumber.text = "X" + mCost.Count;
                m_labelButton.text = "试试手气";
                m_spriteCostSpecies.spriteName = ItemManager.instance.GetItem(mCost.itemId).spriteName;
            }
        }
    }

    public void onClickStartGame()
    {
        if (m_lockPanel)
        {
            UIManager.instance.showAlertTip(c_tips); return;
        }
        EnterGameResult result = ModelLevelManager.instance.CheckCanGame(true);

        // Only a stamina shortage blocks entry; any other result closes the panels and starts the
        // game.
        if (result == EnterGameResult.Lock_Physical)
        {
            UIManager.instance.showAlertTip("体力值不足！");
        }
        else
        {
            UI_ModelLevelShowPanel.instance.OnClose();
            UIMapManager.instance.Hide(false);
            UIManager.instance.HidePanel(c_name);
            UI_ModelLevelShowPanel.instance.showGamePanel();
        }
    }
    void OnAniEvent(LTAnimation anima, bool intro, bool finish)
    {
        if (anima == aniReward)
        {
            // Intro finished means the reward is showing, so both buttons appear. Outro finished
            // hides them.
            if (intro && finish)
            {
                ShowButton(false);
            }
            else if (!intro && finish)
            {
                ShowButton(true);
            }
        }
    }
    #region Properties
    public Transform container;
    public Transform container2;
    public const string c_name = "PrivilegePanel";

    public GameObject m_awardBlock;
    public List<LotteryItemUI> m_awardObjects;
    public GameObject m_needle;
    private int m_count = 0;

    LTSlideScaleAnima aniReward;
    public GameObject rlReward;
    public UISprite spFlag;
    /// <summary>
    /// Two-button layout: the lottery button sits at -x and the start button at +x.
    /// </summary>
    public Vector3 posAtTwo = new Vector3(145, -540, 0);

    public UIButton btnLottery;
    public UIButton btnStart;
    public UILabel m_labelResult;
    public UISprite m_spriteResult;
    public UILabel m_labelCostNumber;
    public UISprite m_spriteCostSpecies;
    public TweenPosition m_tweenPosition;
    public UILabel m_labelTitle;
    public UISprite m_spriteTitle;
    public GameObject rlNotice;
    public UILabel m_labelIntro;
    const string c_tips = "请等待抽奖结果";
    /// <summary>
    /// 是否加锁
    /// </summary>
    bool m_lockPanel = false;

    // 用于旋转
    public float m_privilegeSpeed = 25f;            //速度
    /// <summary>
    /// The spin ends when the decaying speed falls below this value, in degrees per frame.
    /// </summary>
    public float m_privilegeLimit = 5f;             //限制
    public UILabel m_labelButton;
    public GameObject m_objectButton;

    /// <summary>
    /// 花费参数,quality_itemId_count
    /// </summary>
    public string costStr = "1_-1_-1,999_1_1000";
    List<Item> costs=new List<Item>(); 

    /// <summary>
    /// 类型
    /// 每关都是不同的币种和对应的次数
    /// 第二关
    ///  currencyId=2  currencynumber=1000
    ///  currencyId=2  currencynumber=2000
    ///  currencyId=2  currencynumber=3000
    /// </summary>
    public int[][] m_moneyNumber = new int[][] 
    {
        new int[] {2, 1000 },
        new int[] {2, 2000 },
        new int[] {2, 3000 }
    };


    /// <summary>
    /// Set in Awake and used by the static Show.
    /// </summary>
    private static PrivilegeUI s_instance;       //实例化
    private int m_targetAward;              //目标获奖
    private float m_rotTime;                //旋转时间,用于对速度进行递减
    private int m_intAngle;                 //实际角度

    private bool m_startRot = false;        //判断是否开始旋转

    private float m_speed = 5f;             //速度
    private PrivilegeItem m_privilegeItem;     //特权物品
    private int m_level = 0;                //当前的关卡
    Item mCost = new Item();

    /// <summary>
    /// m_lettryFreeCount is the per-level free allowance, refreshed in refresh.
    /// </summary>
    private int m_lettryFreeCount;
    public float timeDelay = 0.05f;

    /// <summary>
    /// Persisted per level in player storage, so used free spins survive closing and reopening the
    /// panel.
    /// </summary>
    private int m_numFreeLettey
    {
        get
        {
            return PlayerUtils.GetInt("free_lettey_count_" + m_level, 0);
        }
        set
        {
            PlayerUtils.Save("free_lettey_count_" + m_level,value);
        }
    }

    /// <summary>
    /// The running prize tally, zeroed in OnEnable and saved after each prize.
    /// </summary>
    private Privilege m_privilegeData;

    /// <summary>
    /// m_count is capped at the last row index, so m_count 5 gives 2.
    /// </summary>
    int getProgerss()
    {
        return Mathf.Min(m_count, m_moneyNumber.Length - 1);
    }


    #endregion

}
#region NOmal
/// <summary>
/// Serializable so that the award list can be edited in the inspector and filled by Fix.
/// </summary>
[System.Serializable]
public class LotteryItemUI
{
    public GameObject rlContent;
    public UISprite spLogo;
    public UILabel labNum;
}
#endregion
