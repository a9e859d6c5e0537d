/*
 * Drives a panel with four upgrade slots (role, equipment, rider, skill) and a swimsuit trial
 * card. Show opens the panel, then ShowPage picks one item for each slot, preferring at random
 * items still below their max level, and stores the chosen ids in fields. RefrshPage draws the
 * slots from those ids through RefreshItem and SetLevel, then calls refreshClothes. Button
 * handlers hand payment to the upgrade managers and do not redraw the page. The two event
 * listeners that ShowPage registers redraw it when a shown item changes, and OnClose removes them.
 * The static instance is set in Awake, so Awake must run before Show is called.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Inspector-filled views for one slot; RefrshPage reads items[0] to items[3] as role, equipment,
/// rider and skill.
/// </summary>
[System.Serializable]
public class UpgradeAllPageItem
{
    public GameObject rlContent;
    public UISprite spLogo;
    /// <summary>
    /// Level pips that SetLevel lights from the left. Their count does not depend on the slot's max
    /// level.
    /// </summary>
    public List<UISprite> spLevels;
    public UILabel labLevel;
    public UILabel labBtn;
    public UILabel labPrice;
    public UILabel labDesc;
}


public class UpgradeAllUI : MonoBehaviour
{
    /// <summary>
    /// Each flag turns true only after a non-null texture arrives, so refreshClothes asks FileUtil
    /// again on every refresh until one does.
    /// </summary>
    private bool isZLXUpdated = false;
    private bool isXAUpdated = false;
    private const string Name = "UpgradeAll";
    /// <summary>
    /// Assigned in Awake and used by the static Show.
    /// </summary>
    private static UpgradeAllUI instance;
    /// <summary>
    /// Needs at least four entries, because RefrshPage indexes 0 to 3.
    /// </summary>
    public List<UpgradeAllPageItem> items;

    /// <summary>
    /// These five ids are chosen in ShowPage and then reused by the event handlers. Later redraws
    /// therefore keep showing the same items instead of picking new ones.
    /// </summary>
    int curRoleId;
    int curRiderId;
    int curSkillId;
    int curSwimID;
    int curEquipmentID;

    // 泳装试穿界面
    public UITexture m_textureSwimSuit;
    public UITexture m_textureSwimsuitZLX;
    public UILabel m_labelSwimName;
    public UILabel m_labelSwimDescription;
    public UILabel m_labelSwimButton;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A negative depth places the panel 500 above the current top panel (top 1200 gives 1700). Any
    /// other value is passed through unchanged.
    /// </summary>
    public static void Show(int depth = 0)
    {
        if (depth < 0)
        {
            depth = UIManager.instance.GetTopPanelZ() + 500;
        }
        UIManager.instance.ShowPanel(Name, depth);

        instance.ShowPage();
    }


    void ShowPage()
    {
        DebugLog.SendPageLog(PageID.提升能力界面);

        // Registered on every ShowPage and removed in OnClose.
        GameEventDispatcher.addListener("ItemUpgradeEvent", new OnGameEvent(OnUpgradeEvent));
        GameEventDispatcher.addListener("ItemCountChangeEvent", new OnGameEvent(OnAddEvent));

        int rId = (int)RoleManager.instance.curRoleID;
        int pId = GameDataManager.getCurrentRiderId();
        int eId = (int)EquipmentManage.instance.getCurEquipment();
        // A saved rider id below 930 is replaced by RiderManager's current rider id.
        if (pId < 930)
        {
            pId = RiderManager.instance.curRiderId;
        }

        RoleAttr roleAttr = RoleManager.instance.getRoleAttr(rId);
        Item item = ItemManager.instance.GetItem(rId);
        // If the current role is at max level, the candidates are role ids 100 to 100+count-1 that
        // have a negative count or are below max. For example, with 3 roles and only 101 below
        // max, rId becomes 101. If no role qualifies, rId stays as it was.
        if (item.Level >= roleAttr.maxLevel)
        {
            int count = RoleManager.instance.getRoleCount();
            List<int> list = new List<int>();
            for (int i = 0; i < count; i++)
            {
                item = ItemManager.instance.GetItem((ItemID)(100 + i));
                RoleAttr tmp = RoleManager.instance.getRoleAttr(item.itemId);
                if (item.Count < 0 || item.Level < tmp.maxLevel)
                {
                    list.Add(100 + i);
                }
            }
            if (list.Count > 0)
            {
                rId = list[UnityEngine.Random.Range(0, list.Count)];
            }
        }

        List<int> rlist1 = new List<int>();
        int rCount = RiderManager.instance.RiderCount;
        Rider rider = null;
        // This is the same random pick over rider ids 930 upward. The rider pool is scanned when
        // the id is below 930 or the rider is maxed, and ids still below 930 afterwards fall back
        // to 930.
        if (pId < 930 || ItemManager.instance.GetItem(pId).Level >= RiderManager.instance.getRider(pId).maxLevel)
        {
            for (int i = 0; i < rCount; i++)
            {
                rider = RiderManager.instance.getRider((930 + i));
                item = ItemManager.instance.GetItem((ItemID)(930 + i));
                if (item.Level < rider.maxLevel)
                {
                    rlist1.Add((930 + i));
                }
            }
            if (rlist1.Count > 0)
            {
                pId = rlist1[UnityEngine.Random.Range(0, rlist1.Count)];
            }
        }
        if (pId < 930)
        {
            pId = 930;
        }

        int sId = -1;
        // Gathers the item of every player skill.
        IEnumerator<int> mkey = DataController.instance.playerSkills.Keys.GetEnumerator();
        PlayerSkill ps = null;

        int key = -1;
        List<Item> items1 = new List<Item>();
        while (mkey.MoveNext())
        {
            key = mkey.Current;
            ps = DataController.instance.playerSkills[key];
            items1.Add(ItemManager.instance.GetItem(ps.itemId));
        }
        List<int> ilist = new List<int>();
        int c = items1.Count;
        for (int i = 0; i < c; i++)
        {
            Item it = items1[i];
            // This lookup is keyed by the item id, so it relies on each playerSkills key matching
            // that skill's itemId.
            ps = DataController.instance.playerSkills[it.itemId];
            if (ItemManager.instance.GetItem(it.itemId).Level < ps.maxLevel)
            {
                ilist.Add(it.itemId);
            }
        }
        // When every skill is maxed, any skill is shown instead. This needs playerSkills to hold
        // at least one skill.
        if (ilist.Count == 0)
        {
            sId = items1[UnityEngine.Random.Range(0, items1.Count)].itemId;
        }
        else
        {
            sId = ilist[UnityEngine.Random.Range(0, ilist.Count)];
        }

        // Stored for the event handlers and button clicks.
        this.curEquipmentID = eId;
        this.curRiderId = pId;
        this.curRoleId = rId;
        this.curSkillId = sId;

        //chosed swimwear to test randomly
        curSwimID = getClothes();

        RefrshPage(rId,curEquipmentID, pId, sId);
    }

    /// <summary>
    /// Returns 130 or 131 at random from those with a count of zero or less. It returns 130 when
    /// both are owned.
    /// </summary>
    int getClothes() {
        List<int> swims = new List<int>();
        Item it = ItemManager.instance.GetItem(130);
        if (it.Count <= 0)
            swims.Add(130);
        it = ItemManager.instance.GetItem(131);
        if (it.Count <= 0)
            swims.Add(131);

        if (swims.Count > 0) {
            int index = UnityEngine.Random.Range(0, swims.Count);
            return swims[index];
        }
        
        return 130;
    }

    /// <summary>
    /// Equipment and skill slots use a fixed max of 5. The role's logo comes from its current skin,
    /// found as index sIndex into skinIds and offset by 900.
    /// </summary>
    void RefrshPage(int roleId, int equipID, int riderId, int skillId)
    { 
        Item item1 = ItemManager.instance.GetItem(roleId);
        Item item2 = ItemManager.instance.GetItem(riderId);
        Item item3 = ItemManager.instance.GetItem(skillId);
        Item item4 = ItemManager.instance.GetItem(equipID);

        RoleAttr rAttr = RoleManager.instance.getRoleAttr(roleId);
        Equipment equip = EquipmentManage.instance.getEquipment(equipID);
        Rider rider = RiderManager.instance.getRider(riderId);
        int sIndex = RoleManager.instance.getSkinIDWithRoleID(roleId);
        Skin skin0 = RoleManager.instance.getSkin(900 + rAttr.skinIds[sIndex]);
        RefreshItem(items[0], skin0.smallLogo, item1, "", rAttr.maxLevel);
        RefreshItem(items[1], equip.smallLogo, item4, "", 5);
        RefreshItem(items[2], rider.smallLogo, item2, "", rider.maxLevel);
        PlayerSkill pSkill = DataController.instance.playerSkills[item3.itemId];
        // A maxed skill shows no price. Otherwise the price comes from the next level's config,
        // which is levelIds indexed by the current level (level 2 reads levelIds[2]).
        if (item3.Level >= pSkill.maxLevel)
        {
            RefreshItem(items[3], item3.spriteName, item3, "", 5);
            items[3].labDesc.text = "提升技能效果";
        }
        else
        {
            PlayerSKillLevelCfg ps = DataController.instance.playerSkillLevels[pSkill.levelIds[item3.Level]];
            PayConfigItem pcfg = PayConfigManager.getPayConfig(ps.upgradePrice);
            // A coin price wins over a diamond price. If both are zero, slot 3 is not refreshed
            // and keeps whatever it showed before, though its description is still set.
            if (pcfg.priceInCoin > 0)
            {
                RefreshItem(items[3], item3.spriteName, item3, "(" + pcfg.priceInCoin + "金币)", 5);
            }
            else if (pcfg.priceInDiamond > 0)
            {
                RefreshItem(items[3], item3.spriteName, item3, "(" + pcfg.priceInDiamond + "钻石)", 5);
            }
            items[3].labDesc.text = "提升技能";
        }

        refreshClothes();
    }

    /// <summary>
    /// FileUtil.getImg callback. A null texture leaves the flag false, so the next refresh retries.
    /// </summary>
    public void OnLoadResResultZLX(Texture ret, bool isNewVerResDirty = false)
    {
        if (ret != null)
        {
            this.isZLXUpdated = true;
            m_textureSwimsuitZLX.mainTexture = ret;
        }
    }

    /// <summary>
    /// Same as the ZLX callback but for the other texture.
    /// </summary>
    public void OnLoadResResultXA(Texture ret, bool isNewVerResDirty = false)
    {
        if (ret != null)
        {
            this.isXAUpdated = true;
            m_textureSwimSuit.mainTexture = ret;
        }
    }

    /// <summary>
    /// Only the card that matches curSwimID is active, but both textures are requested.
    /// </summary>
    void refreshClothes() {
        m_textureSwimSuit.gameObject.SetActive(curSwimID == 130);
        m_textureSwimsuitZLX.gameObject.SetActive(curSwimID == 131);

        if (!isXAUpdated)
        {
            FileUtil.getImg("skinXA", new FileUtil.OnLoadResResult<Texture>(this.OnLoadResResultXA));
        }
        if (!isZLXUpdated)
        {
            FileUtil.getImg("skinZLX", new FileUtil.OnLoadResResult<Texture>(this.OnLoadResResultZLX));
        }

        Item swimSuit = ItemManager.instance.GetItem(curSwimID);
        m_labelSwimName.text = swimSuit.name;
        m_labelSwimDescription.text = swimSuit.description;
        // A positive count means the swimsuit is owned.
        if (swimSuit.Count > 0)
        {
            m_labelSwimButton.text = "已购买";
        }
        else
        {
            m_labelSwimButton.text = "购买";
        }
    }

    // 购买泳装
    public void onClickBuySwimsuit()
    {
        // The pay intent is logged on every click, but a purchase starts only when the swimsuit is
        // not owned.
        LogSender.SaveIntentPayInfo(PayReason.解锁, curSwimID, -1, -1, PayPos.升级加强界面, "");
        Item swimSuit = ItemManager.instance.GetItem(curSwimID);
        if (swimSuit.Count <= 0) {
            PaymentManager payment = PaymentManager.instance;
            payment.StartBuyItem(-1, curSwimID, 1, new CallBack_Void_BII(OnBuySwimsuitResult));
        }
    }

    //购买泳装的结果
    void OnBuySwimsuitResult(bool result, int param1, int param2)
    {
        // On success, swimsuit 130 grants item 104 and 131 grants 105. The item is added if not
        // owned and lifted to its role's minLevel. The page is not redrawn here; OnAddEvent
        // handles that when the count of 130 or 131 changes.
        if (result)
        {
            Item upgradeItem = null;
            if (curSwimID == 130) {
                upgradeItem = ItemManager.instance.GetItem(104);
            } else if (curSwimID == 131) {
                upgradeItem = ItemManager.instance.GetItem(105);
            }
            if (upgradeItem != null) {
                if (upgradeItem.Count <= 0) {
                    ItemManager.instance.AddItem(upgradeItem.itemId, 1);
                }
                
                RoleAttr swimRole = RoleManager.instance.getRoleAttr(upgradeItem.itemId);
                if (upgradeItem.Level < swimRole.minLevel) {
                    ItemManager.instance.UpgradeItemTo(upgradeItem.itemId, swimRole.minLevel);
                }
            }
        }
    }

    /// <summary>
    /// For an owned item, the level label reads level/max (3 of 5 gives "3/5") and the button shows
    /// upgrade or maxed text. An unowned item shows 0/max, buy text and no pips.
    /// </summary>
    void RefreshItem(UpgradeAllPageItem ui, string logoName, Item item, string price, int max)
    {
        ui.spLogo.spriteName = logoName;
        if (ui.labPrice != null)
        {
            ui.labPrice.text = price;
        }
        
        if (item.Count > 0)
        {
            ui.labLevel.text = item.Level + "/" + max;
            if (item.Level >= max)
            {
                ui.labBtn.text = "满级";
            }
            else
            {
                ui.labBtn.text = "升级";
            }
            SetLevel(ui.spLevels, item.Level);
        }
        else
        {
            ui.labLevel.text = "0/" + max;
            ui.labBtn.text = "购买";
            SetLevel(ui.spLevels, 0);
        }
    }

    /// <summary>
    /// Pip i is lit when level &gt; i. Level 3 with five pips lights 0 to 2, and level 0 lights
    /// none.
    /// </summary>
    void SetLevel(List<UISprite> levels, int level)
    {
        int c = levels.Count;
        for (int i = 0; i < c; i++)
        {
            if (level > i)
            {
                levels[i].spriteName = "a12";
            }
            else
            {
                levels[i].spriteName = "a11";
            }
        }
    }

    /// <summary>
    /// Only a role above minLevel is upgraded one level, priced from the next level's attributes.
    /// At or below minLevel, an owned role is quick-upgraded straight to maxLevel and an unowned
    /// one is unlocked to level 1. For example, minLevel 1, level 1 and owned quick-upgrades to
    /// maxLevel.
    /// </summary>
    public void OnUpgradeRole()
    {
        DebugLog.SendButtonLog(ButtonID.升级人物按钮);
        Item item = ItemManager.instance.GetItem(curRoleId);
        RoleAttr ra = RoleManager.instance.getRoleAttr(curRoleId);
        RoleLevelAttr rl = null;
        if (item.Level >= ra.maxLevel)
        {
            return;
        }
        PayConfigItem cfg = null;
        if (item.Level > ra.minLevel)
        {
            LogSender.SaveIntentPayInfo(PayReason.升级加强, item.itemId, item.Level + 1, -1, PayPos.升级加强界面, "");
            rl = RoleManager.instance.getRoleLevelAttr(item.itemId, item.Level + 1);
            cfg = PayConfigManager.getPayConfig(rl.upgradePayConfigId);
            RoleUpgradeManager.dealPay(cfg, (ItemID)(item.itemId), item.Level + 1, DealRoleReason.Upgrade, false);
        }
        else
        {
            if (item.Count > 0)
            {
                // The logged target is 5 even though dealPay is given maxLevel.
                LogSender.SaveIntentPayInfo(PayReason.升级加强, item.itemId, 5, -1, PayPos.升级加强界面, "");
                cfg = PayConfigManager.getPayConfig(ra.quickUpgradePayConfigId);
                RoleUpgradeManager.dealPay(cfg, (ItemID)(item.itemId), ra.maxLevel, DealRoleReason.QuickUpgrade, false);
            }
            else
            {
                LogSender.SaveIntentPayInfo(PayReason.解锁, item.itemId, 1, -1, PayPos.升级加强界面, "");
                cfg = PayConfigManager.getPayConfig(ra.unlockPayConfigId);
                RoleUpgradeManager.dealPay(cfg, (ItemID)(item.itemId), 1, DealRoleReason.Unlock, false);
            }
        }
    }

    /// <summary>
    /// Works on the equipment slot with a fixed cap of 5. An owned item is quick-upgraded straight
    /// to 5, and an unowned one is unlocked to level 1.
    /// </summary>
    public void OnUpgradePet()
    {
        DebugLog.SendButtonLog(ButtonID.升级装备按钮);
        Item item = ItemManager.instance.GetItem(curEquipmentID);
        if (item.Level >= 5)
        {
            return;
        }
        if (item.Count > 0)
        {
            // The log also records the equipment's current upgrade count.
            LogSender.SaveIntentPayInfo(PayReason.升级设备, item.itemId, item.Level + 1, EquipmentManage.instance.getEquipmentUpgradeCount(item.itemId), PayPos.升级加强界面, "");

            Equipment curEquip = EquipmentManage.instance.getEquipment(item.itemId);
            PayConfigItem cfg = PayConfigManager.getPayConfig(curEquip.quickUpgradePayConfigId);
            EquipmentUpgradeManager.dealPay(cfg, (ItemID)(item.itemId), 5, DealEquipmentReason.QuickUpgrade, false);
        }
        else
        {
            LogSender.SaveIntentPayInfo(PayReason.解锁, item.itemId, 1, -1, PayPos.升级加强界面, "");
            Equipment curEquip = EquipmentManage.instance.getEquipment(item.itemId);
            PayConfigItem cfg = PayConfigManager.getPayConfig(curEquip.unlockPayConfigId);
            EquipmentUpgradeManager.dealPay(cfg, (ItemID)(item.itemId), 1, DealEquipmentReason.Unlock, false);
        }
    }
    /// <summary>
    /// An owned rider is quick-upgraded to maxLevel, although the intent log records 5. An unowned
    /// rider is unlocked to level 1.
    /// </summary>
    public void OnUpgradeRider()
    {
        DebugLog.SendButtonLog(ButtonID.升级坐骑按钮);
        Item item = ItemManager.instance.GetItem(curRiderId);
        Rider rider = RiderManager.instance.getRider(curRiderId);
        if (item.Level >= rider.maxLevel)
        {
            return;
        }
        if (item.Count > 0)
        {
            LogSender.SaveIntentPayInfo(PayReason.升级加强, item.itemId, 5, -1, PayPos.升级加强界面, "");
            PayConfigItem cfg = PayConfigManager.getPayConfig(rider.quickPayItemId);
            RiderUpgradeManager.dealPay(cfg, (ItemID)(item.itemId), rider.maxLevel, DealRiderReason.QuickUpgrade, false);
        }
        else
        {
            LogSender.SaveIntentPayInfo(PayReason.解锁, item.itemId, 1, -1, PayPos.升级加强界面, "");
            PayConfigItem cfg = PayConfigManager.getPayConfig(rider.unlockPayItemId);
            RiderUpgradeManager.dealPay(cfg, (ItemID)(item.itemId), 1, DealRiderReason.Unlock, false);
        }
    }
    /// <summary>
    /// Skills rise one level per click, with no unlock branch. The price config is chosen the same
    /// way as in RefrshPage.
    /// </summary>
    public void OnUpgradeSkill()
    {
        DebugLog.SendButtonLog(ButtonID.升级技能按钮);
        Item item = ItemManager.instance.GetItem(curSkillId);
        PlayerSkill pSkill = DataController.instance.playerSkills[item.itemId];
        if (item.Level >= pSkill.maxLevel)
        {
            return;
        }
        LogSender.SaveIntentPayInfo(PayReason.升级加强, item.itemId, item.Level + 1, -1, PayPos.升级加强界面, "");
        PlayerSKillLevelCfg ps = DataController.instance.playerSkillLevels[pSkill.levelIds[item.Level]];
        PayConfigItem cfg = PayConfigManager.getPayConfig(ps.upgradePrice);
        SkillUpgradeManager.dealPay(cfg, (ItemID)(item.itemId), item.Level + 1, pSkill.maxLevel, DealSkillReason.Upgrade, false);
    }

    /// <summary>
    /// Hides the panel and removes the listeners added in ShowPage.
    /// </summary>
    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
        GameEventDispatcher.removeListener("ItemUpgradeEvent", new OnGameEvent(OnUpgradeEvent));
        GameEventDispatcher.removeListener("ItemCountChangeEvent", new OnGameEvent(OnAddEvent));
    }

    /// <summary>
    /// Redraws only when the upgraded item is one of the four shown.
    /// </summary>
    public void OnUpgradeEvent(object sender, GameEvent evt)
    {
        ItemUpgradeEvent ise = (ItemUpgradeEvent)evt;
        Item item = ItemManager.instance.GetItem(ise.itemId);
        if (item.itemId == curRoleId || item.itemId == curEquipmentID || item.itemId == curRiderId || item.itemId == curSkillId )
        {
            RefrshPage(curRoleId, curEquipmentID, curRiderId, curSkillId);
        }
    }

    /// <summary>
    /// Count changes of 130 and 131 also redraw the page, so the swimsuit button updates after a
    /// purchase.
    /// </summary>
    public void OnAddEvent(object sender, GameEvent evt)
    {
        ItemCountChangeEvent ise = (ItemCountChangeEvent)evt;
        Item item = ItemManager.instance.GetItem(ise.itemId);
        if (item.itemId == curRoleId || item.itemId == curEquipmentID ||item.itemId == curRiderId || item.itemId == curSkillId ||item.itemId == 130 || item.itemId == 131)
        {
            RefrshPage(curRoleId, curEquipmentID, curRiderId, curSkillId);
        }
    }
}

/// <summary>
/// Serializable group of Inspector references for an in-game upgrade view: before and after
/// property views, a guide, a pay section and close controls.
/// </summary>
[System.Serializable]
public class UpgradeInGameUIInfo
{
    public UpgradeInGamePropertyInfo rlBefore;
    public UpgradeInGamePropertyInfo rlAfter;
    public UpgradeInGameGuid mGuid;
    public GameObject rlFinger;
    public UpgradeInGamePayInfo rlPay;
    public Transform traClose;
    public GameObject rlMax;
    /// <summary>
    /// Stays at the origin unless set in the Inspector.
    /// </summary>
    public Vector3 posForFingerAtClose = Vector3.zero;
}


/// <summary>
/// One property view, with blood pips, a coin label and a time label.
/// </summary>
[System.Serializable]
public class UpgradeInGamePropertyInfo
{
    public GameObject rlContent;
    public List<UISprite> spBloods;
    public UILabel labCoin;
    public UILabel labPropTime;
}


/// <summary>
/// A pair of property labels.
/// </summary>
[System.Serializable]
public class UpgradePropertyInfo
{
    public UILabel m_labelProperty0;
    public UILabel m_labelProperty1;
}


/// <summary>
/// Pay section views, in groups that can be switched as whole GameObjects.
/// </summary>
[System.Serializable]
public class UpgradeInGamePayInfo
{
    public GameObject rlContent;
    public GameObject rlUpgrade;
    public GameObject rlQuick;
    public GameObject rlPay1;
    public UILabel labPay1Price;
    public UILabel labPay1Note;
    public UISprite spPay1Logo;
    public UILabel labMoney;

    public GameObject rlPay2;
    public UILabel labPay2Price;
    public UISprite spPay2Logo;

    public GameObject rlNormal;
    public UILabel labNormal;

    public GameObject rlNum;
    public UILabel labNum;
}

/// <summary>
/// Guide content and its finger sprite.
/// </summary>
[System.Serializable]
public class UpgradeInGameGuid
{
    public GameObject rlContent;
    public UISprite spFinger;
}
