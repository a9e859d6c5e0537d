/*
 * Runs a card-flip reward panel. Show places the panel above the current top panel, initializes
 * CardManager and calls RefreshPage, which resets per-visit state, prices the collect-all option
 * and lays out either the VIP or the normal button set. Clicking a card binds it to a random
 * CardItem, and ShowCard reveals it, grants its reward and, once a reward popup closes, reveals
 * the remaining cards. animationCount blocks clicks while reveals run; getItems holds collected
 * card indexes and showItems holds shown card ids. canBack and the close button's active state
 * decide when OnClose may leave, CollectionAll pays mCost to grant every uncollected card, and
 * OnVIP grants or sells the VIP reward.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardUI : MonoBehaviour
{
    private const string Name = "CardUI";
    public List<CardItemUI> cards = null;

    public GameObject rlButton;         //全部领取按钮修改位置
    public GameObject rlVIP;            //VIP 翻牌按钮界面
    public UISprite spVipRewardLogo;    //Vip 翻牌奖励图片
    public UILabel labVipRewardPrice;   //Vip 翻牌奖励数量


    public GameObject rlPay;            //翻牌收费界面
    public UISprite spCurrentyLogo;     //翻牌收费图片
    public UILabel labDiamond;          //翻牌费用 
    public UILabel labButton;
    public GameObject rlFinger;
    public LUIGuidItemUI mBtnStartGuidStep;

    public UIButton m_buttonClose;          // 关闭按钮
    public UILabel m_labelInfo;             // 提示文字
    public Vector3 rlButtonSingle = new Vector3(0.0f, 280.0f, 0.0f);
    public Vector3 rlButtonDouble = new Vector3(0.0f, 210.0f, 0.0f);

    private Item mCost;                                       //消耗道具
    public int collectionAllCost = 50;                        //全部领取钻石数量
    public float timeToDelay = 0.5f;
    public bool showVipAtEnd = false;

    private Item vipRewardItem;
    private bool canBack = true;
    private CardType mType = CardType.最后一张VIP卡牌;
    private List<int> getItems = new List<int>();
    private List<int> showItems = new List<int>();
    private bool hasGetVipReward = false;
    private int animationCount = 0;
    private int addCount = 0;

    /// <summary>
    /// Set in Awake and used by the static Show to reach RefreshPage, so the panel must have
    /// awakened before Show's refresh step runs.
    /// </summary>
    public static CardUI instance;

    void Awake()
    {
        instance = this;
        // The guide step is shown only on the first visit; the visit is then saved, so later
        // visits skip it. While the guide is showing, OnClose refuses to close.
        if (GameUtil.isFirstEnterPage(Name))
        {
            mBtnStartGuidStep.Show();
        }
        GameUtil.SaveEnterPage(Name);
    }

    [ContextMenu("测试")]
    public void Test()
    {
        RefreshPage();
    }

    public static void Show(int depth = -1)
    {
        if (depth < 0)
        {
            // A negative depth means "stack on top": for example, a top panel at 300 gives depth
            // 1000.
            depth = UIManager.instance.GetTopPanelZ() + 700;
        }

        CardManager.Initilize();

        UIManager.instance.ShowPanel(Name, depth);

        instance.RefreshPage();
    }


    private Item GetCardCollectionAllPrice()
    {

        try
        {
            // Default "1_50" is the same pair RefreshPage falls back to when this method returns
            // null.
            string param = 1 + "_50";
            if (ServerData.Dynamicparams.ContainsKey("cardCollection"))
            {
                // The server value must have the form "a_b". Missing parts or non-numbers throw,
                // and the catch below turns that into null.
                param = ServerData.Dynamicparams["cardCollection"];
            }
            string[] strs = param.Split('_');
            int num = int.Parse(strs[0]);
            int param2 = int.Parse(strs[1]);

            // When both stored flags match, the second value is forced to 0. RefreshPage then
            // treats a zero count as free collection.
            if (GameDataManager.getVali(G_DataType.ModelLevelDataPurchased, false) == 1 && GameDataManager.getVali(G_DataType.VIP, false) == 2)
            {
                param2 = 0;
            }
            Item cost = ItemManager.instance.CloneItem(num , param2);
            return cost;
        }
        catch(System.Exception)
        {
            return null;
        }
        
    }
    private void RefreshPage()
    {
        // mCost is re-read on every refresh, so a changed server parameter takes effect the next
        // time the panel opens.
        mCost = GetCardCollectionAllPrice();  //获取翻牌收费的道具
        if (mCost == null)
        {
            mCost = ItemManager.instance.CloneItem(1 , 50);
        }
        // Every counter and list below is per visit. A stale animationCount above 0 would block
        // every click in OnClickItem.
        addCount = 0;//添加数量重置为0
        // 初始化的时候让 动画数量为0
        animationCount = 0;
        ModelLeveLDebugLog.SendPageLog(ModelLevelPageID.翻牌界面);
        getItems.Clear();
        showItems.Clear();
        hasGetVipReward = false;
        rlFinger.SetActive(ModelLevelUIController.ModelLevelImpl.ShowFingerInButton());
        // The player cannot leave until at least one card is revealed with a reward (ShowCard) or
        // every card is shown. The info label stays visible exactly while leaving is blocked.
        canBack = false;
        m_labelInfo.gameObject.SetActive(!canBack);
        if (labDiamond != null)
        {
            // A zero cost hides the price row. The null check on labDiamond only skips the price
            // row, but mCost itself is never null here thanks to the fallback above.
            if (mCost.Count == 0)
            {
                rlPay.SetActive(false);
            }
            else
            {
                rlPay.SetActive(true);
                spCurrentyLogo.spriteName = mCost.spriteName;
                labDiamond.text = "x" + mCost.Count;
            }
        }

        if (mCost.Count == 0)
        {
            labButton.text = "免费领取";
            // A free collection always shows the finger hint, overriding the value set from
            // ShowFingerInButton a few lines earlier.
            rlFinger.SetActive(true);
        }
        else
        {
            labButton.text = "全部领取";
        }

        // TryShowVip and the card loop below both depend on mType, so it must be set first.
        mType = ModelLevelUIController.ModelLevelImpl.GetRewardShowType(CardType.最后一张VIP卡牌);

        TryShowVip();

        int count = cards.Count;
        for (int i = 0; i < count; i++)
        {
            CardItemUI item = cards[i];
            // bindIndex is the card's position in cards. getItems stores these indexes, and
            // CollectionAll checks them to skip cards already collected.
            item.bindIndex = i;
            if (mType == CardType.全普通卡牌)
            {
                // In the all-normal mode no card keeps a VIP flag, so every card can be revealed
                // and rewarded freely. The VIP reward is offered through the separate rlVIP panel
                // instead.
                item.isVipItem = false;
            }
            item.Reset();
        }
    }

    /// <summary>
    /// 判断是不是要显示两种按钮  全部领取 和  VIP 领取
    /// </summary>
    private void TryShowVip()
    {
        // Both modes hide the collect-all and close buttons until the reveal finishes. The
        // VIP-card mode uses the single button position with the VIP panel hidden; the all-normal
        // mode shows the VIP panel and uses the lower double position.
        switch (mType)
        {
            case CardType.最后一张VIP卡牌:
                {
                    rlVIP.gameObject.SetActive(false);
                    rlButton.transform.localPosition = rlButtonSingle;
                    rlButton.SetActive(false);
                    m_buttonClose.gameObject.SetActive(false);
                }
                break;
            case CardType.全普通卡牌:
                {
                    rlVIP.gameObject.SetActive(true);
                    rlButton.transform.localPosition = rlButtonDouble;
                    rlButton.SetActive(false);
                    m_buttonClose.gameObject.SetActive(false);
                    vipRewardItem = ModelLevelUIController.ModelLevelImpl.GetCardVipReward();
                    if (vipRewardItem != null)
                    {
                        spVipRewardLogo.spriteName = vipRewardItem.spriteName;
                        labVipRewardPrice.text = "x" + vipRewardItem.Count;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 当点击的时候要做的事情
    /// </summary>
    /// <param name="card"></param>
    public void OnClickItem(CardItemUI card)
    {
        // Clicks are ignored while any reveal animation is still counted as running.
        if (animationCount > 0)
        {
            return;
        }
        //获取随机的卡牌 并且绑定
        CardItem ci = CardManager.GetRandomCard();
        card.Bind(ci, true);
        // The clicked card's id is recorded first so the refill below excludes it.
        if(!showItems.Contains(ci.id))
        {
            showItems.Add(ci.id);
        }

        // A VIP card clicked without VIP skips the refill, so the other cards keep their current
        // bindings.
        if (!card.isVipItem || VIPManager.HasVip()) // 当卡牌不是VIP卡牌 或者有VIP是 获取随机的卡牌
        {
            // Asks for cards.Count minus the number of shown ids, excluding those ids. The results
            // are handed out in order to each card that is neither the clicked one nor already
            // showing content.
            List<CardItem> randomCardItems = CardManager.GetRandomCard(cards.Count - showItems.Count, showItems);//重新给他们随机卡牌
            int count = cards.Count;
            int j = 0;
            for (int i = 0; i < count; i++)
            {
                var item = cards[i];
                if (item == card || item.isShowContent)
                {
                    continue;
                }
                var ci2 = randomCardItems[j++];
                item.Bind(ci2, true);
            }
        }
        ShowCard(card,true);
    }



    /// <summary>
    /// 显示卡牌 并且给奖励
    /// </summary>
    /// <param name="card"></param>
    void ShowCard(CardItemUI card, bool giveReward)
    {
        // Incremented before the animation starts, and released only when Show reports true, so
        // OnClickItem stays blocked until then.
        animationCount++;//这里也要统计这种情况       
        // A true result takes the reward path; a false result only displays the card's content.
        card.Show(delegate(bool result)
        {
            if (result)
            {
                if (!showItems.Contains(card.bindCard.id))
                {
                    showItems.Add(card.bindCard.id);
                }
                if (giveReward)
                {
                    card.GiveReward(false,false); // the reward popup below grants it on collect
                    addCount++;
                    AldeniaManager.instance.logSender.SendCollectInfo(card.bindCard.item, 14);
                    // Recording the index stops CollectionAll from granting this card a second
                    // time.
                    if (!getItems.Contains(card.bindIndex))
                    {
                        getItems.Add(card.bindIndex);
                    }
                    if (card.isVipItem && !VIPManager.HasVip())
                    {
                        hasGetVipReward = true;
                    }
                    canBack = true;
                    m_labelInfo.gameObject.SetActive(!canBack);
                    // Once ten rewards have been counted here or in OnVIP/CollectionAll, the panel
                    // tries to close. OnClose still refuses while the close button is hidden.
                    if (addCount >= 10)//当到10个的时候 就要游戏可以继续了
                    {
                        OnClose();
                    }
                }

                // A VIP card taken without VIP gets no popup, so the remaining cards stay
                // unrevealed in that case.
                if (!card.isVipItem || VIPManager.HasVip())
                {
                    List<Item> items = new List<Item>();
                    items.Add(card.bindCard.item);

                    LevelOverRewardUI.Show(items, delegate()
                    {
                        int rlCardCount = cards.Count;
                        for (int i = 0; i < rlCardCount; i++)
                        {
                            var rlCardItem = cards[i];
                            if (rlCardItem == card || rlCardItem.isShowContent)
                                continue;

                            // Locked VIP cards stay face down unless showVipAtEnd is set.
                            if (rlCardItem.isVipItem && !VIPManager.HasVip() && !showVipAtEnd)
                                continue;
                            //有多少张卡牌就要有多少个动画 判断双等于必须在前   才会进行逻辑判断
                            animationCount++;
                            rlCardItem.Show(delegate(bool result2)
                            {
                                if (!result2)
                                {
                                    // Only the first VIP card revealed to a VIP player gets the
                                    // highlighted content, and the flag prevents a second one.
                                    if (rlCardItem.isVipItem && VIPManager.HasVip() && !hasGetVipReward)
                                    {
                                        hasGetVipReward = true;
                                        rlCardItem.ShowContent(true);

                                    }
                                    else
                                    {
                                        rlCardItem.ShowContent(false);
                                    }

                                    if (!showItems.Contains(rlCardItem.bindCard.id))
                                    {
                                        showItems.Add(rlCardItem.bindCard.id);
                                    }


                                    // flag stays true only if every face-down card is a locked VIP
                                    // card that the VIP-card mode is allowed to leave hidden. For
                                    // example, with four cards shown and one locked VIP card left,
                                    // the buttons appear.
                                    bool flag = true;
                                    int count = this.cards.Count;
                                    for (int j = 0; j < count; j++)
                                    {
                                        if (!this.cards[j].isShowContent)
                                        {
                                            if (mType == CardType.最后一张VIP卡牌 && (this.cards[j].isVipItem && !VIPManager.HasVip()) && !showVipAtEnd)
                                                continue;
                                            flag = false;
                                            break;
                                        }
                                    }
                                    if (flag)
                                    {
                                        this.rlButton.SetActive(true);
                                        m_buttonClose.gameObject.SetActive(true);
                                        canBack = true;
                                        m_labelInfo.gameObject.SetActive(!canBack);
                                    }

                                    // When every card index has been collected, there is nothing
                                    // left to buy, so both buttons are hidden again.
                                    if (getItems.Count == cards.Count)
                                    {
                                        this.rlButton.SetActive(false);
                                        m_buttonClose.gameObject.SetActive(false);
                                    }
                                }
                                else
                                {
                                    // Each inner increment is paired with this decrement on the
                                    // true callback.
                                    animationCount--;//到最后接受到抖动时候的 值 然后会调用回调 就可以结束了
                                }

                            }, timeToDelay);
                        };
                    }, false, 1f, 0);
                }
                // Released as soon as the popup is requested, not when it closes. The remaining
                // reveals add their own counts in the popup callback.
                animationCount--;
            }
            else
            {
                // Runs on the false callback, showing content with or without the reward highlight
                // depending on giveReward.
                card.ShowContent(giveReward);
            }

        }, 0);
    }
    /// <summary>
    /// 点击vip 要做的事情
    /// </summary>
    public void OnVIP()
    {
        ModelLeveLDebugLog.SendButtonLog(ButtonID.VIP卡牌);
        // Logs the intent to buy item 803 at the next VIP level before the VIP check.
        LogSender.SaveIntentPayInfo(PayReason.VIP奖励, 803, VIPManager.getVipLevel() + 1, -1, PayPos.翻牌领取);
        if (VIPManager.HasVip())
        {
            if (vipRewardItem != null)
            {
                ItemManager.instance.AddItem(vipRewardItem.itemId, vipRewardItem.Count);

                UIManager.instance.showAlertTip("获取 " + vipRewardItem.Count + " " + vipRewardItem.name);
                // Only the configured reward counts toward the ten-reward close threshold; the
                // 1000-coin fallback does not.
                addCount++;
            }
            else
            {
                ItemManager.instance.AddItem(ItemID.Coin, 1000);
                UIManager.instance.showAlertTip("获取 1000 金币");
            }
            rlVIP.SetActive(false);
        }
        else
        {
            // Without VIP, the purchase prompt runs, and onBuyVipResult calls OnVIP again after a
            // successful purchase so the grant branch runs.
            NoticeBuyVip(onBuyVipResult);
        }
    }


    private void NoticeBuyVip(CallBack_Void_BII callback)
    {
        // The price shown in the prompt comes from the charge config for item 803 at the current
        // VIP level. The purchase itself asks for level + 1.
        chargeConfig pcInfo = PaymentManager.instance.getChargeConfig(ChargeType.ITEM, 803, VIPManager.getVipLevel());
        PayConfigItem configItem = new PayConfigItem();
        configItem.priceInMoney = (int)pcInfo.money;
        string anootate = ModelLevelUIController.ModelLevelImpl.GetPayItemAnnotate(configItem);
        ModelLevelUIController.ModelLevelImpl.ShowNotice("你当前不是VIP，是否升级为VIP立即获取奖励?", anootate, delegate(bool result)
        {
            if (result)
            {
                //购买显示按钮确认
                PaymentManager.instance.StartBuyItem(-1, 803, VIPManager.getVipLevel() + 1, callback);
            }
        });
    }

    void onBuyVipResult(bool result, int param1, int parma2)
    {
        if (result)
        {
            OnVIP();
        }
    }
    /// <summary>
    /// 被点击的时候做的事情
    /// </summary>
    public void CollectionAll()
    {
        ModelLeveLDebugLog.SendButtonLog(ButtonID.领取全部按钮);
        //统计
        LogSender.SaveIntentPayInfo(PayReason.VIP奖励, 3002, -1, -1, PayPos.翻牌领取);
        // UseItem both checks and takes the cost; on failure, a purchase flow opens instead.
        if (ItemManager.instance.UseItem(mCost.itemId, mCost.Count))
        {
            int count = cards.Count;
            CardItemUI card;
            string str = "";
            Item item;
            List<Item> items = new List<Item>();
            for (int i = 0; i < count; i++)
            {
                card = cards[i];
                //判断是不是已经领取了这个item
                //如果领取了 跳过循环 如果没有那么给这个按钮颁发奖励 并且让它显示出来
                if (getItems.Contains(card.bindIndex))
                    continue;
                //判断VIP卡牌当vip卡牌时 没有vip的话 不会出现如下效果
                if (card.isVipItem &&!VIPManager.HasVip())
                    continue;
                item = card.bindCard.item;
                card.GiveReward(false,true);
                card.ShowContent(true);
                addCount++;
                items.Add(item);
                // Builds one tip line per granted card, such as "name x 3" followed by a newline.
                str += item.name + " x " + item.Count + "\n";
            }

            if (items.Count > 0)
            {
                AldeniaManager.instance.logSender.SendCollectInfo(items, 14);
            }
            if (!string.IsNullOrEmpty(str))
            {
                UIManager.instance.showAlertTip("获得" + str);
            }
            // After collecting everything, only the close button remains.
            rlButton.SetActive(false);
            m_buttonClose.gameObject.SetActive(true);
        }
        else
        {
            if (mCost.itemId == (int)ItemID.Coin)
            {
                // A coin cost buys 10000 coins; any other cost item opens purchase (1, 70). On
                // success, OnBuyResult retries CollectionAll, which charges mCost again.
                PaymentManager.instance.StartBuyItem(-1, (int)ItemID.Coin, 10000, OnBuyResult);
            }
            else
            {
                PaymentManager.instance.StartBuyItem(-1, 1, 70, OnBuyResult);
            }
        }
    }

    void OnBuyResult(bool reuslt, int param1, int param2)
    {
        if (reuslt)
        {
            CollectionAll();
        }
    }
    /// <summary>
    /// 点击退出
    /// </summary>
    public void OnClose()
    {
        // Three guards must all pass: a reward has been taken or the reveal has finished, the
        // first-visit guide is not showing, and the close button is visible.
        if (!canBack)
        {
            return;
        }
        if(mBtnStartGuidStep != null && mBtnStartGuidStep.isShow())
        {
            return;
        }

        if (!m_buttonClose.gameObject.activeSelf) return;

        int rlCardCount = cards.Count;
        for (int i = 0; i < rlCardCount; i++)
        {
            CardItemUI card = cards[i];
            // Resetting every card here leaves no card showing content on the next Show.
            card.Reset();
        }

        UI_ModelLevelResultPanel.instance.ShowAnimation();

        {
            UIManager.instance.HidePanel(Name, false);
        }
    }
}
