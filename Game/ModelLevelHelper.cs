/*
 * Drives a UI panel that promotes one item: on enable it picks an item, shows its model under
 * tranModelContainer, and fills the grade sprite, name, description and button label. Unowned
 * equipment and riders are picked first, then unowned roles, then owned roles below level 5.
 * Clicking buy starts the unlock or upgrade flow for the item's tag, and the "ItemUpgradeEvent"
 * listener added in OnEnable and removed in OnDisable moves the panel on to a new pick once that
 * item is unlocked or maxed. m_item and m_model hold the shown item and the one live model object,
 * which SetModelInfo replaces and OnDisable destroys.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModelLevelHelper : MonoBehaviour
{
    protected GameObject m_model;
    protected Item m_item;

    /// <summary>
    /// Each model kind has two placements: one for a prefab model and a "default" one used when the
    /// model comes from a default object instead.
    /// </summary>
    public PosInfo rolePos;
    public PosInfo defaultRolePos;

    public PosInfo defaultEquipmentPos;
    public PosInfo equipmentModelPos;

    public PosInfo defaultRiderPos;
    public PosInfo riderModelPos;

    public PosInfo texturePos;
    public UILabel m_labelDescription;
    public UILabel m_labelButton;
    public UILabel m_labelName;
    public UISprite m_spriteGrade;
    public UITexture textLevel1;
    private RiderModelItem riderModel;
    public Transform tranModelContainer;

    public void OnEnable()
    {
        GameEventDispatcher.addListener("ItemUpgradeEvent", onLevelEvent);
        m_item = getItem();
        if ( m_item == null  )
        {
            // Fallback when getItem finds nothing: a random role ID from 100 up to 100 plus the
            // role count minus one, since the integer Random.Range excludes the top; with 5 roles
            // that is 100 to 104.
            int id = UnityEngine.Random.Range(100, 100 + RoleManager.instance.getRoleCount());
            m_item = ItemManager.instance.GetItem(id);
        }
        if (textLevel1 != null)
        {
            // On level 1 the intro texture and fixed text replace the model and button refresh,
            // and onClickBuy ignores clicks while that texture is active.
            if (ModelLevelManager.instance.CurLevelID == 1)
            {
                textLevel1.gameObject.SetActive(true);
                m_labelDescription.text = "丢掉烦恼，带上快乐，出发！我们世界尽头见！";
            }
            else
            {
                textLevel1.gameObject.SetActive(false);
                refreshModel();
                refreshButton();
            }
        }
        else
        {
            refreshModel();
            refreshButton();
        }
    }

    /// <summary>
    /// Sets the grade sprite and model by tag; items with another tag, such as pets, only get their
    /// name and description updated.
    /// </summary>
    protected void refreshModel()
    {
        if (m_item.tag.Equals("equipment"))
        {
            Equipment equipment = EquipmentManage.instance.getEquipment(m_item.itemId);
            m_spriteGrade.spriteName = equipment.gradeSprite;
            refreshEquipment();
        }
        else if (m_item.tag.Equals("rider"))
        {
            Rider rider = RiderManager.instance.getRider(m_item.itemId);
            m_spriteGrade.spriteName = rider.gradeSpriteName;
            refreshRider();
        }
        if (m_item.tag.Equals("role"))
        {
            RoleAttr roleChartlet = RoleManager.instance.getRoleAttr(m_item.itemId);
            // The role's grade sprite comes from its current skin: the skin ID for the role is
            // used as an index into the role's skinIds, and that entry is looked up as a Skin.
            Skin temp = RoleManager.instance.getSkin(roleChartlet.skinIds[RoleManager.instance.getSkinIDWithRoleID(m_item.itemId)]) ;
            m_spriteGrade.spriteName = temp.gradeSpriteName;
            refreshRole();
        }
        m_labelDescription.text = m_item.description;
         m_labelName.text = m_item.name;
    }

    private void refreshButton()
    {
        // Unowned items get the buy label, owned items below level 5 the upgrade label, and level
        // 5 or above the max-level label; 5 matches the cutoff getItem uses for roles.
        m_labelButton.text = m_item.Count == 0 ? "立即拥有" : (m_item.Level < 5 ? "升级" : "已满级");
    }

    private void refreshRole()
    {
        RoleAttr roleAttr = RoleManager.instance.getRoleAttr(m_item.itemId);
        setRoleModel(m_item.itemId, RoleManager.instance.getSkinIDWithRoleID(m_item.itemId));
    }

    /// <summary>
    /// A negative roleId shows the generic gift model. Otherwise the role manager's model is used
    /// as returned, without Instantiate, placed with rolePos for a prefab or defaultRolePos for a
    /// default object.
    /// </summary>
    private void setRoleModel(int roleId, int skinId)
    {
        GameObject model = null;
        PosInfo posInfo;
        if (roleId < 0)
        {
            model = RoleManager.instance.getRoleGiftModel();
            posInfo = rolePos;
        }
        else
        {
            RoleModelItem roleModel = RoleManager.instance.getRoleModel(roleId, skinId);
            if (roleModel.isPrefab)
            {
                model = roleModel.prefab;
                posInfo = rolePos;
            }
            else
            {
                model = roleModel.defaultObj.gameObject;
                posInfo = defaultRolePos;
            }
        }

        // DontRequireReceiver lets models without UpdateSkin or playSelectRoleAniByEquip handlers
        // skip the message without an error.
        model.SendMessage("UpdateSkin", RoleManager.instance.getSkinIDWithRoleID(roleId), SendMessageOptions.DontRequireReceiver);
        model.SendMessage("playSelectRoleAniByEquip", EquipmentManage.instance.getEquipmentStream(roleId), SendMessageOptions.DontRequireReceiver);
        SetModelInfo(model, posInfo);
    }

    private void refreshEquipment()
    {
        Equipment equip = EquipmentManage.instance.getEquipment( m_item.itemId );

        setEquipmentModel(equip.equipmentID);
    }
    
    /// <summary>
    /// Equipment prefabs are instantiated here. When no prefab exists SetModelInfo is not called,
    /// so the previous model stays on screen.
    /// </summary>
    private void setEquipmentModel(int id)
    {
        GameObject prefab = EquipmentModelManager.instance.getModel(id);
        if (prefab != null)
        {
            GameObject model = Instantiate(prefab) as GameObject;
            SetModelInfo(model, equipmentModelPos);
        }
    }

    private void refreshRider()
    {
        Rider rider = RiderManager.instance.getRider(m_item.itemId);
        SetRiderModel(m_item.itemId);
    }

    private void SetRiderModel(int riderId)
    {
        riderModel = RiderModelManager.Instance.loadRiderModel(riderId);
        GameObject model = null;
        PosInfo posInfo;
        if (riderModel.isPrefab)
        {
            model = riderModel.prefab;
            posInfo = riderModelPos;
        }
        else
        {
            model = riderModel.defaultObj.gameObject;
            posInfo = defaultRiderPos;
        }
        // The animation message is only sent when a model was found; SetModelInfo still runs with
        // null and then clears the shown model.
        if (model != null)
        {
            model.SendMessage("PlaySelectAnima",SendMessageOptions.DontRequireReceiver);
        }
        SetModelInfo(model, posInfo);
    }

    /// <summary>
    /// The old model is destroyed before the new one is stored, so at most one model this component
    /// has placed stays alive. A null model just leaves m_model empty.
    /// </summary>
    private void SetModelInfo(GameObject model, PosInfo posInfo)
    {
        if (m_model != null)
        {
            Destroy(m_model);
        }
        m_model = model;
        if (model == null)
        {
            return;
        }
        // NGUITools.SetLayer also applies to all children, so the whole model renders on the UI
        // layer.
        NGUITools.SetLayer(model, LayerMask.NameToLayer("UI"));
        model.transform.parent = tranModelContainer;
        model.transform.localPosition = posInfo.pos;
        model.transform.localEulerAngles = posInfo.rotate;
        // size is one uniform factor: a size of 2 gives a local scale of (2, 2, 2).
        model.transform.localScale = Vector3.one * posInfo.size;
    }

    public void OnDisable()
    {
        // After Destroy, Unity's overloaded null check treats m_model as null, so the next
        // SetModelInfo does not destroy it twice.
        if (m_model != null)
        {
            Destroy(m_model);
        }
        GameEventDispatcher.removeListener("ItemUpgradeEvent", onLevelEvent);
    }
    
    /// <summary>
    /// Equipment IDs from 850 and rider IDs from 930, one per entry in each manager, are scanned
    /// for unowned items, and any found win over all roles. Only when there are none does it scan
    /// role IDs from 100, preferring unowned roles and then owned roles below level 5. Returns null
    /// when every item is owned and every role is at level 5 or higher.
    /// </summary>
    private Item getItem()
    {
        List<Item> lockItems = new List<Item>();

        int id = 850;
        Item tmp;
        for(; id <  850 + EquipmentManage.instance.getEquipmentCount(); id++)
        {
            tmp = ItemManager.instance.GetItem(id);
            if (tmp.Count <= 0)
            {
                lockItems.Add(tmp);
            }
        }

        id = 930;//皮卡车
        for (; id < 930 + RiderManager.instance.RiderCount; id++)
        {
            tmp = ItemManager.instance.GetItem(id);
            if (tmp.Count <= 0)
            {
                    lockItems.Add(tmp);
            }
        }

        if (lockItems.Count != 0)
        {
            int r = UnityEngine.Random.Range(0, lockItems.Count);
            return lockItems[r];
        }

        List<Item> unFullItems = new List<Item>();
        id = 100;
        for (; id < 100 + RoleManager.instance.getRoleCount(); id++)
        {
            tmp = ItemManager.instance.GetItem(id);
            // lockItems is still empty here, since a non-empty list returned earlier, so it now
            // collects only unowned roles.
            if (tmp.Count <=0)
            {
                lockItems.Add(tmp);
            }
            // 区分锁定和解锁
            else if(tmp.Level < 5)
            {
                unFullItems.Add(tmp);
            }
        }

        if (lockItems.Count == 0)
            if (unFullItems.Count == 0)
                return null;
            else
            {
                int r = UnityEngine.Random.Range(0, unFullItems.Count);
                return unFullItems[r];
            }
        else
        {
            int r = UnityEngine.Random.Range(0, lockItems.Count);
            return lockItems[r];
        }
    }

    public void onClickBuy()
    {
        // Clicks are ignored while the level-1 intro is shown, since no item model or button has
        // been set up then.
        if (textLevel1 != null && textLevel1.gameObject.activeSelf)
            return;
        // The pay intent is logged for every tag, including tags with no branch below, before any
        // pay flow starts.
        LogSender.SaveIntentPayInfo(PayReason.Reason_RoleChartlet, m_item.itemId, -1, -1, PayPos.PayPos_RoleWindown, "");
        if (m_item.tag.Equals("role"))
        {
            RoleAttr role = RoleManager.instance.getRoleAttr(m_item.itemId);
            // Unowned roles unlock at their minimum level through their unlock pay config; owned
            // roles below maxLevel open the upgrade screen, and maxed roles do nothing.
            if (m_item.Count <= 0)
            {
                RoleAttr roleAttr = RoleManager.instance.getRoleAttr(m_item.itemId);
                PayConfigItem payConfigItem = PayConfigManager.getPayConfig(roleAttr.unlockPayConfigId);

                RoleUpgradeManager.dealPay(payConfigItem, (ItemID)m_item.itemId , roleAttr.minLevel, DealRoleReason.Unlock);
            }
            else if (m_item.Level < role.maxLevel)
            {
                UpgradeInGame.Show(m_item.itemId, false);
            }
        }
        else if (m_item.tag.Equals("rider"))
        {
            Rider rider = RiderManager.instance.getRider(m_item.itemId);
            PayConfigItem payConfigItem = PayConfigManager.getPayConfig(rider.unlockPayItemId);

            // Riders always go through the unlock payment, whether or not they are already owned.
            RiderUpgradeManager.dealPay( payConfigItem, (ItemID)m_item.itemId, rider.minLevel, DealRiderReason.Unlock, false);
        }
        else if (m_item.tag.Equals("equipment"))
        {
            // The vip value is logged before and after the equipment payment call so the two
            // readings can be compared.
            int role11 = GameDataManager.getVali(G_DataType.vip, false);
            Debug.Log("当前人物1:" + role11);
            Equipment equip = EquipmentManage.instance.getEquipment(m_item.itemId);
            PayConfigItem payConfigItem = PayConfigManager.getPayConfig(equip.unlockPayConfigId);

            // Equipment unlocks at level 1.
            EquipmentUpgradeManager.dealPay(payConfigItem, (ItemID)m_item.itemId, 1, DealEquipmentReason.Unlock, false);

            role11 = GameDataManager.getVali(G_DataType.vip, false);
            Debug.Log("当前人物:" + role11);
        }
    }
    /// <summary>
    /// Only reacts to upgrades of the item currently shown, and only while this object is active.
    /// </summary>
    private void onLevelEvent(object sender, GameEvent evt)
    {
        ItemUpgradeEvent e = (ItemUpgradeEvent)evt;
        Item item = ItemManager.instance.GetItem(e.itemId);
        if (item.itemId != m_item.itemId || !base.gameObject.activeSelf)
            return;
        if (item.tag.Equals("role"))
        {
            RoleAttr role = RoleManager.instance.getRoleAttr(item.itemId);
            bool TeF = false;
            string tishiStr = "";
            // A role at level 1 has just been unlocked, and one at maxLevel is finished; in both
            // cases a tip is shown and a new item is picked. Any other level keeps the same role
            // and skips the refresh.
            if (m_item.Level == 1)
            {
                tishiStr = "恭喜你解锁" + item.name;
                UIManager.instance.showAlertTip(tishiStr);
                m_item = getItem();
                TeF = true;
            }
            else if (m_item.Level >= role.maxLevel)
            {
                tishiStr = "恭喜你升级了" + item.name;
                UIManager.instance.showAlertTip(tishiStr);
                m_item = getItem();
                TeF = true;
            }

            // When getItem has nothing left to offer, the panel falls back to the player's current
            // role.
            if (m_item == null)
            {
                m_item = ItemManager.instance.GetItem(GameDataManager.getCurrentRoleId());
            }
            if (TeF == true && m_item != null)
            {
                refreshModel();
                refreshButton();
            }
        }
        else if (item.tag.Equals("equipment") || item.tag.Equals("rider") )
        {
            // The tip only appears when the item is at level 1, which is when it has just been
            // obtained.
            if (m_item.Level == 1)
            {
                string tishiStr = "恭喜你获得" + item.name;
                UIManager.instance.showAlertTip(tishiStr);
            }
            // Any gear or rider upgrade event for the shown item always moves to a new pick, or
            // to the current role when nothing is left to offer.
            m_item = getItem();
            if (m_item == null)
            {
                m_item = ItemManager.instance.GetItem(GameDataManager.getCurrentRoleId());
            }
            refreshModel();
            refreshButton();
        }
    }
}
