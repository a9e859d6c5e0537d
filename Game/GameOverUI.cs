/*
 * Runs the game-over panel: each time it is enabled it reads and resets the stored endless mode,
 * shows the round's coin and score with a count-up, and asks ItemDropMgr to open the treasure box
 * for that mode. The drop manager answers through the IOpenTresureBox callbacks (GetItems and the
 * set*Number methods). GetItems merges the special mode item into the reward list, plays the chest
 * model, then shows rewards one by one while m_lockPanel blocks closing, the wheel and upgrades.
 * Closing grants experience and currency, sends the play log and hides the panel; m_isNew makes
 * the set*Number methods apply only once per showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameOverUI : MonoBehaviour, IOpenTresureBox
{
    public UILabel finalCoin;
    public UILabel finalDebris;
    public UILabel finaltTimes;
    public UILabel finalScore;
    public UILabel continueLabel;
    public UILabel continueLabel2;
    public GameObject continueSprite;
    public GameObject rlUpgradeButtons;
    public GameObject baoxiangObject;
    public GameObject mask;

    public UILabel labCoin;
    public UILabel labCoinAdd;
    public UILabel labScore;
    public UILabel labScoreAdd;

    public UIButton btnUpgrade;
    public UIButton btnQuickUpgrade;
    public GameObject rlFinger1;
    public GameObject rlFinger2;
    public UIButton btnPowerUp;

    public Transform[] awardTargetPos;

    public List<GameObject> m_listCalls;
    public List<GameObject> m_listCountry;
    public List<GameObject> m_listFinal;
    public List<UISprite> spLogos;

    public int boxNum = 1;
    private GameObject bx;
    public UILabel[] itemNumLabel;
    public UILabel[] itemNameLable;
    public UISprite additionCoinSprite;
    public UILabel additionCoinLabel;
    public UISprite additionScoreSprite;
    public UILabel additionScoreLabel;


    /// <summary>
    /// True while rewards are still being shown one by one; OnClose, onClickTurnTable and
    /// UpgradeRole return early while it is set.
    /// </summary>
    private bool m_lockPanel = false;
    private int randomCardNum = 0;
    /// <summary>
    /// Cleared by RestRewardPic; OnItemClick opens the exchange panel when a slot holds a value of
    /// 51 or more.
    /// </summary>
    private int[] ItemIDS = new int[3]; //道具编号
    private List<Item> m_itemList = new List<Item>();
    private List<Item> m_rewardList = new List<Item>();
    public GameObject m_objectCalls;
    public UISprite m_spriteBackground;
    public UILabel m_labelCalls;
    public UISlider m_sliderCalls;
    /// <summary>
    /// Endless mode of the run that just ended, captured in OnEnable before the stored value is
    /// reset.
    /// </summary>
    private int m_endlessType;
    /// <summary>
    /// Set on every OnEnable and cleared by the first set*Number call, so a reward count is applied
    /// at most once per showing even though showOver runs more than once.
    /// </summary>
    private bool m_isNew;
    /// <summary>
    /// Coin and score values before the bonus; the count-up coroutines add onto these.
    /// </summary>
    private int coinColection;
    private int score;
    public AnimationClip anim;
    private void Awake()
    {
        // Listeners stay registered while the panel is hidden and are removed only in OnDestroy,
        // which is why OnItemCountChanged checks activeSelf.
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChanged);
    }

    private void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChanged);
    }


    ///随机选择展现按钮
    private void CheckBreath()
    {
        // Both fingers and both button animators are switched off first, so at most one of the two
        // buttons is highlighted afterwards.
        rlFinger1.SetActive(false);
        rlFinger2.SetActive(false);

        var animatorOn = btnUpgrade.GetComponent<Animator>();
        var animatorOff = btnQuickUpgrade.GetComponent<Animator>();
        if (animatorOn != null)
        {
            animatorOn.enabled = false;
        }
        if (animatorOff != null)
        {
            animatorOff.enabled = false;
        }

        // Even chance between the upgrade button and the quick-upgrade button; the finger hint on
        // the chosen one also depends on the DataController setting.
        if (UnityEngine.Random.Range(0, 100) < 50)
        {
            if (animatorOn != null)
            {
                rlFinger1.SetActive(DataController.instance.GetShowFingerInButton());
                animatorOn.enabled = true;
            }
        }
        else
        {
            if (animatorOff != null)
            {
                rlFinger2.SetActive(DataController.instance.GetShowFingerInButton());
                animatorOff.enabled = true;
            }
        }

        //充充充
        if (btnPowerUp != null)
        {
            var anim = btnPowerUp.GetComponent<Animator>();
            if (anim != null)
            {
                anim.enabled = false;
            }
        }
    }

    void OnEnable()
    {
        m_isNew = true;
                // The stored mode is read and then reset to NO_ENDLESS, so a later run counts as
                // non-endless unless the mode is set again.
                m_endlessType=GameDataManager.getVali(G_DataType.CurEndlessType);
        GameDataManager.setVal(G_DataType.CurEndlessType, (int)GameLevelType.NO_ENDLESS);
        CheckBreath();
        // Uses the score including the bonus, the same value stored below as SingleJumpPlatForm,
        // which OnClose reads to pick the experience amount.
        RankManager.instance.HandlePlayerScoreOnGameOver(LTUIInterface.instance.GetPlayerRunScoreWithAdd());
        // Reward slots are cleared before the treasure box is opened, so the box results fill
        // empty slots.
        RestRewardPic();
        CheckUpgradeButtonVisiable();
        UpdateContinueText();
        // Each endless mode sets the panel height and opens its own box type;
        // VALUE_ENDLESS_NO_NORMAL uses the same red box as RED_JUMP. NO_ENDLESS opens no box.
        switch (m_endlessType)
        {
            case (int)GameLevelType.ENDLESS_CALL:
                refreshCalls(true);
                ItemDropMgr.instance.OpenTresureBoxCalls(this);
                break;
            case GameDataConst.VALUE_ENDLESS_RED_JUMP:
                refreshCalls(false);
                ItemDropMgr.instance.OpenTresureBoxRed(this);
                break;
            case (int)GameLevelType.ENDLESS_OTHER:
                refreshCalls(false);
                ItemDropMgr.instance.OpenTresureBoxEndless(this);
                break;
            case GameDataConst.VALUE_ENDLESS_NO_NORMAL:
                refreshCalls(false);
                ItemDropMgr.instance.OpenTresureBoxRed(this);
                break;
            case (int)GameLevelType.NO_ENDLESS:
                break;
        }
        MusicManager.instance.PlayGameOver();
        RefreshCoin();
        RefreshScore();
        GameDataManager.setVal(G_DataType.SingleJumpPlatForm, LTUIInterface.instance.GetPlayerRunScoreWithAdd());

        // Shows the widget group for the mode; the RED_JUMP case leaves all three groups as they
        // were.
        switch (m_endlessType)
        {
            case (int)GameLevelType.ENDLESS_CALL:
                foreach (GameObject go in m_listCalls)
                {
                    go.SetActive(true);
                }
                foreach (var go in m_listCountry)
                {
                    go.SetActive(false);
                }
                foreach (var go in m_listFinal)
                {
                    go.SetActive(false);
                }
                break;
            case GameDataConst.VALUE_ENDLESS_RED_JUMP:

                
                break;
            case GameDataConst.VALUE_ENDLESS_NO_NORMAL:
                foreach (var go in m_listFinal)
                {
                    go.SetActive(false);
                }
                foreach (var go in m_listCalls)
                {
                        go.SetActive(false);
                }
                foreach (GameObject go in m_listCountry)
                {
                    go.SetActive(true);
                }
                break;
            case (int)GameLevelType.ENDLESS_OTHER:
                foreach (var go in m_listFinal)
                {
                    go.SetActive(false);
                }
                foreach (var go in m_listCalls)
                {
                    go.SetActive(false);
                }
                foreach (GameObject go in m_listCountry)
                {
                    go.SetActive(true);
                }
                break;
            case (int)GameLevelType.NO_ENDLESS:
                foreach (GameObject go in m_listCalls)
                {
                    go.SetActive(false);
                }
                foreach (var go in m_listCountry)
                {
                    go.SetActive(false);
                }
                foreach (var go in m_listFinal)
                {
                    go.SetActive(true);
                }
                break;
        }


    }


    public void OnDisable()
    {


    }

    public void setCountryNumber(int cc)
    {
        // Adds cc on top of the current count of the country item, unlike the two methods below,
        // which set the count to a target.
        if (m_isNew)
        {
            Item item=ItemManager.instance.GetItem(CallsManager.instance.getCountryID());
            ItemManager.instance.AddItem(item.itemId, cc); 
            m_isNew = false;
        }
    }

    public void setCallsNumber(int callsName)
    {
        if (m_isNew)
        {
            Item item = ItemManager.instance.GetItem((int)NormalItemID.Calls);  
            // Adds the difference so the count ends at callsName; for example a count of 3 and
            // callsName 10 adds 7, leaving 10.
            ItemManager.instance.AddItem(item.itemId, callsName - item.Count);          
            m_isNew = false;
        }
    }

    public void setRedPaperNumber(int redName)
    {
        if (m_isNew)
        {
            // Same as setCallsNumber but for item id 2008.
            Item item = ItemManager.instance.GetItem(2008);
            ItemManager.instance.AddItem(item.itemId, redName - item.Count);  
            m_isNew = false;
        }
    }

    private void refreshCalls(bool bl)
    {
        if (bl)
        {
            // The calls variant is taller (268 rather than 200) to make room for the progress bar.
            m_spriteBackground.height = 268;
            m_objectCalls.SetActive(true);
            float val = GameDataManager.getVali(G_DataType.JumpCallsNumber, 0);
            // Progress is shown against a cap of 100; a stored 37 gives a slider value of 0.37 and
            // the text "37/100".
            m_sliderCalls.value = val / 100;
            m_labelCalls.text = ((int)val).ToString() + "/100";
        }
        else
        {
            m_spriteBackground.height = 200;
            m_objectCalls.SetActive(false);
        }
    }

    private void RefreshCoin()
    {
        int coinTotal = LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.musicticket);
        int coinAdd = LTUIInterface.instance.GetPlayerSingleRoundCurrencyAdd(ItemID.musicticket);
        // The label first shows the total without the bonus, and the coroutine then counts the
        // bonus up onto it.
        coinColection = coinTotal - coinAdd;
        labCoin.text = "" + coinColection;
        StopCoroutine("PlayAddCoinAnia");
        // With no bonus the "+" label's parent is hidden and the label stays at the final total.
        if (coinAdd > 0)
        {
            labCoinAdd.transform.parent.gameObject.SetActive(true);
            StartCoroutine(PlayAddCoinAnia(coinAdd));
        }
        else
        {
            labCoinAdd.transform.parent.gameObject.SetActive(false);
        }
    }

    private void RefreshScore()
    {
        int scoreTotal = LTUIInterface.instance.GetPlayerRunScoreWithAdd();
        int scoreAdd = LTUIInterface.instance.GetPlayerRunScoreAdd();
        // Same split as RefreshCoin: base score first, bonus animated on top.
        score = scoreTotal - scoreAdd;
        labScore.text = "" + score;
        StopCoroutine("PlayAddScoreAnia");
        if (scoreAdd > 0)
        {
            labScoreAdd.transform.parent.gameObject.SetActive(true);
            StartCoroutine(PlayAddScoreAnia(scoreAdd));
        }
        else
        {
            labScoreAdd.transform.parent.gameObject.SetActive(false);
        }
    }

    private IEnumerator PlayAddCoinAnia(int cout)
    {
        // The count-up runs cout/10 steps, at most 100, one per frame. For cout 250: 25 steps of
        // 10, showing +0 to +240. For cout 3050: 100 steps of 30. For cout under 10 there are no
        // steps at all.
        int max = cout / 10;
        max = Mathf.Min(max, 100);
        int step = max > 0 ? cout / max : 0;
        for (int i = 0; i < max; i++)
        {
            labCoinAdd.text = "+" + (i * step);
            labCoin.text = "" + (coinColection + (i * step));
            yield return 2;
        }
        // The loop stops short of the full amount, so the exact total is always written at the
        // end.
        labCoinAdd.text = "+" + cout;
        labCoin.text = "" + (cout + coinColection);
    }

    private IEnumerator PlayAddScoreAnia(int cout)
    {
        // Same stepping as PlayAddCoinAnia, applied to the score labels.
        int max = cout / 10;
        max = Mathf.Min(max, 100);
        int step = max > 0 ? cout / max : 0;
        for (int i = 0; i < max; i++)
        {
            labScoreAdd.text = "+" + (i * step);
            labScore.text = "" + (score + (i * step));
            yield return 2;
        }
        labScoreAdd.text = "+" + cout;
        labScore.text = "" + (cout + score);
    }

    /// <summary>
    /// 继续游戏跑动距离的文字提示表现内容
    /// </summary>
    private void UpdateContinueText()
    {
        // Number of cards at which the hint switches from a distance countdown to a generic
        // message; zero or less falls back to 10.
        randomCardNum = GameDataManager.getVali(G_DataType.RandomCardNum);

        if (randomCardNum <= 0)
        {
            randomCardNum = 10;
        }

        if (LTUIInterface.instance.GetItemTotalCount() >= randomCardNum)
        {
            Debug.Log(".Random_Card_Num" + GameDataManager.getVali(G_DataType.RandomCardNum));
            Debug.Log("card total num:" + LTUIInterface.instance.GetItemTotalCount());
            if (continueLabel != null)
            {
                continueLabel.text = "";
                continueLabel2.text = "继续游戏有几率获得更多卡片!";
                continueSprite.SetActive(false);
            }
        }
        else
        {
            int runDictance = (int)DynamicData.RunDistance;

            // A target at or behind the current run distance (such as the -1 set by ResetGameData)
            // is moved ahead. For example, a run of 1200 becomes 1200 plus the next card distance.
            if (LTUIInterface.instance.AcquriedToyCardDistance < runDictance)
            {
                LTUIInterface.instance.AcquriedToyCardDistance = runDictance + LTUIInterface.instance.GetNextCardDistance();
            }
            if (continueLabel != null)
            {
                continueLabel.text = (LTUIInterface.instance.AcquriedToyCardDistance - runDictance) + "米后获得卡片,";
                continueLabel2.text = "";
                continueSprite.SetActive(true);
            }
        }
    }

    private void SendPlayLog()
    {
        // The level is switched before the play log is sent and restored afterwards, so the log is
        // sent under the switched level.
        LogHelper.intance.switchLevel();
        AldeniaManager.instance.logSender.sendPlayLog(false);
        LogHelper.intance.restoreLevel();
    }


    private void RestRewardPic()
    {
        for (int i = 0; i < ItemIDS.Length; i++)
        {
            ItemIDS[i] = 0;
        }
        // Requires itemNameLable and itemNumLabel to have at least as many entries as spLogos.
        int len = spLogos.Count;
        for (int i = 0; i < len; i++)
        {
            spLogos[i].spriteName = "";
            itemNameLable[i].text = "";
            itemNumLabel[i].text = "";
        }
    }

    public void SendCardToServer()
    {
    }


    public void OnItemClick(GameObject obj)
    {
        // The clicked object's name must be an integer slot index; slot 2 always opens the toy
        // exchange panel.
        int index = int.Parse(obj.name);
        if (index == 2)
        {
            UIManager.instance.ShowPanel("ToyExchangePanel", 0);
                                }
        else if (ItemIDS[index] >= 51)
        {
            showExchange();
        }
    }

    /// <summary>
    /// Treasure-box callback. When GameOverRewardCards is positive and there are at least three
    /// slots, slot 2 is replaced by the card acquired during the run. Null entries are dropped
    /// before the list is built.
    /// </summary>
    public void GetItems(Item[] itemArr)
    {
        int cards = GameDataManager.getVali(G_DataType.GameOverRewardCards, false);
        if (cards > 0 && itemArr.Length >= 3)
        {
            itemArr[2] = LTUIInterface.instance.acquriedToyCard;
        }
        List<Item> t_collectList = new List<Item>();
        int num = itemArr.Length;
        m_itemList.Clear();
        // Restarts the one-by-one reward display from the first item.
        m_showItem = 0;
        for (int i = 0; i < num; i++)
        {
            Item cItem = itemArr[i];
            if (cItem != null)
            {
                m_itemList.Add(cItem);
            }
        } 
        initItemList();
        if (t_collectList.Count > 0)
        {
            AldeniaManager.instance.logSender.SendCollectInfo(t_collectList, m_endlessType);
        }
        // The acquired card is cleared once it has been placed, so it is not added again on a
        // later game over.
        LTUIInterface.instance.acquriedToyCard = null;
        // The chest animation runs before the rewards are shown; the continue hint is then
        // recomputed, because the card count may have changed.
        StartCoroutine("showBaoxiang");
        UpdateContinueText();
    }

    private void initItemList()
    {

        // Items tagged invitation, calls or red are merged into one entry: the last such item,
        // with Count set to the number of tagged items plus JumpCallsNumber. Two "calls" items
        // with JumpCallsNumber 5 become one item with Count 7, placed at the end.
        Item sItem = null;
        List<Item> ll = new List<Item>();
        int count = 0;
        for (int i = 0; i < m_itemList.Count; i++)
        {
            if (m_itemList[i].tag != "invitation" && m_itemList[i].tag != "calls" && m_itemList[i].tag != "red")
            {
                ll.Add(m_itemList[i]);
            }
            else
            {
                sItem = m_itemList[i];
                count++;
            }
        }
        int cards = GameDataManager.getVali(G_DataType.JumpCallsNumber, 0);
        if (sItem != null)
        {
            sItem.Count = count + cards;
            ll.Add(sItem);
            m_itemList = ll;
        }
        else
        {
            // Without a tagged item, a positive JumpCallsNumber adds a cloned item for the mode:
            // the country item, the Calls item or item 2008. Other items keep their order and the
            // special item ends up last, which showOver relies on.
            if (cards > 0)
            {
                switch (m_endlessType)
                {
                    case (int)GameLevelType.ENDLESS_OTHER:
                        Item it = ItemManager.instance.CloneItem(CallsManager.instance.getCountryID(), 1);
                        it.Count = cards;
                        m_itemList.Add(it);
                        break;
                    case GameDataConst.VALUE_ENDLESS_NO_NORMAL:
                        Item i0 = ItemManager.instance.CloneItem(CallsManager.instance.getCountryID(), 1);
                        i0.Count = cards;
                        m_itemList.Add(i0);
                        break;
                    case (int)GameLevelType.ENDLESS_CALL:
                        Item i1 = ItemManager.instance.CloneItem((int)NormalItemID.Calls, 1);
                        i1.Count = cards;
                        m_itemList.Add(i1);
                        break;
                    case GameDataConst.VALUE_ENDLESS_RED_JUMP:
                        Item i2 = ItemManager.instance.CloneItem(2008, 1);
                        i2.Count = cards;
                        m_itemList.Add(i2);
                        break;
                }
            }
        }
        showOver();
    }




    public void AddReward()
    {
        ItemManager.instance.AddItem((int)ItemID.musicticket, LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.musicticket));
    }

    public void OnClose()
    {
        if (m_lockPanel)
            return;

        // SingleJumpPlatForm holds the round score set in OnEnable; below 25000 grants 50
        // experience, otherwise 100. For example, 30000 gives 100.
        int coin = GameDataManager.getVali(G_DataType.SingleJumpPlatForm);
        int exp = 0;
        if (coin < 25000)
        { 
            exp = 50;
        }
        else
        {
            exp = 100;
        }
        // Progress is captured before ExpUp, so the level-up screen animates from the old value to
        // the new one.
        float expPrgress = PlayerLevelManager.Instance.ExpProgress;

        PlayerLevelManager.Instance.ExpUp(exp, (result) =>
        {
            bool forbidPlayerLevleUp = false;

            // For these SDK variants the level-up screen is skipped; OnRestart is still called on
            // every path.
            if (AldeniaManager.instance.aldeniaSDK.IsCM() ||
            AldeniaManager.instance.aldeniaSDK.IsCMMM() ||
            AldeniaManager.instance.aldeniaSDK.IsCU() ||
            AldeniaManager.instance.aldeniaSDK.IsCX()
            )
            {
                forbidPlayerLevleUp = true;
            }

            //手机经验变化
            if (!forbidPlayerLevleUp && result && DataController.instance.ShowPlayerLevelUp())
            {
                float startExp = expPrgress;
                PlayerLevelUPUI.Show(startExp, PlayerLevelManager.Instance.ExpProgress,
                    () =>
                    {
                        OnRestart();
                    });
            }
            else
            {
                OnRestart();
            }
        });
    }

    public void OnResurrection()
    {      


        LogSender.SaveIntentPayInfo(PayReason.ResurrectionPlayer, 800, RoleManager.instance.curRoleID, 8, PayPos.GameOver);
        LTUIInterface.instance.PayPlayerResurrection();
        
    }

    public void OnRestart()
    {
        // Grants the round's full currency including the bonus, then resets the card distance to
        // -1 so the next game over computes a fresh target.
        AddReward();
        SendPlayLog();
        ResetGameData();
        UIManager.instance.HidePanel("GameOverPanel");
        // The push panel is tried only when GameLevelPassCount is negative.
        if(GameDataManager.getVali(G_DataType.GameLevelPassCount)<0)
        {  
            PushManager.TryShowPushPanel(false);
        }
    }

    public void onClickTurnTable()
    {
        if (m_lockPanel)
            return; 

        int countryID = CallsManager.instance.getCountryID();

        // The third argument is 0 when the current country id equals the Calls item id and 1
        // otherwise.
        UIBigWheelManager.SharedUIBigWheelManager().init(getEndlessType(), (int)countryID,countryID==(int)NormalItemID.Calls?0:1);

        UIManager.instance.ShowPanel("UIBigWheelMainPanel", 1500);
    }


    private int getEndlessType()
    {
        int endless = (int)GameLevelType.NO_ENDLESS;

        // ENDLESS_OTHER is folded into VALUE_ENDLESS_NO_NORMAL for the wheel; every other mode
        // passes through unchanged.
        switch (m_endlessType)
        {
            case (int)GameLevelType.ENDLESS_CALL:
                endless = (int)GameLevelType.ENDLESS_CALL;
                break;
            case GameDataConst.VALUE_ENDLESS_NO_NORMAL:
            case (int)GameLevelType.ENDLESS_OTHER:
                endless = GameDataConst.VALUE_ENDLESS_NO_NORMAL;
                break;
            default:
                endless = m_endlessType;
                break;
        }

        return endless;
    }


    private void ResetGameData()
    {
        LTUIInterface.instance.AcquriedToyCardDistance = -1;
    }

    public void showRank()
    {
        SDKManager.instance.sdkInstance.ShowRank("RankPanel");
    }

    public void showExchange()
    {
        UIManager.instance.ShowPanel("ExchangePanel", 2000);
    }

    private IEnumerator showBaoxiang()
    {
        // The mask covers the panel while the chest plays. Any earlier chest is destroyed first so
        // only one exists at a time.
        mask.SetActive(true);
        if (bx)
        {
            Destroy(bx);
        }
        bx = GetBaoxiangModel();
        bx.transform.parent = mask.transform.parent;
        bx.transform.localPosition = new Vector3(-23.12674f, 0, 2501.984f);
        bx.transform.localRotation = Quaternion.Euler(new Vector3(0, -178.8988f, 0));
        bx.transform.localScale = new Vector3(200, 200, 200);
        // The model is moved to the UI layer so it renders with the panel.
        NGUITools.SetChildLayer(bx.transform, LayerMask.NameToLayer("UI"));
        var animation = bx.transform.FindChild("胜利开宝箱_宝箱");
        animation.animation.Play();
        // Waits for the chest clip to finish before removing the chest and starting the reward
        // sequence.
        yield return new WaitForSeconds(animation.animation.clip.length);
        Destroy(bx);
        mask.SetActive(false);
        CheckRewardResult();
        // showOver also runs from initItemList, so it runs twice; m_isNew keeps setCountryNumber
        // from adding twice.
        Invoke("showOver", 0.1f);
    }

    private void CheckRewardResult()
    {
        // Shows one reward at a time and locks the panel. It is handed to LevelOverRewardUI.Show
        // as the callback, so each step queues the next one. For three items the last flag is
        // false, false, then true, and the next call unlocks the panel.
        if (m_showItem < m_itemList.Count)
        {
            m_lockPanel = true;
            m_rewardList.Clear();
            m_rewardList.Add(m_itemList[m_showItem]);
            m_showItem++;
            Invoke("showReward", 0.5f);
        }
        else
        {
            m_lockPanel = false;
        }
    }

    void showReward()
    {
        // Does nothing if the panel was hidden during the 0.5 second delay.
        if (this.gameObject.activeSelf)
        {
            LevelOverRewardUI.Show(m_rewardList, CheckRewardResult, m_showItem >= m_itemList.Count, 1f, 0f);
        }
    }

    

    /// <summary>
    /// Index of the next item in m_itemList to show; reset by GetItems.
    /// </summary>
    int m_showItem = 0;
    void showOver()
    {
        switch (m_endlessType)
        {
            case (int)GameLevelType.ENDLESS_OTHER:
                // Slot 1 shows the last list entry, which initItemList makes the merged or cloned
                // special item.
                int end = m_itemList.Count - 1;
                itemNumLabel[1].text = m_itemList[end].name + "X" + m_itemList[end].Count;
                spLogos[1].spriteName = ItemManager.instance.GetItem(m_itemList[end].itemId).spriteName;
                break;
            case GameDataConst.VALUE_ENDLESS_NO_NORMAL:
                Item country = ItemManager.instance.GetItem(CallsManager.instance.getCountryID());
                itemNumLabel[1].text = country.name + "X" + GameDataManager.getVali(G_DataType.JumpCallsNumber, false);
                spLogos[1].spriteName = country.spriteName;
                // The country count is added once per showing through the m_isNew guard.
                setCountryNumber(GameDataManager.getVali(G_DataType.JumpCallsNumber, false));
                break;
            case (int)GameLevelType.ENDLESS_CALL:
                RefreshCalls();
                break;
            case (int)GameLevelType.NO_ENDLESS:
                itemNumLabel[1].text = "";
                spLogos[1].spriteName = "";
                break;
        }
        spLogos[1].MakePixelPerfect();
    }

    /// <summary>
    /// Slot 1 shows the current count of the Calls item rather than the round's reward.
    /// </summary>
    void RefreshCalls()
    {
        int end = m_itemList.Count - 1;
        Item item=ItemManager.instance.GetItem((int)NormalItemID.Calls);      
        itemNumLabel[1].text = "当前话费:" + item.Count + "元";
        spLogos[1].spriteName = item.spriteName;
    }

    private IEnumerator playAnim()
    {
        yield return 1;
    }

    public GameObject GetBaoxiangModel()
    {
        return Instantiate(baoxiangObject) as GameObject;
    }

    public int getDebrisById(int index)
    {
        // Ignores index and returns a random value from 0 to 9.
        int n1 = UnityEngine.Random.Range(0, 10);
        Debug.Log(n1);
        return n1;
    }

    public void UpgradeRole()
    {
        if (m_lockPanel)
        {
            return;
        }

        UpgradeAllUI.Show(0);
    }


    /// <summary>
    /// 状态栏快速升级按钮点击
    /// </summary>
    public void QuickUpgradeRole()
    {
        int curId = RoleManager.instance.curRoleID;
        RoleAttr t_attr = RoleManager.instance.getRoleAttr(curId);
        // The role's quick-upgrade pay config is looked up, and the pay intent is logged before
        // dealPay runs for the role's max level.
        PayConfigItem t_item = PayConfigManager.getPayConfig(t_attr.quickUpgradePayConfigId);
        LogSender.SaveIntentPayInfo(PayReason.UpgradeGetItem, curId, t_attr.maxLevel, 1, PayPos.GameOver);
        RoleUpgradeManager.dealPay(t_item, (ItemID)curId, t_attr.maxLevel, DealRoleReason.QuickUpgrade);
    }

    void CheckUpgradeButtonVisiable()
    {
    }

    public void OnRoleUpgradeEvent(object sender, GameEvent evt)
    {
        ItemUpgradeEvent t_evt = (ItemUpgradeEvent)evt;
        // Only upgrades of the currently selected role are handled.
        if ((int)t_evt.itemId == RoleManager.instance.curRoleID)
        {
            CheckUpgradeButtonVisiable();
        }
    }

    public void OnItemCountChanged(object sender, GameEvent evt)
    {
        ItemCountChangeEvent evt2 = (ItemCountChangeEvent)evt;
        if (this.gameObject.activeSelf)
        {
            // Refreshes the calls display in slot 1 when item 2007 changes while the panel is
            // shown.
            if ((int)evt2.itemId == 2007)
            {
                RefreshCalls();
            }
        }
    }
}
