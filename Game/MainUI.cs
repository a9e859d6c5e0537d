/*
 * Drives the role-selection main panel: it steps through the roles in display order, shows each
 * one's stats, skills, price or upgrade state, and asks the start-scene controller to show its 3D
 * model. The mCurRoleID setter keeps the role ID and its carousel position in step through two
 * lookup maps, which InitRoleReflectMap must fill before any role is set. Most changes end in
 * RefreshRoleInfo, which redraws the blood bar, badges, model, dots, pay buttons and description
 * from the item and role managers. Game events received while the panel is alive (item counts,
 * upgrades, skins, model downloads) feed back into the same refresh path, and payment callbacks
 * grant items before refreshing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainUI : MonoBehaviour {

	/// <summary>
	/// Counts ShowPage calls across every instance, since the field is static.
	/// </summary>
	static int times = 0;
	
	public const string Name = "MainPanel";
	/// <summary>
	/// Set in Awake; the static Show method goes through it, so Show works only after this panel
	/// has been created once.
	/// </summary>
	public static MainUI instance;
	GameObject roleModel;

	public StartSceneCtrl sceneCtrl;

	
	public GameObject m_skillDesc;
	public List<UILabel> m_skillName;
	public List<UISprite> m_skillSprite;

	public UILabel m_labelSkillInfo;
	
	public UISprite m_gradeSprite;
	public MainUITopInfo mTopInfo;
	public MainUIButtonInfo mButtonInfo;
	public float m_lengthNodes;
	public UISprite m_spriteEvents;

    public UIButton m_buttonSwinsuit;
    public Animator m_buttonScale;

    public List<GameObject> m_listGuide;
	
	/// <summary>
	/// Backing field for mCurRoleID; assign through the property so mCurShowIndex stays in step.
	/// </summary>
	ItemID priCurRoleID;
    /// <summary>
    /// Zero-based carousel position of the shown role; it is -1 until Awake's first OnNextRole
    /// moves it to 0.
    /// </summary>
    int mCurShowIndex;
    int roleCount;
    public UIButton m_buttonAllStar;
    public GameObject m_objectEquipmentIsMaxLevel;
    TouchListener mTouchListener;

    /// <summary>
    /// True when the panel shows the all-roles gift page instead of a single role; many refresh
    /// methods branch on it.
    /// </summary>
    bool isCurRolePackage = false;
    int curSkinIndex = 0;
    static Dictionary<ItemID, RoleModelInfo> models = new Dictionary<ItemID, RoleModelInfo>();
    public ItemID mCurRoleID
    {
        get { return priCurRoleID; }

        // Converts the ID to its carousel position first; an ID missing from the map gives
        // position 0.
        set {
			
			mCurShowIndex = GetRoleIndexForID(value);

			priCurRoleID = value;
        }
    }

    

    /// <summary>
    /// Stores the equipment stream for this index in game data, then either creates the role model
    /// with skin 1 or, if one already exists, sends it skin, selection animation and particle
    /// messages that are ignored when no receiver exists.
    /// </summary>
    void RefreshModel(int index)
    {
		int equipID = EquipmentManage.instance.getEquipmentStream(index);
		Debug.Log("getEquipmentStream:---"+equipID);
		GameDataManager.setVal(G_DataType.PlayerStream,equipID);
        if (SceneCtrl != null)
        {
			
            int skinId =  1;
            if (roleModel == null)
            {
                 skinId = 1;
                roleModel = SceneCtrl.UpdateRoleSkin(0, skinId);
                PlaySelect();
            }
            else
            {

                roleModel.SendMessage("UpdateSkin", RoleManager.instance.getSkinIDWithRoleID(index),
                    SendMessageOptions.DontRequireReceiver);
                roleModel.SendMessage("playSelectRoleAni", RoleManager.instance.getOldRoleID(index),
                    SendMessageOptions.DontRequireReceiver);
                roleModel.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
                    
            }
            
        }
    }
	
	/// <summary>
	/// Order matters: the role maps must exist before OnNextRole sets mCurRoleID, and CreateNodes
	/// must build the dots before OnNextRole scales them.
	/// </summary>
	private void Awake()
	{
		InitRoleReflectMap();
        mCurShowIndex = -1;
		SceneCtrl = GameObject.Find("Start").GetComponent<StartSceneCtrl>();
		instance = this;
        mTouchListener = GetComponent<TouchListener>();
        if (mTouchListener != null)
        {
            // A left swipe moves to the next role and any other swipe to the previous one.
            mTouchListener.mOnSliderListener += delegate(bool isLeft)
            {
                if (isLeft)
                {
                    OnNextRole();
                }
                else
                {
                    OnPreRole();
                }
            };
        }

        roleCount = RoleManager.instance.getRoleCount();
        CreateNodes();
		// With mCurShowIndex at -1, this selects position 0, the role whose showIndex is 1.
		OnNextRole();
		
		// Registered here rather than in OnEnable, so item count changes are still handled while
		// the panel is hidden, until it is destroyed.
		GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeEvent);
	}

	void OnDestroy()
	{
		GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChangeEvent);
	}

	void Start(){
		DevieceLogManager.instance.SendFinish();
		Time.timeScale = 1;
		SceneCtrl.Initialize();
	}

	/// <summary>
	/// Finds the object named Start lazily and caches its controller; it returns null while no such
	/// object exists, which callers check.
	/// </summary>
	StartSceneCtrl SceneCtrl
	{
		get
		{
			if (sceneCtrl == null)
			{
				GameObject go = GameObject.Find("Start");
				if (go != null)
				{
					sceneCtrl = go.GetComponent<StartSceneCtrl>();
				}
			}
			return sceneCtrl;
		}
		set
		{
			sceneCtrl = value;
		}
	}
    
	/// <summary>
	/// Each enable resets the game mode to endless with value -999, reapplies the debug button
	/// layout and rebuilds the page from current data.
	/// </summary>
	void OnEnable()
	{
		if(!MusicManager.instance.isMenuBGM())
		{
			MusicManager.instance.PauseBGM();
			MusicManager.instance.PlayMenuBGM();
		}

        CheckButtonBreath(1);
		m_objectEquipmentIsMaxLevel.SetActive(!EquipmentManage.instance.isAllMaxLevel());
		
		GameDataManager.setVal(G_DataType.MODEL_LEVEL, (int)G_MODEL_LEVEL.ENDLESS);
		GameDataManager.setVal(G_DataType.MODEL_LEVEL_VALUE, -999);
		if (DataController.instance.isDebug)
		{
			mButtonInfo.btnDebugPet.gameObject.SetActive(true);
			mButtonInfo.btnDebugSkin.gameObject.SetActive(false);
		}
		else
		{
			mButtonInfo.btnDebugPet.gameObject.SetActive(false);
			mButtonInfo.btnDebugSkin.gameObject.SetActive(false);
			mButtonInfo.btnSkin.gameObject.SetActive(true);
			mButtonInfo.btnPet.gameObject.SetActive(false);
		}
		RefreshPage();
		mTopInfo.randomAnims[0].enabled = !PetManager.SharedPetManager().isAllMaxGrade();
		CheckGift();
        // The swimsuit button stays visible while at least one of the two swimsuit items is still
        // unowned.
        m_buttonSwinsuit.gameObject.SetActive( (ItemManager.instance.GetItem(ItemID.Swinsuit).Count == 0) ||
                                               (ItemManager.instance.GetItem(ItemID.Swinsuit1).Count == 0));

        m_spriteEvents.spriteName = ExcitingEventsUI.s_eventUI ? "activity_mainbtn" : "zhujiemian_3";
		// These three listeners are removed again in OnDisable, so they fire only while the panel
		// is enabled.
		GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgradeEvent);
		GameEventDispatcher.addListener("OnRoleSkinChangeEvent", OnRoleSkinChanged);
		GameEventDispatcher.addListener("OnRoleModelDownloadedEvent", OnRoleModelDownloaded);
        ShowGuideToRide();
    }

    /// <summary>
    /// Persisted flag: a stored 0 means the ride guide has not been shown yet; setting it to false
    /// writes 1.
    /// </summary>
    bool m_isShowGuide
    {
        get { return PlayerUtils.GetInt("show_guide_to_ride", 0) == 0; }
        set { PlayerUtils.Save("show_guide_to_ride",value ? 0 : 1); }
    }

    bool m_isGuide;
    /// <summary>
    /// Shows the ride guide exactly once, on the visit where the play count is 2; e.g. with 2 plays
    /// and no stored flag, every guide object is enabled at depth 10, 11, 12 and so on, and the
    /// flag is saved so later visits take the else branch.
    /// </summary>
    void ShowGuideToRide()
    {
        Item playTimes = ItemManager.instance.GetItem(ItemID.PlayTimes);
        if (playTimes.Count == 2 && m_isShowGuide)
        {
            m_isShowGuide = false;
            m_isGuide = true;
            for (int i = 0; i < m_listGuide.Count; i++)
            {
                m_listGuide[i].SetActive(true);
                UIWidget widget = m_listGuide[i].GetComponent<UIWidget>();
                widget.depth = 10 + i;
            }

        }
        else
        {
            // Hides guide entries 0 and 4; the list needs at least five entries for this branch.
            m_listGuide[0].SetActive(false);
            m_listGuide[4].SetActive(false);
            m_isGuide = false;
        }
    }

	public void onPetClick(){
		UIManager.instance.HidePanel(Name, false);
		GameObject.Find("Start").SendMessage("cameraToPet");
	}
	
	public void onRiderClick(){
		UIManager.instance.HidePanel(Name, false);
		GameObject.Find("Start").SendMessage("cameraToRider");
	}
	
	public void createRider(int index){
	}

	public void OnClose()
	{
        // While the guide is on screen, closing the panel is blocked.
        if (m_listGuide[0].activeSelf) return;
		SelectModelUI.Show();
        UIManager.instance.HidePanel(Name, false);
    }

    public void OnPet()
    {
        UIManager.instance.ShowPanel("PetChooseUIV2");
    }

    public void OnTask()
    {
        UIManager.instance.ShowPanel("BearTaskPanel");
    }

    public void PlayWin()
    {
        MusicManager.instance.PlayWin();
    }

    /// <summary>
    /// Shows the panel through the UI manager, then lets ShowPage decide whether a skin or gift
    /// offer follows.
    /// </summary>
    public static void Show(bool isReserve)
    {
        UIManager.instance.ShowPanel(Name);
        instance.ShowPage(isReserve);
        DebugLog.SendPageLog(PageID.选人界面);
    }

    /// <summary>
    /// Cancels any pending timer first, so every call restarts a 10 second countdown; the model is
    /// then redrawn every 10 seconds until OnDisable cancels it.
    /// </summary>
    public void RepeatRefreshRoleModel()
    {
        base.CancelInvoke("RefreshRoleModel");
        base.InvokeRepeating("RefreshRoleModel", 10.0f, 10.0f);
    }

    /// <summary>
    /// Clamps the shown role into the valid ID range before saving it as the current role; e.g.
    /// with 6 roles, ID 110 becomes 105, ID 50 becomes 100, and 103 is kept.
    /// </summary>
    public void OnDisable()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpgradeEvent);
        GameEventDispatcher.removeListener("OnRoleSkinChangeEvent", OnRoleSkinChanged);
		GameEventDispatcher.removeListener("OnRoleModelDownloadedEvent", OnRoleModelDownloaded);

        if ((int)mCurRoleID >= 100 + roleCount)
        {
            RoleManager.instance.curRoleID = 100 + roleCount - 1;
        }
        else if ((int)mCurRoleID < 100)
        {
            RoleManager.instance.curRoleID = 100;
        }
        else
        {
            RoleManager.instance.curRoleID = (int)mCurRoleID;
        }
        
        base.CancelInvoke("RefreshRoleModel");
    }

    bool isBackFromLevel = false;
    /// <summary>
    /// Offers a skin or gift only on the first show after RandomRole set isBackFromLevel, and never
    /// while the ride guide is active.
    /// </summary>
    void ShowPage(bool isReserve)
    {
        RepeatRefreshRoleModel();
		times++;
		
        int r = UnityEngine.Random.Range(0, 100);
        int rateRand = DataController.instance.getMainPageJumpRate(80);

        if (DataController.instance.GetJumpPageShowTimes(6) <= JumpToPageUI.jumpCount)
        {
            isReserve = true;
        }

        m_buttonAllStar.gameObject.SetActive(!RoleManager.instance.isAllStarPackage());

        if (isBackFromLevel)
        {
            isBackFromLevel = false;
            if (m_isGuide) return;
            // Percentage roll against a configured rate; a value of 30 means about three shows in
            // ten reach the offer.
            if (UnityEngine.Random.Range(0, 100) < DataController.instance.GetRandomSkinRateInMain())
            {

                List<int> container = new List<int>();
                int r1 = UnityEngine.Random.Range(0, 100);
                // Either the gift (991) or the missing swimsuits (104, 105) become candidates,
                // never both; with both swimsuits owned and the gift roll failed, the list stays
                // empty and nothing is shown.
                if (r1 < DataController.instance.GetRandomRatePackageInMain() && !CallsManager.instance.isZXJPackage())
                {
                    container.Add(991);
                }
                else
                {
                    if (ItemManager.instance.GetItem(ItemID.Swinsuit).Count <= 0)
                    {
                        container.Add(104);
                    }
                    if (ItemManager.instance.GetItem(ItemID.Swinsuit1).Count <= 0)
                    {
                        container.Add(105);
                    }
                }

                if (container.Count > 0)
                {
                    tempSwinsuitID = container[UnityEngine.Random.Range(0, container.Count)];
                    // The half-second delay lets the panel finish showing before the offer panel
                    // opens.
                    base.Invoke("ShowSwinsuitUIDelay", 0.5f);
                }
            }
        }
    }

    int tempSwinsuitID = -1;
    /// <summary>
    /// 991 opens the gift panel; any other value is passed to the swimsuit panel as its ID.
    /// </summary>
    void ShowSwinsuitUIDelay()
    {
        if (tempSwinsuitID == 991)
        {
            GiftUI.Show(GiftType.ZJGift);
        }
        else
        {
            SwinsuitUI.Show(tempSwinsuitID);
        }
    }

    void JumpToSkinResult(bool result)
    {
        if (result)
        {
            OnSelectSkin();
        }
    }

    void JumpToPetResult(bool result)
    {
        if (result)
        {
            OnSelectPet();
        }
    }

    void JumpToRiderResult(bool result)
    {
        if (result)
        {
            OnSelectRide();
        }
    }

    /// <summary>
    /// Sets isBackFromLevel for the next ShowPage, and with a configured chance (70 unless
    /// configured otherwise) switches to a random unowned role; when all roles are owned, the
    /// current role is kept.
    /// </summary>
    public void RandomRole()
    {
        isBackFromLevel = true;
        int r = UnityEngine.Random.Range(0, 100);
        if (r < DataController.instance.GetRandomRoleRate(70))
        {
            ItemID t = mCurRoleID;
            List<int> container = new List<int>();
            for (int i = 0; i < roleCount; i++)
            {
                // Role items use IDs 100 to 100 + roleCount - 1, so i here is a zero-based role
                // offset.
                if (ItemManager.instance.GetItem((ItemID)(100 + i)).Count <= 0)
                {
                    container.Add(i);
                }
            }

            if (container.Count > 0)
            {
                t = (ItemID)(100 + container[UnityEngine.Random.Range(0, container.Count)]);
            }

            mCurRoleID = t;
        }

        RefreshPage();
	}

	void RefreshPage()
	{
		RefreshCoin();
		RefreshDiamond();
		RefreshRoleInfo(true);
    }

	void RefreshCoin()
	{
		mTopInfo.labCoin.text = ItemManager.instance.GetItem(ItemID.Coin).Count.ToString();
	}

	void RefreshDiamond()
	{
		mTopInfo.labDiamond.text = ItemManager.instance.GetItem(ItemID.Diamond).Count.ToString();
	}
	
	/// <summary>
	/// Package mode skips the role lookups and shows a fixed five-blood bar with both unlock badges
	/// hidden; a role shows its level's blood and the download panel when its model is missing.
	/// </summary>
	public void RefreshRoleInfo(bool select)
	{
        m_buttonAllStar.gameObject.SetActive(!RoleManager.instance.isAllStarPackage());
		CheckButtonFlag();
        if (!isCurRolePackage)
        {
            Item role = ItemManager.instance.GetItem(mCurRoleID);
            RoleAttr roleAttr = RoleManager.instance.getRoleAttr(role.itemId);
            RoleLevelAttr roleLevelAttr = RoleManager.instance.getRoleLevelAttr(role.itemId, role.Level);
            
            RefreshBlood(roleLevelAttr.blood);
            CheckPointShown(false);
            if (RoleModelManager.Instance.HasRoleModel(roleAttr.roleId))
            {
                mButtonInfo.rlDownload.SetActive(false);
            }
            else
            {
                mButtonInfo.rlDownload.SetActive(true);
            }
        }
        else
        {
            RefreshBlood(5);
            CheckPointShown(true);
            mButtonInfo.rlDownload.SetActive(false);
        }
		
		RefreshRoleModel();
        if (select)
        {
            PlaySelectRoleSound();
        }
        RefreshDots();

        RefreshPayInfo();
        RefreshDesc();
	}

    void refreshSkillInfo()
    {

    }

    /// <summary>
    /// The package page shows fixed texts; a role page shows its name, description, the grade
    /// sprite of its selected skin and one label per configured skill.
    /// </summary>
    void RefreshDesc()
    {
        if (isCurRolePackage)
        {
            mTopInfo.mDesc.labName.text = "人物大礼包";
            mTopInfo.mDesc.labDesc.text = "立即拥有全部明星角色及技能";
        }
        else
        {
            Item role = ItemManager.instance.GetItem(mCurRoleID);
            RoleAttr roleAttr = RoleManager.instance.getRoleAttr(role.itemId);
            // A negative SelectedSkin means none is chosen, so the first skin is used for the
            // grade sprite.
            int skinSelectIndex = roleAttr.SelectedSkin >= 0 ? roleAttr.SelectedSkin : 
                0;
            int skinId = roleAttr.skinIds[skinSelectIndex];
            Skin skin = RoleManager.instance.getSkin(skinId);
            Item skinItem = ItemManager.instance.GetItem(role.itemId);
            mTopInfo.mDesc.labName.text = role.name;
            mTopInfo.mDesc.labDesc.text = "  " + role.description;
            m_gradeSprite.spriteName = skin.gradeSpriteName;

            for (int i = 0; i < m_skillName.Count; i++)
            {
                if (i < roleAttr.skillInfoIds.Count)
                {
                    m_skillName[i].gameObject.SetActive(true);
                    m_skillSprite[i].gameObject.SetActive(false);
                    
                    SkillV2 skill = SkillConfigManager.getSkill(roleAttr.skillInfoIds[i]);
                    Item skillItem = ItemManager.instance.GetItem(skill.itemID);
                    m_skillName[i].text = skillItem.name;
                    m_skillSprite[i].spriteName = skillItem.spriteName;

                    // Written on every loop pass, so the info label ends up holding the
                    // description of the last configured skill.
                    m_labelSkillInfo.text = skillItem.description;
                }
                else
                {
                    m_skillName[i].gameObject.SetActive(false);
                    m_skillSprite[i].gameObject.SetActive(false);
                }
            }

            // The skill description block is shown only when the role has at least one skill.
            m_skillDesc.SetActive(roleAttr.skillInfoIds.Count >= 1);
        }
    }
	
	/// <summary>
	/// Asks the scene controller for the gift model or for the role model built with the role's
	/// first skin, then replays the selection animation on it.
	/// </summary>
	public void RefreshRoleModel()
	{
        if (SceneCtrl != null)
        {
            if (isCurRolePackage)
            {
                roleModel = SceneCtrl.CreateRoleGift();
            }
            else
            {
                RoleAttr attr = RoleManager.instance.getRoleAttr((int) mCurRoleID);
                 curSkinIndex = attr.skinIds[0] ;
                // The controller takes the role's zero-based offset, so role 103 is passed as 3.
                roleModel = SceneCtrl.UpdateBoatAndRoles(attr.roleId - 100, attr.skinIds[0]);
            }

            PlaySelect();
        }
    }

    /// <summary>
    /// Lays out the unlock buttons for a role the player does not own yet.
    /// </summary>
    private void RefreshPay(PayConfigItem mPayItem)
    {
        mButtonInfo.rlPayUpgrade.SetActive(false);
        mButtonInfo.rlPay1.SetActive(true);
        mButtonInfo.rlNums.SetActive(false);
        //current not buy the role
        bool free = false;
        ItemID itemId = ItemID.None;
        int num = 0;
        // Only one currency applies, taken in the order coin, diamond, real money; e.g. a price of
        // 0 coins and 50 diamonds shows diamonds with 50, and all prices 0 marks the role as free.
        if (mPayItem.priceInCoin > 0)
        {
            itemId = ItemID.Coin;
            num = mPayItem.priceInCoin;
        }
        else if (mPayItem.priceInDiamond > 0)
        {
            itemId = ItemID.Diamond;
            num = mPayItem.priceInDiamond;
        }
        else if (mPayItem.priceInMoney > 0)
        {
            itemId = 0;
            num = mPayItem.priceInMoney;
        }
        else
		{
            free = true;
        }

        // With a fragment price, the second button shows that fragment price beside the currency
        // price; without one, a free role shows the unlock text and a paid one falls back to the
        // single upgrade button.
        if (mPayItem.buyInFragmentId > 0)
        {
            if (free)
            {
                mButtonInfo.rlPay2.SetActive(false);
                mButtonInfo.labMoney.gameObject.SetActive(false);
                mButtonInfo.labNote.gameObject.SetActive(true);
                mButtonInfo.spCurrencyLogo.gameObject.SetActive(true);
                mButtonInfo.labPrice.gameObject.SetActive(true);
                mButtonInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(itemId).spriteName;
                mButtonInfo.labPrice.text = num.ToString();
            }
            else
            {
                mButtonInfo.rlPay2.SetActive(true);
                mButtonInfo.labPay2Price.text = mPayItem.priceInFragment.ToString();
                mButtonInfo.spPay2Logo.spriteName = ItemManager.instance.GetItem(itemId).spriteName;
                // itemId 0 marks a real-money price, so the currency icon and amount are hidden
                // and the unlock text shown instead.
                if (itemId == 0)
                {
                    mButtonInfo.labMoney.gameObject.SetActive(true);
                    mButtonInfo.labNote.gameObject.SetActive(false);
                    mButtonInfo.labMoney.text = "     解  锁";
					mButtonInfo.spCurrencyLogo.gameObject.SetActive(false);
                    mButtonInfo.labPrice.gameObject.SetActive(false);
                }
                else
                {
                    mButtonInfo.labMoney.gameObject.SetActive(false);
                    mButtonInfo.labNote.gameObject.SetActive(true);
                    mButtonInfo.spCurrencyLogo.gameObject.SetActive(true);
                    mButtonInfo.labPrice.gameObject.SetActive(true);
                    mButtonInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(itemId).spriteName;
                    mButtonInfo.labPrice.text = "x" + num;
                }
            }
        }
        else
        {
            mButtonInfo.rlPay2.SetActive(false);
            if (free)
            {
                mButtonInfo.labMoney.gameObject.SetActive(true);
                mButtonInfo.labNote.gameObject.SetActive(false);
                mButtonInfo.labMoney.text = "    解  锁";
				mButtonInfo.spCurrencyLogo.gameObject.SetActive(false);
                mButtonInfo.labPrice.gameObject.SetActive(false);
            }
            else
            {
                mButtonInfo.rlPay1.SetActive(false);
                mButtonInfo.rlPay2.SetActive(false);
                mButtonInfo.rlPayUpgrade.SetActive(true);
                mButtonInfo.labUpgrade.text = UIUtil.getUnlockBtnText();
            }

        }
    }

    /// <summary>
    /// Passing true hides both unlock badges; false recounts unowned pets (item IDs 31 upward) and
    /// shows that number on the pet badge, or hides it when every pet is owned.
    /// </summary>
    void CheckPointShown(bool forceHide)
    {
        if (forceHide)
        {
            mButtonInfo.labDebugPetUnlockNum.transform.parent.gameObject.SetActive(false);
            mButtonInfo.labSkinUnlockNum.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            //检查宠物是否有解锁的，没有就显示
            int petCounts = PetManager.SharedPetManager().PetCount;
            int pNum = 0;
            for (int i = 0; i < petCounts; i++)
            {
                if (ItemManager.instance.GetItem((ItemID) (31 + i)).Count <= 0)
                {
                    pNum++;
                }
            }
            if (pNum > 0)
            {
                mButtonInfo.labDebugPetUnlockNum.transform.parent.gameObject.SetActive(true);
                mButtonInfo.labDebugPetUnlockNum.text = pNum.ToString();
            }
            else
            {
                mButtonInfo.labDebugPetUnlockNum.transform.parent.gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Package mode shows only the buy button; an owned role shows the upgrade button, and an
    /// unowned role gets its unlock layout from the role's pay config.
    /// </summary>
    void RefreshPayInfo()
    {
        if (isCurRolePackage)
    {
        mButtonInfo.rlPay1.SetActive(false);
        mButtonInfo.rlPay2.SetActive(false);
        mButtonInfo.rlPayUpgrade.SetActive(true);
        mButtonInfo.labUpgrade.text = UIUtil.getBuyBtnText();
        mButtonInfo.rlNums.SetActive(false);
    }
        else
        {
            Item role = ItemManager.instance.GetItem(mCurRoleID);
            RoleAttr roleAttr = RoleManager.instance.getRoleAttr(role.itemId);
            if (role.Count <= 0)
            {
                PayConfigItem mPayItem = PayConfigManager.getPayConfig(roleAttr.unlockPayConfigId);
                RefreshPay(mPayItem);
            }
            else//has got the role
            {
                mButtonInfo.rlPay1.SetActive(false);
                mButtonInfo.rlPay2.SetActive(false);
            
                mButtonInfo.rlPayUpgrade.SetActive(true);

                if (role.Level >= roleAttr.maxLevel)
                {
                    mButtonInfo.rlNums.SetActive(false);
                    mButtonInfo.labUpgrade.text = "已满级";
                }
                else
                {
                    mButtonInfo.labUpgrade.text = "升 级";
                    mButtonInfo.rlNums.SetActive(true);
                    // Shows the levels still to gain; e.g. max level 10 and level 7 show 3.
                    mButtonInfo.labNum.text = (roleAttr.maxLevel - role.Level).ToString();
                }



            }
        }
    }
	
	/// <summary>
	/// Lights the first blood sprites and darkens the rest; e.g. blood 3 with 5 sprites lights
	/// sprites 0 to 2 and darkens 3 and 4.
	/// </summary>
	void RefreshBlood(int blood)
	{
		for (int i = 0, count = mTopInfo.spBloods.Count; i < count; i++)
		{
			if (blood > i)
			{
				mTopInfo.spBloods[i].spriteName = "blood_light";
			}
			else
			{
				mTopInfo.spBloods[i].spriteName = "blood_dark";
			}
		}
	}
	
	/// <summary>
	/// Enlarges the dot of the shown role to 1.3 times; on the package page the last dot is
	/// enlarged instead.
	/// </summary>
	void RefreshDots()
	{
		for (int i = 0, count = mButtonInfo.nodes.Count; i < count; i++)
		{
			if ((!isCurRolePackage && mCurShowIndex == i) || (isCurRolePackage && i == count - 1))
			{
				mButtonInfo.nodes[i].transform.localScale = new Vector3(1.3f, 1.3f);
			}
			else
			{
				mButtonInfo.nodes[i].transform.localScale = Vector3.one;
			}
		}
	}

    /// <summary>
    /// Builds one head icon per role, cloning the first existing node when the list is short, so
    /// nodes must hold at least one sprite in the scene.
    /// </summary>
    void CreateNodes()
    {
        int count = roleCount;
        RoleAttr attr = null;

        List<RoleAttr> roleAttrList = RoleManager.instance.GetRoleAttrs();
        // Sorts the list in RoleAttr's own order before the icons are named.
        roleAttrList.Sort();

        for (int i = 0; i < count; i++)
        {
            attr = roleAttrList[i];
            int index = attr.roleId - 100;
            UISprite sprite;
            if (mButtonInfo.nodes.Count <= i)
            {
                GameObject go = Instantiate(mButtonInfo.nodes[0].gameObject) as GameObject;
                go.transform.parent = mButtonInfo.nodes[0].transform.parent;
                go.transform.localScale = Vector3.one;
                sprite = go.GetComponent<UISprite>();
                // Icon names are one-based: role 100 gets herohead_1.
                sprite.spriteName = "herohead_" + (index + 1);
                mButtonInfo.nodes.Add(go.GetComponent<UISprite>());
            }
            else
            {
                sprite = mButtonInfo.nodes[i];
                sprite.spriteName = "herohead_" + (index + 1);
            }
            // Centers the row on zero; e.g. 5 roles with spacing 100 are placed at -200, -100, 0,
            // 100 and 200.
            mButtonInfo.nodes[i].transform.localPosition = new Vector3(i * m_lengthNodes - (count - 1) * m_lengthNodes / 2, 0);
        }
    }

	bool checkHasAllRoleUnlocked()
	{
		return RoleManager.instance.isAllRoleGot();
	}
	
	/// <summary>
	/// Does nothing when no model exists; the messages are ignored by a model that lacks the
	/// receivers.
	/// </summary>
	public void PlaySelect()
	{
		if (roleModel){
			roleModel.SendMessage("UpdateSkin", RoleManager.instance.getSkinIDWithRoleID((int)mCurRoleID),
				SendMessageOptions.DontRequireReceiver);
			roleModel.SendMessage("playSelectRoleAni",RoleManager.instance.getOldRoleID((int)mCurRoleID), SendMessageOptions.DontRequireReceiver);
				
		}
			
	}

	public void PlayUpgrade()
	{
		if (roleModel)
			roleModel.SendMessage("PlayUpgradeAnima", SendMessageOptions.DontRequireReceiver);

	}

    /// <summary>
    /// The skin flag is shown while the current role still lacks at least one skin; the package
    /// page hides it.
    /// </summary>
    void CheckButtonFlag()
    {
		mTopInfo.rlFlagPet.SetActive(false);
		mTopInfo.rlFlagRider.SetActive(true);
        if (isCurRolePackage)
        {
            mTopInfo.rlFlagSkin.SetActive(false);
        }
        else
        {
            if (mTopInfo.rlFlagSkin != null)
            {
                mTopInfo.rlFlagSkin.SetActive(!RoleManager.instance.isAllSkinGot((int)mCurRoleID));
            }
        }
    }
	
	/// <summary>
	/// Ignored while lockButton is set by a pending delayed gift dialog.
	/// </summary>
	public void OnUpgrade()
	{
        if (lockButton) return;
		DebugLog.SendButtonLog(ButtonID.选人界面升级按钮,"");
        if (isCurRolePackage)
        {
            BuyGift();
        }
        else
        {
            Item role = ItemManager.instance.GetItem(mCurRoleID);
            RoleAttr roleAttr = RoleManager.instance.getRoleAttr(role.itemId);
			PayConfigItem payItem = null;

            if (role.Count > 0)//it has upgrade
            {
                // An owned role at or above its max level has nothing to upgrade, so the click
                // does nothing.
                if (roleAttr.maxLevel <= role.Level) return;
                UIManager.instance.HidePanel(Name, false);
                UpgradeUI.Show(role.itemId, EnterUpgradeUIReason.Normal);
            }
            else
            {
				LogSender.SaveIntentPayInfo(PayReason.BUY_GIFT, role.itemId, 1, -1 , PayPos.POS_ROLEPACK, "");
				payItem = PayConfigManager.getPayConfig(roleAttr.unlockPayConfigId);
				// Unowned roles go through the role's unlock pay config; the intent is logged
				// before the payment starts.
				RoleUpgradeManager.dealPay(payItem, mCurRoleID, 1, DealRoleReason.Unlock,false);
            }
        }
	}
    

    /// <summary>
    /// Payment callback for the role gift: grants every unowned role at its minimum level, pulls an
    /// out-of-range current ID back to 100, leaves package mode and rebuilds dots and page.
    /// </summary>
    public void OnRoleGiftResult(bool result, int param1, int param2)
    {
        if (result)
        {
            if (gameObject.activeSelf)
            {
                MusicManager.instance.PlayGetReward();

            }
            for (int i = 0; i < roleCount; i++)
            {
                if (ItemManager.instance.GetItem((ItemID) (100 + i)).Count <= 0)
                {
                    RoleAttr role = RoleManager.instance.getRoleAttr(100 + i);
                    ItemManager.instance.AddItem((ItemID) (100 + i), 1);
                    ItemManager.instance.UpgradeItemTo((ItemID) (100 + i), role.minLevel);
                }
            }
            if ((int) mCurRoleID >= 100 + roleCount)
            {
                mCurRoleID = (ItemID) 100;
            }
            isCurRolePackage = false;
            CreateNodes();
            RefreshPage();
        }
    }

	public void OnSelectSkin()
	{
        NoticeUI.Show("该功能尚未开启，敬请期待！");
	}

    /// <summary>
    /// On the package page this acts as a buy click; otherwise it hides the panel and moves the
    /// camera to the role view.
    /// </summary>
    public void OnSelectWeapon()
    {
        if (isCurRolePackage)
        {
            OnUpgrade();
        }
        else
        {
            UIManager.instance.HidePanel(Name, false);
            GameObject.Find("Start").SendMessage("cameraToRole");
        }
    }

	public void onClickNothing(){
        NoticeUI.Show("该功能尚未开启，敬请期待！");
	}
	
	public void OnSelectPet()
	{
		UIManager.instance.HidePanel(Name, false);
		GameObject.Find("Start").SendMessage("cameraToPet");
    }

    public void OnSelectRide()
    {
		UIManager.instance.HidePanel(Name, false);
		GameObject.Find("Start").SendMessage("cameraToRider");
    }

    /// <summary>
    /// Steps one position back and wraps; e.g. with 5 roles, position 0 becomes 4. roleCount must
    /// be above zero because of the modulo.
    /// </summary>
    public void OnPreRole()
    {
        CheckButtonBreath(1);
        RepeatRefreshRoleModel();
        showNoteRoleGift();
        // Clears the lock set by a delayed gift dialog, so switching roles re-enables the upgrade
        // button.
        lockButton = false;
		mCurShowIndex = (mCurShowIndex - 1 + roleCount) % roleCount;
		mCurRoleID = GetRoleIdForIndex(mCurShowIndex);
		isCurRolePackage = false;
		MusicManager.instance.PlayChangePage();
        RefreshRoleInfo(true);

	}
    
    /// <summary>
    /// Half the time, while some role is still locked, runs the gift dialog at once; ShowDialog
    /// opens it only in package mode.
    /// </summary>
    void showNoteRoleGift()
    {
        if (UnityEngine.Random.Range(0f, 1f) < 0.5f && !checkHasAllRoleUnlocked())
        {
            ShowNoteBuyRoleGift(true);
        }
    }

	public void OnNextRole()
	{
        CheckButtonBreath(1);
        RepeatRefreshRoleModel();
        showNoteRoleGift();

        bool isAni = UnityEngine.Random.Range(0f, 1f) <= 0.5f;
        lockButton = false;
        // Steps forward and wraps; e.g. with 5 roles, position 4 becomes 0.
        mCurShowIndex = (mCurShowIndex + 1) % roleCount;
        mCurRoleID = GetRoleIdForIndex(mCurShowIndex);
        isCurRolePackage = false;
		MusicManager.instance.PlayChangePage();
        RefreshRoleInfo(true);

      
	}

    /// <summary>
    /// Any pending dialog is cancelled first; a forced call runs ShowDialog at once, otherwise the
    /// buttons stay locked for 1.5 seconds until ShowDialog clears the lock.
    /// </summary>
    void ShowNoteBuyRoleGift(bool force = false)
    {
        base.CancelInvoke("ShowDialog");

        if (force)
        {
            ShowDialog();
            return;
        }
        lockButton = true;
        base.Invoke("ShowDialog", 1.5f);
    }

    bool lockButton = false;
    /// <summary>
    /// Always clears the button lock; the gift panel opens only on the package page while the panel
    /// is active.
    /// </summary>
    protected void ShowDialog()
    {
        lockButton = false;
        if (isCurRolePackage && gameObject.activeSelf)
        {
            GiftUI.Show(GiftType.Role);
        }
    }

    void OnNoteBuyRoleGiftResult(bool result)
    {
        if (result)
        {
            OnUpgrade();
        }
    }

    /// <summary>
    /// The package page plays the gift sound; a role passes its zero-based offset and a status of 1
    /// only when it has an exclusive equipment ID above 0 that the player owns, else 0.
    /// </summary>
    void PlaySelectRoleSound()
    {
        if (isCurRolePackage)
        {
            MusicManager.instance.PlayRoleGift();
            return;
        }
        RoleAttr roleAttr = RoleManager.instance.getRoleAttr((int)mCurRoleID);
        int equipID = EquipmentManage.instance.getExclusiveEquipID(roleAttr.roleId);
        int status = equipID > 0 ? ItemManager.instance.GetItem(equipID).Count > 0 ? 1 : 0 : 0;
		MusicManager.instance.PlayerRoleSound(((int)mCurRoleID) - 100,status);
	}
    
	/// <summary>
	/// Caps the offset from 100 at 2; e.g. 101 gives 1 and 105 gives 2.
	/// </summary>
	private int getMusic(int m){
		return Mathf.Min(2,m-100);
	}

    public void ShowTask()
    {
        UIManager.instance.ShowPanel("BearTaskPanel");
    }
	
	/// <summary>
	/// Returns false and asks whether to download when the item is a role whose model is not
	/// present; the confirm callback starts the download.
	/// </summary>
	bool CheckRoleModel(){
		Item itemData = ItemManager.instance.GetItem(mCurRoleID);
		RoleAttr roleAttr = RoleManager.instance.getRoleAttr((int)mCurRoleID);
		if(itemData.tag == "role"
			&&!RoleModelManager.Instance.HasRoleModel(roleAttr.roleId)){
				Debug.LogError("提示下载人物");
			NoticeUI.Show(itemData.name+"还未到场，是否通知"+itemData.name+"参加?",new CallBack_Void_B(OnConfirmDownloadRoleCallBack),-1f,0);
			return false;
		}
		return true;
	}

    /// <summary>
    /// The first skill label opens the first skill; any other sender opens the second, so the role
    /// needs two configured skills for that path.
    /// </summary>
    public void onClickSkill(GameObject obj)
    {
        Item itemData = ItemManager.instance.GetItem(mCurRoleID);
        RoleAttr roleAttr = RoleManager.instance.getRoleAttr(itemData.itemId);
        // The skill panel learns or upgrades the current role: the one shown.
        RoleManager.instance.curRoleID = (int)mCurRoleID;

        if (obj == m_skillName[0].gameObject)
        {
            SkillUI.Show(roleAttr.skillInfoIds[0]);
        }
        else
        {
            SkillUI.Show(roleAttr.skillInfoIds[1]);
        }
    }

	/// <summary>
	/// Order of checks: package page shows the gift dialog, an owned role needs its model present
	/// before play data is saved, and an unowned role opens the lock view with the start button
	/// chosen for the breathing hint.
	/// </summary>
	public void StartGame()
    {
        GameRunUI.s_skillResurrect = true;
		DebugLog.SendButtonLog(ButtonID.选人界面开始游戏按钮,""); 
		if (isCurRolePackage)
        {
            ShowNoteBuyRoleGift(true);
            return;
        }
        Item role = ItemManager.instance.GetItem(mCurRoleID);

        //player unlock it
        if (role.Count > 0)
        {
			if(!CheckRoleModel()){
				return;
			}
			
            saveRoleUIData();
            // Entering from the events panel consumes its flag, so the next start takes the normal
            // mode path.
            if (ExcitingEventsUI.s_eventUI)
            {
				int modeIndex = GameDataManager.getVali(G_DataType.ExcitingEventsUI_ModeIndex,false);
			 	ExcitingEventsUI.s_eventUI = false;
				switch(modeIndex)
					{
						case -1:
						case(int)ExcitEventsType.Type1:
						case (int)ExcitEventsType.Type2:
							ModelLevelUIController.ModelLevelImpl.EndEndless();
							break;
						case (int)ExcitEventsType.Type3:
						break;
					}
                
            }
            else
            {
                // The guide mode goes straight to the game scene, hiding the pet atlas too if it
                // exists; endless mode opens the map instead.
                if (GameDataManager.getVali(G_DataType.MODEL_LEVEL, false) == (int)G_MODEL_LEVEL.GUIDE)
                {
                    UIManager.instance.HidePanel(Name, true);

                    if (UIManager.instance.GetPanel(PetAtlasUI.Name) != null)
                    {
                        UIManager.instance.HidePanel(PetAtlasUI.Name, true);
                    }

                    LTUIInterface.instance.GotoGameScene();
                }
                else if (GameDataManager.getVali(G_DataType.MODEL_LEVEL, false) == (int)G_MODEL_LEVEL.ENDLESS)
                {
                    UIMapManager.instance.ShowMap();
                }
            }
            UIManager.instance.HidePanel(Name, false);
        }
        else
        {
			clikcButtonIndex = 3;
			LockRoleViewUI.Show(role.itemId, new CallBack_Void_B(BackFromLockRoleView), false);
        }
	}
    
	
	/// <summary>
	/// Checks the network through the payment SDK before starting a download of the current role's
	/// model.
	/// </summary>
	public void DownloadRole(){
        if (!PaymentManager.instance.paymentSdk.isHaveInternet)
        {
            UIManager.instance.showAlertTip("网络异常，请检查网络");
            return;
        }
		OnConfirmDownloadRoleCallBack(true);
		
	}

	private void OnConfirmDownloadRoleCallBack(bool result){
		if (result)
		{
			DownRoleModelUI.DownloadRole((int)mCurRoleID);
		}
	}
	
	/// <summary>
	/// When the lock view is declined, picks a random owned role and refreshes; in every case the
	/// breathing hint moves to the button that opened the view.
	/// </summary>
	private void BackFromLockRoleView(bool result){
		if(!result){
			int roleCount = RoleManager.instance.getRoleCount();
			List<int> container = new List<int>();
			for (int i = 0; i < roleCount; i++)
			{
				if (ItemManager.instance.GetItem((ItemID)(100 + i)).Count > 0)
				{
					container.Add(i);
				}
			}
            int ss = UnityEngine.Random.Range(0, container.Count);
            int r = container[ss];
			mCurRoleID = (ItemID)(100 + r);
			
			RefreshPage();
		}
		
		CheckButtonBreath(clikcButtonIndex);
	}

    /// <summary>
    /// Restarts the breathing animation on one button: 1 is upgrade, 2 is PK, 3 is start. All three
    /// are first stopped and their scale reset, so at most one breathes.
    /// </summary>
    bool needCheckButtonBreath = false;
	int clikcButtonIndex = 1;
    void CheckButtonBreath(int index)
    {
        // No role has been chosen yet while the ID is below 100, as before the first OnNextRole,
        // so nothing is changed.
        if ((int)mCurRoleID < 100) return;
        needCheckButtonBreath = true;

        Animator upAnimator = mButtonInfo.btnUpgrade.GetComponent<Animator>();
        Animator pkAnimator = mButtonInfo.btnPK.GetComponent<Animator>();
        Animator startAnimator = mButtonInfo.btnStartGame.GetComponent<Animator>();
        if (upAnimator != null)
        {
            upAnimator.enabled = false;
            mButtonInfo.btnUpgrade.transform.localScale = Vector3.one;
        }
        if (pkAnimator != null)
        {
            pkAnimator.enabled = false;
            mButtonInfo.btnPK.transform.localScale = Vector3.one;
        }
        if (startAnimator != null)
        {
            startAnimator.enabled = false;
            mButtonInfo.btnStartGame.transform.localScale = Vector3.one;
        }

        Item itemData = ItemManager.instance.GetItem(mCurRoleID);
        RoleAttr roleAttr = RoleManager.instance.getRoleAttr(itemData.itemId);
        // The upgrade button never breathes for a role at max level; cases 2 and 3 fall back to it
        // when their own animator is missing.
        bool maxLevel = itemData.Level >= roleAttr.maxLevel;
        switch (index)
        {
            case 1:
                {
                    if (upAnimator != null)
                    {
                        upAnimator.enabled = !maxLevel;
                    }
                    break;
                }
            case 2:
                {
                    if (pkAnimator != null)
                    {
                        pkAnimator.enabled = true;
                    }
                    else {
                        if (upAnimator != null)
                        {
                            upAnimator.enabled = !maxLevel;
                        }
                    }
                    break;
                }
            case 3:
                {
                    if (startAnimator != null)
                    {
                        startAnimator.enabled = true;
                    }
                    else
                    {
                        if (upAnimator != null)
                        {
                            upAnimator.enabled = !maxLevel;
                        }
                    }
                    break;
                }
        }
    }
	
    void saveRoleUIData()
    {
        DataController.instance.SaveGameData((int)mCurRoleID);
        return;
    }

    public void ShowShop()
    {
        StoreUI.Show();
    }

    public void BuyGift()
    {
        LogSender.SaveIntentPayInfo(PayReason.BUY_GIFT, ItemID.GIFT_ROLE, 1, -1, PayPos.POS_ROLEPACK, "");
        PaymentManager.instance.StartPayByTag(-1, "rolegift", 1, OnRoleGiftResult);
    }

    MainGiftType mGiftType;

    /// <summary>
    /// The gift type is fixed to the all-star gift here, so only that branch runs; it records every
    /// role's count before paying so OnBuyResult can tell which roles the purchase unlocked.
    /// </summary>
    public void ShowRandomGift()
    {
        if (RoleManager.instance.isAllStarPackage()) return;
        DebugLog.SendButtonLog(ButtonID.选人界面大礼包按钮,"");
        base.CancelInvoke("ShowDialog");

        mGiftType = MainGiftType.ZXJGift;
        switch (mGiftType)
        {
            case MainGiftType.Pet:
                LogSender.SaveIntentPayInfo(PayReason.BUY_GIFT, ItemID.GIFT_PET, 1, -1, PayPos.POS_ROLEPACK, "");
                PaymentManager.instance.StartPayByTag(-1, "petgift", 1, OnBuyResult);
                break;
            case MainGiftType.Rider:
                LogSender.SaveIntentPayInfo(PayReason.BUY_GIFT, ItemID.GIFT_RIDER, 1, -1, PayPos.POS_ROLEPACK, "");
                PaymentManager.instance.StartPayByTag(-1, "ridergift", 1, OnBuyResult);
                break;
            case MainGiftType.Role:
                LogSender.SaveIntentPayInfo(PayReason.BUY_GIFT, ItemID.GIFT_ZXJ, 1, -1, PayPos.POS_ROLEPACK, "");
                PaymentManager.instance.StartPayByTag(-1, "rolegift", 1, OnBuyResult);
                break;
            case MainGiftType.ZXJGift:
                LogSender.SaveIntentPayInfo(PayReason.BUY_GIFT, ItemID.GIFT_ZXJ, 1, -1, PayPos.POS_ROLEPACK, "");
                m_allStarCount.Clear();
                for (int i = 100; i < 100 + RoleManager.instance.getRoleCount(); i++)
                {
                    Item roleItem = ItemManager.instance.GetItem(i);
                    m_allStarCount.Add(roleItem.Count);
                }
                PaymentManager.instance.StartPayByTag(-1, "AllStartGift", 1, OnBuyResult);
                break;
        }
    }

    /// <summary>
    /// Same checks as StartGame, but an owned role opens the events panel and a locked role gets
    /// the PK button hint.
    /// </summary>
    public void onClickEvent()
    {
        GameRunUI.s_skillResurrect = true;
        DebugLog.SendButtonLog(ButtonID.选人界面开始游戏按钮,"");

        if (isCurRolePackage)
        {
            ShowNoteBuyRoleGift(true);
            return;
        }
        Item role = ItemManager.instance.GetItem(mCurRoleID);       
        
        if (role.Count > 0)
        {
			if(!CheckRoleModel()){
				return;
			}
            
            saveRoleUIData();
            ExcitingEventsUI.Show(ExcitEnterFrom.选人界面);
        }
        else
		{
			clikcButtonIndex = 2;
			
			LockRoleViewUI.Show(role.itemId, new CallBack_Void_B(BackFromLockRoleView), false);
		}
	}
        /// <summary>
        /// Payment callback: each gift branch grants missing items and lifts levels to their
        /// minimum; the all-star branch compares counts with the snapshot from ShowRandomGift and
        /// lists each role whose count grew.
        /// </summary>
        public void OnBuyResult(bool result, int param1, int param2)
        {
            if (result)
            {
                int piniNum;
                PetAttribute attr;
                Item pet;
                switch (mGiftType)
                {
                    case MainGiftType.Pet:
                        //pet
                        piniNum = PetManager.SharedPetManager().PetCount;
                        for (int i = 0; i < piniNum; i++)
                        {
                            pet = ItemManager.instance.GetItem((ItemID) (31 + i));
                            attr = PetManager.SharedPetManager().GetPetAttribute(pet.itemId);
                            if (pet.Count <= 0)
                            {
                                ItemManager.instance.AddItem(pet.itemId, 1);
                            }
                            if (pet.Level < attr.m_Config.m_InitLevel)
                            {
                                ItemManager.instance.UpgradeItemTo(pet.itemId, attr.m_Config.m_InitLevel);
                            }
                        }
                        break;
                    case MainGiftType.Rider:
                        //rider
                        int riderCount = RiderManager.instance.RiderCount;
                        for (int i = 0; i < riderCount; i++)
                        {
                            Item riderItem = ItemManager.instance.GetItem((ItemID) (930 + i));
                            Rider rider = RiderManager.instance.getRider(riderItem.itemId);
                            if (riderItem.Count <= 0)
                            {
                                ItemManager.instance.AddItem(riderItem.itemId, 1);
                            }
                            if (riderItem.Level < rider.minLevel)
                            {
                                ItemManager.instance.UpgradeItemTo(riderItem.itemId, rider.minLevel);
                            }
                        }
                        break;
                    case MainGiftType.Role:
                        //role
                        int roleCont = RoleManager.instance.getRoleCount();
                        for (int i = 0; i < roleCont; i++)
                        {
                            Item roleItem = ItemManager.instance.GetItem((ItemID) (100 + i));
                            RoleAttr roleAttr = RoleManager.instance.getRoleAttr(roleItem.itemId);
                            if (roleItem.Count <= 0)
                            {
                                ItemManager.instance.AddItem(roleItem.itemId, 1);
                            }
                            if (roleItem.Level < roleAttr.minLevel)
                            {
                                ItemManager.instance.UpgradeItemTo(roleItem.itemId, roleAttr.minLevel);
                            }
                        }
                        break;

                    case MainGiftType.ZXJGift:
                        string tip = "恭喜你";
                        for (int i = 100; i < 100 + RoleManager.instance.getRoleCount(); i++)
                        {
                            Item roleItem = ItemManager.instance.GetItem(i);
                            // m_allStarCount is indexed by offset, so role 102 reads entry 2.
                            if (roleItem.Count > m_allStarCount[i - 100])
                            {
                                tip = tip + "解锁" + roleItem.name + "\n";
                            }
                        }
                        UIManager.instance.showAlertTip(tip);
                        RefreshRoleInfo(true);
                        break;
                }
            }
        }

    public void callback_refreshAllStar(bool bl)
    {
        if (bl)
        {
            RefreshRoleInfo(true);
        }
    }

    List<int> m_allStarCount = new List<int>();

    /// <summary>
    /// Calls ShowPage with isReserve set.
    /// </summary>
    void buyAllStar()
    {
        ShowPage(true);
    }
	
	public void OnItemCountChangeEvent(object sender, GameEvent evt)
	{
        
        // Skipped entirely while the mode level panel is open.
        if (UI_ModelLevelShowPanel.instance != null && UI_ModelLevelShowPanel.instance.gameObject.activeSelf)
        {
            return;
        }
        ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
		Item itemData = ItemManager.instance.GetItem(e.itemId);
		// update coin in ui
		if(e.itemId == ItemID.Coin)
		{
			RefreshCoin();
		}
		else if(e.itemId == ItemID.Diamond)
		{
			RefreshDiamond();
		}
		if (SceneCtrl == null)
			return;
		// An equipment change seen while another panel is on top switches this panel to the
		// equipment's owner role.
		if (itemData.tag == "equipment" && UIManager.instance.GetTopPanel() != gameObject)
		{
			int roleId = EquipmentManage.instance.FindEquipmentOwner(itemData.itemId);
			if (roleId > 0)
			{
				mCurRoleID = (ItemID)roleId;
				RoleManager.instance.curRoleID = (int)mCurRoleID;
				RefreshRoleInfo(true);
			}
		}
		else if (itemData.tag == "role"|| itemData.tag == "cloths")// update role model
		{
			RefreshRoleInfo(false);
			if (gameObject.activeSelf){
				PlaySelect();
				CheckRoleModel();
			}
			// Once every role is owned, the gift result path leaves package mode and rebuilds the
			// dots; the item loop inside it then finds nothing to grant.
			if (checkHasAllRoleUnlocked())
			{
                   OnRoleGiftResult(true, 999, -1);
               }
            
		}
		else if (itemData.tag == "pet")
		{
			CheckPointShown(false);
		}
		if (itemData.tag == "role" || itemData.tag == "pet" || itemData.tag == "rider")
		{
			CheckGift();
		}
		
		CheckButtonFlag();
      
	}

    public void onClickSwinsuit()
    {
        SwinsuitUI.Show((int)mCurRoleID);
    }

	/// <summary>
	/// The gift entry stays visible until the all-star package is owned; the label follows the
	/// fixed all-star gift type.
	/// </summary>
	void CheckGift()
	{
		if(!RoleManager.instance.isAllStarPackage()){
			mTopInfo.rlGift.SetActive(true);
		}else{
			mTopInfo.rlGift.SetActive(false);
		}
        mGiftType = MainGiftType.ZXJGift;
        switch(mGiftType)
        {
            case MainGiftType.Pet:
                mTopInfo.labGfitType.text ="宠物礼包";
                break;
            case MainGiftType.Rider:
                mTopInfo.labGfitType.text ="坐骑礼包";
                break;
            case MainGiftType.Role:
                mTopInfo.labGfitType.text ="人物礼包";
                break;
            case MainGiftType.ZXJGift:
                mTopInfo.labGfitType.text ="全明星礼包";
                break;
        }
	}

    //converter
    Dictionary<int, int> roleIdToShowMap = new Dictionary<int, int>();
    /// <summary>
    /// Maps a role ID back to its one-based showIndex.
    /// </summary>
    Dictionary<ItemID, int> roleShowIndexToRole = new Dictionary<ItemID, int>();

    /// <summary>
    /// Carousel positions are zero-based and showIndex is one-based, so position 0 reads key 1.
    /// </summary>
    ItemID GetRoleIdForIndex(int index)
    {
        return (ItemID)roleIdToShowMap[index + 1];
    }

    int GetRoleIndexForID(ItemID roleId)
    {
        if (roleShowIndexToRole.ContainsKey(roleId))
        {
            return roleShowIndexToRole[roleId] - 1;
        }
        return 0;
    }

    /// <summary>
    /// Fills both maps from role attributes; Dictionary.Add throws if two roles share a showIndex
    /// or an ID, and calling this twice would throw too.
    /// </summary>
    void InitRoleReflectMap()
    {
        RoleAttr attr = null;
        List<RoleAttr> roleAttrList = RoleManager.instance.GetRoleAttrs();
        for (int i = roleAttrList.Count, j = 0; j < i; j++)
        {
            attr = roleAttrList[j];
            int roleId = attr.roleId;
            roleIdToShowMap.Add(attr.showIndex, roleId);
            roleShowIndexToRole.Add((ItemID)roleId, attr.showIndex);
        }
    }
    
    /// <summary>
    /// Only an upgrade of the shown role, outside the package page, refreshes the page and plays
    /// the upgrade effect.
    /// </summary>
    public void OnItemUpgradeEvent(object sender, GameEvent evt)
    {
        ItemUpgradeEvent e = (ItemUpgradeEvent)evt;
        if (e.itemId == mCurRoleID && !isCurRolePackage)
        {
            RefreshRoleInfo(false);
            if (SceneCtrl != null)
            {
                SceneCtrl.PlayRoleUpgradeEffect();
            }
        }
    }

    public void OnRoleSkinChanged(object sender, GameEvent evt)
    {
        OnRoleSkinChangeEvent e = (OnRoleSkinChangeEvent)evt;
        if (e.roleId == (int)mCurRoleID)
        {
            RefreshRoleInfo(false);
        }
    }

    /// <summary>
    /// Refreshes only when the downloaded model belongs to the shown role and the panel is active.
    /// </summary>
    public void OnRoleModelDownloaded(object sender, GameEvent evt)
    {
        OnRoleModelDownloadedEvent e = (OnRoleModelDownloadedEvent)evt;
        if (e.roleId == (int)mCurRoleID)
        {
            if (gameObject.activeSelf)
            {
                RefreshRoleInfo(true);
            }
        }
        
    }
}
