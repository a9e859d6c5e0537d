/*
 * Drives the skin selection panel for one playable role, built on a shared item-selection base.
 * ShowPage loads the role and its skin list and picks a starting index, and the overrides supply
 * the text, sprites, pay state and 3D model for each index. A skin counts as owned when the item
 * whose id is 900 plus the skin id has a positive count, and the role counts as owned when the
 * role item's count is positive. Purchase prompts go through NoticeUI callbacks into the pay
 * managers, and item count changes reported to OnItemCountChanged equip the skin and redraw.
 * Events for skin changes and finished model downloads also refresh the current view.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinUI : BasicSelectItemUI
{
    private Dictionary<int, GameObject> modelMap = new Dictionary<int, GameObject>();

    public const string Name = "SkinUI";
    public static SkinUI instance;
    public SkinUIInfo mUI;
    /// <summary>
    /// Role item currently shown; its itemId selects the role (100, 101 or any other id) and its
    /// Count tells whether the player owns it.
    /// </summary>
    private Item mRole;
    /// <summary>
    /// Attributes of mRole: skinIds maps a list index to a skin id, and SelectedSkin stores an
    /// index into that list, not a skin id.
    /// </summary>
    private RoleAttr mAttr;

    private GameObject roleModel;
    private int preIndex = -1;
    protected override void Awake()
    {
        // Show uses this static reference, so the panel must have awoken before Show is called.
        instance = this;

		GameEventDispatcher.addListener("OnRoleSkinChangeEvent", new OnGameEvent(OnSkinChanged));
		GameEventDispatcher.addListener("OnRoleModelDownloadedEvent", new OnGameEvent(OnRoleModelDownloaded));

        base.Awake();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
		GameEventDispatcher.removeListener("OnRoleSkinChangeEvent", new OnGameEvent(OnSkinChanged));
		GameEventDispatcher.removeListener("OnRoleModelDownloadedEvent", new OnGameEvent(OnRoleModelDownloaded));
    }

    /// <summary>
    /// Shows the panel, then reloads content for roleId; with refresh false the previous role and
    /// selection stay.
    /// </summary>
    public static void Show(int roleId, bool refresh = true)
    {
        UIManager.instance.ShowPanel(Name);
        if (refresh)
        {
            instance.ShowPage(roleId);
        }
    }

    protected override void ShowPage(int roleId)
    {
		DebugLog.SendPageLog(PageID.变身界面);
        // Switching to a different role destroys the old model, so RefreshModel finds roleModel
        // null and builds a new one.
        if (mRole != null && mRole.itemId != roleId)
        {
            Object.Destroy(roleModel);
            roleModel = null;
        }
		mPayInfo.rlFinger.SetActive(DataController.instance.GetShowFingerInButton());
		

        mRole = ItemManager.instance.GetItem(roleId);

        mAttr = RoleManager.instance.getRoleAttr(mRole.itemId);

        int count = mAttr.skinIds.Count;

		List<int> lockIndex = new List<int>();//未解锁的
		List<int> unlockIndex = new List<int>();//已解锁的

        for (int i = 0; i < count; i++)
        {
			// Ownership check through item 900 plus the skin id, e.g. skin id 3 is owned when item
			// 903 has a positive count.
			bool isUnlockedSkin = ItemManager.instance.GetItem((ItemID)(900+mAttr.skinIds[i])).Count>0;
			if (!isUnlockedSkin)
			{
				lockIndex.Add(i);
			}
			else
			{
				unlockIndex.Add(i);
			}
        }

		// Starting index: with nothing owned, a random locked skin; with everything owned, the
		// selected skin; otherwise a roll of 0–99 below 30 keeps the selected skin. E.g. with
		// locked {1,3} and owned {0,2}, a roll of 12 shows SelectedSkin and a roll of 57 shows 1
		// or 3.
		if (unlockIndex.Count == 0)
		{
			curSelectIndex = lockIndex[Random.Range(0, lockIndex.Count)];
		}
		else if (lockIndex.Count == 0)
		{
			curSelectIndex = mAttr.SelectedSkin;
		}
		else
		{
			if (Random.Range(0, 100) < 30)
			{
				curSelectIndex = mAttr.SelectedSkin;
			}
			else
			{
				curSelectIndex = lockIndex[Random.Range(0, lockIndex.Count)];
			}
		}

        // Reset before drawing; OnUpgradeClick opens the upgrade panel only while this is false.
        intentToUnlockRole = false;
        CheckSelectRole();
        base.ShowPage(roleId);
    }

	/// <summary>
	/// Fills the name and description from the shown skin's item; a null name shows as empty.
	/// </summary>
	public override void OnTitleAnimaEnd()
	{
		int skinId = mAttr.skinIds[curSelectIndex];
		Skin s = RoleManager.instance.getSkin(skinId);

		Item skinItem = ItemManager.instance.GetItem(s.id+900);
		infoArea.namelabel.text = skinItem.name ?? "";
		infoArea.desLabel.text = skinItem.description;
	}

    public override void OnShowItem(int index)
    {
		int skinId = mAttr.skinIds[index];
		Skin s = RoleManager.instance.getSkin(skinId);
		infoArea.spGrade.spriteName = s.gradeSpriteName;

		infoArea.spEquipFlag.gameObject.SetActive(false);

		//未解锁
		if (ItemManager.instance.GetItem(s.id+900).Count <= 0||mRole.Count<=0)
		{

			// Locked view, reached when either the skin or the role is unowned: an unowned skin
			// shows its unlock price, while an owned skin on an unowned role gets an empty pay
			// config.
			if (!(ItemManager.instance.GetItem(s.id + 900).Count > 0))
			{
				PayConfigItem curConfig = PayConfigManager.getPayConfig(s.unlockPayItemId);
				RefreshUnlockPayInfo(curConfig, UIUtil.getUnlockBtnText());
			}
			else
			{
				RefreshUnlockPayInfo(new PayConfigItem(),UIUtil.getUnlockBtnText());
			}

			// With nothing to equip, only the pay content stays, centred.
			mUI.btnEquip.gameObject.SetActive(false);

			mPayInfo.rlContent.transform.localPosition = Vector3.zero;
			infoArea.spEquipFlag.gameObject.SetActive(false);
		}
		//已解锁
		else
		{


			mUI.btnEquip.gameObject.SetActive(true);
			infoArea.spEquipFlag.gameObject.SetActive(true);
			
			// At max level the pay area is hidden and the equip button centred; below it, both
			// show, with equip at the negated offset and pay at the offset, plus the remaining
			// levels, e.g. max 10 and level 7 shows 3.
			if (mRole.Level >= mAttr.maxLevel)
			{
				HidePayInfo();
				
				

				mUI.btnEquip.transform.localPosition = Vector3.zero;
			}
			else
			{
				ShowEquip();
				mPayInfo.labUpgrade.text = "升  级";
				mPayInfo.rlNums.SetActive(true);
				mPayInfo.labNum.text = (mAttr.maxLevel-mRole.Level).ToString();

				mUI.btnEquip.transform.localPosition = -mUI.posAtTwoButtonRight;

				mPayInfo.rlContent.transform.localPosition = mUI.posAtTwoButtonRight;
			}

			// The selected skin needs no equip button, so the pay content goes back to the centre,
			// overriding the split layout above.
			if (mAttr.SelectedSkin == curSelectIndex)
			{
				mUI.btnEquip.gameObject.SetActive(false);
				mPayInfo.rlContent.transform.localPosition = Vector3.zero;
			}
			else
			{
				mUI.labEquip.text = "变 身";
			}
		}

        RefreshModel(index);
        
    }

    void RefreshModel(int index,bool force = false)
    {
        // Rebuilds through the scene controller when no model exists, the index differs from
        // preIndex, or force is set; otherwise it updates the existing model by messages. The skin
        // always comes from curSelectIndex, the role offset is itemId minus 100 (role 101 passes
        // 1), and the animation message gets a 1-based index.
        if (sceneCtrl!= null)
        {
            if (roleModel == null || preIndex != index||force)
            {

                roleModel = sceneCtrl.UpdateRoleSkin(mRole.itemId - 100, curSelectIndex);
                PlaySelect();
            }
            else
            {
                roleModel.SendMessage("UpdateSkin", curSelectIndex, SendMessageOptions.DontRequireReceiver);
                roleModel.SendMessage("playSelectRoleAni", index + 1, SendMessageOptions.DontRequireReceiver); ;
                roleModel.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public override int GetItemCount()
    {
        return mAttr.skinIds.Count;
    }

    public override void OnItemUpgrade(Item item)
    {
        OnShowItem(curSelectIndex);
    }

    public override void OnUpgradeClick()
    {
		DebugLog.SendButtonLog(ButtonID.变身界面升级按钮,"");
        int skinId = mAttr.skinIds[curSelectIndex];
        Skin s = RoleManager.instance.getSkin(skinId);
        Item skinItem = ItemManager.instance.GetItem(s.id+900);
        // With the role owned, an unowned skin is bought through its unlock config, and an owned
        // skin hands over to the upgrade panel. Without the role, a confirm dialog offers the
        // purchase, worded by skin ownership and channel.
        if (mRole.Count > 0)
        {
			LogSender.SaveIntentPayInfo(PayReason.解锁变身, skinItem.itemId, 1, -1, PayPos.变身界面, "");

            if (skinItem.Count <= 0)
            {
                PayConfigItem curConfig = PayConfigManager.getPayConfig(s.unlockPayItemId);
                SkinUpgradeManager.dealPay(curConfig, (ItemID)skinItem.itemId, 1, DealSkinReason.Unlock);
            }
            else
            {
                if (!intentToUnlockRole)
                {

                    UIManager.instance.HidePanel(Name,false);
                    UpgradeUI.Show(mRole.itemId, EnterUpgradeUIReason.Skin);
                }
            }
        }
        else
        {
			if (skinItem.Count > 0 ||GameDataManager.getCurrentChannel()==GameChannel.微信)
            {
                NoticeUI.Show("您还未购买该人物，是否立即购买?", OnConfirmRoleResult);
            }
            else
            {
                NoticeUI.Show("当前角色未解锁，是否立刻拥有该人物和皮肤?", OnConfirmRoleResult);
            }
        }
    }

    public void OnConfirmRoleResult(bool result)
    {
        if (result)
        {
			int skinItemId = mAttr.skinIds[curSelectIndex]+900;
			// Accepting buys the role at its minimum level when the skin is owned or on the
			// checked channel; otherwise payment starts by tag, e.g. skin id 5 gives skingift_5.
			if (ItemManager.instance.GetItem(skinItemId).Count > 0||GameDataManager.getCurrentChannel()==GameChannel.微信)
            {
				LogSender.SaveIntentPayInfo(PayReason.解锁变身, mRole.itemId, 1, 10, PayPos.变身界面, "");

                RoleAttr raltmp = RoleManager.instance.getRoleAttr(mRole.itemId);
                PayConfigItem aRoleConfig = PayConfigManager.getPayConfig(raltmp.unlockPayConfigId);
                RoleUpgradeManager.dealPay(aRoleConfig,(ItemID) mRole.itemId,raltmp.minLevel,DealRoleReason.Unlock);

            }
            else
            {
				LogSender.SaveIntentPayInfo(PayReason.解锁变身, skinItemId, 1, 10, PayPos.变身界面, "");
				PaymentManager.instance.StartPayByTag(-1, "skingift_" + (skinItemId-900), -1);
            }
        }
    }
    /// <summary>
    /// Used by OnClose: declining returns to the role page.
    /// </summary>
    public void OnConfirmRoleResultOnBack(bool result)
    {
        if (result)
        {
            OnConfirmRoleResult(true);
        }
        else
        {
            BackToRolePage();
        }
    }

    public override void OnItemCountChanged(Item item)
    {
        // A change on the shown skin's item equips it and redraws. A change on the role item
        // checks that the model is downloaded, and on the checked channel continues into
        // OnUpgradeClick while the skin is unowned, so a role purchase leads on to the skin
        // purchase.
        if (900+mAttr.skinIds[curSelectIndex] == item.itemId)
        {
            Equip();
            OnShowItem(curSelectIndex);
        }
        else if (item.itemId == mRole.itemId)
        {
            CheckRoleModel();

			//微信弹出对话框凑数
			if (GameDataManager.getCurrentChannel() == GameChannel.微信)
			{
				int skinId = mAttr.skinIds[curSelectIndex];
				Skin s = RoleManager.instance.getSkin(skinId);
				Item skinItem = ItemManager.instance.GetItem(s.id+900);
				
				if (!(ItemManager.instance.GetItem(s.id+900).Count > 0))
				{
					OnUpgradeClick();
				}
			}
        }
    }

    /// <summary>
    /// Parents the role's prefab or default object under container with a reset transform and idle
    /// pose; it always returns null.
    /// </summary>
    public override UpdateModel GetItemModelByIndex(int index, Transform container)
    {
        RoleModelItem ri = RoleManager.instance.getRoleModel(mRole.itemId, index);
        GameObject go = null;
        if (ri.isPrefab)
        {
            go = ri.prefab;
        }
		else
		{
			go = ri.defaultObj.gameObject;
		}
        go.name="Player_"+index;
        go.transform.parent = container;
		go.transform.localEulerAngles = new Vector3(0, 0, 0);
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		go.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
		go.SendMessage("playIdleAni", 1, SendMessageOptions.DontRequireReceiver); ;
        return null;
    }

    protected override string getGradeSpriteNameByIndex(int index)
    {
		// Indexes past the skin list fall back to the grade_S sprite.
		if (index >= GetItemCount()) return "grade_S";
        Skin s = RoleManager.instance.getSkin(mAttr.skinIds[index]);
        return s.gradeSpriteName;
    }

    protected override bool showGrade()
    {
        return true;
    }

    /// <summary>
    /// Toggle: equipping the already selected skin resets SelectedSkin to index 0; otherwise the
    /// skin is selected and OnClose decides between a purchase prompt and going back.
    /// </summary>
    public override void Equip()
    {
        if (mAttr.SelectedSkin == curSelectIndex)
        {
            mAttr.SelectedSkin = 0;
        }
        else
        {
            mAttr.SelectedSkin = curSelectIndex;
            OnClose();
        }
    }

    /// <summary>
    /// An owned role with an unowned skin prompts to buy the skin, an owned role and skin go
    /// straight back, and an unowned role prompts to buy the role, where declining also goes back.
    /// </summary>
    public void OnClose()
    {
        int skinId = 900 + mAttr.skinIds[curSelectIndex];
        if (mRole.Count > 0)
        {
            if (!(ItemManager.instance.GetItem(skinId).Count > 0))
            {
                NoticeUI.Show("您还未购买该装扮，是否立即购买?", OnConfirmResult);
            }
            else
            {
                BackToRolePage();
            }
        }
        else
        {
            if (ItemManager.instance.GetItem(skinId).Count > 0 || GameDataManager.getCurrentChannel() == GameChannel.微信)
            {
                NoticeUI.Show("您还未购买该人物，是否立即购买?", OnConfirmRoleResultOnBack);
            }
            else
            {
                NoticeUI.Show("当前角色未解锁，是否立刻拥有该人物和皮肤?", OnConfirmRoleResultOnBack);
            }
        }
    }

    /// <summary>
    /// Needs an active scene object named Start, since GameObject.Find returns null otherwise.
    /// </summary>
    void BackToRolePage()
    {
        UIManager.instance.HidePanel(Name,false);
        GameObject.Find("Start").SendMessage("cameraBackFromRole");
    }

    public void OnConfirmResult(bool result)
    {
        if (result)
        {
            OnUpgradeClick();
        }
        else
        {
            BackToRolePage();
        }
    }

    public void OnConfirmBuyRoleResult(bool result)
    {
        if (result)
        {
        }
        else
        {
            BackToRolePage();
        }
    }

    private void PlaySelect()
    {
        if (roleModel != null)
        {
            roleModel.SendMessage("PlaySelectAnima", SendMessageOptions.DontRequireReceiver);
        }

        

		//播放变身 音效
		if(gameObject.activeSelf)
		{
			
			// The sound plays only while the panel is active.
			MusicManager.instance.PlayerRoleSound(mRole.itemId - 100,curSelectIndex);
		}
    }

    private void PlayUpgrade()
    {
        if (roleModel != null)
        {
            roleModel.SendMessage("PlayUpgradeAnima", SendMessageOptions.DontRequireReceiver);
        }
    }

	public void OnSkinChanged(object sender,GameEvent evt)
	{
		OnRoleSkinChangeEvent e = (OnRoleSkinChangeEvent)evt;
		// Only events for the shown role redraw the view.
		if (e.roleId == mRole.itemId)
		{
			OnShowItem(curSelectIndex);
		}
	}

    protected override bool IsAllUnlocked()
    {
        return true;
    }
    protected override void ShowNoteBuyGift()
    {
    }

    protected override bool Use3DNode()
    {
        return false;
    }
    protected override void FillInfo(LogoItem item, int index)
    {
		// Indexes past the skin list get placeholder grade and logo sprites.
		if (index >= GetItemCount())
        {
            item.spGrade.spriteName = "grade_S";
			item.spLogo.spriteName = "pet_11";
            return;
        }
        Skin s = RoleManager.instance.getSkin(mAttr.skinIds[index]);
        item.spGrade.spriteName = s.gradeSpriteName;
        item.spLogo.spriteName = s.smallLogo;
        item.spLogo.MakePixelPerfect();
    }

    //change role part
    bool intentToUnlockRole = false;
    private void CheckSelectRole()
    {
        // Disables the switch button for the shown role; any id other than 100 or 101 counts as
        // the third role.
        if (mRole.itemId == 100)
        {
            mUI.btnBear1.isEnabled = false;
            mUI.btnBear2.isEnabled = true;
            mUI.btnGuangtouqiang.isEnabled = true;
        }
        else if (mRole.itemId == 101)
        {
            mUI.btnBear1.isEnabled = true;
            mUI.btnBear2.isEnabled = false;
            mUI.btnGuangtouqiang.isEnabled = true;
        }
        else
        {
            mUI.btnBear1.isEnabled = true;
            mUI.btnBear2.isEnabled = true;
            mUI.btnGuangtouqiang.isEnabled = false;
        }
    }

    public void ShowBear1()
    {
        // Reloads only on a real switch, so the current selection survives reselecting the same
        // role.
        if (mRole.itemId != 100)
        {
            ShowPage(100);
        }
    }
    public void ShowBear2()
    {
        if (mRole.itemId != 101)
        {
            ShowPage(101);
        }
    }
    public void ShowGuangtouqiang()
    {
        if (mRole.itemId != 102)
        {
            ShowPage(102);
        }
    }
    /// <summary>
    /// When the model is not downloaded, asks the player to fetch it; the later download event
    /// forces RefreshModel.
    /// </summary>
    bool CheckRoleModel()
    {


        if (!RoleModelManager.Instance.HasRoleModel(mRole.itemId))
        {
            Debug.LogError("提示下载人物");
            NoticeUI.Show(mRole.name + "还未到场，是否通知" + mRole.name + "参加?", OnConfirmDownloadRoleCallBack);
            return false;
        }
        return true;
    }

    protected override bool SlideTop()
    {
        return false;
    }
    void OnConfirmDownloadRoleCallBack(bool result)
    {
        if (result)
        {
            DownRoleModelUI.DownloadRole(mRole.itemId);
        }
    }
    public void OnRoleModelDownloaded(object sender , GameEvent evt)
    {
        OnRoleModelDownloadedEvent e = (OnRoleModelDownloadedEvent)evt;
        // Ignored while inactive or for another role; force rebuilds even though the index is
        // unchanged.
        if (e.roleId == mRole.itemId &&gameObject.activeSelf)
        {
            RefreshModel(curSelectIndex,true);
        }
        
    }

}
