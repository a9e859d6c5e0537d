/*
 * Purchase prompt for a single role, rider or equipment item, shown over a paused game. Show opens
 * the panel, and init saves and pauses the game state, stores the type and item and refreshes the
 * preview model. onClickBuyInGame logs the intent and starts the unlock payment matching the
 * item's tag. While enabled, the panel listens for ItemUpgradeEvent and closes when the shown item
 * is gained or upgraded; closing reopens the level result panel for type 0 or resumes the game for
 * type 1.
 */
using UnityEngine;

public class UIGameBuy : ModelLevelHelper
{
    const string c_name = "UIGameBuy";

    public static UIGameBuy instance;

    protected int m_type;

    public void Awake()
    {
        instance = this;
    }

    public static void Show(int id,int type=0)
    {
        UIManager.instance.ShowPanel(c_name, 0);
        instance.init(id,type);
    }

    public void OnEnable()
    {
        // Paired with removeListener in OnDisable so a hidden panel stops reacting.
        GameEventDispatcher.addListener("ItemUpgradeEvent", onLevelEvent);

    }

    public void OnDisable()
    {
        if (m_model != null)
        {
            // Destroys the preview model each time the panel is disabled.
            Destroy(m_model);
        }
        GameEventDispatcher.removeListener("ItemUpgradeEvent", onLevelEvent);
    }

    void onLevelEvent(object sender, GameEvent evt)
    {
        ItemUpgradeEvent e = (ItemUpgradeEvent)evt;
        Item item = ItemManager.instance.GetItem(e.itemId);
        // Events for items the player still does not hold are ignored.
        if (item.Count <= 0) return;

        // Events for other items, or while the panel is inactive, fall through with no effect.
        if (item.itemId != m_item.itemId||!gameObject.activeSelf)
        { }
        else if (item.tag.Equals("role"))
        {
            RoleAttr roleAttr = RoleManager.instance.getRoleAttr(item.itemId);
            bool update = false;
            // Level 1 after the event means the role was just unlocked, and reaching maxLevel gets
            // its own message; both close the panel.
            if (m_item.Level == 1)
            {
                string str = "恭喜你解锁" + item.name;
                UIManager.instance.showAlertTip(str);
                onClickClose();
            }
            else if (m_item.Level >= roleAttr.maxLevel)
            {
                string str = "恭喜你升级了" + item.name;
                UIManager.instance.showAlertTip(str);
                onClickClose();
            }

            if (m_item == null)
            {
                m_item = ItemManager.instance.GetItem(GameDataManager.getCurrentRoleId());
            }
            if (update && m_item != null)
            {
                onClickClose();
            }
        }
        else if (item.tag.Equals("equipment") || item.tag.Equals("rider"))
        {
            if (m_item.Level == 1)
            {
                string str = "恭喜你获得" + item.name;
                UIManager.instance.showAlertTip(str);
            }
            // Equipment and rider events always close the panel, with a message only when the
            // level is 1.
            onClickClose();
        }

    }

    protected void init(int id,int type)
    {
        // Pauses the game so that type 1 can resume it on close.
        LTUIInterface.instance.mInf.SaveGameStateAndPause();
        m_type = type;
        m_item = ItemManager.instance.GetItem(id);
        refreshModel();
    }

    public void OnClose()
    {
        onClickClose();
    }
    /// <summary>
    /// Virtual so the role subclass can add its own type cases; onLevelEvent's closes also run the
    /// override.
    /// </summary>
    public virtual void onClickClose()
    {
        UIManager.instance.HidePanel(c_name);
        // Types other than 0 and 1 just hide the panel.
        switch (m_type)
        {
            case 0:
                UI_ModelLevelResultPanel.ShowAfterBuy();
                break;
            case 1:
                LTUIInterface.instance.ResumeGame();
                break;
        }
    }
    public void onClickBuyInGame()
    {

        LogSender.SaveIntentPayInfo(PayReason.Buyout, m_item.itemId, -1, -1, PayPos.bottom, "");

        if (m_item.tag.Equals("role"))
        {

            RoleAttr roleAttr = RoleManager.instance.getRoleAttr(m_item.itemId);
            // Roles the player already owns start no payment.
            if (m_item.Count <= 0)
            {
                RoleAttr attr = RoleManager.instance.getRoleAttr(m_item.itemId);
                PayConfigItem payConfig = PayConfigManager.getPayConfig(attr.unlockPayConfigId);


                // Unlocks at the role's minimum level; riders use the rider's minimum level and
                // equipment uses level 1.
                RoleUpgradeManager.dealPay(payConfig, (ItemID)m_item.itemId, attr.minLevel, DealRoleReason.Unlock, false);
            }
        }
        else if (m_item.tag.Equals("rider"))
        {
            Rider rider = RiderManager.instance.getRider(m_item.itemId);

            PayConfigItem payConfig = PayConfigManager.getPayConfig(rider.unlockPayItemId);

            RiderUpgradeManager.dealPay(payConfig, (ItemID)m_item.itemId, rider.minLevel, DealRiderReason.Unlock, false);
        }
        else if (m_item.tag.Equals("equipment"))
        {
            int count = GameDataManager.getVali(G_DataType.GDT_GOLD);
            Equipment equipment = EquipmentManage.instance.getEquipment(m_item.itemId);
            PayConfigItem payConfig = PayConfigManager.getPayConfig(equipment.unlockPayConfigId);
            EquipmentUpgradeManager.dealPay(payConfig, (ItemID)m_item.itemId, 1, DealEquipmentReason.Unlock, false);
            count = GameDataManager.getVali(G_DataType.GDT_GOLD);

        }
    }
}
