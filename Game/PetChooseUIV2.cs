/*
 * Drives the pet selection screen: it picks which pet to open on, shows each pet's details, price
 * or upgrade controls and 3D model, and sends unlock, upgrade, quick-upgrade and gift purchases to
 * the payment and pet managers. Pets are items whose IDs are the list index plus 31, and an extra
 * gift node may sit after the last pet while any pet is unowned. OnShowItem is the central
 * refresh: upgrades, item count changes, purchases, downloads and the end of the down animation
 * all call it again with curSelectIndex. State shared across calls lives in mPetItem, petCfg,
 * petModel and preSelectIndex, and OnShowItem must run before anything that reads mPetItem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class PetChooseV2UIInfo
{
    public UIButton btnQuickUpgrade;
    public GameObject rlMax;
    public GameObject rlOpenEgg;
    public GameObject rlGift;
    public GameObject rlFinger;
    public GameObject rlFingerMax;
    /// <summary>
    /// Layout offset for two buttons shown side by side: one button is placed at this value and the
    /// other at its negation.
    /// </summary>
    public Vector3 btnPositionAtTwo;
    public GameObject rlEquip;
    public UILabel labStatue;
    public UISprite spStatue;
    public UILabel labDesc;
}

public class PetChooseUIV2 : BasicSelectItemUI
{
    public new const string Name = "PetChooseUIV2";
    /// <summary>
    /// Set only in Awake, so Show and the other static entry points need the panel to have been
    /// awoken at least once.
    /// </summary>
    public static PetChooseUIV2 instance;

    public PetChooseV2UIInfo mPetUI;

    /// <summary>
    /// The pet item on display, set by OnShowItem on every pet node but left unchanged on the gift
    /// node, so it can still hold the last pet viewed.
    /// </summary>
    private Item mPetItem;
    private PetConfig petCfg;
    private PetManager petMgr;
    /// <summary>
    /// Scene model of the shown pet; UpdatePetModel reuses it while it is non-null and the
    /// selection has not changed.
    /// </summary>
    private GameObject petModel;

    /// <summary>
    /// Registers both event listeners before the base setup runs; OnDestroy removes the same two
    /// after base teardown, so the pairing must stay in step if either event changes.
    /// </summary>
    protected override void Awake()
    {
        instance = this;
        petMgr = PetManager.SharedPetManager();

        GameEventDispatcher.addListener("OnPetEquipChangeEvent", OnPetEquipChanged);
        GameEventDispatcher.addListener("OnPetModelDownloadedEvent", OnPetDownloaded);

        base.Awake();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        GameEventDispatcher.removeListener("OnPetEquipChangeEvent", OnPetEquipChanged);
        GameEventDispatcher.removeListener("OnPetModelDownloadedEvent", OnPetDownloaded);
    }

    /// <summary>
    /// Shows the panel first and only then, when refresh is true, selects a page through the static
    /// instance.
    /// </summary>
    public static void Show(int roleId, bool refresh = true)
    {
        UIManager.instance.ShowPanel(Name);
        if (refresh)
        {
            instance.ShowPage(roleId);
        }
    }

    /// <summary>
    /// The petId argument is checked against the current config only to drop a stale model; the pet
    /// actually shown is then picked at random from ownership state.
    /// </summary>
    protected override void ShowPage(int petId)
    {
        DebugLog.SendPageLog(PageID.宠物界面);
        if (petCfg != null && petCfg.m_PetId != petId)
        {
            petModel = null;
        }

        // Splits pet indexes into owned (item count above zero) and not owned, using item ID index
        // + 31.
        int count = PetManager.SharedPetManager().PetCount;
        List<int> khList = new List<int>();
        List<int> mhList = new List<int>();

        for (int i = 0; i < count; i++)
        {
            if (ItemManager.instance.GetItem((ItemID)(31 + i)).Count > 0)
            {
                khList.Add(i);
            }
            else
            {
                mhList.Add(i);
            }
        }

        // With nothing owned a random unowned index is used; with everything owned the on-boat pet
        // is used; otherwise Random.Range(0, 100) >= 30 gives a 70 in 100 chance of a random
        // unowned index and a 30 in 100 chance of the on-boat pet.
        if (khList.Count == 0)
        {
            petId = mhList[UnityEngine.Random.Range(0, mhList.Count)];
        }
        else if (mhList.Count == 0)
        {
            petId = PetManager.SharedPetManager().m_OnBoatPetId;
        }
        else
        {
            if (UnityEngine.Random.Range(0, 100) >= 30)
            {
                petId = mhList[UnityEngine.Random.Range(0, mhList.Count)];
            }
            else
            {
                petId = PetManager.SharedPetManager().m_OnBoatPetId;
            }
        }
        // With no pet on the boat (-1), the first owned pet is shown.
        if (petId < 0)
        {
            petId = khList[0];
        }

        // Values from the lists are already indexes, while the on-boat value is an item ID, so IDs
        // at or above 31 are turned back into an index: for example 33 becomes index 2.
        if (petId >= 31)
        {
            curSelectIndex = petId - 31;
        }
        else
        {
            curSelectIndex = petId;
        }
        CheckGift();

        base.ShowPage(petId);
    }

    /// <summary>
    /// Reads mPetItem, so it relies on OnShowItem having set a pet first; the skill shown comes
    /// from the pet attribute's config, not from petCfg.
    /// </summary>
    public override void OnTitleAnimaEnd()
    {
        infoArea.namelabel.text = mPetItem.name ?? "";
        infoArea.desLabel.text = mPetItem.description;

        PetAttribute attr = PetManager.SharedPetManager().GetPetAttribute(mPetItem.itemId);
        SkillV2 skill = SkillConfigManager.getSkill(attr.m_Config.m_SkillId);
        Item skillItem = ItemManager.instance.GetItem(skill.itemID);
        infoArea.skillName.text = skillItem.name;
        infoArea.skillDesc.text = skillItem.description;
    }

    /// <summary>
    /// The package node plays the gift sound, and every other node plays a sound chosen by its
    /// index.
    /// </summary>
    protected override void SetChoiceRole(int selectIndex)
    {
        base.SetChoiceRole(selectIndex);
        if (!isCurPackageNode)
        {
            MusicManager.instance.PlaySelectPet(selectIndex);
        }
        else
        {
            MusicManager.instance.PlayPetGift();
        }
    }

    /// <summary>
    /// Picks one of four layouts: the gift node, an unowned pet, an owned pet at max level, or an
    /// owned pet that can still level up; each branch toggles the same widget groups, so a widget
    /// added here must be set in every branch.
    /// </summary>
    public override void OnShowItem(int index)
    {
        if (isCurPackageNode)
        {
            mBottomInfo.rlDownload.SetActive(false);
            ShowAsLabel("购  买");
            mLevelInfoUI.rlContent.SetActive(false);
            infoArea.sliderGroup.SetActive(false);
            mPetUI.rlMax.SetActive(false);
            mPetUI.rlEquip.SetActive(false);

            mPetUI.btnQuickUpgrade.gameObject.SetActive(false);
            mPayInfo.rlContent.SetActive(true);
            mPetUI.rlOpenEgg.SetActive(true);

            // Pay and open-egg buttons are mirrored around the centre using btnPositionAtTwo.
            _ = mPayInfo.rlContent.transform.localPosition = mPetUI.btnPositionAtTwo * -1;
            _ = mPetUI.rlOpenEgg.transform.localPosition = mPetUI.btnPositionAtTwo;

            mPetUI.labDesc.gameObject.SetActive(false);
            petModel = sceneCtrl.CreatePetGift();
        }
        else
        {
            // Pet item ID is index + 31, e.g. index 0 reads item 31.
            mPetItem = ItemManager.instance.GetItem((ItemID)(index + 31));
            if (PetModelManager.SharedPetModelManager().HasPetModel(mPetItem.itemId))
            {
                mBottomInfo.rlDownload.SetActive(false);
            }
            else
            {
                mBottomInfo.rlDownload.SetActive(true);
            }

            petCfg = PetManager.SharedPetManager().GetPetConfig(mPetItem.itemId);
            PetLevelConfig petLevelCfg = PetManager.SharedPetManager()
                .GetPetLevelConfig(mPetItem.itemId, mPetItem.Level);
            AdditionItem additionItem = AdditionManager.instance.GetAddition(petLevelCfg.additionId);
            // Each comma in the addition description becomes a line break, and the skill name is
            // added only when the config has a skill ID above zero.
            string descStr = additionItem.desc.Replace(',', '\n');
            if (petCfg.m_SkillId > 0)
            {
                SkillV2 skill = SkillConfigManager.getSkill(petCfg.m_SkillId);
                Item item = ItemManager.instance.GetItem(skill.itemID);
                descStr = descStr + "\n技能:" + item.name;
            }

            mPetUI.labDesc.gameObject.SetActive(true);
            mPetUI.labDesc.text = descStr;

            infoArea.spGrade.spriteName = petCfg.gradeSpriteName;
            // Not owned: shows the unlock price and the open-egg button, and hides upgrade, max
            // and equip controls.
            if (!(ItemManager.instance.GetItem(mPetItem.itemId).Count > 0))
            {
                PayConfigItem unlockPayItem = PayConfigManager.getPayConfig(petCfg.unlockPayConfigId);
                RefreshUnlockPayInfo(unlockPayItem, "拥 有");
                mPayInfo.rlContent.SetActive(true);
                mPetUI.rlOpenEgg.SetActive(true);
                _ = mPayInfo.rlContent.transform.localPosition = mPetUI.btnPositionAtTwo * -1;
                _ = mPetUI.rlOpenEgg.transform.localPosition = mPetUI.btnPositionAtTwo;
                mPetUI.btnQuickUpgrade.gameObject.SetActive(false);
                mPetUI.rlMax.SetActive(false);
                mPetUI.rlEquip.SetActive(false);
                infoArea.sliderGroup.SetActive(true);
                mLevelInfoUI.rlContent.SetActive(false);
            }
            else
            {
                mPetUI.rlOpenEgg.SetActive(false);
                _ = mPayInfo.rlContent.transform.localPosition = mPetUI.btnPositionAtTwo;
                infoArea.sliderGroup.SetActive(false);
                mLevelInfoUI.rlContent.SetActive(true);
                mPetUI.rlEquip.SetActive(true);
                // Level at or above maxLevel counts as maxed, which hides payment and shows the
                // max marker.
                if (!(mPetItem.Level < petCfg.maxLevel))
                {
                    HidePayInfo();
                    mPetUI.rlMax.SetActive(true);
                    mPetUI.btnQuickUpgrade.gameObject.SetActive(false);
                    infoArea.sliderGroup.SetActive(true);
                    mLevelInfoUI.rlContent.SetActive(false);
                }
                else
                {
                    // Passes the number of levels still to gain: maxLevel 10 and level 7 gives 3.
                    RefreshUpgradePayInfo(petCfg.maxLevel - mPetItem.Level);
                    _ = mPetUI.btnQuickUpgrade.transform.localPosition = mPetUI.btnPositionAtTwo;
                    _ = mPayInfo.rlContent.transform.localPosition = mPetUI.btnPositionAtTwo * -1;

                    mPetUI.btnQuickUpgrade.gameObject.SetActive(true);
                    mPetUI.rlMax.SetActive(false);
                    mLevelInfoUI.labName.text = mPetItem.name;
                    RefreshModels();
                }
            }

            // The 3D model is refreshed only when a scene controller is present; equip status is
            // refreshed either way.
            if (sceneCtrl != null)
            {
                UpdatePetModel(index);
            }

            CheckEquipStatue();
        }

        ShowBreath();
        // Recorded last so UpdatePetModel, run earlier in this call, compares against the previous
        // selection.
        preSelectIndex = index;
    }

    /// <summary>
    /// Sets the equip flag, status text and sprite from whether the shown pet is the on-boat pet.
    /// </summary>
    private void CheckEquipStatue()
    {
        if (IsOnBoat(mPetItem.itemId))
        {
            infoArea.spEquipFlag.gameObject.SetActive(true);
            mPetUI.labStatue.text = "已召唤";
            mPetUI.spStatue.spriteName = "equiped";
        }
        else
        {
            infoArea.spEquipFlag.gameObject.SetActive(false);
            mPetUI.labStatue.text = "未召唤";
            mPetUI.spStatue.spriteName = "not_equip";
        }
    }

    /// <summary>
    /// Clears all finger hints and turns off both button animators, then turns one back on: for an
    /// unowned pet, Random.Range(0, 100) &gt; 50 (49 of 100 values) picks the pay button, and
    /// otherwise the open-egg button; an owned pet shows the max-level finger.
    /// </summary>
    private void ShowBreath()
    {
        mPetUI.rlFinger.SetActive(false);
        mPayInfo.rlFinger.SetActive(false);
        mPetUI.rlFingerMax.SetActive(false);

        Animator animator = mPayInfo.rlContent.GetComponent<Animator>();
        if (animator != null)
        {
            animator.enabled = false;
        }

        animator = mPetUI.rlOpenEgg.GetComponent<Animator>();
        if (animator != null)
        {
            animator.enabled = false;
        }

        if (!(mPetItem.Count > 0))
        {
            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                animator = mPayInfo.rlContent.GetComponent<Animator>();
                if (animator != null)
                {
                    mPayInfo.rlFinger.SetActive(true);
                    animator.enabled = true;
                }
            }
            else
            {
                animator = mPetUI.rlOpenEgg.GetComponent<Animator>();
                if (animator != null)
                {
                    mPetUI.rlFinger.SetActive(true);
                    animator.enabled = true;
                }
            }
        }
        else
        {
            mPetUI.rlFingerMax.SetActive(true);
        }
    }

    /// <summary>
    /// Builds the before/after preview for the next level, cached in topModelMap by item ID and
    /// rebuilt only when the cached level differs from the pet's level.
    /// </summary>
    private void RefreshModels()
    {
        ClearTopModels(mPetItem.itemId);
        TopModelInfo info = null;
        if (topModelMap.TryGetValue(mPetItem.itemId, out TopModelInfo value))
        {
            info = value;
        }

        if (info == null || info.level != mPetItem.Level)
        {
            // A stale entry's two objects are destroyed and its key removed before the new entry
            // is added, since Dictionary.Add throws on a duplicate key.
            if (info != null)
            {
                Destroy(info.rlBefore);
                Destroy(info.rlAfter);
                _ = topModelMap.Remove(mPetItem.itemId);
            }

            info = new TopModelInfo();
            GameObject before = null;
            GameObject after = null;
            float modelSize = 0;
            Vector3 modelPos = Vector3.zero;
            Vector3 modelRotate = Vector3.zero;

            // before
            PetModelItem modelItem = PetModelManager.SharedPetModelManager().loadPetModel(mPetItem.itemId);
            // Prefab models are reskinned to the current level and use the model size, position
            // and rotation settings; other models use the texture settings.
            if (modelItem.isPrefab)
            {
                before = modelItem.prefab;
                before.SendMessage("UpdateSkin", mPetItem.Level, SendMessageOptions.DontRequireReceiver);
                before.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
                before.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);

                modelSize = mLevelInfoUI.modelSize;
                modelPos = mLevelInfoUI.modelPos;
                modelRotate = mLevelInfoUI.modelRotate;

                info.isPrefab = true;
            }
            else
            {
                before = modelItem.defaultObj.gameObject;
                modelSize = mLevelInfoUI.textureSize;
                modelPos = mLevelInfoUI.texturePos;
                modelRotate = mLevelInfoUI.textureRotate;

                info.isPrefab = false;
            }

            NGUITools.SetLayer(before, LayerMask.NameToLayer("UI"));
            before.transform.parent = mLevelInfoUI.traBeforeContainer;
            before.transform.localScale = Vector3.one * modelSize;
            before.transform.localPosition = modelPos;
            before.transform.localEulerAngles = modelRotate;

            // after
            modelItem = PetModelManager.SharedPetModelManager().loadPetModel(mPetItem.itemId);
            if (modelItem.isPrefab)
            {
                after = modelItem.prefab;
                after.SendMessage("UpdateSkin", mPetItem.Level + 1, SendMessageOptions.DontRequireReceiver);
                after.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
                after.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);

                modelSize = mLevelInfoUI.modelSize;
                modelPos = mLevelInfoUI.modelPos;
                modelRotate = mLevelInfoUI.modelRotate;
            }
            else
            {
                after = modelItem.defaultObj.gameObject;
                modelSize = mLevelInfoUI.textureSize;
                modelPos = mLevelInfoUI.texturePos;
                modelRotate = mLevelInfoUI.textureRotate;
            }

            NGUITools.SetLayer(after, LayerMask.NameToLayer("UI"));
            after.transform.parent = mLevelInfoUI.traAfterContainer;
            after.transform.localScale = Vector3.one * modelSize;
            after.transform.localPosition = modelPos;
            after.transform.localEulerAngles = modelRotate;

            info.rlAfter = after;
            info.rlBefore = before;
            info.level = mPetItem.Level;
            topModelMap.Add(mPetItem.itemId, info);
        }

        // Reads configs for both the current and the next level, so this path is used only below
        // max level, where OnShowItem calls it.
        PetLevelConfig preLevelCfg = petMgr.GetPetLevelConfig(mPetItem.itemId, mPetItem.Level);
        PetLevelConfig nextLevelCfg = petMgr.GetPetLevelConfig(mPetItem.itemId, mPetItem.Level + 1);

        mLevelInfoUI.labDesc1.text = preLevelCfg.desc;
        mLevelInfoUI.spGrade1.spriteName = preLevelCfg.gradeSpriteName;

        mLevelInfoUI.labDesc2.text = nextLevelCfg.desc;
        mLevelInfoUI.spGrade2.spriteName = nextLevelCfg.gradeSpriteName;
    }

    /// <summary>
    /// A new model is created, and the select animation played, when there is none or the selected
    /// index changed; otherwise the existing model is only reskinned to the current level.
    /// </summary>
    private void UpdatePetModel(int index)
    {
        if (petModel == null || preSelectIndex != index)
        {
            petModel = sceneCtrl.CreatePet(index + 31, mPetItem.Level);
            PlaySelect();
        }
        else
        {
            petModel.SendMessage("UpdateSkin", mPetItem.Level, SendMessageOptions.DontRequireReceiver);
        }
    }

    private bool IsOnBoat(int petId)
    {
        return petId == petMgr.m_OnBoatPetId;
    }

    /// <summary>
    /// The count covers pets only; the gift node index equals this count.
    /// </summary>
    public override int GetItemCount()
    {
        return PetManager.SharedPetManager().PetCount;
    }

    /// <summary>
    /// Does nothing for the pet already on the boat; when its model is missing it starts a download
    /// instead of equipping.
    /// </summary>
    public override void Equip()
    {
        if (IsOnBoat(mPetItem.itemId))
        {
            return;
        }

        if (!PetModelManager.SharedPetModelManager().HasPetModel(mPetItem.itemId))
        {
            DownloadPetModel();
        }
        else
        {
            petMgr.m_OnBoatPetId = mPetItem.itemId;
        }
    }

    /// <summary>
    /// Without internet access it shows an alert and starts no download.
    /// </summary>
    public void DownloadPetModel()
    {
        if (!PaymentManager.instance.paymentSdk.isHaveInternet)
        {
            UIManager.instance.showAlertTip("网络异常，请检查网络");
        }
        else
        {
            _ = StartCoroutine(nameof(DownloadPet));
        }
    }

    /// <summary>
    /// Opens the loading panel, then waits on the pet model manager's LoadPetAsset coroutine for
    /// this pet's ID.
    /// </summary>
    IEnumerator DownloadPet()
    {
        LoadingPetAssetUI.Show(mPetItem.itemId, LayerMask.NameToLayer("UI"), BackFromDownload, 500);
        yield return PetModelManager.SharedPetModelManager().StartCoroutine("LoadPetAsset", mPetItem.itemId);
    }

    void BackFromDownload(bool result)
    {
    }

    /// <summary>
    /// Reacts only to the shown pet: it plays the upgrade animation, rebuilds the view, plays the
    /// sound only while the panel is active, and plays the scene effect.
    /// </summary>
    public override void OnItemUpgrade(Item item)
    {
        if (item.itemId == mPetItem.itemId)
        {
            PlayUpgrade();
            OnShowItem(curSelectIndex);
            if (gameObject.activeSelf)
            {
                MusicManager.instance.PlayUpgradePet(mPetItem.itemId);
            }

            sceneCtrl.PlayPetUpgradeEffect();
        }
    }

    /// <summary>
    /// 购买宠物礼包
    /// </summary>
    public void OnBuyGiftResult(bool result, int param1, int param2)
    {
        // On success, every unowned pet gets one item; if the on-boat ID is not above zero, pet 31
        // is put on the boat.
        if (result)
        {
            MusicManager.instance.PlayGetReward();
            int count = GetItemCount();
            for (int i = 0; i < count; i++)
            {
                if (!(ItemManager.instance.GetItem((ItemID)(31 + i)).Count > 0))
                {
                    _ = PetManager.SharedPetManager().GetPetAttribute(31 + i);
                    _ = ItemManager.instance.AddItem((ItemID)(31 + i), 1);
                }
            }

            if (!(PetManager.SharedPetManager().m_OnBoatPetId > 0))
            {
                PetManager.SharedPetManager().m_OnBoatPetId = 31;
            }

            isDirty = true;
            // A purchase made from the gift node moves the selection to the first pet, since the
            // gift node is not shown once all pets are owned.
            if (isCurPackageNode)
            {
                curSelectIndex = 0;
                isCurPackageNode = false;
            }

            UpdateNodes();
            OnShowItem(curSelectIndex);
        }
    }

    public override void OnUpgradeClick()
    {
        DebugLog.SendButtonLog(ButtonID.宠物界面升级按钮);

        // On the gift node a pending gift dialog is cancelled before buying, so the dialog cannot
        // pop up over the purchase.
        if (isCurPackageNode)
        {
            CancelInvoke("ShowDialog");
            BuyGift();
        }
        else
        {
            // Unowned pets are unlocked at the config's initial level; owned pets buy level + 1
            // using that level's upgrade pay config.
            if (!(mPetItem.Count > 0))
            {
                LogSender.SaveIntentPayInfo(PayReason.UnlockPet, mPetItem.itemId, 1, -1, PayPos.PetUI);
                PayConfigItem payConfig = PayConfigManager.getPayConfig(petCfg.unlockPayConfigId);
                PetUpgradeManager.dealPay(payConfig, (ItemID)mPetItem.itemId, petCfg.m_InitLevel,
                                             DealPetReason.Unlock);
            }
            else
            {
                LogSender.SaveIntentPayInfo(PayReason.UpgradePet, mPetItem.itemId, mPetItem.Level + 1, -1, PayPos.PetUI);
                PetLevelConfig petLevelCfg = PetManager.SharedPetManager().GetPetLevelConfig(mPetItem.itemId,
                                                                                                 mPetItem.Level + 1);
                PayConfigItem payConfig = PayConfigManager.getPayConfig(petLevelCfg.upgradePayConfigId);
                PetUpgradeManager.dealPay(payConfig, (ItemID)mPetItem.itemId, mPetItem.Level + 1,
                                             DealPetReason.Upgrade);
            }
        }
    }

    /// <summary>
    /// Quick upgrade targets maxLevel directly using the config's quick pay item.
    /// </summary>
    public void QuickUpgrade()
    {
        LogSender.SaveIntentPayInfo(PayReason.UpgradePet, mPetItem.itemId, 1, -1, PayPos.PetUI);
        PayConfigItem payConfig = PayConfigManager.getPayConfig(petCfg.quickPayItemId);
        PetUpgradeManager.dealPay(payConfig, (ItemID)mPetItem.itemId, petCfg.maxLevel, DealPetReason.QuickUpgrade);
    }

    /// <summary>
    /// 道具数量改变(主要用于碎片变化)
    /// </summary>
    public override void OnItemCountChanged(Item item)
    {
        // Any exception thrown inside ends the handler with nothing further done.
        try
        {
            // A change to the shown pet's own item shows the level panel and the down animation,
            // then equips if the model exists; otherwise it refreshes the pay info and downloads
            // only when this panel is on top.
            if (item.itemId == curSelectIndex + 31)
            {
                if (gameObject.activeSelf)
                {
                    MusicManager.instance.PlayUpgradePet(item.itemId);
                }

                mLevelInfoUI.rlContent.SetActive(true);
                infoArea.sliderGroup.SetActive(false);
                PlayDownAnima();

                if (PetModelManager.SharedPetModelManager().HasPetModel(item.itemId))
                {
                    Equip();
                }
                else
                {
                    RefreshUpgradePayInfo(item.Level);
                    needEnterUpgradePageAfterDownloaded = true;

                    if (UIManager.instance.GetTopPanel() == gameObject)
                    {
                        DownloadPetModel();
                    }
                }
            }
            else
            {
                // A fragment change while the shown pet is unowned reloads the pet and its config
                // and refreshes the unlock price.
                if (item.tag == "fragment" && mPetItem.Count <= 0)
                {
                    mPetItem = ItemManager.instance.GetItem((ItemID)(curSelectIndex + 31));
                    petCfg = PetManager.SharedPetManager().GetPetConfig(mPetItem.itemId);
                    PayConfigItem unlockPayItem = PayConfigManager.getPayConfig(petCfg.unlockPayConfigId);
                    RefreshUnlockPayInfo(unlockPayItem, "拥 有");
                }
            }

            if (item.tag == "pet")
            {
                CheckGift();
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// 解锁宠物
    /// </summary>
    public void BuyGift()
    {
        // Logged with pet ID -31, and the payment is started by the "petgift" tag.
        LogSender.SaveIntentPayInfo(PayReason.UnlockPet, -31, 1, -1, PayPos.PetUI);
        _ = PaymentManager.instance.StartPayByTag(-1, "petgift", -1, OnBuyGiftResult);
    }

    /// <summary>
    /// Only hides the gift marker once every pet is owned; it never shows it again.
    /// </summary>
    private void CheckGift()
    {
        if (PetManager.SharedPetManager().IsAllPetGot())
        {
            if (mPetUI.rlGift != null)
            {
                mPetUI.rlGift.SetActive(false);
            }
        }
    }

    /// <summary>
    /// After the down animation the view is rebuilt; if every pet is now owned, the
    /// purchase-success path runs to refresh nodes and selection, and it has no unowned pet left to
    /// grant.
    /// </summary>
    protected override void OnDownAnimaEnd()
    {
        base.OnDownAnimaEnd();
        OnShowItem(curSelectIndex);
        if (IsAllUnlocked())
        {
            OnBuyGiftResult(true, -1, -1);
        }
    }

    /// <summary>
    /// The index equal to the pet count is the gift node, loaded with model ID -1 only while some
    /// pet is unowned; other indexes load pet 31 + index.
    /// </summary>
    public override UpdateModel GetItemModelByIndex(int index, Transform container)
    {
        PetModelItem model;
        // The anonymous holder is what the returned callback captures, so the callback reaches
        // whichever model was placed below.
        var holder = new
        {
            model = (GameObject)null
        };
        if (!IsAllUnlocked() && index == GetItemCount())
        {
            model = PetModelManager.SharedPetModelManager().loadPetModel(-1);
        }
        else
        {
            model = PetModelManager.SharedPetModelManager().loadPetModel(31 + index);
        }

        if (model.isPrefab)
        {
            holder = new { model = model.prefab };
            holder.model.transform.parent = container;
            holder.model.transform.localScale = Vector3.one * 5f;
            holder.model.transform.localPosition = new Vector3(0, -0.8f, 0);
            holder.model.transform.localEulerAngles = Vector3.zero;
            holder.model.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
            // Random.Range(1, 3) on ints gives 1 or 2, picking one of two idle animations.
            holder.model.SendMessage("playIdleAni", UnityEngine.Random.Range(1, 3),
                                                SendMessageOptions.DontRequireReceiver);
            holder.model.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            holder = new { model = model.defaultObj.gameObject };
            holder.model.transform.parent = container;
            holder.model.transform.localScale = Vector3.one * 0.5f;
            holder.model.transform.localPosition = new Vector3(0, (float)1.31, 0);
        }

        return new UpdateModel((sender) =>
        {
            holder.model.SendMessage("playIdleAni", UnityEngine.Random.Range(1, 3),
                                        SendMessageOptions.DontRequireReceiver);
        });
    }

    /// <summary>
    /// Indexes past the last pet are the gift node and always get grade_S.
    /// </summary>
    protected override string getGradeSpriteNameByIndex(int index)
    {
        if (index >= GetItemCount())
        {
            return "grade_S";
        }

        PetConfig item = PetManager.SharedPetManager().GetPetConfig(31 + index);

        return item.gradeSpriteName;
    }

    /// <summary>
    /// The gift node gets the gift logo; pets get their config logo, resized to pixel size.
    /// </summary>
    protected override void FillInfo(LogoItem item, int index)
    {
        if (index >= GetItemCount())
        {
            item.spGrade.spriteName = "grade_S";
            item.spLogo.spriteName = "pet_gift";
        }
        else
        {
            PetConfig petCfg = PetManager.SharedPetManager().GetPetConfig(31 + index);
            item.spGrade.spriteName = petCfg.gradeSpriteName;
            item.spLogo.spriteName = petCfg.smallLogo;
            item.spLogo.MakePixelPerfect();
        }
    }

    protected override bool showGrade()
    {
        return true;
    }

    /// <summary>
    /// 打开宠物图鉴
    /// </summary>
    public void OpenPetAtals()
    {
        _ = UIManager.instance.ShowPanel(PetAtlasUI.Name, 2000);
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void OnClose()
    {
        _ = UIManager.instance.HidePanel(Name);
        GameObject.Find("Start").SendMessage("cameraBackFromPet");
    }

    public void OnPetEquipChanged(object sender, GameEvent evt)
    {
        CheckEquipStatue();
    }

    /// <summary>
    /// Resetting preSelectIndex to -1 forces UpdatePetModel to create a new model for the
    /// downloaded pet; the pet is equipped only if it is owned.
    /// </summary>
    public void OnPetDownloaded(object sender, GameEvent evt)
    {
        preSelectIndex = -1;
        isDirty = true;
        UpdateNodes();

        if (ItemManager.instance.GetItem((ItemID)(31 + curSelectIndex)).Count > 0)
        {
            Equip();
        }

        OnShowItem(curSelectIndex);
    }

    private void PlaySelect()
    {
        if (petModel != null)
        {
            petModel.SendMessage("PlaySelectAnima", SendMessageOptions.DontRequireReceiver);
        }
    }

    private void PlayIdle()
    {
        if (petModel != null)
        {
            petModel.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
        }
    }

    private void PlayUpgrade()
    {
        if (petModel != null)
        {
            petModel.SendMessage("PlayUpgradeAnima", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Stops at the first unowned pet; with zero pets it returns true.
    /// </summary>
    protected override bool IsAllUnlocked()
    {
        int count = GetItemCount();
        for (int i = 0; i < count; i++)
        {
            if (!(ItemManager.instance.GetItem((ItemID)(31 + i)).Count > 0))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Cancels any pending call and schedules ShowDialog for 2 seconds later, so repeated calls
    /// restart the delay.
    /// </summary>
    protected override void ShowNoteBuyGift()
    {
        CancelInvoke("ShowDialog");
        Invoke("ShowDialog", 2);
    }

    /// <summary>
    /// Checks again that the gift node is still selected and the panel active, since the selection
    /// may change during the delay.
    /// </summary>
    protected void ShowDialog()
    {
        if (isCurPackageNode && gameObject.activeSelf)
        {
            GiftUI.Show(GiftType.Pet, OnNoteBuyGiftResult);
        }
    }

    private void OnNoteBuyGiftResult(bool result)
    {
        if (result)
        {
            OnBuyGiftResult(true, -1, -1);
        }
    }

    /// <summary>
    /// Passes the fragments still needed: price in fragments 50 with 20 held gives 30; with no
    /// fragment ID above zero nothing counts as held and the full price is passed.
    /// </summary>
    public void ShowOpenEgg()
    {
        DebugLog.SendButtonLog(ButtonID.宠物界面冒险按钮);
        var attr = PetManager.SharedPetManager().GetPetAttribute(mPetItem.itemId);
        var payConfig = PayConfigManager.getPayConfig(attr.m_Config.unlockPayConfigId);

        var haveCount = 0;
        if (payConfig.buyInFragmentId > 0)
        {
            haveCount = ItemManager.instance.GetItem(payConfig.buyInFragmentId).Count;
        }

        OpenEggUI.Show(OpenEggFrom.Pet, mPetItem.itemId, payConfig.buyInFragmentId,
                          payConfig.priceInFragment - haveCount);
    }

    /// <summary>
    /// 预选择的索引, 避免宠物重复预览
    /// </summary>
    private int preSelectIndex = -1;

    private bool needEnterUpgradePageAfterDownloaded = false;
}
