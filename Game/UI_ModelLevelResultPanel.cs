/*
 * Runs the end-of-level result panel. The static Show methods either open a purchase offer first,
 * keeping the result in s_message for ShowAfterBuy, or open the panel and pass the GameOverMessage
 * through ShowPage to Flush. Flush decides win or loss from the star count and isWin1, records
 * stats and task data, pays the run's coins, and fills the star, reward, VIP and upgrade widgets.
 * It then starts either the chest-and-card sequence or the star animation, which ends in
 * CheckRewardResult. While that step holds lockPanel, OnClose refuses to close; closing goes
 * through showInitPanel, which reports the result to ModelLevelImpl.OnGameOver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_ModelLevelResultPanel : MonoBehaviour {
	public const string Name = "ModelLevelResultPanel";
    public UISprite winOrLoseLabel;
    /// <summary>
    /// The three star widgets, indexed 0 to 2. UpdateStarConditionAndReward and showStarTween index
    /// it directly up to 2, so it needs at least three entries.
    /// </summary>
    public List<LevelStarItem> starts;

    /// <summary>
    /// Reward slots, one per star. Each is searched by child name for "IsGet", "spLogo" and
    /// "RewardList", so every slot needs all three children.
    /// </summary>
    public Transform[] starReward;
    public UILabel vipNameLabel;
    public UILabel vipNameNextLabel;
    public Transform vipRewardGrid;
    public Transform vipRewardNextGrid;
    public GameObject vipButton;
    public GameObject Star_Bomb_Prefab;
    public TweenScale vipButtonTweenScale;
    public UISprite spTitleBg;
    public UILabel labCoin;
    public UILabel labCoinAdd;

    public GameObject rlContinue;
    public GameObject rlBtnUpgrade;
    public GameObject rlUpgradeNum;
    public UILabel labUpgradeNum;
    public UILabel m_targetInfo;
    public UISprite m_targetSprite;
    DropBoxController dropBoxController;
    public GameObject rlFinger;

    private GameObject Item_Prefab;
    private bool firstPlay;
    /// <summary>
    /// Reset only in showInitPanel, so a VIP level can be claimed once per showing of the panel.
    /// Each new VIP level reached gets its own key and can be claimed separately.
    /// </summary>
    private Dictionary<int, bool> hasCollectVIPRewardRecord = new Dictionary<int, bool>();  //是否已领VIP奖励的记录 key: vipLevel value: hasCollect?
    /// <summary>
    /// The "not failed" flag. Show and ShowAfterBuy set it true, and ShowFail and setFail set it
    /// false. On its own it does not mean a win: Flush also requires at least one star.
    /// </summary>
    private bool isWin1 = true;
    /// <summary>
    /// The settled result, computed in Flush as starNumber &gt; 0 &amp;&amp; isWin1. For example,
    /// isWin1 true with 0 stars is a loss.
    /// </summary>
    private bool isWin = false;
    /// <summary>
    /// Starts at the previous best star count (bestStarNum) and advances in CheckRewardResult.
    /// Stars below this index have already paid their reward.
    /// </summary>
    private int nextRewardIndex = 0;
    /// <summary>
    /// While true, OnClose returns without closing. It is set when newly earned stars are still
    /// being processed, and released only by CheckRewardResult or ShowPage.
    /// </summary>
    bool lockPanel = false;
	/// <summary>
	/// Set as soon as the VIP reward button claims the reward, and cleared by each UpdateVIPPanel.
	/// showInitPanel checks it to avoid granting the reward a second time on close.
	/// </summary>
	[HideInInspector]
	public bool getNowLevelVIPReward = false;

    public GameObject m_objectChestPrefab;
    public GameObject m_objectChestParent;
    public GameObject m_objectSuccess;
    public GameObject m_objectFailure;
    public GameObject m_objectRed;
    public List<GameObject> m_listRedHide;
    public UISprite m_spriteRedLose;
    public UISprite m_spriteRedWin;
    public UILabel m_labelButton;
    public GameObject m_objectRedPaperIcon; //显示红包的图片

    private GameObject m_objectChest;
    /// <summary>
    /// Coins shown before the count-up animation: the run total minus the part that is animated.
    /// See Flush.
    /// </summary>
    private int coinCollection = 0;//金币累积
    private List<Item> rewards;
    private GameOverMessage message;
    /// <summary>
    /// Keeps the result while a purchase offer is shown, so ShowAfterBuy can open the page with the
    /// same message later.
    /// </summary>
    private static GameOverMessage s_message;
    /// <summary>
    /// Read and consumed in OnEnable. Every endless-specific branch (button text, red-paper
    /// visuals, title text) depends on it, so OnEnable must run before Flush.
    /// </summary>
    private int m_endlessType;
    private static UI_ModelLevelResultPanel _instance;

    /// <summary>
    /// Prepares replay visuals: hides every star by scaling it to zero, lets the next
    /// UpdateVIPPanel pass true when it fills the reward grid, and restarts the VIP button pulse.
    /// </summary>
    public void fOnEnable() {
		ModelLevelUIController.ModelLevelImpl.PlayGameResultVoice ();

        firstPlay = true;
        for (int i = 0, max = starts.Count; i < max; i++)
        {
            starts[i].rlContent.transform.localScale = Vector3.zero;
        }

        vipButtonTweenScale.ResetToBeginning();
        vipButtonTweenScale.enabled = true;
    }

    public void OnEnable() {
        // Reads the endless type, then resets the stored value to None. Each selection therefore
        // applies to one enable only, and a later normal level shows normal visuals.
        m_endlessType = GameDataManager.getVali(G_DataType.EndlessSelectedType, false);
        GameDataManager.setVal(G_DataType.EndlessSelectedType, (int)EndlessType.None);
        switch (m_endlessType)
        {
            case (int)EndlessType.CallsEndless:
                // The stored run count becomes the item count; setCallsNumber does the adjustment.
                setCallsNumber(GameDataManager.getVali(G_DataType.EndlessRun, 0));
                break;
            case (int)EndlessType.RedpaperEndless:
                setRedPaperNumber(GameDataManager.getVali(G_DataType.EndlessRun, 0));
                break;
            default:
                break;
        }
    }
    public void OnDisable() {
    }

    public void setCallsNumber(int callsName)
    {
		Item itm = ItemManager.instance.GetItem (2007);
		ItemManager.instance.AddItem(itm.itemId, callsName - itm.Count);
    }

    public void setRedPaperNumber(int redName)
    {
		Item itm = ItemManager.instance.GetItem (2008);
		ItemManager.instance.AddItem(itm.itemId, redName - itm.Count);
    }

	/// <summary>
	/// Counts up in steps of 10, one per frame; `yield return 2` is a non-instruction value, which
	/// Unity treats as waiting one frame. For cout 250 there are 25 steps showing +0 to +240, and
	/// the lines after the loop set the exact +250 and the final total. Integer division would
	/// otherwise drop the remainder, for example 255 would stop at +240.
	/// </summary>
	IEnumerator PlayAddScoreAnia(int cout)
    {
        int totalDeltaFrame = cout / 10;
        for (int i = 0; i < totalDeltaFrame; i++)
        {
            labCoinAdd.text = "+" + (i * 10).ToString();
            labCoin.text = (coinCollection + i * 10).ToString();

            // The reward sound plays on step 0 and then on every hundredth step.
            if (i % 100 == 0)
            {
				ModelLevelUIController.ModelLevelImpl.PlayMusic(PlayMusicID.获得奖励);
            }

            yield return 2;
        }
        labCoinAdd.text = "+" + cout;
        labCoin.text = (cout + coinCollection).ToString();
    }

    private void OnClose() {
		// Closing is blocked while the reward popup is visible or while star rewards are still
		// being processed (lockPanel).
		if ((LevelOverRewardUI.instnce != null && LevelOverRewardUI.instnce.gameObject.activeSelf) || lockPanel)
            return;
		// Cancels any pending invocation of ShowReward so it cannot pop up after the panel closes.
		CancelInvoke ("ShowReward");
        dropBoxController.Hide();
        UIManager.instance.HidePanel("LevelOverRewardUI");
        showInitPanel();
    }

    /// <summary>
    /// Tears the panel down. It stops and rewinds the VIP slide tweens and stops all coroutines,
    /// including the coin count-up and star sequence. It then hides the panel, forgets VIP claims
    /// and reports the result last through OnGameOver.
    /// </summary>
    public void showInitPanel() {
		vipRewardGrid.parent.GetComponent<TweenPosition> ().enabled = false;
		vipRewardNextGrid.parent.GetComponent<TweenPosition> ().enabled = false;

		vipRewardGrid.parent.GetComponent<TweenPosition> ().ResetToBeginning ();
		vipRewardNextGrid.parent.GetComponent<TweenPosition> ().ResetToBeginning ();


		// If the player never tapped the VIP reward button, the VIP reward for a won level is still
		// granted on close.
		if (!getNowLevelVIPReward && isWin) {
			ModelLevelManager.instance.getVIPModelLevelReward ();
		}
		StopAllCoroutines ();
        UIManager.instance.HidePanel(Name);
        hasCollectVIPRewardRecord.Clear();
		ModelLevelUIController.ModelLevelImpl.OnGameOver (isWin);
    }

    /// <summary>
    /// Claims the VIP reward only on a win, for a VIP player, when not yet claimed this showing or
    /// at this VIP level. In every other case it falls through to OnClickUpdate, which opens the
    /// VIP screen if a higher level exists.
    /// </summary>
    public void OnClickGetVIPReward() {
        vipButtonTweenScale.enabled = false;
        vipButtonTweenScale.transform.localScale = Vector3.one;
        int vipLevel = VIPManager.getVipLevel();
        if (!hasCollectVIPRewardRecord.ContainsKey(vipLevel))
        {
            hasCollectVIPRewardRecord.Add(vipLevel, false);
        }
        if (isWin && ModelLevelManager.instance.getPlayerVipLevel() > 0 && !getNowLevelVIPReward && !hasCollectVIPRewardRecord[vipLevel])  
        {
            hasCollectVIPRewardRecord[vipLevel] = true;
            ModelLevelManager.instance.getVIPModelLevelReward();
            // showGetVIPItem sets getNowLevelVIPReward before its first yield. StartCoroutine runs
            // it up to that point, so the flag is already true when this method returns, and a
            // second tap is blocked.
            StartCoroutine(showGetVIPItem());
        }
        else
        {
            OnClickUpdate();
        }
    }

    public void OnClickUpdate() {
        ModelLeveLDebugLog.SendButtonLog(ButtonID.关卡结算领取VIP按钮);
        if (VIPManager.hasNextLevel())
        {
            VIPUI.Show();
        }
    }

    public void OnUpgrade() {
        ModelLeveLDebugLog.SendButtonLog(ButtonID.关卡结算升级按钮);
		ModelLevelUIController.ModelLevelImpl.UpdatePlayer ();
	}
    
    public void setFail() {
        isWin1 = false;
    }

    /// <summary>
    /// Lays out the whole result page from the message stored by ShowPage. The order matters: isWin
    /// must be settled first, because every later step reads it, and nextRewardIndex must be set
    /// before the lockPanel check near the end.
    /// </summary>
    public void Flush()
    {
		ModelLevelMessage nowMessage = ModelLevelManager.instance.getModelLevelMessage();
		// ShowFail forces starNumber to 0, so a failure always lands here as a loss whatever
		// isWin1 holds.
		isWin = message.starNumber > 0 ? isWin1 : false;
		m_labelButton.text = m_endlessType == (int)EndlessType.None ? (isWin ? "下一关" : "再来一次") : "重新挑战";
        if (isWin)
        {
			if(UIMapManager.instance != null && UIMapManager.instance.curMap != null)UIMapManager.instance.curMap.intentToJump = true;
            nowMessage.successTimes += 1;
            TaskCardsData taskCardData = new TaskCardsData();
            taskCardData.itemID = nowMessage.UILevelTaskType;
            // On a win, the task card records the level's task type and the level number.
            taskCardData.itemNumber = message.Full_Message.number;
            if (m_endlessType != (int)EndlessType.RedpaperEndless)
            {
                m_objectFailure.SetActive(false);
                m_objectSuccess.SetActive(true);
                m_objectRed.SetActive(false);
                foreach(GameObject obj in m_listRedHide)
                {
                    obj.SetActive(true);
                }
            }
            else
            {
                m_objectFailure.SetActive(false);
                m_objectSuccess.SetActive(false);
                m_objectRed.SetActive(true);
                foreach (GameObject obj in m_listRedHide)
                {
                    obj.SetActive(false);
                }
            }
            TaskCardsManager.intance.saveTaskCardsData(taskCardData);
        }
        else
        {
			if(UIMapManager.instance != null && UIMapManager.instance.curMap != null)UIMapManager.instance.curMap.intentToJump = false;
            nowMessage.failedTimes += 1;
            TaskCardsData taskCardData = new TaskCardsData();
            // On a loss, the task card is saved with item -1 and number 0.
            taskCardData.itemID = -1;
            taskCardData.itemNumber = 0;
            if (m_endlessType != (int)EndlessType.RedpaperEndless)
            {
                m_objectFailure.SetActive(true);
                m_objectSuccess.SetActive(false);
                m_objectRed.SetActive(false);
                foreach (GameObject obj in m_listRedHide)
                {
                    obj.SetActive(true);
                }
            }
            else
            {
                m_objectFailure.SetActive(false);
                m_objectSuccess.SetActive(false);
                m_objectRed.SetActive(true);
                foreach (GameObject obj in m_listRedHide)
                {
                    obj.SetActive(false);
                }
            }
            TaskCardsManager.intance.saveTaskCardsData(taskCardData);
        }

        dropBoxController.TryDrop(-1, isWin); // 一个宝箱

        // Resumes star rewards from the previous best. For example, best 1 and 3 stars now means
        // indexes 1 and 2 are still to be processed.
        nextRewardIndex = message.bestStarNum;

        UpdateWinOrLoseSprite();
        UpdateStarConditionAndReward();
        UpdateVIPPanel();    
        UpgradeNum();
        if (isWin)
        {
            // A loss stores 0 stars, not the message's star count.
            GameDataManager.setVal(G_DataType.LevelStar, message.starNumber);
        }
        else
        {
            GameDataManager.setVal(G_DataType.LevelStar, 0);
        }
		ModelLevelUIController.ModelLevelImpl.SendGameOverLog (isWin);

		// The full coin amount for the run is credited to the player here, before any animation,
		// so closing early never loses coins.
		int to = ModelLevelUIController.ModelLevelImpl.GetCoinAdd (true);
		// The run's coins as counted here are the player's, as an endless run's game over adds its
		// own (GameOverUI.AddReward).
		ItemManager.instance.AddItem(ItemID.COIN, to);

		int from = ModelLevelUIController.ModelLevelImpl.GetCoinAdd (false);
		// The static label starts at to - from, and PlayAddScoreAnia counts the remaining from
		// coins on top. For example, with to 500 and from 200 the label starts at 300 and ends at
		// 500.
		coinCollection = to - from;

		labCoin.text = coinCollection.ToString ();
		// Stopping by name works because the coroutine below is started by name. A count-up left
		// over from a previous showing is ended before a new one starts.
		StopCoroutine("PlayAddScoreAnia");
		if (from > 0)
		{
			labCoinAdd.gameObject.SetActive(true);
			StartCoroutine("PlayAddScoreAnia", from);
		}
		else
		{
			labCoinAdd.gameObject.SetActive(false);
		}

		// One level type plays the chest, then the card step, instead of going straight to the
		// star animation.
		if (GameDataManager.getVali (G_DataType.CUR_MODELLEVELTYPE,false) == (int)EModelLevelType.PZDZ) {
			StartCoroutine ("showChest");
		} else {
			ShowAnimation ();
		}
        // Holds the panel closed from the start when new stars remain, so a tap before the star
        // animation reaches CheckRewardResult cannot close it.
        if (nextRewardIndex < message.starNumber)
            lockPanel = true;
        // The red-paper endless mode clears the target icon and shows the red-paper icon instead.
        m_targetSprite.spriteName = m_endlessType == (int)EndlessType.RedpaperEndless ? "" : nowMessage.iconSpriteName;
        m_objectRedPaperIcon.SetActive(m_endlessType == (int)EndlessType.RedpaperEndless)
            ;
        refreshTitleString();
    }
    /// <summary>
    /// Also called when item 2008's count changes, so the red-paper total stays current while the
    /// panel is open.
    /// </summary>
    public void refreshTitleString()
    {
        int nowTotalLoss = GameDataManager.getVali(G_DataType.EndlessRun, 0);
        string strStar = "";
        if (m_endlessType == (int)EndlessType.RedpaperEndless)
        {
            strStar = string.Format("累计金额：{0}元", nowTotalLoss);
        }
        else
        {
            // The level's description is a format string: {0} is the level number and {1} to {3}
            // are the star conditions for stars 1 to 3.
            strStar = string.Format(message.Full_Message.finishDescription, message.Full_Message.number, message.Full_Message.getStartCondition(1),
					message.Full_Message.getStartCondition(2), message.Full_Message.getStartCondition(3));
        }
        m_targetInfo.text = strStar;
    }


    /// <summary>
    /// Spawns the chest under its parent on the UI layer with fixed scale and position. It waits
    /// exactly as long as the named child's animation clip, then removes the chest and moves on to
    /// the card step.
    /// </summary>
    IEnumerator showChest() {
        m_objectChestParent.gameObject.SetActive(true);
        m_objectChest = Instantiate(m_objectChestPrefab) as GameObject;
        NGUITools.SetLayer(m_objectChest, LayerMask.NameToLayer("UI"));
        m_objectChest.transform.parent = m_objectChestParent.transform;
        m_objectChest.transform.localScale = new Vector3(200, 200, 200);
        m_objectChest.transform.localPosition = new Vector3(80.4f, 0f, -1941.6f);
        m_objectChest.transform.localRotation = Quaternion.identity;
        Transform temp = m_objectChest.transform.FindChild("胜利开宝箱_宝箱");
        yield return new WaitForSeconds(temp.animation.clip.length);
        m_objectChestParent.gameObject.SetActive(false);
        Destroy(m_objectChest);

        ShowCard();
    }

	/// <summary>
	/// Starts the star sequence only when at least one star was earned. With zero stars,
	/// CheckRewardResult is never reached this way, and lockPanel keeps the false value ShowPage
	/// gave it.
	/// </summary>
	public void ShowAnimation()
    {
		if (message.starNumber > 0)
		{
 		    StartCoroutine(showStarTween());
		}
    }

    void ShowReward() {
        if (base.gameObject.activeSelf)
        {
			// The third argument is true once every new star reward has been processed. The
			// multiplier and bonus are the same ones used for the reward labels in
			// UpdateStarConditionAndReward.
			LevelOverRewardUI.Show (rewards, new CallBack_Void(CheckRewardResult),
				(nextRewardIndex >= message.starNumber), 1f + ModelLevelUIController.ModelLevelImpl.getRewardRate(), ModelLevelUIController.ModelLevelImpl.getRewardNumic(), 0, true);
        }
    }

	/// <summary>
	/// Marks one newly earned star reward as got per call (ModelLevelManager pays them at the level's
	/// end) and reschedules itself every half second until nextRewardIndex reaches starNumber; only
	/// then is lockPanel released. Example: best 1, stars 3 gives two
	/// passes (index 1, then 2) before unlocking.
	/// </summary>
	void CheckRewardResult() {
        if (message.starNumber > 0)
        {
           if (nextRewardIndex < message.starNumber)
           {
                // Plays the "got" mark on the slot being processed; the slot needs an LTStarAnima
                // on its IsGet child.
                LTStarAnima anima = starReward[nextRewardIndex].Find("IsGet").GetComponent<LTStarAnima>();
                if (anima != null)
                {
                    anima.startIntro(false);
                }
                lockPanel = true;
               rewards = message.Star_Reward[nextRewardIndex];

               nextRewardIndex += 1;
				// Uses Invoke by name, so this chain runs on Unity's invoke schedule, not as a
				// coroutine. StopAllCoroutines in showInitPanel does not cancel it.
				Invoke("CheckRewardResult", 0.5f);
            }
			else
			{
				lockPanel = false;
			}
        }
		else
		{
			lockPanel = false;
		}
		

    }

    /// <summary>
    /// Shows the card screen unless the card type is switched off. The star sequence starts here
    /// only in the switched-off case.
    /// </summary>
    void ShowCard() {
		CardType cardType =  ModelLevelUIController.ModelLevelImpl.GetRewardShowType(CardType.最后一张VIP卡牌);
        if (cardType != CardType.关闭)
        {
            CardUI.Show(-1);
        }
        else
        {
            ShowAnimation();
        }
    }

	/// <summary>
	/// Forwards to ModelLevelImpl, so the role shown here is whatever that implementation currently
	/// holds.
	/// </summary>
	public static ItemID mCurShownRoleId{
		get{ return ModelLevelUIController.ModelLevelImpl.getRoleItemID ();}
		set{ ModelLevelUIController.ModelLevelImpl.setRoleItemID(value);}
	}

    /// <summary>
    /// Shows the upgrade button with the number of levels left below level 5, for example level 2
    /// shows 3. A role at level 5 or above hides the button and centres the continue button.
    /// </summary>
    void UpgradeNum()
    {
		Item itemRole = ItemManager.instance.GetItem((int)mCurShownRoleId);
        if (itemRole.Level < 5) {
			rlBtnUpgrade.SetActive (true);
			rlContinue.transform.localPosition = new Vector3 (-160f, 0f, 0f);
			rlBtnUpgrade.transform.localPosition = new Vector3 (130f, 0f, 0f);

			labUpgradeNum.text = (5 - itemRole.Level).ToString ();
		} else {
			rlBtnUpgrade.SetActive (false);
			rlContinue.transform.localPosition = Vector3.zero;
		}
    }

    void UpdateWinOrLoseSprite()
    {
        if (isWin)
        {
            winOrLoseLabel.spriteName = ConstType.WIN_SPRTENAME;
            spTitleBg.spriteName = "guanqiajiesuan_15";
            
            if (m_endlessType != (int)EndlessType.RedpaperEndless)
            {            	
                LTAnimation anim = winOrLoseLabel.gameObject.GetComponent<LTAnimation>();
                if (anim != null)
                {
                    anim.startIntro(false);
                }
            }
            m_spriteRedLose.gameObject.SetActive(false);
            m_spriteRedWin.gameObject.SetActive(true);
            // The red win sprite name is the prefix plus the level number.
            m_spriteRedWin.spriteName = ConstType.c_lose_spriteName + message.Full_Message.number;
            LTAnimation anima = m_spriteRedWin.transform.parent.gameObject.GetComponent<LTAnimation>();
            if (anima != null)
            {
                anima.startIntro(false);
            }
        }
        else
        {
            winOrLoseLabel.spriteName = ConstType.LOSE_SPRITENAME;
            spTitleBg.spriteName = "guanqiajiesuan_17";
            // A loss that was not a failure (zero stars while isWin1 stayed true) shows the red
            // win sprite with suffix 4, not the lose sprite.
            if (isWin1)
            {
                m_spriteRedLose.gameObject.SetActive(false);
                m_spriteRedWin.gameObject.SetActive(true);
                m_spriteRedWin.spriteName = ConstType.c_lose_spriteName + 4;
                LTAnimation anima = m_spriteRedWin.transform.parent.gameObject.GetComponent<LTAnimation>();
                if (anima != null)
                {
                    anima.startIntro(false);
                }
            }
            else
            {
                m_spriteRedWin.gameObject.SetActive(false);
                m_spriteRedLose.gameObject.SetActive(true);
                // In red-paper endless mode the lose sprite is shown without its intro animation.
                if (m_endlessType != (int)EndlessType.RedpaperEndless)
                {
                    LTAnimation anima = m_spriteRedLose.transform.parent.gameObject.GetComponent<LTAnimation>();
                    if (anima != null)
                    {
                        anima.startIntro(false);
                    }
                }
            }

        }
        winOrLoseLabel.spriteName = isWin ? ConstType.WIN_SPRTENAME : ConstType.LOSE_SPRITENAME;
    }
		

    /// <summary>
    /// Fills the three star widgets: lit or dark by the current star count, labelled with either a
    /// rank or the star condition, and showing the scaled reward amounts and the previous-best
    /// marks.
    /// </summary>
    void UpdateStarConditionAndReward() {
        ModelLevelMessage modelLevelMessage = ModelLevelManager.instance.getModelLevelMessage();
        bool isPaimingLevel = (modelLevelMessage.levelType) == (int)EModelLevelType.PAIMING;
        for (int i = 0; i < 3; i++)
        {
            LevelStarItem star = starts[i];
            if (i < message.starNumber)
            {
                star.spLogo.spriteName = "ye_light_" + 1;
            }
            else
            {
                star.spLogo.spriteName = "ye_dark_" + 1;
            }
            if (isPaimingLevel)
            {
                // On ranking levels, star index i shows rank 3 - i, so index 0 shows 3 and index 2
                // shows 1.
                star.labNum.text = "第" + (3 - i) + "名";
            }
            else
            {
                star.labNum.text = message.starTarget[i];
            }

            string output = string.Empty;
			foreach (Item itm in message.Star_Reward[i]) {
                // The whole sum is cast, so fractions are dropped. For example, count 10 with rate
                // 0.5 and bonus 2 gives 10 × 1.5 + 2 = 17, shown as "X17", and count 3 with rate
                // 0.5 and no bonus gives 4.5, shown as "X4". With several items the texts are
                // joined and the icon is the last item's.
                output += ("X" + (int)(itm.Count * (1f + ModelLevelUIController.ModelLevelImpl.getRewardRate()) + ModelLevelUIController.ModelLevelImpl.getRewardNumic()));
                starReward[i].Find("spLogo").GetComponent<UISprite>().spriteName = itm.spriteName;
            }
            for (int j = 0; j < starReward.Length; j++) {
                // Marks are shown only for stars below the previous best, since those rewards were
                // already paid. Later stars get their mark from CheckRewardResult.
                if (j < message.bestStarNum) {
                    starReward[j].Find("IsGet").gameObject.SetActive(true);
                } else {
                    starReward[j].Find("IsGet").gameObject.SetActive(false);

                }
            }
            starReward[i].Find("RewardList").GetComponent<UILabel>().text = output;

        }
        
    }

    /// <summary>
    /// Resets the VIP area to its start state: unclaimed, button pulse restarted, current grid at x
    /// 0 and next grid off to the side at x 800. It refills both grids. A player with no VIP is
    /// shown VIP1's rewards and name.
    /// </summary>
    public void UpdateVIPPanel() {
        getNowLevelVIPReward = false;
        vipButtonTweenScale.ResetToBeginning();
        vipButtonTweenScale.PlayForward();
        vipRewardGrid.parent.localPosition = new Vector3(0, vipRewardGrid.parent.localPosition.y, 0);
        vipRewardNextGrid.parent.localPosition = new Vector3(800, vipRewardNextGrid.parent.localPosition.y, 0);
		int vipLevel = VIPManager.getVipLevel();
		if (VIPManager.hasNextLevel()) {			
			Extensions.DeleteAllChild (vipRewardNextGrid);
			Extensions.AddItemToGrid(vipRewardNextGrid, Item_Prefab, ModelLevelManager.instance.getModelLevelMessage().getVIPRewardByVIPLevel(vipLevel + 1), false);
			Extensions.RefreshUIGrid(vipRewardNextGrid);

			if (VIPManager.HasVip()) {
				// Without VIP, the next-level label uses level 2's name, because the current-level
				// area already shows VIP1.
				vipNameNextLabel.text = VIPManager.getMessage (VIPManager.getVipLevel () + 1).vipName;
			} else {
				vipNameNextLabel.text = VIPManager.getMessage (2).vipName;
			}
		}

		Extensions.DeleteAllChild (vipRewardGrid);
		List<Item> rewardList = vipLevel == (int)VIPLevel.None_VIP ? ModelLevelManager.instance.getModelLevelMessage ().getVIPRewardByVIPLevel ((int)VIPLevel.VIP1) : ModelLevelManager.instance.getModelLevelMessage ().getVIPRewardByVIPLevel (vipLevel);
        if (firstPlay)
        {
			// Passes true only on the first refill after fOnEnable, because firstPlay is cleared
			// right after.
			Extensions.AddItemToGrid(vipRewardGrid, Item_Prefab, rewardList, true);
            firstPlay = false;
        }
        else
        {
			Extensions.AddItemToGrid(vipRewardGrid, Item_Prefab, rewardList, false);
        }

		Extensions.RefreshUIGrid (vipRewardGrid);
		if (vipLevel == (int)VIPLevel.None_VIP) {
			vipLevel = (int)VIPLevel.VIP1;
		}
        vipNameLabel.text = VIPManager.getMessage(vipLevel).vipName;
    }

    /// <summary>
    /// Copies each current reward item and tweens the copy from the original's position, 0.1 s
    /// apart. If a higher VIP level exists, it then slides both grids so the next level's rewards
    /// come into view.
    /// </summary>
    IEnumerator showGetVIPItem() {
        getNowLevelVIPReward = true;
		// The children are listed before any are copied. AddChild appends to the same grid, so a
		// loop over the live childCount would also copy the copies.
		Transform[] t = new Transform[vipRewardGrid.transform.childCount];
		for (int i = 0; i < vipRewardGrid.transform.childCount; i++) {
			t [i] = vipRewardGrid.transform.GetChild (i);
		}
		for (int i = 0; i < t.Length; i++) {
			Transform temp = t [i];
			GameObject g = NGUITools.AddChild(vipRewardGrid.gameObject,temp.gameObject);
			g.GetComponent<TweenPosition>().from = temp.localPosition;
			g.GetComponent<TweenAlpha>().ResetToBeginning();
			g.GetComponent<TweenPosition>().ResetToBeginning();
			g.GetComponent<TweenAlpha>().PlayForward();
			g.GetComponent<TweenPosition>().PlayForward();
			yield return new WaitForSeconds(0.1f);
		}

		if (VIPManager.hasNextLevel())
		{
			yield return new WaitForSeconds(0.5f);
			vipRewardGrid.parent.GetComponent<TweenPosition>().ResetToBeginning();
			vipRewardGrid.parent.GetComponent<TweenPosition>().PlayForward();
			vipRewardNextGrid.parent.GetComponent<TweenPosition>().ResetToBeginning();
			vipRewardNextGrid.parent.GetComponent<TweenPosition>().PlayForward();
		}
    }

    /// <summary>
    /// With false, every "got" mark is hidden. With true, each slot below the current or best star
    /// count shows its mark and plays startIntro, 0.4 s apart. RequireReceiver makes Unity log an
    /// error if no component on the slot handles that message.
    /// </summary>
    IEnumerator PlayIsGetTween(bool showTween) {
        for (int i = 0; i < starReward.Length; i++) {
            if (i < message.starNumber || i < message.bestStarNum) {
                starReward[i].Find("IsGet").gameObject.SetActive(showTween);
                if (showTween) {
                    starReward[i].SendMessage("startIntro", SendMessageOptions.RequireReceiver);
                    yield return new WaitForSeconds(0.4f);
                }
            } else {
                starReward[i].Find("IsGet").gameObject.SetActive(false);
            }
        }
        yield return true;
    }
    /// <summary>
    /// Plays the sequence in order: hide marks, pop the three stars 0.1 s apart, pause 0.2 s, and
    /// tween the VIP items. The wait of 0.1 s × item count matches showItemsTween's pacing. Then
    /// the mark tween starts and CheckRewardResult begins without waiting for it to end.
    /// </summary>
    IEnumerator showStarTween() {

        StartCoroutine(PlayIsGetTween(false));
        for (int i = 0; i < 3; i++) {
            starts[i].rlContent.SetActive(true);
            starts[i].rlContent.transform.localScale = Vector3.zero;
            starts[i].rlContent.GetComponent<TweenScale>().PlayForward();
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.2f);
        float itemShowTime = 0;
        StartCoroutine(showItemsTween(vipRewardGrid));
        itemShowTime = 0.1f * vipRewardGrid.childCount;
        yield return new WaitForSeconds(itemShowTime);
        StartCoroutine(PlayIsGetTween(true));
        CheckRewardResult();
    }
    IEnumerator showItemsTween(Transform grid) {
        for (int i = 0; i < grid.childCount; i++) {
            Transform child = grid.GetChild(i);
            child.GetComponent<TweenScale>().ResetToBeginning();
            child.GetComponent<TweenScale>().PlayForward();
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void ShowStarBomb(Transform starTra)
    {
        // The effect is spawned at the star's world position with no parent, so it is not hidden
        // or destroyed along with the panel.
        Instantiate(Star_Bomb_Prefab, starTra.position, Quaternion.identity);
		Debug.Log ("一个星级动画播放成功！");
    }

    /// <summary>
    /// Any of three purchase offers takes priority over the result page: a general offer, a missing
    /// item 931 on level type 7, or a role with no copies owned. In those cases only s_message is
    /// kept, and ShowAfterBuy must be called to open the page.
    /// </summary>
    public static void Show(GameOverMessage message, int depth = -1) {
        if (ModelLevelUIController.ModelLevelImpl.isGameBuyShow())
        {
            s_message = message;

            ModelLevelUIController.ModelLevelImpl.ShowGameBuy(ModelLevelUIController.ModelLevelImpl.getGameBuyID());
        }
        else
        {
            Item ItemReciver = ItemManager.instance.GetItem(931); // 炸药包
            if (message.Full_Message.levelType == 7 && ItemReciver.Count <= 0)
            {
                s_message = message;
                ModelLevelUIController.ModelLevelImpl.ShowGameBuy(931);
            }
            else
            {
                Item roleItem = ItemManager.instance.GetItem(ModelLevelUIController.ModelLevelImpl.getCurRoleID());
                if (roleItem.Count <= 0)
                {
                    s_message = message;
                    ModelLevelUIController.ModelLevelImpl.ShowGameBuyRole(roleItem.itemId);
                }
                else
                {
                    UIManager.instance.ShowPanel(UI_ModelLevelResultPanel.Name);
                    // instance is set only in Awake, so the panel must have awoken by the time
                    // ShowPanel returns or these calls fail.
                    instance.isWin1 = true;
                    instance.ShowPage(message);
                }
            }
        }
    }

    public static void ShowAfterBuy() {
        UIManager.instance.ShowPanel(UI_ModelLevelResultPanel.Name);
        instance.isWin1 = true;
        instance.ShowPage(s_message);
    }

    public static void ShowFail(GameOverMessage message, int depth = -1) {
        UIManager.instance.ShowPanel(UI_ModelLevelResultPanel.Name);
        // The caller's message object is changed, not a copy: its star count is zeroed, which
        // Flush then reads as a loss.
        message.starNumber = 0;
        instance.isWin1 = false;
        instance.ShowPage(message);
    }

    void ShowPage(GameOverMessage message) {
        lockPanel = false;
        // The level has ended: its result (the chest, the cards, the stars) runs in time, whatever
        // paused the run before it (the item offer, the revive page).
        Time.timeScale = 1f;
        ModelLeveLDebugLog.SendPageLog(ModelLevelPageID.关卡结算界面);
        rlFinger.SetActive(ModelLevelUIController.ModelLevelImpl.ShowFingerInButton());
        this.message = message;
        Flush();
    }

    public int getEndlessType()
    {
        return m_endlessType;
    }

    void Awake() {
        // The item prefab that UpdateVIPPanel uses for both reward grids.
        Item_Prefab = (Resources.Load("UI/ModelLevelUIPrefab/ModelLevelUI_RewardItem") as GameObject);


        _instance = this;
        dropBoxController = GetComponent<DropBoxController>();

        // These listeners stay registered for the object's lifetime, so VIP and role changes
        // refresh the panel even while it is inactive. They are removed in OnDestroy.
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgradeEvent);
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeEvent);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpgradeEvent);
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChangeEvent);
    }

    public static UI_ModelLevelResultPanel instance {
        get {
            return _instance;
        }
    }

    public void OnItemCountChangeEvent(object sender, GameEvent evt)
    {
        ItemCountChangeEvent eve = (ItemCountChangeEvent)evt;
        if ((int)eve.itemId == 2008)
        {
            refreshTitleString();
        }
        else if ((int)eve.itemId == 803)
        {
            UpdateVIPPanel();
			int vipLevel = VIPManager.getVipLevel();
			// After the refresh, the VIP button is hidden only when no higher level exists and the
			// current level's reward was already claimed in this showing.
			if (!VIPManager.hasNextLevel() && hasCollectVIPRewardRecord.ContainsKey(vipLevel) && hasCollectVIPRewardRecord[vipLevel])
            {
                vipButton.SetActive(false);
            }
        }
    }

    public void OnItemUpgradeEvent(object sender, GameEvent evt)
    {
        ItemUpgradeEvent eve = (ItemUpgradeEvent)evt;
        if ((int)eve.itemId == 803)
        {
            UpdateVIPPanel();
			int vipLevel = VIPManager.getVipLevel();
			if (!VIPManager.hasNextLevel() && hasCollectVIPRewardRecord.ContainsKey(vipLevel) && hasCollectVIPRewardRecord[vipLevel])
            {
                vipButton.SetActive(false);
            }
        }
        else
        {
            // Any other item that is a role refreshes the upgrade button, since its level may have
            // changed.
            Item itm = ItemManager.instance.GetItem(eve.itemId);
            if (itm.tag == "role")
            {
                UpgradeNum();
            }
        }
    }
}
