/*
 * Holds the inspector-assigned widgets for the main screen's top bar and boss description, and a
 * PetInf implementation that routes pet-side requests to the game's store, payment, item, notice
 * and data managers. StartPay subscribes OnPayResult to PaymentManager, stores the caller's
 * callback in the one shared field, maps the pay reason to a request code and starts either an
 * item purchase or a one-step upgrade. OnPayResult runs that callback only for a successful result
 * whose code lies in 170–220, then clears the field and unsubscribes, so each subscription handles
 * one result. A second StartPay before a result arrives replaces the stored callback.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MainUITopInfo
{
    public GameObject rlContent;
    public UISprite spBloodLogo;
    public GameObject rlGift;
    public UILabel labGfitType;
    public List<UISprite> spBloods;
    public UILabel labCoin;
    public UILabel labDiamond;
    public GameObject objBack;
    public List<Animator> randomAnims;

    //option menu
    public GameObject rlFlagPet;
    public GameObject rlFlagRider;
    public GameObject rlFlagSkin;

    //boss
    public MainUIDesc mDesc;

    //points
    public UISprite spPoint;
}

[System.Serializable]
public class MainUIDesc
{
    public GameObject rlContent;
    public UILabel labName;
    public UILabel labDesc;
}

public class PetInfImpl : PetInf
{
    CallBack_Void callback;
    public void AddCoin()
    {
        StoreUI.Show(null);
    }

    public void AddDiamond()
    {
        StoreUI.Show(null);
    }

    public void StartPay(PetPayReason reason, int itemId, int num, CallBack_Void callBack)
    {
        // The handler is added on every call; OnPayResult removes it again when the first result
        // comes in.
        PaymentManager.instance.onPayResult += OnPayResult;
        callback = callBack;
        // Stays -1 for a reason not listed below, and the second switch then starts no payment for
        // it.
        int requestCode = -1;
        switch (reason)
        {
            case PetPayReason.skin:
                requestCode = (int)PaymentRequestCodeRanges.PetSkin_Min;
                break;
            case PetPayReason.upgradeSkill:
                requestCode = (int)PaymentRequestCodeRanges.UpgradeSkill_Min;
                break;
            case PetPayReason.monsters:
                requestCode = (int)PaymentRequestCodeRanges.Monsters_Min;
                break;
            case PetPayReason.shop:
                requestCode = (int)PaymentRequestCodeRanges.Equipment_Min;
                break;
            case PetPayReason.upgradePet:
                // A fixed code that falls inside the 170–220 window OnPayResult checks, so a
                // successful pet upgrade runs the callback.
                requestCode = 175;
                break;
            case PetPayReason.upgradeShield:
                requestCode = (int)PaymentRequestCodeRanges.UpgradeShield_Min;
                break;
            case PetPayReason.bridge:
                requestCode = (int)PaymentRequestCodeRanges.Bridge_Min;
                break;
        }
        // Every reason except upgradePet goes through StartBuyItem with the item id cast to
        // ItemID; upgradePet passes the raw id to StartOneUpgrade.
        switch (reason)
        {
            case PetPayReason.skin:
            case PetPayReason.monsters:
            case PetPayReason.upgradeSkill:
            case PetPayReason.shop:
            case PetPayReason.upgradeShield:
            case PetPayReason.bridge:
                PaymentManager.instance.StartBuyItem(requestCode, (ItemID)itemId, num);
                break;
            case PetPayReason.upgradePet:
                PaymentManager.instance.StartOneUpgrade(requestCode, itemId);
                break;
        }

    }

    public void OnPayResult(int requestCode, int resultCode, int chargeId, bool alreadyAddToUserData)
    {

        if (resultCode == 1)
        {
            // Inclusive bounds: a successful result with code 169 or 221 skips the callback and
            // leaves both buy dialogs open.
            if (requestCode >= 170 && requestCode <= 220)
            {
                if (callback != null)
                {
                    callback();
                }
               BuyDiamondUI.Hide();
               BuyCoinUI.Hide();
            }
        }
        // Runs for every result, successful or not, so a failed payment drops the callback without
        // calling it.
        callback = null;
         PaymentManager.instance.onPayResult -= OnPayResult;
    }


    public string GetSkillName(int skillId)
    {
        int itemId = LTUIInterface.instance.mInf.getSkillItemId(skillId);
        // Only a positive item id is looked up; otherwise the skill name is an empty string.
        if (itemId > 0)
        {
            Item item = ItemManager.instance.GetItem(itemId);
            return item.name;
        }
        return "";
    }

    public float GetSkillCDTime(int petid, int evoLevel)
    {
        return LTUIInterface.instance.mInf.GetSkillCDTime(petid, evoLevel);
    }

    public void ShowNoticeUI(string message, int itemId, int depth)
    { 
        // A missing item id (zero or negative) shows the plain notice; a positive id shows the
        // notice with that item's logo.
        if (itemId <= 0)
        {
            NoticeUI.Show(message, null, depth, -1);
        }
        else
        {
            NoticeLogoUI.Show(message, itemId, null, depth);
        }
    }

    public bool GetShowFinger()
    {
        return DataController.instance.GetShowFingerInButton(false);
    }
}
