/*
 * Runs the role upgrade panel. Show normalises the id and opens the panel, and ShowPage caches the
 * role item and its attributes. RefreshPage then draws skills, level hearts, pay info, property
 * texts and buttons from that cache. The upgrade and one-key buttons hand payment to
 * RoleUpgradeManager; the panel redraws when an ItemUpgradeEvent for its role arrives and
 * refreshes currency labels on coin or diamond changes. Closing returns to the skin screen or the
 * main screen, depending on the reason given to Show.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class UpgradeUI : MonoBehaviour 
{
	const  string Name = "UpgradePanel";
	public static UpgradeUI instance;
	public int roleId;
	/// <summary>
	/// Set by the caller of Show; OnClose uses it to pick the screen to return to.
	/// </summary>
	EnterUpgradeUIReason reason;
	/// <summary>
	/// mItem and roleAttr are cached by ShowPage and read by every refresh method, so none of those
	/// may run before ShowPage.
	/// </summary>
	Item mItem;
	RoleAttr roleAttr;
	/// <summary>
	/// Four labels: 0 and 1 describe the current level, 2 and 3 the next level.
	/// </summary>
	public List<UILabel> m_skillInfos;
	public GameObject m_stamp;
	public UpgradeUIPropertyInfo mPropertyInfo;
	public UpgradeUITopInfo mTop;
    public List<UIButton> m_skillButton;
    public UIButton m_buttonOneKey;//一键满级;
    public GameObject m_info1;
    public void RefreshRoleModel()
    {
        MainUI.instance.RefreshRoleModel();
    }
	/// <summary>
	/// 打开升级界面
	/// </summary>
	/// <param name="itemId"></param>
	/// <param name="reason"></param>
	public static void Show(int itemId, EnterUpgradeUIReason reason, int depth = 0)
	{
        Debug.LogError("Upgrade UI Show");
		// A negative id means the current role; ids below 100 are shifted up by 100, so 3 opens
		// item 103.
		if (itemId < 0)
		{
			itemId = RoleManager.instance.curRoleID;
		}
		if (itemId < 100)
		{
			itemId += 100;
		}
		UIManager.instance.ShowPanel(UpgradeUI.Name,depth);
		// ShowPage is reached through the static instance that Awake sets.
		instance.ShowPage(itemId, reason);
	}
	void ShowPage(int roleId, EnterUpgradeUIReason reason)
	{
		DebugLog.SendPageLog(PageID.升级界面);
		this.roleId = roleId;
		this.reason = reason;
		this.mItem = ItemManager.instance.GetItem(roleId);
		
		this.roleAttr = RoleManager.instance.getRoleAttr(roleId);
		
		// Only the name is set here; the rest of the page comes from RefreshPage.
		mPropertyInfo.labName.text = mItem.name;
		RefreshPage();
		RefreshCurrency();
	}
    void refreshSkill()
    {
        RoleAttr roleAttr = RoleManager.instance.getRoleAttr(roleId);
        for (int i = 0; i < m_skillButton.Count; i++)
        {
            if (i < roleAttr.skillInfoIds.Count)
            {
                m_skillButton[i].gameObject.SetActive(true);
                SkillV2 skill = SkillConfigManager.getSkill(roleAttr.skillInfoIds[i]);
                Item item = ItemManager.instance.GetItem(skill.itemID);
                // The button icon is the sprite of the item linked to the skill.
                m_skillButton[i].normalSprite = item.spriteName;
            }
            else
            {
                m_skillButton[i].gameObject.SetActive(false);
            }
        }
    }
	void Awake()
	{
		// Both listeners are removed again in OnDestroy.
		GameEventDispatcher.addListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
		GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountEvent);
		instance = this;
	}

    void CheckBack()
    {
        // Acts only while the panel is shown: it drops any pending delayed OnClose and, at max
        // level, hides the pay content and the one-key button.
        if (gameObject.activeSelf)
        {
            this.CancelInvoke("OnClose");
            if (mItem.Level >= roleAttr.maxLevel)
            {
                mPropertyInfo.mPayInfo.rlContent.SetActive(false);
                m_buttonOneKey.gameObject.SetActive(false);
            }       
        }
    }
	void OnDestroy()
	{
		GameEventDispatcher.removeListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
		GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountEvent);
	}
	void RefreshPage()
	{
        // Every step reads the cached mItem and roleAttr; maxLevel comes from the role's
        // attributes.
        refreshSkill();
		UpdateHearts(roleAttr.maxLevel);
        RefreshPayInfo(roleAttr.maxLevel);
		refreshAddition();
        refreshButton();
		
	}
    private void refreshButton()
    {
        // The pay content and the one-key button show only below max level.
        mPropertyInfo.mPayInfo.rlContent.SetActive(mItem.Level < roleAttr.maxLevel);
        m_buttonOneKey.gameObject.SetActive(mItem.Level < roleAttr.maxLevel);
    }
    private void refreshAddition()
    {
        // Indices Level-1 and Level+4 form the current level's pair, five apart. Example: level 2
        // reads entries 1 and 6, and its next level reads 2 and 7.
        AdditionItem additionitem = AdditionManager.instance.GetAddition(roleAttr.propertyInfos[mItem.Level - 1]);
        m_skillInfos[0].text = additionitem.desc;
        additionitem = AdditionManager.instance.GetAddition(roleAttr.propertyInfos[mItem.Level + 4]);
        m_skillInfos[1].text = additionitem.desc;
        // The next-level texts appear only below max level and when propertyInfosStr has Length
        // above 5; otherwise the stamp takes their place.
        if (mItem.Level < roleAttr.maxLevel && roleAttr.propertyInfosStr.Length > 5)
        {
            m_skillInfos[2].gameObject.SetActive(true);
            m_skillInfos[3].gameObject.SetActive(true);
            m_info1.SetActive(true);
            m_stamp.SetActive(false);
            additionitem = AdditionManager.instance.GetAddition(roleAttr.propertyInfos[mItem.Level]);
            m_skillInfos[2].text = additionitem.desc;
            additionitem = AdditionManager.instance.GetAddition(roleAttr.propertyInfos[mItem.Level + 5]);
            m_skillInfos[3].text = additionitem.desc;
        }
        else
        {
            m_skillInfos[2].gameObject.SetActive(false);
            m_skillInfos[3].gameObject.SetActive(false);
            m_info1.SetActive(false);
            m_stamp.SetActive(true);
        }
    }

    /// <summary>
    /// Draws the current level's stars and grade. When max is false it also draws the next level's
    /// stars and grade and shows the upgrade button area; otherwise it hides that area.
    /// </summary>
    void UpdateUserAttr(bool max)
    {
		RoleAttr roleAttr = RoleManager.instance.getRoleAttr(roleId);
		int currentLv = mItem.Level;
        RoleLevelAttr roleLevelAttr = RoleManager.instance.getRoleLevelAttr(roleId, mItem.Level);
        AdditionItem additionitem = AdditionManager.instance.GetAddition(roleLevelAttr.additionId);
        ShowStars(mPropertyInfo.rlBefore.spStars, mItem.Level);
        mPropertyInfo.rlBefore.spGrade.spriteName = roleLevelAttr.gradeSpriteName;
        
        if (!max)
        {
            mPropertyInfo.rlButtonContent.SetActive(true);
            RoleLevelAttr nextRoleLevelAttr = RoleManager.instance.getRoleLevelAttr(roleId, mItem.Level + 1);
            mPropertyInfo.rlAfter.spGrade.spriteName = nextRoleLevelAttr.gradeSpriteName;
            AdditionItem nextitem = AdditionManager.instance.GetAddition(nextRoleLevelAttr.additionId);
            ShowStars(mPropertyInfo.rlAfter.spStars, mItem.Level + 1);
        }
        else
        {
            mPropertyInfo.rlButtonContent.SetActive(false);
        }
    }
    void ShowStars(List<UISprite> stars, int num)
    {
        // Shows at most as many stars as there are sprites and centres them 45 units apart.
        // Example: 3 stars get x = 45, 0, -45, so the first star sits rightmost.
        int real = Mathf.Min(stars.Count, num);
        UISprite star;
        for (int i = 0; i < real; i++)
        {
            star = stars[i];
            star.gameObject.SetActive(true);
            star.transform.localPosition = new Vector3(((real - 1) / 2.0f - i) * 45, 0, 0);
        }
        int count = stars.Count;
        // The remaining sprites are hidden, so a lower count leaves no stale stars.
        for (int i = real; i < count; i++)
        {
            star = stars[i];
            star.gameObject.SetActive(false);
        }
    }
	/// <summary>
	/// Lights the first Level hearts of the current row and the first Level+1 of the next row.
	/// Example: level 3 with five hearts lights 3, then 4. At max level the next row is hidden and
	/// the stamp is shown.
	/// </summary>
	void UpdateHearts(int max)
	{
		int currentLv = mItem.Level;
		int count = mPropertyInfo.rlBefore.spBloods.Count;
		for (int i = 0; i < count; i++)
		{
			if (currentLv > i)
			{
				mPropertyInfo.rlBefore.spBloods[i].spriteName = "blood_light";
			}
			else
			{
				mPropertyInfo.rlBefore.spBloods[i].spriteName = "blood_dark";
			}
		}
		count = mPropertyInfo.rlAfter.spBloods.Count;
		if (mItem.Level < max)
		{
			mPropertyInfo.rlAfter.rlContent.SetActive(true);
			mPropertyInfo.stampPic.SetActive(false);
			for (int i = 0; i < count; i++)
			{
				if (currentLv + 1 > i)
				{
					mPropertyInfo.rlAfter.spBloods[i].spriteName = "blood_light";
				}
				else
				{
					mPropertyInfo.rlAfter.spBloods[i].spriteName = "blood_dark";
				}
			}
		}
		else
		{
			mPropertyInfo.rlAfter.rlContent.SetActive(false);
			mPropertyInfo.stampPic.SetActive(true);
		}

	}

	void OnClose()
	{
		// Stops any pending delayed call to this method, so the panel is not closed a second time.
		this.CancelInvoke("OnClose");
		UIManager.instance.HidePanel(Name, false);
		// The return screen follows the reason passed to Show: the skin screen for Skin, the main
		// screen for every other reason.
		if (reason == EnterUpgradeUIReason.Skin)
		{
			SkinUI.Show(-1, false);
		}
		else
		{
			MainUI.Show(true);
		}
	}
    void OnUpgrade()
    {  
		DebugLog.SendButtonLog(ButtonID.升级界面升级按钮, "");
		LogSender.SaveIntentPayInfo(PayReason.Upgrade, mItem.itemId, mItem.Level + 1, 3, PayPos.角色升级, "");
        // The price of one step comes from the next level's pay config, so a role at level 2 pays
        // with level 3's config.
        RoleLevelAttr roleLevelAttr = RoleManager.instance.getRoleLevelAttr(mItem.itemId, mItem.Level + 1);
        PayConfigItem payItem = PayConfigManager.getPayConfig(roleLevelAttr.upgradePayConfigId);
        RoleUpgradeManager.dealPay(payItem, (ItemID)mItem.itemId, mItem.Level + 1, DealRoleReason.Upgrade, false);
    }
	void OnMaxUpgrade()
	{
		DebugLog.SendButtonLog(ButtonID.升级界面一键满级按钮, "");
		LogSender.SaveIntentPayInfo(PayReason.Upgrade, mItem.itemId, mItem.Level, 3, PayPos.角色升级, "");
        int maxLevel = RoleManager.instance.getRoleAttr(mItem.itemId).maxLevel;
		// At max level nothing is bought; below it, the quick-upgrade config buys straight to
		// maxLevel.
		if (mItem.Level < maxLevel)
		{
            RoleAttr roleAttr = RoleManager.instance.getRoleAttr(mItem.itemId);
            PayConfigItem payItem = PayConfigManager.getPayConfig(roleAttr.quickUpgradePayConfigId);
            RoleUpgradeManager.dealPay(payItem, (ItemID)mItem.itemId, maxLevel, DealRoleReason.QuickUpgrade, false);
		}
	}
	public void ShowShop()
	{
		StoreUI.Show(null);
	}
	void RefreshCurrency()
	{      
		// Called again by OnItemCountEvent whenever coins or diamonds change.
		mTop.labCoin.text = ItemManager.instance.GetItem(ItemID.Coin).Count.ToString();
		mTop.labDiamond.text = ItemManager.instance.GetItem(ItemID.Diamond).Count.ToString();
	}

	public void OnRoleUpgradeEvent(object sender, GameEvent evt)
	{
		ItemUpgradeEvent e = (ItemUpgradeEvent)evt;
		// This local hides the field; it is used only to filter the event and to pick the sound.
		Item mItem = ItemManager.instance.GetItem(e.itemId);
		// Only upgrades of the role this panel shows cause a redraw.
		if (mItem.tag == "role" && mItem.itemId == roleId)
		{
			RefreshPage();

			if (mItem.Level < RoleManager.instance.getRoleAttr(mItem.itemId).maxLevel)
			{
				// The sound index is the role number without the 100 offset, so item 103 plays 3.
				MusicManager.instance.PlayUpgradeRole(mItem.itemId - 100);
			}
			else
			{
				MusicManager.instance.PlayUpgradeRoleMax(mItem.itemId - 100);
			}
            CheckBack();
            if (StartSceneCtrl.instance != null)
                StartSceneCtrl.instance.PlayRoleUpgradeEffect();
		}
	}
	public void OnItemCountEvent(object sender, GameEvent evt)
	{
		ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
		if (e.itemId == ItemID.Coin || e.itemId == ItemID.Diamond)
		{
			RefreshCurrency();
		}
	}
    void RefreshPayInfo(int maxLevel)
    {
        // Below max level the remaining level count is shown (level 3 of 5 shows 2), and the price
        // comes from the next level's upgrade config.
        if (mItem.Level < maxLevel)
        {
            mPropertyInfo.mPayInfo.rlNums.SetActive(true);
            mPropertyInfo.mPayInfo.labNum.text = (maxLevel - mItem.Level).ToString();
            RoleLevelAttr roleLevelAttr = RoleManager.instance.getRoleLevelAttr(mItem.itemId, mItem.Level + 1);
            PayConfigItem itemPay = PayConfigManager.getPayConfig(roleLevelAttr.upgradePayConfigId);
            if (itemPay != null)
            {
                RefreshPayInfoAsRole(itemPay);
                bool isFull = (mItem.Level == LTUIInterface.instance.GetRoleMaxLevel());
            }
            else
            {
                // A missing pay config only logs; the pay widgets keep their previous state.
                Debug.Log("获取等级价格配置出错");
            }
        }
        else
        {
            mPropertyInfo.mPayInfo.rlNums.SetActive(false);
        }

    }
    public void OnClickSkill(GameObject  obj)
    {
        Item mItem = ItemManager.instance.GetItem(roleId);
        RoleAttr roleAttr = RoleManager.instance.getRoleAttr(mItem.itemId);
        // The first skill button opens skill 0; any other object opens skill 1.
        if (obj == m_skillButton[0].gameObject)
        {
            SkillUI.Show(roleAttr.skillInfoIds[0]);
        }
        else
        {
            SkillUI.Show(roleAttr.skillInfoIds[1]);
        }
    }
    void RefreshPayInfoAsRole(PayConfigItem mPayItem)
    {   
            // isOwned ends true when no coin, diamond or money price is positive, that is, when
            // the step costs no currency.
            bool isOwned = false;
            // ItemID.None marks a real-money price. It has no currency sprite, so the caption
            // replaces the price label.
            ItemID myItemID = ItemID.None;
            int price = 0;
            // The first positive price wins, in the order coin, diamond, money. Example: coin 0
            // and diamond 50 pick the diamond sprite and show x50.
            if (mPayItem.priceInCoin > 0)
            {
                myItemID = ItemID.Coin;
                price = mPayItem.priceInCoin;
            }
            else if (mPayItem.priceInDiamond > 0)
            {
                myItemID = ItemID.Diamond;
                price = mPayItem.priceInDiamond;
            }
            else if (mPayItem.priceInMoney > 0)
            {
                myItemID = ItemID.None;
                price = mPayItem.priceInMoney;
            }
            else
            {
                isOwned = true;
            }
            // With a fragment price, a step that costs no currency shows only the fragment count
            // in the main slot. Otherwise the second row carries the fragment price beside the
            // currency price.
            if (mPayItem.buyInFragmentId > 0)
            {
                if (isOwned)
                {
                    mPropertyInfo.mPayInfo.rlPay2.SetActive(false);
                    mPropertyInfo.mPayInfo.labMoney.gameObject.SetActive(false);
                    mPropertyInfo.mPayInfo.labNote.gameObject.SetActive(true);
                    mPropertyInfo.mPayInfo.spCurrencyLogo.gameObject.SetActive(true);
                    mPropertyInfo.mPayInfo.labPrice.gameObject.SetActive(true);
                    mPropertyInfo.mPayInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(mPayItem.buyInFragmentId).spriteName;
                    // The fragment count has no x prefix, unlike the currency prices.
                    mPropertyInfo.mPayInfo.labPrice.text = mPayItem.priceInFragment.ToString();
                }
                else
                {   
                    mPropertyInfo.mPayInfo.rlPay2.SetActive(true);
                    mPropertyInfo.mPayInfo.labPay2Price.text = mPayItem.priceInFragment.ToString();
                    mPropertyInfo.mPayInfo.spPay2Logo.spriteName = ItemManager.instance.GetItem(mPayItem.buyInFragmentId).spriteName;
                    if (myItemID == ItemID.None)
                    {            
                        mPropertyInfo.mPayInfo.labMoney.gameObject.SetActive(true);
                        mPropertyInfo.mPayInfo.labNote.gameObject.SetActive(false);
                        mPropertyInfo.mPayInfo.labMoney.text = "升  级";
                        mPropertyInfo.mPayInfo.spCurrencyLogo.gameObject.SetActive(false);
                        mPropertyInfo.mPayInfo.labPrice.gameObject.SetActive(false);
                    }
                    else
                    {
                        mPropertyInfo.mPayInfo.labMoney.gameObject.SetActive(false);
                        mPropertyInfo.mPayInfo.labNote.gameObject.SetActive(true);
                        mPropertyInfo.mPayInfo.spCurrencyLogo.gameObject.SetActive(true);
                        mPropertyInfo.mPayInfo.labPrice.gameObject.SetActive(true);
                        mPropertyInfo.mPayInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(myItemID).spriteName;
                        mPropertyInfo.mPayInfo.labPrice.text = "x" + price;
                    }
               
                }
            }
            else
            {
                // Without fragments the second row stays hidden. A free or real-money step shows
                // only the caption; a coin or diamond step shows its logo and price.
                mPropertyInfo.mPayInfo.rlPay2.SetActive(false);
                if (isOwned)
                {
                    mPropertyInfo.mPayInfo.labMoney.gameObject.SetActive(true);
                    mPropertyInfo.mPayInfo.labNote.gameObject.SetActive(false);
                    mPropertyInfo.mPayInfo.labMoney.text = "升  级";
                    mPropertyInfo.mPayInfo.spCurrencyLogo.gameObject.SetActive(false);
                    mPropertyInfo.mPayInfo.labPrice.gameObject.SetActive(false);
                }
                else
                {
                    if (myItemID == ItemID.None)
                    {
                        mPropertyInfo.mPayInfo.labMoney.gameObject.SetActive(true);
                        mPropertyInfo.mPayInfo.labNote.gameObject.SetActive(false);
                        mPropertyInfo.mPayInfo.labMoney.text = "升  级";
                        mPropertyInfo.mPayInfo.spCurrencyLogo.gameObject.SetActive(false);
                        mPropertyInfo.mPayInfo.labPrice.gameObject.SetActive(false);
                    }
                    else
                    {
                        mPropertyInfo.mPayInfo.labMoney.gameObject.SetActive(false);
                        mPropertyInfo.mPayInfo.labNote.gameObject.SetActive(true);
                        mPropertyInfo.mPayInfo.spCurrencyLogo.gameObject.SetActive(true);
                        mPropertyInfo.mPayInfo.labPrice.gameObject.SetActive(true);
                        mPropertyInfo.mPayInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(myItemID).spriteName;
                        mPropertyInfo.mPayInfo.labPrice.text = "x" + price;
                    }
                }
            }
    }

}
