/*
 * Alert that offers an equipment unlock during play. Show opens the panel, init loads the item and
 * equipment records for the id, and refresh fills in the name, icon and skill text. onClickBuy
 * starts the unlock payment. While enabled, the panel listens for ItemUpgradeEvent and, for any
 * equipment-tagged item, resets GameRunUI's buy-equipment flag and closes; every close resumes the
 * game.
 */
using UnityEngine;

public class UILockEquipmentAlertView : MonoBehaviour
{
    public const string c_name = "LockEquipmentAlertView";

    public static UILockEquipmentAlertView instance;

    public UILabel m_labelEquipmentName;

    public UISprite m_spriteSkill;

    public UILabel m_labelSkillInfo;

    int m_equipmentID;
    Item m_itemEquipment;
    Equipment m_equipment;

    public void Awake()
    {
        instance = this;
    }

    public static void Show(int equipmentID)
    {
        UIManager.instance.ShowPanel(c_name, 0);
        instance.init(equipmentID);
    }

    void init(int equipmetnID)
    {
        m_equipmentID = equipmetnID;
        m_itemEquipment = ItemManager.instance.GetItem(equipmetnID);
        m_equipment = EquipmentManage.instance.getEquipment(equipmetnID);

        refresh();
    }

    void refresh()
    {
        m_labelEquipmentName.text = m_itemEquipment.name;
        m_spriteSkill.spriteName = m_itemEquipment.spriteName;

        // The skill text comes from the item linked to the equipment's skill, not from the
        // equipment item itself.
        SkillV2 skill = SkillConfigManager.getSkill(m_equipment.skillInfoID);
        Item item = ItemManager.instance.GetItem(skill.itemID);
        m_labelSkillInfo.text = item.description;

    }

    public void onClickClose()
    {
        UIManager.instance.HidePanel(c_name);
        // Resumes the game whenever the alert closes, whether after buying or by dismissing it.
        LTUIInterface.instance.ResumeGame();
    }

    public void onClickBuy()
    {
        LogSender.SaveIntentPayInfo(PayReason.Buyout, m_itemEquipment.itemId, 1, -1, PayPos.bottom, "");
        PayConfigItem payConfig = PayConfigManager.getPayConfig(m_equipment.unlockPayConfigId);
        // Unlocks at level 1; the panel closes in onLevelEvent when the upgrade event arrives.
        EquipmentUpgradeManager.dealPay(payConfig, (ItemID)m_itemEquipment.itemId, 1, DealEquipmentReason.Unlock, false);
       
    }

    public void OnEnable()
    {
        GameEventDispatcher.addListener("ItemUpgradeEvent", onLevelEvent);
    }

    public void OnDisable()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", onLevelEvent);
    }

    void onLevelEvent(object sender, GameEvent evt)
    {
        ItemUpgradeEvent e = (ItemUpgradeEvent)evt;

        Item item = ItemManager.instance.GetItem(e.itemId);
        // Checks only the tag, so an event for any equipment item closes this alert.
        if (item.tag.Equals("equipment"))
        {
            GameRunUI.instance.setBuyEquipment(false);
            onClickClose();
        }
         
    }

    public void OnClose()
    {
        onClickClose();
    }
}
