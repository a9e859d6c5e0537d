/*
 * Shows a skill detail panel and sends its button to either an unlock purchase or a level upgrade.
 * The static Show opens the panel through UIManager before it uses instance, which Awake assigns.
 * Show then fills the text and icons from the skill's item and additions, labels the button from
 * the current role's item count, and slides the panel in with m_tweenPosition. Closing plays the
 * tween in reverse and hides the panel once the tween ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillUI : MonoBehaviour
{
    public const string Name = "SkillPanel";
    public static SkillUI instance = null;

    public UILabel m_skillName;
    public UISprite m_skillSprite;
    public UILabel m_skillInfo;

    public List<UILabel> m_skillAddtionDes;
    public List<UISprite> m_skillAddtionIcon;

    public UILabel m_buttonInfo;
    public TweenPosition m_tweenPosition;

    private int m_skillID;
    public void Awake()
    {
        instance = this;
    }

    private void refreshInfo(int skillID)
    {
        m_skillID = skillID;
        SkillV2 skillV2 = SkillConfigManager.getSkill(skillID);

        Item item = ItemManager.instance.GetItem(skillV2.itemID);

        m_skillName.text = item.name;
        m_skillSprite.spriteName = item.spriteName;
        m_skillInfo.text = item.description;

        // Only two addition rows exist. With one entry in addtionList, row 0 is filled and row 1
        // is hidden.
        for (int i = 0; i < 2; i++)
        {
            if (skillV2.addtionList.Count > i)
            {
                m_skillAddtionDes[i].gameObject.SetActive(true);

                AdditionItem additionItem = AdditionManager.instance.GetAddition(skillV2.addtionList[i]);
                m_skillAddtionDes[i].text = additionItem.desc;
                m_skillAddtionIcon[i].spriteName = additionItem.spriteName;
            }
            else
            {
                m_skillAddtionDes[i].gameObject.SetActive(false);
            }
        }
    }

    private void refreshButtonInfo()
    {
        // The label depends on the current role's item, not on skillID: a count of 0 shows "learn
        // now", and any other count shows "upgrade".
        Item currentItem = ItemManager.instance.GetItem(RoleManager.instance.curRoleID);

        if (currentItem.Count == 0)
        {
            m_buttonInfo.text = "立即学习";
        }
        else
        {
            m_buttonInfo.text = "升 级";
        }
    }


    private void refreshAnimator()
    {
        m_tweenPosition.PlayForward();
    }
    public static void Show(int skillID)
    {
        UIManager.instance.ShowPanel(SkillUI.Name, 0);

        instance.refreshInfo(skillID);
        instance.refreshButtonInfo();
        instance.refreshAnimator();
    }

   public void OnClickClose()
    {
        // The coroutine is started by name, so the method must stay named close.
        StartCoroutine("close");
    }

    private IEnumerator close()
    {

        m_tweenPosition.PlayReverse();
        // Waiting for the tween's duration lets the slide-out finish before the panel is hidden.
        yield return new WaitForSeconds(m_tweenPosition.duration);

        UIManager.instance.HidePanel(SkillUI.Name, false);
    }

    public void OnClickUpgrade()
    {
        // The slide-out begins at once, and the purchase below still runs within this same call.
        OnClickClose();

        Item currentItem = ItemManager.instance.GetItem(RoleManager.instance.curRoleID);
        if ( currentItem.Count == 0)
        {
            //buy
            RoleAttr attr = RoleManager.instance.getRoleAttr(currentItem.itemId);

            LogSender.SaveIntentPayInfo(PayReason.IncreaseRole, currentItem.itemId,1,-1,PayPos.roleUpgradePanel,"");
            PayConfigItem payConfig = PayConfigManager.getPayConfig(attr.unlockPayConfigId);
            RoleUpgradeManager.dealPay(payConfig, (ItemID)RoleManager.instance.curRoleID, 1, DealRoleReason.Unlock, false);
        }
        else
        {
            //upgrade
            if (currentItem.Level >= 5)
                return;

            // Levels 5 and above returned just before this line. Otherwise Level + 1 is the
            // target, so a level-2 role logs and pays for level 3's config.
            DebugLog.SendButtonLog(ButtonID.升级界面升级按钮, "");
            LogSender.SaveIntentPayInfo(PayReason.UpRoleLevel, currentItem.itemId, currentItem.Level + 1, 3, PayPos.roleUpgradePanel,"");

            RoleLevelAttr attr = RoleManager.instance.getRoleLevelAttr(currentItem.itemId, currentItem.Level+1);
            PayConfigItem payConfig = PayConfigManager.getPayConfig(attr.upgradePayConfigId);

            RoleUpgradeManager.dealPay(payConfig, (ItemID)currentItem.itemId, currentItem.Level+1, DealRoleReason.Upgrade, false);
        }
    }
}
