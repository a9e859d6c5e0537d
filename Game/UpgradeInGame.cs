/*
 * Runs an in-game upgrade panel for one role. Show opens the panel through UIManager and uses the
 * instance stored by Awake. ShowPage records the role and guide state, subscribes to
 * "ItemUpgradeEvent" and calls RefreshPage, which fills the current and next-level stats and the
 * payment area. The upgrade buttons pass a pay config to RoleUpgradeManager.dealPay, and each
 * upgrade event redraws the page if it concerns this role and plays a voice cue. OnClose hides the
 * panel and unsubscribes, but does nothing while the guide is pending.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeInGame : MonoBehaviour
{
    const string Name = "UpgradeGaming";
    /// <summary>
    /// Set in Awake. Show dereferences it right after ShowPanel, so the panel must have awoken by
    /// the time ShowPanel returns.
    /// </summary>
    private static UpgradeInGame instance;

    public UpgradeInGameUIInfo mUI;
    int roleId;
    /// <summary>
    /// Cleared by the first OnUpgrade. isEnterGuid keeps the value passed at open, so
    /// OnQuickUpgrade can still move the finger after the guide ends.
    /// </summary>
    bool isGuid;
    bool isEnterGuid = false;

    /// <summary>
    /// Index 0 holds the current-level texts and index 1 the next-level texts.
    /// </summary>
    public List<UpgradePropertyInfo> m_propertyItem;
    public static void Show(int roleId, bool isGuid = false)
    {
        UIManager.instance.ShowPanel(Name);
        instance.ShowPage(roleId, isGuid);
    }

    void ShowPage(int roleId, bool isGuid)
    {
        DebugLog.SendPageLog(PageID.游戏中升级界面);

        this.roleId = roleId;
        this.isGuid = isGuid;
        isEnterGuid = isGuid;

        // The finger goes back under the guide content on every open, because OnQuickUpgrade may
        // have moved it under traClose.
        mUI.mGuid.spFinger.transform.parent = mUI.mGuid.rlContent.transform;
        if (isGuid)
        {
            mUI.mGuid.rlContent.SetActive(true);
        }
        else
        {
            mUI.mGuid.rlContent.SetActive(false);
        }
        // Added on every ShowPage and removed only by the non-guide branch of OnClose.
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnRoleUpgraded);
        RefreshPage();
    }

    void Awake()
    {
        instance = this;
    }

    void RefreshPage()
    {
        // While the guide overlay is visible, the button finger is hidden so only one finger
        // shows.
        if (mUI.mGuid.rlContent.activeSelf)
            mUI.rlFinger.SetActive(false);
        else
            mUI.rlFinger.SetActive(DataController.instance.GetShowFingerInButton(false));

        RoleAttr roleAttr = RoleManager.instance.getRoleAttr(roleId);
        Item roleItem = ItemManager.instance.GetItem(roleId);

        RoleLevelAttr attrBefore = RoleManager.instance.getRoleLevelAttr(roleId, roleItem.Level);

        refreshProperty(mUI.rlBefore, m_propertyItem[0], roleItem.Level);

        // At max level the next-level column and the pay area are hidden, and the max marker shows
        // instead.
        if (roleItem.Level >= roleAttr.maxLevel)
        {
            mUI.rlAfter.rlContent.SetActive(false);
            mUI.rlMax.SetActive(true);
            mUI.rlPay.rlContent.SetActive(false);
            mUI.rlPay.rlNum.SetActive(false);
        }
        else
        {
            mUI.rlAfter.rlContent.SetActive(true);
            mUI.rlMax.SetActive(false);
            RoleLevelAttr attrAfter = RoleManager.instance.getRoleLevelAttr(roleId, roleItem.Level + 1);
            refreshProperty(mUI.rlAfter, m_propertyItem[1], roleItem.Level + 1);
            mUI.rlPay.rlContent.SetActive(true);
            // Shows the levels left, for example level 2 of max 5 gives "3".
            mUI.rlPay.labNum.text = (roleAttr.maxLevel - roleItem.Level).ToString();
            // The cost comes from the next level's pay config, not the current one's.
            RefreshPay(attrAfter.upgradePayConfigId);
        }
    }

    /// <summary>
    /// Lights the first `level` of five pips. It then reads propertyInfos at level-1 and level+4,
    /// two blocks of five entries. For example, level 2 reads indices 1 and 6. This needs level of
    /// at least 1, spBloods with five entries and propertyInfos reaching index level+4.
    /// </summary>
    void refreshProperty(UpgradeInGamePropertyInfo property1, UpgradePropertyInfo property, int level)
    {
        for (int i = 0; i < 5; i++)
        {
            if (i < level)
            {
                property1.spBloods[i].spriteName = "youxizhongshengji_3";
            }
            else
            {
                property1.spBloods[i].spriteName = "youxizhongshengji_2";
            }
        }

        RoleAttr roleAttr = RoleManager.instance.getRoleAttr(roleId);

        AdditionItem itemBefore = AdditionManager.instance.GetAddition(roleAttr.propertyInfos[level - 1]);
        AdditionItem itemAfter = AdditionManager.instance.GetAddition(roleAttr.propertyInfos[level + 4]);
        property.m_labelProperty0.text = itemBefore.desc;
        property.m_labelProperty1.text = itemAfter.desc;
    }

    /// <summary>
    /// Lights as many pips as attr.blood. Each addition label shows "无" for NONE, the raw value for
    /// NUMBIC, or otherwise the value followed by "%".
    /// </summary>
    void RefreshProperty(UpgradeInGamePropertyInfo property, RoleLevelAttr attr)
    {
        int count = property.spBloods.Count;
        for (int i = 0; i < count; i++)
        {
            if (i < attr.blood)
            {
                property.spBloods[i].spriteName = "youxizhongshengji_3";
            }
            else
            {
                property.spBloods[i].spriteName = "youxizhongshengji_2";
            }
        }
        AdditionItem item = AdditionManager.instance.GetAddition(attr.additionId);

        if (item.coinAddType == AdditionType.NONE)
        {
            property.labCoin.text = "无";
        }
        else
        {
            if (item.coinAddType == AdditionType.NUMBIC)
            {
                property.labCoin.text = item.coinAddValue.ToString();
            }
            else
            {
                property.labCoin.text = item.coinAddValue + "%";
            }
        }

        if (item.propTimeType == AdditionType.NONE)
        {
            property.labPropTime.text = "无";
        }
        else
        {
            if (item.propTimeType == AdditionType.NUMBIC)
            {
                property.labPropTime.text = item.propTimeValue.ToString();
            }
            else
            {
                property.labPropTime.text = item.propTimeValue + "%";
            }
        }
    }

    /// <summary>
    /// The first positive price wins in the order coin, diamond, money. For example, coin 0 and
    /// diamond 50 give Diamond x50. If no price is positive, the level counts as free.
    /// </summary>
    void RefreshPay(int payConfigItemId)
    {

        PayConfigItem item = PayConfigManager.getPayConfig(payConfigItemId);

        ItemID priceId = ItemID.None;
        int priceNum = 0;
        bool isFree = false;

        if (item.priceInCoin > 0)
        {
            priceId = ItemID.Gold;
            priceNum = item.priceInCoin;
        }
        else if (item.priceInDiamond > 0)
        {
            priceId = ItemID.Diamond;
            priceNum = item.priceInDiamond;
        }
        else if (item.priceInMoney > 0)
        {
            priceId = ItemID.BlueCoin;
            priceNum = item.priceInMoney;
        }
        else
        {
            isFree = true;
        }

        if (isFree)
        {
            mUI.rlPay.rlPay2.SetActive(false);
            // A free level with a fragment cost shows as an exchange, with the fragment icon and
            // amount in the first slot.
            if (item.buyInFragmentId > 0 && item.priceInFragment > 0)
            {
                mUI.rlPay.rlPay1.SetActive(true);
                mUI.rlPay.rlNormal.SetActive(false);

                mUI.rlPay.spPay1Logo.gameObject.SetActive(true);
                mUI.rlPay.labPay1Price.gameObject.SetActive(true);
                mUI.rlPay.labMoney.gameObject.SetActive(false);


                mUI.rlPay.spPay1Logo.spriteName = ItemManager.instance.GetItem(item.buyInFragmentId).spriteName;
                mUI.rlPay.labPay1Price.text = "x" + item.priceInFragment;
                mUI.rlPay.labPay1Note.text = "兑换";
                mUI.rlPay.labMoney.gameObject.SetActive(false);
            }
            else
            {
                mUI.rlPay.rlPay1.SetActive(false);
                mUI.rlPay.rlNormal.SetActive(true);

                mUI.rlPay.labNormal.text = "免费升级";
            }
        }
        else
        {
            mUI.rlPay.rlPay1.SetActive(true);
            mUI.rlPay.rlNormal.SetActive(false);
            // A real-money price shows only the plain upgrade button, with no icon or amount.
            if (priceId == ItemID.BlueCoin)
            {
                mUI.rlPay.rlPay1.gameObject.SetActive(false);
                mUI.rlPay.rlPay1.SetActive(false);
                mUI.rlPay.rlNormal.SetActive(true);
                mUI.rlPay.labNormal.text = "升  级";
            }
            else
            {
                mUI.rlPay.spPay1Logo.gameObject.SetActive(true);
                mUI.rlPay.labPay1Price.gameObject.SetActive(true);
                mUI.rlPay.labMoney.gameObject.SetActive(false);

                mUI.rlPay.spPay1Logo.spriteName = ItemManager.instance.GetItem(priceId).spriteName;
                mUI.rlPay.labPay1Price.text = "x" + priceNum;
                mUI.rlPay.labPay1Note.text = "升级";

            }

            // When a fragment cost also exists, it appears in the second slot as an alternative.
            if (item.buyInFragmentId > 0 && item.priceInFragment > 0)
            {
                mUI.rlPay.rlPay2.SetActive(true);
                mUI.rlPay.spPay2Logo.spriteName = ItemManager.instance.GetItem(item.buyInFragmentId).spriteName;
                mUI.rlPay.labPay2Price.text = item.priceInFragment.ToString();
            }
            else
            {
                mUI.rlPay.rlPay2.SetActive(false);
            }

        }

    }

    public void OnClose()
    {
        // While the guide is active, closing is ignored, so the player must upgrade first. That
        // clears isGuid.
        if (isGuid)
        {

        }
        else
        {
            UIManager.instance.HidePanel(Name);
            GameEventDispatcher.removeListener("ItemUpgradeEvent", OnRoleUpgraded);
        }

    }

    public void OnUpgrade()
    {
        DebugLog.SendButtonLog(ButtonID.游戏中升级);

        // The first upgrade ends the guide and hides its overlay, which lets OnClose work from
        // then on.
        if (isGuid)
        {
            isGuid = false;
            mUI.mGuid.rlContent.SetActive(false);
        }

        Item item = ItemManager.instance.GetItem(roleId);
        // Targets item.Level + 1 and uses that level's pay config.
        RoleLevelAttr attrBefore = RoleManager.instance.getRoleLevelAttr(item.itemId, item.Level + 1);
        PayConfigItem payitem = PayConfigManager.getPayConfig(attrBefore.upgradePayConfigId);
        //-2表示游戏中按钮升级
        LogSender.SaveIntentPayInfo(PayReason.升级, item.itemId, item.Level + 1, -2, PayPos.游戏中主界面, "");
        RoleUpgradeManager.dealPay(payitem, (ItemID)item.itemId, item.Level + 1, DealRoleReason.Upgrade);
    }

    public void OnQuickUpgrade()
    {
        DebugLog.SendButtonLog(ButtonID.游戏中一键满级);
        if (isEnterGuid)
        {
            mUI.rlFinger.SetActive(false);
            // Moves the guide finger onto the close button to point the player there after the
            // quick upgrade.
            mUI.mGuid.spFinger.transform.parent = mUI.traClose;
            mUI.mGuid.spFinger.transform.localPosition = mUI.posForFingerAtClose;
        }
        Item item = ItemManager.instance.GetItem(roleId);

        // The target level is fixed at 5, and the action only runs when the role is below 5. The
        // cost comes from the role's quickUpgradePayConfigId rather than a per-level config.
        if (item.Level < 5)
        {
            RoleAttr roleAttr = RoleManager.instance.getRoleAttr(roleId);
            PayConfigItem payitem = PayConfigManager.getPayConfig(roleAttr.quickUpgradePayConfigId);
            //-3表示游戏中按钮一键升级
            LogSender.SaveIntentPayInfo(PayReason.升级, item.itemId, 5, -3, PayPos.游戏中主界面, "");
            RoleUpgradeManager.dealPay(payitem, (ItemID)item.itemId, 5, DealRoleReason.QuickUpgrade);
        }

    }

    public void OnRoleUpgraded(object sender, GameEvent evt)
    {
        // Events for any item arrive here. Only events for the shown role redraw the page, but the
        // sound below plays for whichever item was upgraded.
        ItemUpgradeEvent item = (ItemUpgradeEvent)evt;
        if ((int)item.itemId == roleId)
        {

            RefreshPage();
        }

        Item role = ItemManager.instance.GetItem(item.itemId);
        // Picks the normal or the max-level cue by checking whether the upgraded level is still
        // below maxLevel.
        if (role.Level < RoleManager.instance.getRoleAttr(role.itemId).maxLevel)
        {
            MusicManager.instance.PlayUpgradeRole(role.itemId - 100); //发音文件会从0开始
        }
        else
        {
            MusicManager.instance.PlayUpgradeRoleMax(role.itemId - 100); //发音文件会从0开始
        }
    }
}
