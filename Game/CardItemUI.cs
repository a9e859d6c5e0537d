/*
 * A single card in a card-flip screen that shows either its back or a bound item, plays a flip
 * animation through the CardAnima on the same object, and hands out the item as a reward. Bind
 * must run before GiveReward or any click on a VIP card, since both read the bound item. Show
 * starts the animation, and the stored callback then gets false at the first half event and true
 * at the second. A click goes to CardUI only when the card is still face down, and a VIP card for
 * a player without VIP first offers a VIP purchase.
 */
using UnityEngine;

public class CardItemUI : MonoBehaviour
{
    public GameObject rlBack;
    public GameObject rlContent;
    public GameObject rlFlag;

    public GameObject rlFlag2;
    public UISprite spLogo;
    public UILabel labNum;
    public UISprite spBg;
    public GameObject rlEffect;
    public bool isShowContent = false;
    public bool isVipItem;
    private CardAnima anima;
    private Item bindItem;
    public CardItem bindCard;
    public int bindIndex;
    void Awake()
    {
        anima = GetComponent<CardAnima>();
        // OnHalf is registered once here, so every animation this component plays reports its
        // halves through it.
        anima.SetHalfEvent(OnHalf);
    }

    public void Reset()
    {
        anima.reset();
        // Clearing the callback stops a flip from an earlier round from firing into the new one.
        onShowResult = null;
        anima.enabled = false;

        rlBack.SetActive(true);
        rlContent.SetActive(false);
        isShowContent = false;
        rlFlag2.SetActive(isVipItem);
        transform.localEulerAngles = Vector3.zero;
        rlEffect.SetActive(false);
        spBg.spriteName = "card_other_bg";
    }

    /// <summary>
    /// With give false, only the opened look (effect plus opened background) is applied and no item
    /// is added.
    /// </summary>
    public void GiveReward(bool showTip, bool give = true)
    {
        if (give)
        {
            ItemManager.instance.AddItem(bindItem.itemId, bindItem.Count);
            if (showTip)
            {
                UIManager.instance.showAlertTip("获得" + bindItem.name + " x " + bindItem.Count);
            }
        }
        rlEffect.SetActive(true);
        spBg.spriteName = "card_open_bg";
    }

    /// <summary>
    /// isGet picks the highlighted opened look or the plain background used for cards that were not
    /// won.
    /// </summary>
    public void ShowContent(bool isGet)
    {
        rlBack.SetActive(false);
        rlContent.SetActive(true);
        rlFlag2.SetActive(isVipItem);
        isShowContent = true;
        if (isGet)
        {
            rlEffect.SetActive(true);
            spBg.spriteName = "card_open_bg";
        }
        else
        {
            rlEffect.SetActive(false);
            spBg.spriteName = "card_other_bg";
        }
    }

    public void Bind(CardItem card, bool showFlag)
    {
        bindCard = card;
        bindItem = card.item;
        spLogo.spriteName = bindItem.spriteName;
        labNum.text = "x" + bindItem.Count;
        // The extra flag is always hidden here.
        rlFlag.SetActive(false);
    }

    private CallBack_Void_B onShowResult = null;
    public void Show(CallBack_Void_B callback,float delay = 0f)
    {
        onShowResult = callback;
        // Show stores the callback even if no CardAnima was found, in which case no half event
        // ever calls it.
        if (anima != null)
        {
            anima.timeToShow = delay;
            // The animation is reset before the intro so a card that was already flipped starts
            // again from its back.
            anima.reset();
            anima.startIntro(false);
        }
    }

    public void Hide()
    {
        if (anima != null)
        {
            anima.startOutro();
        }
    }

    /// <summary>
    /// Values of times other than 1 and 2 are ignored.
    /// </summary>
    public void OnHalf(int times)
    {
        if (times == 1)//前半段
        {
            if(onShowResult != null)
                onShowResult(false);
        }
        else if (times == 2)//后半段
        {
            if (onShowResult != null)
                onShowResult(true);
        }
    }

    public void OnClickCard()
    {
        // A card that is already face up ignores further clicks.
        if (isShowContent)
        {
            return;
        }
        if (isVipItem)
        {
            if (!VIPManager.HasVip())
            {
                // The price comes from the charge config for the current VIP level, and its money
                // value is cast to int, dropping any fraction.
                chargeConfig money = PaymentManager.instance.getChargeConfig(ChargeType.ITEM, BuyID.VIP, VIPManager.getVipLevel());
                PayConfigItem item = new PayConfigItem();
                item.priceInMoney = (int)money.money;
                string annotate = ModelLevelUIController.ModelLevelImpl.GetPayItemAnnotate(item);
                ModelLevelUIController.ModelLevelImpl.ShowNotice("你当前不是VIP，是否升级为VIP立即获取奖励?", annotate, delegate(bool result)
                {
                    if (result)
                    {
                        LogSender.SaveIntentPayInfo(PayReason.Vip, BuyID.VIP, 1, -1, PayPos.CardUI, "");
                        // The purchase asks for the level above the current one, and its result
                        // comes back through OnBuyVipResult.
                        PaymentManager.instance.StartBuyItem(-1, BuyID.VIP, VIPManager.getVipLevel() + 1, new CallBack_Void_BII(OnBuyVipResult));
                    }
                });
                return;
            }
        }
        CardUI.instance.OnClickItem(this);
    }

    private void OnBuyVipResult(bool result, int parma1, int param2)
    {
        if (result)
        {
            // After a successful purchase the click is run again, so the card is processed with
            // the new VIP state.
            OnClickCard();
            VipMessage message = VIPManager.getMessage(1);
            // The item bound to VIP message 1 is added once if the player has none, then raised to
            // at least the required level.
            if (!(ItemManager.instance.GetItem(message.bindItemId).Count > 0))
            {
                ItemManager.instance.AddItem(message.bindItemId, 1);
            }
            if (ItemManager.instance.GetItem(message.bindItemId).Level < message.bindItemLevel)
            {
                ItemManager.instance.UpgradeItem(message.bindItemId, message.bindItemLevel);
            }
            UIManager.instance.showAlertTip("获得 "+ItemManager.instance.GetItem(message.bindItemId).name);
        }
    }
}
