/*
 * Runs a modal promotion page that pauses the game and offers one item to buy or upgrade: a role,
 * pet, rider, skin, exclusive equipment, a gift bundle or a prop pack. It appears either after the
 * player dies, as a revive offer, or at settlement and before a game. Static Show picks one of two
 * panel layouts from the stored endless type and calls ShowPage, or ShowPage1 for revive pages in
 * endless types 1 and 2. ShowPage settles mType and mCurItem through the PushManager message, the
 * random pickers and several fallbacks, and RefreshPage then fills the message, pay panels, model
 * or texture and buttons. The static entry points reach the component through the instance field
 * set in Awake, so Awake must have run before Show is called. OnContinue, OnBuy and OnClose start
 * revives, payments and the exit path, while item count and upgrade events refresh the page or
 * close it once a purchase lands.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PushUI : MonoBehaviour {
	/// <summary>
	/// Panel names handed to UIManager. Name is the standard layout; c_name is the layout used only
	/// for revive pages while the endless type is 1 or 2, and OnClose and Hide must hide whichever
	/// one was shown.
	/// </summary>
	public const string Name = "PushPanel";
    public const string c_name = "PushPanelV3";

    /// <summary>
    /// Serves two purposes: OnEnable resets the countdown to this many seconds, and ShowCallsPanel
    /// uses it as the inclusive lower bound of the bonus roll. Changing it changes both.
    /// </summary>
    private const int c_resurretTime = 10;

    RaycastHit hitt = new RaycastHit();

    public Camera cam;

    /// <summary>
    /// Holds the references to the page widgets. Almost every method reads it without a null check,
    /// so it has to be assigned on the prefab.
    /// </summary>
    public PushUIInfo mUI;
    /// <summary>
    /// Set on every show. OnClose reads it to choose between resuming the paused game (true) and
    /// ending the run or going to the menu (false).
    /// </summary>
    private bool isPayDialog = false;

	private GuidManager mGuidManager;

    public bool test = false;

    /// <summary>
    /// Kind of offer currently on the page. ShowPage rewrites it several times and CheckCanPushRole
    /// can overwrite it as a side effect. RefreshPage, OnBuy, OnGiftResult and the item events all
    /// switch on it.
    /// </summary>
    private PushType mType;
    private PushPageType mPageType;

    /// <summary>
    /// Goal for the calls progress bar in ShowCallsPanel. With 100 and 45 accumulated, the slider
    /// reads 0.45 and the label reads 45/100.
    /// </summary>
    public int m_CardsMoney = 100;

    private Dictionary<int, PetModelItem> petModels = new Dictionary<int, PetModelItem>();
    private Dictionary<int, RiderModelItem> riderModels = new Dictionary<int, RiderModelItem>();
    private Dictionary<int, GameObject> roleModels = new Dictionary<int, GameObject>();
    public int distance = 1000;
    /// <summary>
    /// Becomes true only when ShowPage picks the free prop pack on a revive page. OnGiftResult then
    /// grants a resurrect skill and revives at once instead of closing or refreshing.
    /// </summary>
    private bool isResurrectPropGift = false;

    /// <summary>
    /// Assigned in Awake and read by the static Show, Hide and ShowPageAsPayDialog. Show
    /// dereferences it without a check.
    /// </summary>
    static private PushUI instance;
    /// <summary>
    /// Item whose model, price and buttons are shown. ShowPage finishes by replacing null with an
    /// empty Item so RefreshPage and the handlers can read its fields.
    /// </summary>
    private Item mCurItem;

    /// <summary>
    /// skinRoleId and skinIndex are filled together by RefreshSkin from findSkinOwner. OnBuy
    /// indexes the owner's skinIds with skinIndex and OnGiftResult writes it to SelectedSkin, so
    /// both must come from the same RefreshSkin call.
    /// </summary>
    private int skinRoleId = -1;
    private int skinIndex = -1;

    #region Editer
    /// <summary>
    /// Inspector inputs for Test. isWin is also the live flag: ShowPage and ShowPage1 overwrite it,
    /// and OnClose passes it to GotoMenuScene.
    /// </summary>
    public PushType testType;
    public PushPageType textPageType;
    public int testItemId;
    public bool isWin;

    /// <summary>
    /// ContextMenu adds Test to this component's menu in the Unity inspector, which opens the page
    /// with the inspector values above.
    /// </summary>
    [ContextMenu("测试")]
    public void Test(){
        Show(textPageType, testType, testItemId, isWin);
    }
    #endregion

    /// <summary>
    /// Widgets of the calls and red-paper layout filled by ShowCallsPanel and ShowRedPapperPanel.
    /// OnEnable checks only a few of them for null; the rest are used directly.
    /// </summary>
    public List<GameObject> m_playerPrefab;
    public UISlider m_sliderProgress;
    public UISprite m_spritetitle;
    public UILabel m_labeltitleNumber;
    public UILabel m_labeltitleInfo;
    public UILabel m_labelProgress;
    public UILabel m_labelRewardCost;
    public UISprite m_spriteReward;
    public UILabel m_labelInfo;
    public GameObject m_objectCalls1;
    public GameObject m_objetcCalls2;
    public UILabel m_labelNextMoney;
    public GameObject m_objectCalls;
    public UILabel m_labelRedPapper;
    public UILabel m_labelNote;
    public UILabel m_labelResurrection;
    public UIButton m_buttonClose;
    public UILabel m_labelRedPaperDecrease;

    /// <summary>
    /// model is the GameObject currently displayed under the model container. SetModelInfo and
    /// SetSprite destroy it before showing something new, and ShowPage1 destroys it before building
    /// its page.
    /// </summary>
    private PetModelItem petModel;
    private RiderModelItem riderModel;
    private GameObject model;

	/// <summary>
	/// Registers the singleton before any static call can reach it. If no camera is assigned, one
	/// is looked up by its path in the UI root.
	/// </summary>
	void Awake(){
        instance = this;

		mGuidManager = GetComponent<GuidManager>();

        if (cam == null)
        {
            cam = GameObject.Find("UI Root/Camera").GetComponent<Camera>();
        }

	}
    /// <summary>
    /// Listeners are added on every enable and removed only in OnDestroy. The rest resets the two
    /// bottom buttons, the close button and the countdown to their default layout, and the show
    /// methods then rearrange them for the chosen page.
    /// </summary>
    public void OnEnable()
    {
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountEvent);
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgradeEvent);

        if (m_labelResurrection != null) m_labelResurrection.text = "";
        if (m_labelRedPaperDecrease != null) m_labelRedPaperDecrease.text = "";
        mUI.mBottom.btnBuy.gameObject.SetActive(true);
        mUI.mBottom.btnBuy.transform.localPosition = new Vector3(150, 25, 0);
        mUI.mBottom.btnContinue.gameObject.SetActive(true);
        mUI.mBottom.btnContinue.transform.localPosition = new Vector3(-150, 26.3f, 0);
        if (m_buttonClose != null)  m_buttonClose.gameObject.SetActive(true);
        // Restores the full countdown so each red-paper page starts again from c_resurretTime
        // seconds.
        m_resurretTime = c_resurretTime;

        Item item = ItemManager.instance.GetItem(ItemID.COIN);
        Debug.LogError("金币数量:" + item.Count);
    }

    /// <summary>
    /// Drops the two listeners registered in OnEnable so a destroyed page no longer receives item
    /// events.
    /// </summary>
    public void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountEvent);
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpgradeEvent);
    }
    /// <summary>
    /// 显示ui界面
    /// </summary>
	public static void Show(PushPageType pageType, PushType type, int itemId = -1, bool isWin = false, int depth = -1) {
        // A negative depth places the page 500 above the current top panel. For example, with a
        // top panel at 200 the page opens at 700.
        if (depth < 0)
        { depth = UIManager.instance.GetTopPanelZ() + 500; }
        int endlessType = GameDataManager.getVali(G_DataType.ENDLESS_GAME, false);

        // Only revive pages look at the endless type. Types 1 and 2 get the c_name layout and
        // ShowPage1, which ignores type and itemId and always shows the current role. Everything
        // else, including all non-revive pages, goes through ShowPage.
        if (pageType == PushPageType.Resurrect)
        {
            switch (endlessType)
            {
                case 1:
                case 2:
                    UIManager.instance.ShowPanel(c_name, depth);
                    instance.ShowPage1(pageType, type, itemId, isWin, false);
                    break;
                default:
                    UIManager.instance.ShowPanel(Name, depth);
                    instance.ShowPage(pageType, type, itemId, isWin, false);
                    break;
            }
        }
        else
        {
            UIManager.instance.ShowPanel(Name, depth);
            instance.ShowPage(pageType, type, itemId, isWin, false);
        }
    }

    /// <summary>
    /// Builds the revive page for endless types 1 and 2. It pauses the game, clears the prop-gift
    /// flag and message, and fixes the offer to the current role. It then fills either the calls
    /// panel (type 1) or the red-paper panel (type 2), and RefreshPageCalls fills the pay texts.
    /// For any other endless type the widgets stay as OnEnable left them.
    /// </summary>
    private void ShowPage1(PushPageType pageType, PushType type, int itemId, bool isWin, bool isPayDialog)
    {
        // The background button is switched off here and switched back on by ShowPage, so the two
        // layouts differ in whether the backdrop responds.
        if(mUI.spBackground != null)
        {
            UIButton bg = mUI.spBackground.GetComponent<UIButton>();
            if (bg != null)
            { 
                bg.enabled = false;
            }
        }
        m_endlessType = GameDataManager.getVali(G_DataType.ENDLESS_GAME, false);
        this.isWin = isWin;
        LTUIInterface.instance.SaveGameStateAndPause();
        this.isPayDialog = isPayDialog;

        isResurrectPropGift = false;

        // Setting the current role as mCurItem lets RefreshPageCalls decide between its upgrade
        // and buy texts from the role's Count.
        mCurItem = ItemManager.instance.GetItem(RoleManager.instance.curRoleID);
        message = null;


        mPageType = pageType;
        mType = PushType.Role;
        // Removes any model left by an earlier page, because this layout shows no model of its
        // own.
        if (model != null)
        {
            Destroy(model);
        }

        Debug.LogError("pageenable1 == " + base.gameObject.activeSelf);
        switch (m_endlessType)
        {
            case 1:
                m_objectCalls.SetActive(true);
                m_labelRedPapper.gameObject.SetActive(false);
                ShowCallsPanel();
                RefreshPageCalls();
                if (m_labelNote != null)
                {
                    m_labelNote.gameObject.SetActive(false);
                }
                break;
            case 2:
                m_objectCalls.SetActive(false);
                m_labelRedPapper.gameObject.SetActive(true);
                ShowRedPapperPanel();
                RefreshPageCalls();
                if (m_labelNote != null)
                {
                    m_labelNote.gameObject.SetActive(true);
                }
                break;
        }
        


    }

    /// <summary>
    /// Bonus rolled by ShowCallsPanel. Hide adds it to the run only when the endless type is 1 and
    /// the value is above zero.
    /// </summary>
    private int m_callsAddNumber;

    /// <summary>
    /// Shows the accumulated calls amount from EndlessRun against m_CardsMoney and decides the
    /// buttons. Continue is hidden, and buy is centred only while fewer than 5 revives have been
    /// used; otherwise the page closes at once.
    /// </summary>
    private void ShowCallsPanel()
    {
        Item itemCalls = ItemManager.instance.GetItem((int)ItemID.CALLS);
        m_labeltitleInfo.text = "当前累计话费：";
        m_spritetitle.spriteName = itemCalls.spriteName;
        m_spriteReward.gameObject.SetActive(true);
        m_spriteReward.spriteName = "activity3_icon";
        m_labelInfo.text = itemCalls.description;
        int endlessNumber = GameDataManager.getVali(G_DataType.EndlessRun, 0);
        m_labeltitleNumber.text = endlessNumber + "元";
        // The float cast makes the division real-valued. With integer division, 45 / 100 would
        // give 0 and the bar would stay empty.
        m_sliderProgress.value = 1 * (float)endlessNumber / m_CardsMoney;

        m_labelProgress.text = (endlessNumber) + "/" + (m_CardsMoney);
        // The sub-panel shown and the bonus roll both depend on whether GameRunUI holds a
        // dropped-calls object. Without it, m_callsAddNumber keeps whatever value it had.
        if (GameRunUI.instance.m_dorpCalls != null)
        {
            m_objectCalls1.SetActive(true);
            m_objetcCalls2.SetActive(false);
            // Random.Range on ints excludes the upper bound, so the bonus is 10 to 14. The value
            // is kept for the revive, which adds it to the run (Hide).
            m_callsAddNumber = Random.Range(c_resurretTime, 15);
            m_labelNextMoney.text = m_callsAddNumber.ToString();
        }
        else {
            m_objectCalls1.SetActive(false);
            m_objetcCalls2.SetActive(true);
        }
        
        // A limit of five revives is applied here. With 3 already used, the label shows 2
        // remaining. At 5 or more, OnClose runs immediately, which on a revive page hides the
        // panel and goes on to BackFromResurrect.
        int callsReserveCount = CallsManager.instance.getCallsReserveCount();
        mUI.mBottom.btnContinue.gameObject.SetActive(false);
        mUI.mBottom.btnContinue.transform.localPosition = new Vector3(0, 25, 0);
        if (callsReserveCount < 5)
        {
            mUI.mBottom.btnBuy.gameObject.SetActive(true);
            m_labelResurrection.text = "剩余次数：" + (5 - callsReserveCount) + "次";
            mUI.mBottom.btnBuy.transform.localPosition = new Vector3(0, 25, 0);
        }
        else
        {
            OnClose();
        }
    }

    /// <summary>
    /// Shows the red-paper reward tier that getRedPerReward returns for the current EndlessRun
    /// amount, with progress against that tier's goal. For example, 12 against a goal of 20 gives a
    /// slider of 0.6 and 12/20. The close button is hidden and the countdown started, so the page
    /// closes itself when the time runs out.
    /// </summary>
    private void ShowRedPapperPanel()
    {
        int endlessNumber = GameDataManager.getVali(G_DataType.EndlessRun, 0);
        RedPaperItem item = CallsManager.instance.getRedPerReward(endlessNumber);
        Item redPapperitem = ItemManager.instance.GetItem(item.rewardID);
        Item itemCalls = ItemManager.instance.GetItem((int)ItemID.RED_PAPER);
        m_labeltitleInfo.text = "当前累计红包：";
        m_spritetitle.spriteName = itemCalls.spriteName;
        m_labeltitleNumber.text = endlessNumber + "元";
        m_labelInfo.text = "";
        m_sliderProgress.value = 1 * (float)endlessNumber / item.goal;
        m_labelProgress.text = (endlessNumber) + "/" + (item.goal);
        m_spriteReward.gameObject.SetActive(false);
        // The reward sprite name is set although the sprite was just hidden; the description goes
        // to the red-paper label instead.
        m_spriteReward.spriteName = redPapperitem.spriteName;
        m_labelRedPapper.text = redPapperitem.description;
        m_labelRedPaperDecrease.text = "";

        mUI.mBottom.btnContinue.gameObject.SetActive(false);

        mUI.mBottom.btnBuy.gameObject.SetActive(true);
        mUI.mBottom.btnBuy.transform.localPosition = new Vector3(0, 26.3f, 0);
        m_buttonClose.gameObject.SetActive(false);
        refreshRedPaperCountDown();
        // Started by name so that OnDisable can stop the same coroutine with
        // StopCoroutine("countdown").
        StartCoroutine("countdown");
    }

    

    /// <summary>
    /// Stops the countdown when the panel is hidden, so it cannot reach OnClose afterwards.
    /// OnEnable restores the seconds for the next show.
    /// </summary>
    public void OnDisable()
    {
        StopCoroutine("countdown");
    }

    /// <summary>
    /// Seconds left on the red-paper countdown. OnEnable sets it to c_resurretTime and countdown
    /// lowers it by one per second.
    /// </summary>
    private int m_resurretTime;

    /// <summary>
    /// ENDLESS_GAME value read on each show. The values -1 to 3 appear in getStringButton. It
    /// drives the layout choice, button texts, OnBuy1, the bonus in Hide, the panel OnClose hides
    /// and the flag passed in BackFromResurrect.
    /// </summary>
    private int m_endlessType;
    private void refreshRedPaperCountDown()
    {
        m_labelRedPaperDecrease.text = m_resurretTime + "秒";
    }

    /// <summary>
    /// Counts m_resurretTime down once per second and closes the page at zero. From 10 the label
    /// shows 10秒 at once and 9秒 after one second, and OnClose runs after ten seconds. The seconds
    /// are real ones, since the page has paused the game. Disabling the object stops it before it
    /// can close.
    /// </summary>
    IEnumerator countdown()
    {
        while (m_resurretTime > 0)
        {
            yield return new WaitForSecondsRealtime(1.0f);
            m_resurretTime--;
            refreshRedPaperCountDown();
        }
        OnClose();
    }

	/// <summary>
	/// Both layouts are hidden, so callers do not need to know which one is on screen.
	/// </summary>
	public static void Hide(bool destroy = false) {
        Debug.LogError("Hide PushUI");
        // The revive (LTUIInterface.PlayerResurrection) hides the page: it brings the bonus rolled in
        // ShowCallsPanel; only endless type 1 rolls one.
        if (instance != null && instance.m_endlessType == 1 && GameRunUI.instance != null && instance.m_callsAddNumber > 0) {
            GameRunUI.instance.addCallsNumber(instance.m_callsAddNumber);
            GameRunUI.instance.showEndlessTargetCalls(instance.m_callsAddNumber);
        }
        UIManager.instance.HidePanel(Name,true);
        UIManager.instance.HidePanel(c_name,true);
	}

    /// <summary>
    /// Shows the close widget. OnClose cancels any pending Invoke of it by name.
    /// </summary>
    private void ShowCloseBtn()
    {
        mUI.rlClose.SetActive(true);
    }

	/// <summary>
	/// 游戏开始前的推广专用
	/// </summary>
	public static void ShowPageAsPayDialog(PushType type, int itemId, int depth = -1){
        // Returns early while the page is already active, so a second request cannot replace an
        // offer on screen. Otherwise the page opens as a normal page with isPayDialog true:
        // ShowPage skips the PushManager lookup and OnClose resumes the game.
        if (instance != null && instance.gameObject.activeSelf) { return; }

        if (depth < 0)
        { depth = UIManager.instance.GetTopPanelZ() + 500; }
		UIManager.instance.ShowPanel(PushUI.Name, depth);
		instance.ShowPage(PushPageType.Normal, type, itemId, false, true);
	}
	
    /// <summary>
    /// Picks the offer and shows it. On revive pages it chooses a free offer itself. Otherwise it
    /// falls back to the PushManager message or a random type when the requested type and item are
    /// missing or mismatched. Later passes re-validate the choice, clear itemId for gift bundles
    /// and replace owned pets, riders and skins with the current role.
    /// </summary>
    void ShowPage(PushPageType pageType, PushType type, int itemId, bool isWin, bool isPayDialog)
    {
        if (mUI.spBackground != null)
        {
            UIButton bg = mUI.spBackground.GetComponent<UIButton>();
            if (bg != null)
            {
                // Re-enables the backdrop button that ShowPage1 disables.
                bg.enabled = true;
            }
        }
        m_endlessType = GameDataManager.getVali(G_DataType.ENDLESS_GAME, false);
        this.isWin = isWin;
        // Pausing comes before anything else on the page; for pay dialogs, OnClose undoes it with
        // ResumeGame.
        LTUIInterface.instance.SaveGameStateAndPause();
        this.isPayDialog = isPayDialog;
        
        isResurrectPropGift = false;

		// Clearing mCurItem and message stops values from the previous show from reaching the
		// checks below.
		mCurItem = null;
        message = null;
        
        mPageType = pageType;
        // Marks that the offer was decided in the revive block. When true, the PushManager
        // fallback is skipped and mType takes the chosen type directly.
        bool isFree = false;

        if (mPageType == PushPageType.Resurrect)
        {
			// Revive bookkeeping: logs the page, hides the pause panel, records the score at death
			// and closes the diamond and coin shops before the offer is chosen.
			DebugLog.SendPageLog(PageID.死亡复活界面);

            UIManager.instance.HidePanel("GamePausePanel", false);

            RankManager.instance.HandlePlayerScoreOnDie();

            BuyDiamondUI.Hide();
            BuyCoinUI.Hide();

            int rid = RoleManager.instance.curRoleID;
            Item role = ItemManager.instance.GetItem(rid);
            // Role 100 at level 1 is offered as a free role upgrade and advances the guide. While
            // the guide runs, OnClose refuses to close a revive page.
            if (role.itemId == 100 && role.Level == 1){
                type = PushType.Role;
                mType = type;
                itemId = 100;
                mGuidManager.ShowNextStep();
                isFree = true;
            }else{
                // When MODEL_LEVEL_VALUE is zero or more and the current model level has levelType
                // 10, the prop pack is offered if items 806 and 807 both have no count. itemId
                // stays as passed, because Prop needs no item.
                if (GameDataManager.getVali(G_DataType.MODEL_LEVEL_VALUE, false) >= 0){
                    ModelLevelMessage mlm = ModelLevelManager.instance.getModelLevelMessage();
                    if (mlm.levelType == 10){
                        Item item = ItemManager.instance.GetItem(806);
                        Item item2 = ItemManager.instance.GetItem(807);
                        if (item.Count <= 0 && item2.Count <= 0){
                            type = PushType.Prop;
                            isFree = true;
                            isResurrectPropGift = true;
                        }
                    }
                }
                if (!isResurrectPropGift)
                {
                    RoleAttr attr = RoleManager.instance.getRoleAttr(rid);
                    // Created here so the branches below can record the chosen equipment or rider
                    // id. getValidateItemId and OnItemCountEvent read these ids later.
                    if (message == null)
                    {
                        message = new PushMessage();
                    }
                    // A current role below max level is offered for its own upgrade, ahead of
                    // equipment and riders.
                    if (role.Level < attr.maxLevel){
                        type = PushType.Role;
                        itemId = role.itemId;
                        isFree = true;
                    }
                    else
                    {
                        // Each candidate kind goes into modes once: 1 when the role's exclusive
                        // equipment exists and is not owned, and 2 when any rider is unowned. One
                        // mode is drawn uniformly, so with both present each has a 50% chance.
                        int equipId = EquipmentManage.instance.getExclusiveEquipID(role.itemId);
                        Item equip = ItemManager.instance.GetItem(equipId);

                        List<int> modes = new List<int>();
                        if (equipId > 0 && equip.Count <= 0)
                        {
                            modes.Add(1);
                        }

                        int newCount = RiderManager.instance.RiderCount;
                        List<int> newRider = new List<int>();
                        List<int> unUnlockRiders = new List<int>();

                        // Riders are read as item ids 930 + i for i below RiderCount. With 3
                        // riders that means 930, 931 and 932, and the unowned ones are collected.
                        for (int i = 0; i < newCount; i++)
                        {
                            Item rider = ItemManager.instance.GetItem(930 + i);
                            Rider newRiderAttr = RiderManager.instance.getRider(rider.itemId);
                            if (rider.Count <= 0)
                            {
                                unUnlockRiders.Add(rider.itemId);
                            }
                        }

                        if (unUnlockRiders.Count > 0) { modes.Add(2); }

                        if (modes.Count > 0)
                        {
                            int mode = modes[Random.Range(0, modes.Count)];
                            switch (mode)
                            {
                                case 1:
                                    type = PushType.Equip;
                                    itemId = EquipmentManage.instance.getExclusiveEquipID(role.itemId);
                                    isFree = true;
                                    message.equipId = itemId;
                                    break;
                                case 2:
                                    type = PushType.Rider;
                                    itemId = unUnlockRiders[Random.Range(0, unUnlockRiders.Count)];
                                    isFree = true;
                                    message.riderId = itemId;
                                    break;
                                case 3:
                                    type = PushType.Rider;
                                    itemId = newRider[Random.Range(0, newRider.Count)];
                                    isFree = true;
                                    message.riderId = itemId;
                                    break;
                            }
                        }
                        else
                        {
                            // If the role is maxed and no equipment or rider is left to offer, the
                            // page still shows the current role.
                            type = PushType.Role;
                            itemId = role.itemId;
                            message.riderId = role.itemId;
                            isFree = true;
                        }
                    }
                }
            }
        }
		else
		{
			DebugLog.SendPageLog(PageID.结算推送界面);
		}

        

        // The fallback runs only for offers not chosen above, and only when the type is zero, the
        // id is not positive, or the item's tag does not match the type. For example, Show(Normal,
        // Rider, 5) where item 5 is not tagged rider takes this path.
        if (!isFree && ((int)type == 0 || itemId <= 0 || !ValidateTypeAndItem(type, itemId)))
        {
            // PushManager is consulted only in model-level mode (value zero or more) and never for
            // pay dialogs. It receives the level value, the win flag and whether this is a revive
            // page.
            if (GameDataManager.getVali(G_DataType.MODEL_LEVEL_VALUE, false) >= 0)
            {
                if (!isPayDialog)
                { message = PushManager.getPushItem(GameDataManager.getVali(G_DataType.MODEL_LEVEL_VALUE, false), isWin, pageType == PushPageType.Resurrect); }
            }
            if (message != null)
            {
                // The message decides the type. If the recommended pet, role or rider is already
                // owned, it is swapped for the player's current one when that is below max level.
                // For example, an owned message.roleId with the current role at level 3 of 5
                // becomes the current role.
                type = message.calcType();
                switch (type)
                {
                    case PushType.Pet:
                        if (ItemManager.instance.GetItem(message.petId).Count > 0)
                        {
                            int petId = GameDataManager.getCurrentPetId();
                            PetAttribute attr = PetManager.SharedPetManager().GetPetAttribute(petId);
                            if (ItemManager.instance.GetItem(petId).Level < attr.m_Config.maxLevel)
                            { 
                                message.petId = petId;
                            }
                        }
                        break;
                    case PushType.Role:
                        if (ItemManager.instance.GetItem(message.roleId).Count > 0)
                        {
                            int rid = RoleManager.instance.curRoleID;
                            RoleAttr attr = RoleManager.instance.getRoleAttr(rid);
                            if (ItemManager.instance.GetItem(rid).Level < attr.maxLevel)
                            { 
                                message.roleId = rid;
                            }
                        }
                        break;
                    case PushType.Rider:
                        if (ItemManager.instance.GetItem(message.riderId).Count > 0)
                        {
                            int riderId = GameDataManager.getCurrentRiderId();
                            Rider rider = RiderManager.instance.getRider(riderId);
                            if (ItemManager.instance.GetItem(riderId).Level < rider.maxLevel)
                            { 
                                message.riderId = riderId;
                            }
                        }
                        break;
                }

            }
            else
            {
                // With no message, a Random request is resolved by getRandomPushMessage, which
                // also stores a new message with the matching id.
                if (type == PushType.Random)
                    type = getRandomPushMessage();
            }


            mType = type;

            // Empty ids are filled from the message, and ids with the wrong tag are replaced by
            // the pickers. Pet follows the role handling here: it takes message.roleId and checks
            // the role tag.
            switch (mType)
            {
                case PushType.Role:
                case PushType.Pet:
                    if (itemId <= 0) { itemId = message.roleId; }
                    if (itemId < 0 || ItemManager.instance.GetItem(itemId).tag != "role")
                    {
                        itemId = getValidateRoleId();
                    }
                    break;
                case PushType.Rider:
                    if (itemId <= 0) { itemId = message.riderId; }
                    if (itemId < 0 || ItemManager.instance.GetItem(itemId).tag != "rider")
                    {
                        itemId = getValidateRiderId();
                    }
                    break;
                case PushType.Skin:
                    if (itemId <= 0) { itemId = message.skinId; }
                    if (itemId < 0 || ItemManager.instance.GetItem(itemId).tag != "skin")
                    {
                        itemId = getValidateSkinId();
                    }
                    break;
            }

        }
        else
        {
            mType = type;
        }


        // Final check. Random and any mismatched pair are replaced by a fresh random type and the
        // id stored for it. Gift bundles, Prop and Equip pass whatever the id, since
        // ValidateTypeAndItem has no case for them.
        if (!ValidateTypeAndItem(type, itemId)){
            mType = getRandomPushMessage();
            itemId = getValidateItemId();
        }

        if (itemId > 0)
        {
            mCurItem = ItemManager.instance.GetItem(itemId);
        }

        // Gift bundles carry no single item, so itemId becomes -1. mCurItem keeps whatever was
        // loaded just above.
        if (mType == PushType.PetGift || mType == PushType.RiderGift || mType == PushType.RoleGift)
        {
            itemId = -1;
        }

        // An already-owned pet, rider or skin, or a Random type, ends up as the current role:
        // CheckCanPushRole switches to it when the role can still level up, and force switches to
        // it otherwise. A Role offer at max level is likewise replaced by the current role.
        if (ValidateTypeAndItem(mType, itemId))
        {
            bool force = false;
            switch (mType)
            {
                case PushType.Role:
                    RoleAttr attr = RoleManager.instance.getRoleAttr(mCurItem.itemId);
                    if (mCurItem.Level >= attr.maxLevel) { force = true; }
                    break;
                case PushType.Pet:
                    if(mCurItem.Count > 0)
                    {
                        force = !CheckCanPushRole();
                    }
                    break;
                case PushType.Rider:
                    if (mCurItem.Count > 0)
                    {
                        force = !CheckCanPushRole();
                    }
                    break;
                case PushType.Skin:
                    if (mCurItem.Count > 0)
                    {
                        force = !CheckCanPushRole();
                    }
                    break;
                case PushType.Random:
                    force = !CheckCanPushRole();
                    break;
            }
            if (force)
            {
                mCurItem = ItemManager.instance.GetItem(GameDataManager.getCurrentRoleId());
                mType = PushType.Role;
            }
        }

		// Guarantees a non-null item, because RefreshPage and the event handlers read mCurItem
		// fields without checking.
		if(mCurItem == null)
		{
			mCurItem = new Item();
		}

        RefreshPage();
    }

    /// <summary>
    /// Ids recommended for each kind (role, pet, rider, skin, equipment). It is built in ShowPage
    /// or getRandomPushMessage and is null after ShowPage1.
    /// </summary>
    PushMessage message;

    /// <summary>
    /// Has side effects: when the current role can still level up, it also sets mType to Role and
    /// mCurItem to that role before returning true.
    /// </summary>
    private bool CheckCanPushRole()
    {
        if (CheckRoleLevel())
        {
            mType = PushType.Role;
            mCurItem = ItemManager.instance.GetItem(RoleManager.instance.curRoleID);
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// True while the current role's level is below the maximum in its RoleAttr.
    /// </summary>
    private bool CheckRoleLevel()
    {
        int rid = RoleManager.instance.curRoleID;
        Item item = ItemManager.instance.GetItem(rid);
        RoleAttr attr = RoleManager.instance.getRoleAttr(rid);
        return item.Level < attr.maxLevel;
    }
    /// <summary>
    /// Maps mType to the matching id in message; types without an id there give -1.
    /// </summary>
    int getValidateItemId()
    {
        int id = -1;
        switch (mType)
        {
            case PushType.Role:
                id = message.roleId;
                break;
            case PushType.Pet:
                id = message.petId;
                break;
            case PushType.Rider:
                id = message.riderId;
                break;
            case PushType.Skin:
                id = message.skinId;
                break;
        }

        return id;
    }
    /// <summary>
    /// Returns false for a negative id or for a tag other than role, pet, rider or skin as the type
    /// requires. Random is always false, and every type without a case here (gifts, Prop, Equip) is
    /// always true.
    /// </summary>
    bool ValidateTypeAndItem(PushType type, int itemId)
    {
        switch (type)
        {
            case PushType.Role:
                if (itemId < 0 || ItemManager.instance.GetItem(itemId).tag != "role") { return false; }
                break;
            case PushType.Pet:
                if (itemId < 0 || ItemManager.instance.GetItem(itemId).tag != "pet") { return false; }
                break;
            case PushType.Rider:
                if (itemId < 0 || ItemManager.instance.GetItem(itemId).tag != "rider") { return false; }
                break;
            case PushType.Skin:
                if (itemId < 0 || ItemManager.instance.GetItem(itemId).tag != "skin") { return false; }
                break;
            case PushType.Random:
                return false;
        }
        return true;
    }

    /// <summary>
    /// For endless types -1 to 3, the passed text is replaced by a fixed one, so the argument only
    /// survives for other values. Types 1 and 2 also switch on the second finger hint as a side
    /// effect.
    /// </summary>
    private string getStringButton(string st)
    {
        switch (m_endlessType)
        {
            case -1:
            case 0:
                st = "继续比赛";
                break;
            case 1:
            case 2:
                st = "继续抢";
                mUI.rlFinger2.SetActive(true);
                break;
            case 3:
                st = "继续录制";
                break;
        }
        return st;
    }
	
    /// <summary>
    /// Fills the page for the current mType and mCurItem: the notice text from PushManager, the
    /// finger hints, both pay panels, and then the per-type model or texture together with the
    /// button count.
    /// </summary>
    void RefreshPage()
    {
        SetMessage(PushManager.getPushNotice(mType, mCurItem.itemId, mCurItem == null ? -1 : mCurItem.Level).message);
		// Outside the guide, both finger hints follow the DataController setting. During the
		// guide, the button animations stop and the hints are hidden.
		if (mGuidManager != null && !mGuidManager.isGuiding()) {
			mUI.rlFinger.SetActive(DataController.instance.GetShowFingerInButton(false));
            mUI.rlFinger2.SetActive(DataController.instance.GetShowFingerInButton(false));
        } 
		else {
			Animator buttonAni = mUI.mBottom.btnContinue.GetComponent<Animator>();
			Animator buttonAni2 = mUI.mBottom.btnBuy.GetComponent<Animator>();

			if(buttonAni != null)
			{
				buttonAni.enabled = false;
			}
			if(buttonAni2 != null)
			{
				buttonAni2.enabled = false;
			}

            mUI.rlFinger.SetActive(false);
            mUI.rlFinger2.SetActive(false);
        }
		mUI.mBottom.rlNum.SetActive(false);
        mUI.mBottom.labBuyTitle.text = UIUtil.getPushBuyBtnText();
		PayConfigItem payConfig = null;
		if(mPageType == PushPageType.Resurrect)
		{
            // The revive price comes from getResurrectCost. A price of 20 makes the first panel
            // show the diamond icon and x20. Free revive, an owned resurrect skill or VIP replaces
            // it with an empty config, so RefreshPayInfof falls back to plain text, and
            // s_skillResurrect is set.
            payConfig = new PayConfigItem();
            payConfig.priceInDiamond = LTUIInterface.instance.getResurrectCost();

            string stButton = "立即复活";
            if (LTUIInterface.instance.CanFreeResurrect() || ItemManager.instance.GetItem(ItemID.RESURRECT_SKILL).Count > 0)
            {
                GameRunUI.s_skillResurrect = true;
                payConfig = new PayConfigItem();
                stButton = getStringButton("免费复活");
            } else if (VIPManager.canResurrect())
            {
                GameRunUI.s_skillResurrect = true;
                payConfig = new PayConfigItem();
                stButton = "VIP"+getStringButton("免费复活");
            }
            RefreshPayInfof(payConfig, stButton, getStringButton("继续游戏"), mUI.mBottom.mPay);

            // On revive pages the second panel gets no price config, so it only ever shows text:
            // the upgrade text for an owned role, the buy text otherwise.
            if (mType == PushType.Role && mCurItem.Count > 0)
            {
                RefreshPayInfof(null, "升  级", "", mUI.mBottom.mPay2);
            }
            else
            {
                RefreshPayInfof(null, UIUtil.getPushBuyBtnText(), "", mUI.mBottom.mPay2);
            }

        }
		else
		{
			// Price lookup for normal pages. Pets and riders use their unlock config. A role uses
			// its unlock config if not owned, the next level's upgrade config if below max, and
			// none if maxed. A skin gets none while its owner role is not owned. Equip, gift
			// bundles and Prop keep null.
			switch (mType) 
			{
                case PushType.Pet:
                    PetAttribute attr = PetManager.SharedPetManager().GetPetAttribute(mCurItem.itemId);
                    payConfig = PayConfigManager.getPayConfig(attr.m_Config.unlockPayConfigId);
                    break;
                case PushType.Rider:
                    Rider rider = RiderManager.instance.getRider(mCurItem.itemId);
                    payConfig = PayConfigManager.getPayConfig(rider.unlockPayItemId);
                    break;
                case PushType.Role:
                    Item roleItem = ItemManager.instance.GetItem(mCurItem.itemId);
                    RoleAttr roleAttr = RoleManager.instance.getRoleAttr(roleItem.itemId);
                    if (roleItem.Count <= 0)
                    {
                        payConfig = PayConfigManager.getPayConfig(roleAttr.unlockPayConfigId);
                    }
                    else
                    {
                        if (roleItem.Level < roleAttr.maxLevel)
                        {
                            RoleLevelAttr roleLevelAttr = RoleManager.instance.getRoleLevelAttr(roleItem.itemId, roleItem.Level + 1);
                            payConfig = PayConfigManager.getPayConfig(roleLevelAttr.upgradePayConfigId);
                        }
                    }
                    break;
                case PushType.Skin:
                    Skin data = RoleManager.instance.getSkin(mCurItem.itemId);
                    payConfig = PayConfigManager.getPayConfig(data.unlockPayItemId);

                    int skinId = RoleManager.instance.findSkinOwner(mCurItem.itemId, ref skinIndex);
					
                    Item roleOwner = ItemManager.instance.GetItem(skinId);
                    if (roleOwner.Count <= 0)
                    {
                        payConfig = null;
                    }
                    else
                    {
                        payConfig = PayConfigManager.getPayConfig(data.unlockPayItemId);
                    }
                    break;
			}
            // On normal pages the first panel is always plain continue text.
            RefreshPayInfof(null, "继续游戏", "继续游戏", mUI.mBottom.mPay);

            if (mType == PushType.Role && mCurItem.Count > 0)
            {
                RefreshPayInfof(payConfig, "前往升级", "升级", mUI.mBottom.mPay2);
            }
            else
            {
                RefreshPayInfof(payConfig, UIUtil.getPushBuyBtnText(), "拥有", mUI.mBottom.mPay2);
            }
		}


		// Gift bundles and Prop show a texture instead of a model. A gift bundle shows one button
		// when everything in it is already owned and two otherwise.
		switch (mType) 
		{
		case PushType.Pet:
			RefreshPet();
			break;
		case PushType.Rider:
			RefreshRider();
			break;
		case PushType.Role:
			RefreshRole();
			break;
		case PushType.Skin:
			RefreshSkin();
			break;
		case PushType.PetGift:
			mUI.mBottom.labBuyTitle.text = UIUtil.getPushBuyBtnText();
            if (PetManager.SharedPetManager().IsAllPetGot())
            {
                SetSprite("petgift", 1);
            }
            else
            {
                SetSprite("petgift", 2);
            }
			break;
		case PushType.RiderGift:
			mUI.mBottom.labBuyTitle.text = UIUtil.getPushBuyBtnText();
            if (RiderManager.instance.isAllRiderGot())
            {
                SetSprite("ridergift", 1);
            }
            else
            {
                SetSprite("ridergift", 2);
            }
			break;
		case PushType.RoleGift:
			mUI.mBottom.labBuyTitle.text = UIUtil.getPushBuyBtnText();
            if (RoleManager.instance.isAllRoleGot())
            {
                SetSprite("rolegift", 1);
            }
            else
            {
                SetSprite("rolegift", 2);
            }
			break;
        case PushType.Prop:
			mUI.mBottom.labBuyTitle.text = UIUtil.getPushBuyBtnText();
			SetSprite("propgift", 2);
			break;
        case PushType.Equip:
            RefreshEquip();
            break;
		}
    }

	/// <summary>
	/// Same pay-panel filling as RefreshPage, with the endless texts. It sets no message, model or
	/// button count, because ShowCallsPanel and ShowRedPapperPanel have already arranged the
	/// buttons.
	/// </summary>
	void RefreshPageCalls()
	{
		
		if (mGuidManager != null && !mGuidManager.isGuiding()) {
			mUI.rlFinger.SetActive(DataController.instance.GetShowFingerInButton(false));
			mUI.rlFinger2.SetActive(DataController.instance.GetShowFingerInButton(false));
		} 
		else {
			Animator buttonAni = mUI.mBottom.btnContinue.GetComponent<Animator>();
			Animator buttonAni2 = mUI.mBottom.btnBuy.GetComponent<Animator>();
			
			if(buttonAni != null)
			{
				buttonAni.enabled = false;
			}
			if(buttonAni2 != null)
			{
				buttonAni2.enabled = false;
			}
			
			mUI.rlFinger.SetActive(false);
			mUI.rlFinger2.SetActive(false);
		}
		mUI.mBottom.rlNum.SetActive(false);
		mUI.mBottom.labBuyTitle.text = UIUtil.getPushBuyBtnText();
		PayConfigItem payConfig = null;
		if(mPageType == PushPageType.Resurrect)
		{
			payConfig = new PayConfigItem();
			payConfig.priceInDiamond = LTUIInterface.instance.getResurrectCost();
			
			string stButton = "立即复活";
			if (LTUIInterface.instance.CanFreeResurrect() || ItemManager.instance.GetItem(ItemID.RESURRECT_SKILL).Count > 0)
			{
				GameRunUI.s_skillResurrect = true;
				payConfig = new PayConfigItem();
				stButton = getStringButton("免费复活");
			} else if (VIPManager.canResurrect())
			{
				GameRunUI.s_skillResurrect = true;
				payConfig = new PayConfigItem();
				stButton = "VIP"+getStringButton("免费复活");
			}

			RefreshPayInfof(payConfig, stButton,getStringButton("继续抢"), mUI.mBottom.mPay);
			
			if (mType == PushType.Role && mCurItem.Count > 0)
			{
				RefreshPayInfof(null, "升级角色", "", mUI.mBottom.mPay2);
			}
			else
			{
				RefreshPayInfof(null, UIUtil.getPushBuyBtnText(), "", mUI.mBottom.mPay2);
			}
			
		}
		else
		{
			switch (mType) 
			{
			case PushType.Pet:
                PetAttribute attr = PetManager.SharedPetManager().GetPetAttribute(mCurItem.itemId);
                    payConfig = PayConfigManager.getPayConfig(attr.m_Config.unlockPayConfigId);
				break;
			case PushType.Rider:
				Rider rider = RiderManager.instance.getRider(mCurItem.itemId);
				payConfig = PayConfigManager.getPayConfig(rider.unlockPayItemId);
				break;
			case PushType.Role:
				Item roleItem = ItemManager.instance.GetItem(mCurItem.itemId);
				RoleAttr roleAttr = RoleManager.instance.getRoleAttr(roleItem.itemId);
				if (roleItem.Count <= 0)
				{
					payConfig = PayConfigManager.getPayConfig(roleAttr.unlockPayConfigId);
				}
				else
				{
					if (roleItem.Level < roleAttr.maxLevel)
					{
						RoleLevelAttr roleLevelAttr = RoleManager.instance.getRoleLevelAttr(roleItem.itemId, roleItem.Level + 1);
						payConfig = PayConfigManager.getPayConfig(roleLevelAttr.upgradePayConfigId);
					}
				}
				break;
			case PushType.Skin:
				Skin data = RoleManager.instance.getSkin(mCurItem.itemId);
				payConfig = PayConfigManager.getPayConfig(data.unlockPayItemId);
				
				int skinId = RoleManager.instance.findSkinOwner(mCurItem.itemId, ref skinIndex);
				
				Item roleOwner = ItemManager.instance.GetItem(skinId);
				if (roleOwner.Count <= 0)
				{
					payConfig = null;
				}
				else
				{
					payConfig = PayConfigManager.getPayConfig(data.unlockPayItemId);
				}
				break;
			}
			RefreshPayInfof(null, "继续抢", "继续抢", mUI.mBottom.mPay);
			
			if (mType == PushType.Role && mCurItem.Count > 0)
			{
				RefreshPayInfof(payConfig, "前往升级", "升级", mUI.mBottom.mPay2);
				
			}
			else
			{
				RefreshPayInfof(payConfig, UIUtil.getPushBuyBtnText(), "拥有", mUI.mBottom.mPay2);
				
			}
		}

	}

    /// <summary>
    /// Count kept in PlayerUtils under a fixed key. OnContinue raises it on normal pages, OnBuy
    /// resets it to 0, and CheckButton compares it with ChangeButtonAfterTimes.
    /// </summary>
    int ClickChanllageTimes
    {
        set { PlayerUtils.Save("ClickChanllageTimes_pushUI", value); }
        get { return PlayerUtils.GetInt("ClickChanllageTimes_pushUI", 0); }
    }
    /// <summary>
    /// Once DataController enables the swap, the count reaches its threshold, the page is normal
    /// and change is set, the two buttons trade sprites and sides: buy moves to rightPos and
    /// continue to the mirrored position. Otherwise the default layout applies. For example, with a
    /// threshold of 3, three continues without a buy trigger the swap.
    /// </summary>
    void CheckButton(bool change, int showButtonCount)
    {
        if (DataController.instance.ChangeButtonPosition() 
            && ClickChanllageTimes >= DataController.instance.ChangeButtonAfterTimes()
            && mPageType == PushPageType.Normal && change)
        {
            UIUtil.SetButtonSprite(mUI.mBottom.btnBuy, mUI.mBottom.spBtnBuy, "btn_tran");
            UIUtil.SetButtonSprite(mUI.mBottom.btnContinue, mUI.mBottom.spBtnContinue, "tongyong_huangseanniu");
            mUI.mBottom.btnBuy.transform.localPosition = mUI.mBottom.rightPos;
            mUI.mBottom.btnContinue.transform.localPosition = mUI.mBottom.rightPos * -1;
        }
        else
        {
            UIUtil.SetButtonSprite(mUI.mBottom.btnBuy, mUI.mBottom.spBtnBuy, "tongyong_huangseanniu");
            UIUtil.SetButtonSprite(mUI.mBottom.btnContinue, mUI.mBottom.spBtnContinue, "btn_tran");
            mUI.mBottom.btnBuy.transform.localPosition = mUI.mBottom.rightPos * -1;
            mUI.mBottom.btnContinue.transform.localPosition = mUI.mBottom.rightPos;
        }
    }
	
	/// <summary>
	/// For a single role: a maxed role gets the continue button only, otherwise two buttons. An
	/// owned role below max changes the buy title and shows the levels left; with max 5 and level 2
	/// the number reads 3. The gift view checks roles GIRL + i and shows the gift model.
	/// </summary>
	void RefreshRole() {
		if (mType == PushType.RoleGift) {
			int allRoleCount = RoleManager.instance.getRoleCount();
			bool isAllGot = true;
			for (int i = 0; i < allRoleCount; i++)
			{
				Item item = ItemManager.instance.GetItem(ItemID.GIRL + i);
				if (item.Count <= 0)
				{
					isAllGot = false;
					break;
				}
			}
			if (isAllGot)
			{
				SetButton(1);
			}
			else
			{
				SetButton(2);
			}
			
			SetRoleModel(-1, -1);
		}
		else {
			RoleAttr attr = RoleManager.instance.getRoleAttr(mCurItem.itemId);
			
			SetRoleModel(mCurItem.itemId, RoleManager.instance.getSkinIDWithRoleID(mCurItem.itemId));
			
			if (mCurItem.Level >= attr.maxLevel) 
			{
				SetButton(1);
			}
			else 
			{
				if (mCurItem.Count > 0) {
					mUI.mBottom.labBuyTitle.text = "升  级";
					mUI.mBottom.rlNum.SetActive(true);
					mUI.mBottom.labNum.text = (attr.maxLevel - mCurItem.Level).ToString();
				}
				
				SetButton(2);
			}
		}
	}
	
	/// <summary>
	/// A negative roleId shows the role gift model. Otherwise the role's model is used, and whether
	/// it is a prefab decides which position set applies. SendMessage uses DontRequireReceiver, so
	/// a model without playSelectRoleAni raises no error.
	/// </summary>
	void SetRoleModel(int roleId, int skinId) {
		GameObject model = null;
		PosInfo posInfo;
		if (roleId < 0) {
			model = RoleManager.instance.getRoleGiftModel();
			posInfo = mUI.rolePos;
		}
		else {
			RoleModelItem roleModel = RoleManager.instance.getRoleModel(roleId, skinId);
			if (roleModel.isPrefab){
				model = roleModel.prefab;
				posInfo = mUI.rolePos;
			}
			else {
				model = roleModel.defaultObj.gameObject;
				posInfo = mUI.defaultRolePos;
			}
		}
		
		model.SendMessage("playSelectRoleAni", RoleManager.instance.getOldRoleID(roleId), SendMessageOptions.DontRequireReceiver);
		SetModelInfo(model, posInfo);
	}

	/// <summary>
	/// A single pet shows the continue button when owned and two buttons when not. The gift view
	/// checks pets BEAR_1 + i and shows the gift model.
	/// </summary>
	void RefreshPet() {
		if (mType == PushType.PetGift) {
			int allPetCount = PetManager.SharedPetManager().PetCount;
			bool isAllGot = true;
			for (int i = 0; i < allPetCount; i++)
			{
				Item item = ItemManager.instance.GetItem(ItemID.BEAR_1 + i);
				if (item.Count <= 0)
				{
					isAllGot = false;
					break;
				}
			}
			
			if(isAllGot)
			{
				SetButton( 1);
			}
			else
			{
				SetButton( 2);
			}
			
			
			SetPetModel(-1);
		}
		else {
			SetPetModel(mCurItem.itemId);
			
			if (mCurItem.Count > 0) {
				SetButton(1);

			}
			else {
				SetButton(2);
			}
		}
	}
	
	/// <summary>
	/// Id -1 loads the gift model. The prefab flag picks between the pet model position and the
	/// default pet position before SetModelInfo takes the object.
	/// </summary>
	void SetPetModel(int petId) {
		petModel = PetModelManager.SharedPetModelManager().loadPetModel2(petId);
		GameObject model = null;
		PosInfo posInfo;
		if (petModel.isPrefab) {
			model = petModel.prefab;
			posInfo = mUI.petModelPos;
		}
		else {
			model = petModel.defaultObj.gameObject;
			posInfo = mUI.defaultPetPos;
		}
		
		if (model != null)
		{
			model.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
		}
		SetModelInfo(model, posInfo);
	}

	/// <summary>
	/// Same button rule as pets: an owned rider gets continue only, an unowned one two buttons. The
	/// gift view checks riders HORSE + i.
	/// </summary>
	void RefreshRider() {
		if (mType == PushType.RiderGift) {
			
			int allRiderCount = RiderManager.instance.RiderCount;
			bool isAllGot = true;
			for (int i = 0; i < allRiderCount; i++)
			{
				Item item = ItemManager.instance.GetItem(ItemID.HORSE + i);
				if (item.Count <= 0)
				{
					isAllGot = false;
					break;
				}
			}
			
			if(isAllGot)
			{
				SetButton(1);
			}
			else
			{
				SetButton(2);
			}
			
			
			SetRiderModel(-1);
		}
		else {
			Rider attr = RiderManager.instance.getRider(mCurItem.itemId);
			
			SetRiderModel(mCurItem.itemId);
			
			if (mCurItem.Count > 0) {
				SetButton(1);
			}
			else {
				SetButton(2);
			}
		}
	}
	
	/// <summary>
	/// Id -1 loads the gift model. The prefab flag chooses the position set, and PlaySelectAnima is
	/// sent only when a model exists.
	/// </summary>
	void SetRiderModel(int riderId) {

		riderModel = RiderModelManager.Instance.loadRiderModel(riderId);
		GameObject model = null;
		PosInfo posInfo;
		if (riderModel.isPrefab) {
			model = riderModel.prefab;
			posInfo = mUI.riderModelPos;
		}
		else {
			model = riderModel.defaultObj.gameObject;
			posInfo = mUI.defaultRiderPos;
		}
		
		if (model != null)
		{
			model.SendMessage("PlaySelectAnima", SendMessageOptions.DontRequireReceiver);
		}
		SetModelInfo(model, posInfo);
	}

	/// <summary>
	/// Both skin fields are reset before findSkinOwner fills them. The owner role's model is shown
	/// with this skin, and an unowned skin gets two buttons.
	/// </summary>
	void RefreshSkin() {
		skinIndex = -1;
		skinRoleId = -1;
		int skinId = RoleManager.instance.findSkinOwner(mCurItem.itemId, ref skinIndex);
		skinRoleId = skinId;
		SetRoleModel(skinId, skinIndex);
		if (mCurItem.Count < 1)
		{
			SetButton(2);
		}
		else
		{
			SetButton(1);
		}
	}

    /// <summary>
    /// Shows a new instance of the equipment model, which SetModelInfo then owns and destroys when
    /// replaced. A count of 0 gets two buttons, any other count the continue button only.
    /// </summary>
    void RefreshEquip()
    {
        GameObject model = (GameObject)Instantiate(EquipmentModelManager.instance.getModel(mCurItem.itemId));
        SetModelInfo(model, mUI.equipPos);

        if (mCurItem.Count == 0)
            SetButton(2);
        else
            SetButton(1);
    }

    /// <summary>
    /// 死亡复活拒绝回调
    /// </summary>
    void BackFromResurrect()
    {
        // Refusing to revive ends the run. When MODEL_LEVEL_VALUE reads non-negative, the run is settled as
        // a failed challenge through ModelLevelManager. Otherwise the game-over panel opens and
        // the score and distance are recorded.
        UIManager.instance.HidePanel("BearGameRunPanel", false);
        UI_ModelLevelGamePanel.Hide(true,false);
		if (GameDataManager.getVali(G_DataType.MODEL_LEVEL_VALUE, false) >= 0){
			int currentMessagePoint = GameDataManager.getVali(G_DataType.ModelLevelPoint, false);
            Debug.LogError("point === " + currentMessagePoint);
			ChallengeFailedResultMessage challengeFinishedMessage = ModelLevelManager.instance.challengeFailed(currentMessagePoint);
			// m_endlessType equal to 3 is passed to gameOverAndGetReward as a flag. The failure
			// panel shows the returned message after the model-level panel values are reset.
			GameOverMessage gameOverMessage = ModelLevelManager.instance.gameOverAndGetReward(challengeFinishedMessage.targetPoint, m_endlessType == 3,false);
            UI_ModelLevelGamePanel.instance.ResetValue();
            UI_ModelLevelResultPanel.ShowFail(gameOverMessage);
		}else{
			UIManager.instance.ShowPanel("GameOverPanel", 0);
            // The score passed includes the run's additions, and the run distance is truncated to
            // an int before it is saved.
            RankManager.instance.HandlePlayerScoreOnGameOver(LTUIInterface.instance.GetPlayerRunScoreWithAdd());
            RankManager.instance.SaveDistance((int)DynamicData.RunDistance);
		}
	}
	
	
	/// <summary>
	/// Hides the texture logo and destroys the previously shown object, then takes ownership of the
	/// new one; null leaves nothing shown. NGUITools.SetLayer applies the UI layer to the object
	/// and its children. The item event handlers only act while the model container has a child.
	/// </summary>
	void SetModelInfo(GameObject model, PosInfo posInfo) {
        isSprite = false;
		mUI.spLogo.gameObject.SetActive(false);
		if (this.model != null)
		{
			Destroy(this.model);
		}
		this.model = model;
		if (model == null)
		{
			return;
		}
		NGUITools.SetLayer(model, LayerMask.NameToLayer("UI"));
		model.transform.parent = mUI.tranModelContainer;
		model.transform.localPosition = posInfo.pos;
		model.transform.localEulerAngles = posInfo.rotate;
		model.transform.localScale = Vector3.one * posInfo.size;
	}
	
    private bool isSprite = false;
	/// <summary>
	/// Loads a Texture2D from Resources under petegg/ by name and places the logo with texturePos.
	/// It destroys the current model, then applies the button count.
	/// </summary>
	void SetSprite(string spriteName, int button) {
        isSprite = true;
		mUI.spLogo.gameObject.SetActive(true);
        if (model != null)
		{
			Destroy(model);
		}
        mUI.spLogo.mainTexture = Resources.Load("petegg/" + spriteName, typeof(Texture2D)) as Texture2D;
        mUI.spLogo.transform.localScale = mUI.texturePos.size * Vector3.one;
        mUI.spLogo.transform.localPosition = mUI.texturePos.pos;
        mUI.spLogo.transform.localEulerAngles = mUI.texturePos.rotate;
		SetButton(button);
	}
	
	/// <summary>
	/// Prices follow the order coin, then diamond. A currency price shows its icon and x-amount in
	/// the first slot, and a fragment price adds owned/needed in the second. For example, diamond
	/// 50 with fragment 10 while 3 are owned shows x50 and 3 / 10. Coin 100 with diamond 50 shows
	/// only the coin price.
	/// </summary>
	void RefreshPayInfof(PayConfigItem payItem, string message, string note, PushUIPayInfo payUI) {
		payUI.labNote1.text = note;
		payUI.labNormal.text = message;
		
		if (payItem == null) {
			SetPayNormal(payUI, message);
		}
		else {
			
			bool isNormalPayObtain = false;
			bool isFragmentPayObtain = false;
			
			ItemID itemCurrency = ItemID.NONE;
			int itemNum = 0;
			//目前的优先级为:金币>钻石>人民币>碎片
			if (payItem.priceInCoin > 0) {
				itemCurrency = ItemID.COIN;
				itemNum = payItem.priceInCoin;
			}
			else if (payItem.priceInDiamond > 0) {
				itemCurrency = ItemID.DIAMOND;
				itemNum = payItem.priceInDiamond;
			}
            if (payItem.priceInMoney > 0) { isNormalPayObtain = true; }
			if (payItem.priceInFragment > 0 && payItem.buyInFragmentId > 0) {
				isFragmentPayObtain = true;
			}
			
			
			
			// With no coin or diamond price: a money price keeps the plain text and adds fragment
			// progress if any, a fragment-only price shows the fragment icon and amount in the
			// first slot, and anything else is plain text.
			if (itemCurrency == ItemID.NONE) {
				if (isNormalPayObtain) {
					payUI.rlNormal.SetActive(true);
					payUI.rlPay1.SetActive(false);
					if (isFragmentPayObtain) {
						payUI.rlPay2.SetActive(true);
						
						payUI.spCurrencyLogo2.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
						payUI.labPrice2.text = ItemManager.instance.GetItem(payItem.buyInFragmentId).Count + " / " + payItem.priceInFragment;
					}
					else {
						payUI.rlPay2.SetActive(false);
					}
				}
				else if (isFragmentPayObtain) {
					payUI.rlNormal.SetActive(false);
					payUI.rlPay1.SetActive(true);
					payUI.rlPay2.SetActive(false);
					
					payUI.spCurrencyLogo1.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
					payUI.labPrice1.text = payItem.priceInFragment.ToString();
				}
				else {
					SetPayNormal(payUI, message);
				}
			}
			else {
				payUI.rlNormal.SetActive(false);
				payUI.rlPay1.SetActive(true);
				payUI.rlPay2.SetActive(false);
				
				
				payUI.spCurrencyLogo1.spriteName = ItemManager.instance.GetItem(itemCurrency).spriteName;
				payUI.labPrice1.text = "x" + itemNum.ToString();
				
				if (isFragmentPayObtain) {
					payUI.rlPay2.SetActive(true);
					
					payUI.spCurrencyLogo2.spriteName =ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
					payUI.labPrice2.text = ItemManager.instance.GetItem(payItem.buyInFragmentId).Count + " / " + payItem.priceInFragment;
				}
			}
		}
	}
	
	/// <summary>
	/// Shows only the plain text row and hides both price slots.
	/// </summary>
	void SetPayNormal(PushUIPayInfo payUI, string message) {
		payUI.rlNormal.SetActive(true);
		payUI.rlPay1.SetActive(false);
		payUI.rlPay2.SetActive(false);
		payUI.labNormal.text = message;
	}
	
	void SetMessage(string message) {
		mUI.labMessage.text = message;
	}
	
	/// <summary>
	/// Revive pages: one button centres continue, and two buttons place buy and continue on
	/// mirrored sides. Random.Range(0, 100) &gt;= 50 then covers 50 of its 100 values, so animation
	/// and finger go to either button with equal chance. Normal pages show one centred button only:
	/// continue for 1 and buy for any other count.
	/// </summary>
	void SetButton(int buttonCount) {
		if (mPageType == PushPageType.Resurrect) {
			if (buttonCount == 1) {//只显示继续按钮
				mUI.mBottom.btnBuy.gameObject.SetActive(false);
				mUI.mBottom.btnContinue.gameObject.SetActive(true);
				mUI.mBottom.btnContinue.gameObject.transform.localPosition = Vector3.zero;
				if (mGuidManager != null && !mGuidManager.isGuiding()) {
					Animator buttonAni = mUI.mBottom.btnContinue.GetComponent<Animator>();
					if(buttonAni != null)
						buttonAni.enabled = true;
					mUI.rlFinger2.SetActive(DataController.instance.GetShowFingerInButton(false));
					mUI.rlFinger.SetActive(false);
				}
			}
			else {//两个按钮
				{
                    mUI.mBottom.btnBuy.gameObject.SetActive(true);
                    mUI.mBottom.btnContinue.gameObject.SetActive(true);
					mUI.mBottom.btnBuy.gameObject.transform.localPosition = -mUI.mBottom.rightPos;
					mUI.mBottom.btnContinue.gameObject.transform.localPosition = mUI.mBottom.rightPos;
					if (mGuidManager != null && !mGuidManager.isGuiding())
					{
						Animator buttonAni = mUI.mBottom.btnContinue.GetComponent<Animator>();
						Animator buttonAni2 = mUI.mBottom.btnBuy.GetComponent<Animator>();
						
						if (Random.Range(0, 100) >= 50)
						{

							mUI.rlFinger2.SetActive(DataController.instance.GetShowFingerInButton(false));
							mUI.rlFinger.SetActive(false);
							
							if(buttonAni != null)
								buttonAni.enabled = true;
							if(buttonAni2 != null)
								buttonAni2.enabled = false;
						}
						else
						{
							mUI.rlFinger2.SetActive(false);
							mUI.rlFinger.SetActive(DataController.instance.GetShowFingerInButton(false));
							if(buttonAni != null)
								buttonAni.enabled = false;
							if(buttonAni2 != null)
								buttonAni2.enabled = true;
						}
					}
				}
			}
		}
		else {
			if (buttonCount == 1) {
				mUI.mBottom.btnContinue.gameObject.SetActive(true);
				mUI.mBottom.btnBuy.gameObject.SetActive(false);
				mUI.mBottom.btnContinue.gameObject.transform.localPosition = Vector3.zero;
				Animator buttonAni = mUI.mBottom.btnContinue.GetComponent<Animator>();
				if(buttonAni != null)
				{
					buttonAni.enabled = true;
				}
			}
			else {
				mUI.mBottom.btnBuy.gameObject.SetActive(true);
				mUI.mBottom.btnContinue.gameObject.SetActive(false);
				mUI.mBottom.btnBuy.gameObject.transform.localPosition = Vector3.zero;
				Animator buttonAni = mUI.mBottom.btnBuy.GetComponent<Animator>();
				if(buttonAni != null)
				{
					buttonAni.enabled = true;
				}
			}
		}
	}

    #region 动画特效

    void BreathContinue()
    {
        
    }
    #endregion

    #region 响应事件
    /// <summary>
    /// Normal pages count the continue. The guide is ended first, so the later close is not
    /// blocked. On revive pages the pay intent is logged and the paid revive starts; otherwise
    /// OnClose goes to the menu or resumes.
    /// </summary>
    public void OnContinue() {


        if (mPageType == PushPageType.Normal)
        { ClickChanllageTimes += 1; }

        if (mGuidManager != null && mGuidManager.isGuiding()) { mGuidManager.SetEnd(); }

        if (mPageType == PushPageType.Resurrect) {
			DebugLog.SendButtonLog(ButtonID.复活按钮);
            LogSender.SaveIntentPayInfo(PayReason.UnlockRole, (int)ItemID.RESURRECT_SKILL, RoleManager.instance.curRoleID, 8, PayPos.复活界面购买, "");
            LTUIInterface.instance.PayPlayerResurrection();
        }else 
            OnClose();
    }

	/// <summary>
	/// Ignored while the endless type is 1; otherwise the same as OnBuy.
	/// </summary>
	public void OnBuy1(){

        if (m_endlessType == 1) return;

		OnBuy();

	}

    /// <summary>
    /// Logs the click, then for each type logs a pay intent tagged with the page position and
    /// starts the payment. Unlocks and upgrades go through the matching dealPay; bundles, Prop and
    /// skin gifts go through StartPayByTag with OnGiftResult as callback. Bundle and Prop intents
    /// use negative ids in place of an item.
    /// </summary>
    public void OnBuy() {
		
        if (mPageType == PushPageType.Normal)
        { ClickChanllageTimes = 0; }
		
		if(mPageType == PushPageType.Resurrect)
		{
			DebugLog.SendButtonLog(ButtonID.复活购买按钮);
		}
		else
		{
			DebugLog.SendButtonLog(ButtonID.结算推送购买按钮);
		}

        switch (mType) {
		case PushType.Role:
			// An owned role below max opens the in-game upgrade, passing the guide state only on
			// revive pages; a maxed role does nothing. An unowned role is unlocked at its minimum
			// level.
			if (mCurItem.Count > 0) {
				bool mIsGuiding = false;
				if (mPageType == PushPageType.Resurrect){
					mIsGuiding = mGuidManager.isGuiding();
				}
				RoleAttr attr = RoleManager.instance.getRoleAttr(mCurItem.itemId);
				if (mCurItem.Level < attr.maxLevel ){
                    UpgradeInGame.Show(mCurItem.itemId, mIsGuiding);
				}
			}
			else {
                if (mPageType == PushPageType.Resurrect)
                {
                    LogSender.SaveIntentPayInfo(PayReason.UnlockRole, mCurItem.itemId, -1, -1, PayPos.复活界面购买, "");
                }
                else
                {
                    LogSender.SaveIntentPayInfo(PayReason.UnlockRole, mCurItem.itemId, -1, -1, PayPos.结算界面购买, "");
                }
                RoleAttr attr = RoleManager.instance.getRoleAttr(mCurItem.itemId);
                PayConfigItem payConfig = PayConfigManager.getPayConfig(attr.unlockPayConfigId);
                RoleUpgradeManager.dealPay(payConfig, (ItemID)mCurItem.itemId, attr.minLevel, DealRoleReason.Unlock, false);
			}
			break;
		case PushType.Pet:
			if (mCurItem.Count > 0) {
                if (mPageType == PushPageType.Resurrect)
                {
					LogSender.SaveIntentPayInfo(PayReason.UpgradePet, mCurItem.itemId, mCurItem.Level + 1, -1, PayPos.复活界面购买, "");
                }
                else
                {
					LogSender.SaveIntentPayInfo(PayReason.UpgradePet, mCurItem.itemId, mCurItem.Level + 1, -1, PayPos.结算界面购买, "");
                }
				// A pet upgrade takes its price from the config of the current level and raises
				// the pet to Level + 1.
				PetLevelConfig levelCfg = PetManager.SharedPetManager().GetPetLevelConfig(mCurItem.itemId, mCurItem.Level);
				PayConfigItem payConfig = PayConfigManager.getPayConfig(levelCfg.upgradePayConfigId);
				PetUpgradeManager.dealPay(payConfig, (ItemID)mCurItem.itemId, mCurItem.Level + 1, DealPetReason.Upgrade, false);
			}
			else {
                if (mPageType == PushPageType.Resurrect)
                {
                    LogSender.SaveIntentPayInfo(PayReason.UnlockRole, mCurItem.itemId, -1, -1, PayPos.复活界面购买, "");
                }
                else
                {
                    LogSender.SaveIntentPayInfo(PayReason.UnlockRole, mCurItem.itemId, -1, -1, PayPos.结算界面购买, "");
                }
				PetConfig petCfg = PetManager.SharedPetManager().GetPetConfig(mCurItem.itemId);
				PayConfigItem payConfig = PayConfigManager.getPayConfig(petCfg.unlockPayConfigId);
				PetUpgradeManager.dealPay(payConfig, (ItemID)mCurItem.itemId, petCfg.m_InitLevel, DealPetReason.Unlock, false);
			}
			break;
		case PushType.Rider:
			if (mCurItem.Count > 0) {
                if (mPageType == PushPageType.Resurrect)
                {
					LogSender.SaveIntentPayInfo(PayReason.UpgradePet, mCurItem.itemId, mCurItem.Level + 1, -1, PayPos.复活界面购买, "");
                }
                else
                {
					LogSender.SaveIntentPayInfo(PayReason.UpgradePet, mCurItem.itemId, mCurItem.Level + 1, -1, PayPos.结算界面购买, "");
                }
                RiderLevelConfig levelCfg = RiderManager.instance.getRiderLevelCfg(mCurItem.itemId, mCurItem.Level);
				PayConfigItem payConfig = PayConfigManager.getPayConfig(levelCfg.upgradePayConfigId);
				RiderUpgradeManager.dealPay(payConfig, (ItemID)mCurItem.itemId, mCurItem.Level + 1, DealRiderReason.Upgrade, false);
			}
			else {
                if (mPageType == PushPageType.Resurrect)
                {
                    LogSender.SaveIntentPayInfo(PayReason.UnlockRole, mCurItem.itemId, -1, -1, PayPos.复活界面购买, "");
                }
                else
                {
                    LogSender.SaveIntentPayInfo(PayReason.UnlockRole, mCurItem.itemId, -1, -1, PayPos.结算界面购买, "");
                }
                Rider rider = RiderManager.instance.getRider(mCurItem.itemId);
				PayConfigItem payConfig = PayConfigManager.getPayConfig(rider.unlockPayItemId);
				RiderUpgradeManager.dealPay(payConfig, (ItemID)mCurItem.itemId, rider.minLevel, DealRiderReason.Unlock, false);
			}
			break;
		case PushType.Skin:
			// A skin is unlocked directly when its owner role is owned or the channel differs from
			// the one compared against. Its price comes from the skin at skinIndex in the owner's
			// skinIds. Otherwise the gift tag uses the offset from ItemID.SKIN; for example, SKIN
			// + 4 gives skingift_4.
			if (ItemManager.instance.GetItem(skinRoleId).Count > 0 || GameDataManager.getCurrentChannel()!= GameChannel.LanbeRen)
            {
                if (mPageType == PushPageType.Resurrect)
                {
					LogSender.SaveIntentPayInfo(PayReason.UnlockRole, mCurItem.itemId, 1, -1, PayPos.复活界面购买, "");
                }
                else
                {
					LogSender.SaveIntentPayInfo(PayReason.UnlockRole, mCurItem.itemId, 1, -1, PayPos.结算界面购买, "");
                }
				RoleAttr skinRoleAttr = RoleManager.instance.getRoleAttr(skinRoleId);
                int skinPicId = skinRoleAttr.skinIds[skinIndex];
                Skin data = RoleManager.instance.getSkin(skinPicId);
                PayConfigItem payConfig = PayConfigManager.getPayConfig(data.unlockPayItemId);

                SkinUpgradeManager.dealPay(payConfig, (ItemID)mCurItem.itemId, 1, DealSkinReason.Unlock);
			}
			else {
                if (mPageType == PushPageType.Resurrect)
                {
					LogSender.SaveIntentPayInfo(PayReason.UnlockRole, mCurItem.itemId, 1, -2, PayPos.复活界面购买, "");
                }
                else
                {
					LogSender.SaveIntentPayInfo(PayReason.UnlockRole, mCurItem.itemId, 1, -2, PayPos.结算界面购买, "");
                }
				PaymentManager.instance.StartPayByTag(-1, "skingift_" + (mCurItem.itemId - (int)ItemID.SKIN), 1, OnGiftResult);
			}
			break;
		case PushType.PetGift:
			
            if (mPageType == PushPageType.Resurrect)
            {
				LogSender.SaveIntentPayInfo(PayReason.UnlockRole, -(int)ItemID.BEAR_1, 1, -1, PayPos.复活界面购买, "");
            }
            else
            {
				LogSender.SaveIntentPayInfo(PayReason.UnlockRole, -(int)ItemID.BEAR_1, 1, -1, PayPos.结算界面购买, "");
            }
			PaymentManager.instance.StartPayByTag(-1, "petgift", 1, OnGiftResult);
			
			break;
		case PushType.RiderGift:
			
	        if (mPageType == PushPageType.Resurrect)
	        {
				LogSender.SaveIntentPayInfo(PayReason.UnlockRole, -(int)ItemID.HORSE, 1, -1, PayPos.复活界面购买, "");
	        }
	        else
	        {
				LogSender.SaveIntentPayInfo(PayReason.UnlockRole, -(int)ItemID.HORSE, 1, -1, PayPos.结算界面购买, "");
	        }
			PaymentManager.instance.StartPayByTag(-1, "ridergift", 1, OnGiftResult);
			
            break;
		case PushType.RoleGift:
			
            if (mPageType == PushPageType.Resurrect)
            {
				LogSender.SaveIntentPayInfo(PayReason.UnlockRole, -(int)ItemID.GIRL, 1, -1, PayPos.复活界面购买, "");
            }
            else
            {
				LogSender.SaveIntentPayInfo(PayReason.UnlockRole, -(int)ItemID.GIRL, 1, -1, PayPos.结算界面购买, "");
            }
			PaymentManager.instance.StartPayByTag(-1, "rolegift", 1, OnGiftResult);
			
            break;
        case PushType.Prop:

            if (mPageType == PushPageType.Resurrect)
            {
				LogSender.SaveIntentPayInfo(PayReason.UnlockRole, -99, 1, -1, PayPos.复活界面购买, "");
            }
            else
            {
				LogSender.SaveIntentPayInfo(PayReason.UnlockRole, -99, 1, -1, PayPos.结算界面购买, "");
            }
			PaymentManager.instance.StartPayByTag(-1, "propgift", 1, OnGiftResult);
			
            break;
        case PushType.Equip:
            if (mCurItem.Count > 0)
            {
                if (mPageType == PushPageType.Resurrect)
                {
					LogSender.SaveIntentPayInfo(PayReason.UnlockRole, mCurItem.itemId, -1, -1, PayPos.复活界面购买, "");
                }
                else
                {
					LogSender.SaveIntentPayInfo(PayReason.UnlockRole, mCurItem.itemId, -1, -1, PayPos.结算界面购买, "");
                }
                // An owned equipment takes its price from the config of level Level + 1 and is
                // raised to that level. An unowned one is unlocked at level 1.
                EquipmentLevel levelCfg = EquipmentManage.instance.getEquipmentLevel(mCurItem.itemId, mCurItem.Level + 1);
                PayConfigItem payConfig = PayConfigManager.getPayConfig(levelCfg.upgradePayConfigId);
                EquipmentUpgradeManager.dealPay(payConfig, (ItemID)mCurItem.itemId, mCurItem.Level + 1, DealEquipmentReason.Upgrade, false);
            }
            else
            {
                if (mPageType == PushPageType.Resurrect)
                {
					LogSender.SaveIntentPayInfo(PayReason.UnlockRole, mCurItem.itemId, -1, -1, PayPos.复活界面购买, "");
                }
                else
                {
					LogSender.SaveIntentPayInfo(PayReason.UnlockRole, mCurItem.itemId, -1, -1, PayPos.结算界面购买, "");
                }
                Equipment equipment = EquipmentManage.instance.getEquipment(mCurItem.itemId);
                PayConfigItem payConfig = PayConfigManager.getPayConfig(equipment.unlockPayConfigId);
                EquipmentUpgradeManager.dealPay(payConfig, (ItemID)mCurItem.itemId, 1, DealEquipmentReason.Unlock, false);
            }

            break;
        }
    }
			
    /// <summary>
    /// On a successful payment, runs OnBuy again for the current offer; a failed payment does
    /// nothing.
    /// </summary>
    private void OnPayForPropResult(bool result, int param1, int param2) {
        if (result) {
            OnBuy();
        }
    }
	/// <summary>
	/// On success, each pet, role or rider in the bundle that has no count is added, with roles and
	/// riders raised to their minimum level. The first pet or rider becomes active if none is. For
	/// example, with pets BEAR_1 to BEAR_1 + 2 and only the first owned, the other two are added.
	/// On failure nothing happens.
	/// </summary>
	private void OnGiftResult(bool result, int param1, int param2) {
		if (result) {
		    int count = 0;
		    switch (mType) {
		    case PushType.PetGift:
		        count = PetManager.SharedPetManager().PetCount;
                for (int i = 0; i < count; i++)
                {
                    if (ItemManager.instance.GetItem(ItemID.BEAR_1 + i).Count <= 0)
                    {
                        PetAttribute attr = PetManager.SharedPetManager().GetPetAttribute((int)ItemID.BEAR_1 + i);
                        ItemManager.instance.AddItem(ItemID.BEAR_1 + i, 1);
                    }
                }
                if (PetManager.SharedPetManager().m_OnBoatPetId < 0)
                {
                    PetManager.SharedPetManager().m_OnBoatPetId = (int)ItemID.BEAR_1;
                }
		        break;
		    case PushType.RoleGift:
		        count = RoleManager.instance.getRoleCount();
                for (int i = 0; i < count; i++)
                {
                    if (ItemManager.instance.GetItem(ItemID.GIRL + i).Count <= 0)
                    {
                        RoleAttr attr = RoleManager.instance.getRoleAttr((int)ItemID.GIRL + i);
						ItemManager.instance.AddItem(ItemID.GIRL + i, 1);
                        ItemManager.instance.UpgradeItemTo(ItemID.GIRL + i, attr.minLevel);
                    }
                }
		        break;
		    case PushType.RiderGift:
		        count = RiderManager.instance.RiderCount;
                for (int i = 0; i < count; i++)
                {
                    if (ItemManager.instance.GetItem(ItemID.HORSE + i).Count <= 0)
                    {
                        Rider attr = RiderManager.instance.getRider((int)ItemID.HORSE + i);
                        ItemManager.instance.AddItem(ItemID.HORSE + i, 1);
                        ItemManager.instance.UpgradeItemTo(ItemID.HORSE + i, attr.minLevel);
                    }
                }
                if (RiderManager.instance.curRiderId < 0)
                {
                    RiderManager.instance.curRiderId = (int)ItemID.HORSE;
                }
                break;
            case PushType.Prop:
                // The revive prop pack grants a resurrect skill and revives immediately. The
                // return skips the close or refresh below.
                if (isResurrectPropGift)
                {
                    ItemManager.instance.AddItem(ItemID.RESURRECT_SKILL,1);
                    LTUIInterface.instance.PlayerResurrection();
                    return;
                }
                break;
			case PushType.Skin:
				RoleAttr roleAttr = RoleManager.instance.getRoleAttr(skinRoleId);
				if (roleAttr.SelectedSkin < 0) {
					roleAttr.SelectedSkin = skinIndex;
				}
				break;
			}
			// Normal pages close after a successful purchase. Revive pages refresh instead, so the
			// revive offer stays on screen.
			if(mPageType != PushPageType.Resurrect)
			{
				OnClose();
			}
			else
			{
				RefreshPage();
			}
        }
    }
    /// <summary>
    /// Runs only while a model is under the container and the changed item is the one shown. It
    /// refreshes the page, equips what was bought, and closes normal pages. A pet is put on board
    /// and a rider made current when none is active, or always on normal pages. Note the pet test
    /// is below zero and the rider test is zero or below.
    /// </summary>
    public void OnItemCountEvent(object sender, GameEvent evt)
    {
        if (mUI.tranModelContainer.childCount <= 0)
        {
            return;
        }
        
        ItemCountChangeEvent countEvent = (ItemCountChangeEvent)evt;
		if (mCurItem != null && (int)countEvent.itemId == mCurItem.itemId)
		{
			RefreshPage();

            switch (mType)
            {
				case PushType.Pet:
					{
					if (PetManager.SharedPetManager().m_OnBoatPetId < 0)
					{
						PetManager.SharedPetManager().m_OnBoatPetId = message.petId;
					}
					else
					{
						if (mPageType != PushPageType.Resurrect)
						{
							PetManager.SharedPetManager().m_OnBoatPetId = message.petId;
						}
					}
					break;
					}
                case PushType.Rider:
                    {
                        if (RiderManager.instance.curRiderId <= 0)
                        {
                            RiderManager.instance.curRiderId = message.riderId;
                        }
                        else
                        {
                            if (mPageType != PushPageType.Resurrect)
                            {
                                RiderManager.instance.curRiderId = message.riderId;
                            }
						}
									
					}
					break;
                case PushType.Role: break;
				// The skin is selected on its owner role only if that role is owned.
				case PushType.Skin:
					int id = -1;
					int roleId = RoleManager.instance.findSkinOwner(message.skinId, ref id);
					RoleAttr attr = RoleManager.instance.getRoleAttr(roleId);
					if (ItemManager.instance.GetItem(roleId).Count > 0)
					{
						attr.SelectedSkin = id;
					}
					break;
                case PushType.PetGift:
                    if (PetManager.SharedPetManager().m_OnBoatPetId < 0)
                    {
                        PetManager.SharedPetManager().m_OnBoatPetId = (int)ItemID.BEAR_1;
                    }
                    else
                    {
                        if (mPageType != PushPageType.Resurrect)
                        {
                            PetManager.SharedPetManager().m_OnBoatPetId = (int)ItemID.BEAR_1;
                        }
                    }
					break;
				case PushType.RoleGift: break;
				case PushType.RiderGift:
					{
					if (RiderManager.instance.curRiderId <= 0)
					{
						RiderManager.instance.curRiderId = (int)ItemID.HORSE;
					}
					else
					{
						if (mPageType != PushPageType.Resurrect)
						{
							RiderManager.instance.curRiderId = (int)ItemID.HORSE;
						}
					}
					break;
					}
			}
			
			if(mPageType != PushPageType.Resurrect)
			{
				OnClose();
			}
            }
        }
		
		/// <summary>
		/// Unlike the count event, this never closes the page. On revive pages it advances the
		/// guide past step 1 when the upgraded item is ItemID.GIRL, and it refreshes the page when
		/// the upgraded item is the one shown.
		/// </summary>
		public void OnItemUpgradeEvent(object sender, GameEvent evt){
			if (mUI.tranModelContainer.childCount <= 0)
			{
				return;
			}
			ItemUpgradeEvent countEvent = (ItemUpgradeEvent)evt;
			Item item = ItemManager.instance.GetItem(countEvent.itemId);
			if(mPageType == PushPageType.Resurrect){
				if(countEvent.itemId == ItemID.GIRL){
					if(mGuidManager != null && mGuidManager.isGuiding())
						if(mGuidManager.curStep == 1){
							mGuidManager.ShowNextStep();
						}
				}
			}
			if (mCurItem != null && (int)countEvent.itemId == mCurItem.itemId) {
				RefreshPage();
			}
			
			
		}
	
	/// <summary>
	/// Order matters: the guide blocks closing on revive pages, the layout this page was shown on is
	/// hidden (the second one only for revive pages in endless types 1 and 2), and only then does
	/// control go to resume, revive refusal or the menu.
	/// </summary>
	public void OnClose(){
        // With test set, the page ignores every close request.
        if (test) return;
		
		//死亡界面指引未结束
		if (mPageType == PushPageType.Resurrect && 
		    mGuidManager != null && mGuidManager.isGuiding())
		{
			return;
		}
		
		// Drops any pending delayed call to ShowCloseBtn, so the close widget cannot appear after
		// the page is gone.
		CancelInvoke("ShowCloseBtn");
        // The ternary turns every non-revive page into case 0, so those always hide Name even in
        // endless types 1 and 2.
        switch (mPageType == PushPageType.Resurrect ? m_endlessType : 0)
        {
            case 1:
            case 2:
                UIManager.instance.HidePanel(c_name, true);
                break;
            default:
                UIManager.instance.HidePanel(Name, true);
                break;
        }
			
			if (isPayDialog)
			{
				LTUIInterface.instance.ResumeGame();
			}
			else
			{
				if (mPageType == PushPageType.Resurrect){
					BackFromResurrect();
				}else{
					LTUIInterface.instance.GotoMenuScene(isWin);
				}
			}
	}
	
	public void onClickUpgrade() {
	}

	/// <summary>
	/// Keeps the current role if it can still level up. Otherwise it picks uniformly among roles
	/// GIRL + i below max level, whether owned or not, and returns the current role when none is
	/// left. For example, if only GIRL + 1 and GIRL + 3 qualify, each has a 50% chance.
	/// </summary>
	int getValidateRoleId() {
		int rid = RoleManager.instance.curRoleID;
		RoleAttr attr = RoleManager.instance.getRoleAttr(rid);
		if (ItemManager.instance.GetItem(rid).Level < attr.maxLevel) {
			return rid;
		}
		else {
			List<int> lowLevel = new List<int>();
			int roleCount = RoleManager.instance.getRoleCount();
			for (int i = 0; i < roleCount; i++)
			{
				attr = RoleManager.instance.getRoleAttr((int)ItemID.GIRL + i);
				if (ItemManager.instance.GetItem(ItemID.GIRL + i).Level < attr.maxLevel) {
					lowLevel.Add((int)ItemID.GIRL + i);
				}
			}
			
			if (lowLevel.Count == 0) {
				return rid;
			}
			else {
				return lowLevel[Random.Range(0, lowLevel.Count)];
			}
		}
	}

	/// <summary>
	/// Tries an unowned skin of the current role, then the first other role in index order that has
	/// one. If every skin is owned, it draws from all skins of all roles, owned ones included.
	/// </summary>
	int getValidateSkinId() {
		int skinId = -1;
		int rid = RoleManager.instance.curRoleID;
		skinId = FindRoleValidateSkin(rid);
		
		
		int roleCount = RoleManager.instance.getRoleCount();
		if (skinId < 0){
			for (int i = 0; i < roleCount; ++i){
				if ((int)ItemID.GIRL + i == rid){
					continue;
				}
				
				skinId = FindRoleValidateSkin((int)ItemID.GIRL + i);
				if (skinId > 0){
					break;
				}
			}
		}
		
		if (skinId < 0) {
			List<int> lowLevel = new List<int>();
			
			for (int i = 0; i < roleCount; ++i){
				
				RoleAttr attr = RoleManager.instance.getRoleAttr((int)ItemID.GIRL + i);
				for (int j = 0, len = attr.skinIds.Count; j < len; ++j) {
					lowLevel.Add((int)ItemID.SKIN + attr.skinIds[j]);
				}
			}
			skinId = lowLevel[Random.Range(0, lowLevel.Count)];
			
		}
		
		
		return skinId;
	}

	/// <summary>
	/// Skin item ids are ItemID.SKIN plus each entry of skinIds. It returns a random unowned one,
	/// or -1 when the role has no unowned skin.
	/// </summary>
	int FindRoleValidateSkin(int roleId) {
		RoleAttr attr = RoleManager.instance.getRoleAttr(roleId);
		List<int> notGot = new List<int>();
		for (int i = 0, len = attr.skinIds.Count; i < len; i++)
		{
			if (ItemManager.instance.GetItem(ItemID.SKIN + attr.skinIds[i]).Count <= 0)
			{
				notGot.Add((int)ItemID.SKIN + attr.skinIds[i]);
			}
		}
		if (notGot.Count == 0)
		{
			return -1;
		}
		return notGot[Random.Range(0, notGot.Count)];
	}

	/// <summary>
	/// The current rider is kept only if its id is strictly above ItemID.HORSE and it is below max
	/// level, so the base rider never passes. Otherwise it draws from unowned riders, or from all
	/// riders when every one is owned. For example, if only HORSE + 2 is unowned it is returned.
	/// </summary>
	int getValidateRiderId() {
		int rid = GameDataManager.getCurrentRiderId();
		Rider attr = RiderManager.instance.getRider(rid);
		if (rid > (int)ItemID.HORSE && ItemManager.instance.GetItem(rid).Level < attr.maxLevel) {
			return rid;
		}
		else {
			List<int> notGot = new List<int>();
			int allRoleCount = RiderManager.instance.RiderCount;
			for (int i = 0; i < allRoleCount; i++)
			{
				if (ItemManager.instance.GetItem(ItemID.HORSE + i).Count <= 0)
				{
					notGot.Add((int)ItemID.HORSE + i);
				}
			}
			if (notGot.Count == 0){
				for (int i = 0; i < allRoleCount; i++){
					notGot.Add((int)ItemID.HORSE + i);
				}
			}
			
			return notGot[Random.Range(0, notGot.Count)];
		}
	}

	/// <summary>
	/// Collects candidate types: each bundle with something missing, and Role, Skin or Rider when
	/// the picked id is unowned. If none qualify, it uses Role, Pet, Rider and Skin. The draw is
	/// uniform, and the result replaces message with the matching id; Pet stores the role id. For
	/// example, with one pet missing and all else owned, the list holds only PetGift.
	/// </summary>
	public PushType getRandomPushMessage() {
		List<PushType> pushType = new List<PushType>();
		
		
		int validateRoleId = getValidateRoleId();//获取当前角色的id,如果当前角色的可以没有完成用当前的，如果当前角色已经是满级，选择其他能升级的角色。
		// All three pickers run before the candidates are known, so each consumes its random draws
		// even when its type is not offered.
		int validateRiderId = getValidateRiderId();
		int validateSkinId = getValidateSkinId();
		
		bool isGetRoles = true;
		bool isGetPets = true;
		bool isGetRiders = true;
		
		int newCount = RiderManager.instance.RiderCount;
		for (int i = 0; i < newCount; i++)
		{
			if (ItemManager.instance.GetItem(ItemID.HORSE + i).Count <= 0)
			{
				isGetRiders = false;
				break;
			}
		}
		
		if (!isGetRiders)
		{
			pushType.Add(PushType.RiderGift);
		}
		
		int newCount1 = PetManager.SharedPetManager().PetCount;
		for (int i = 0; i < newCount1; i++)
		{
			if (ItemManager.instance.GetItem(ItemID.BEAR_1 + i).Count <= 0)
			{
				isGetPets = false;
				break;
			}
		}
		
		if (!isGetPets)
		{
			pushType.Add(PushType.PetGift);
		}

		int newCount2 = RoleManager.instance.getRoleCount();
		for (int i = 0; i < newCount2; i++)
		{
			if (ItemManager.instance.GetItem(ItemID.GIRL + i).Count <= 0)
			{
				isGetRoles = false;
				break;
			}
		}
		
		if (!isGetRoles)
		{
			pushType.Add(PushType.RoleGift);
		}
		
		if (validateRoleId > 0) {
			if (ItemManager.instance.GetItem(validateRoleId).Count <= 0){
				pushType.Add(PushType.Role);
			}
		}
		if (validateSkinId > 0) {
			if (ItemManager.instance.GetItem(validateSkinId).Count <= 0){
				pushType.Add(PushType.Skin);
			}
		}
		if (validateRiderId > 0) {
			if (ItemManager.instance.GetItem(validateRiderId).Count <= 0){
				pushType.Add(PushType.Rider);
			}
		}
		if (pushType.Count == 0)
		{
			pushType.Add(PushType.Role);
			pushType.Add(PushType.Pet);
			pushType.Add(PushType.Rider);
			pushType.Add(PushType.Skin);
		}
		
		
		PushType type = pushType[Random.Range(0, pushType.Count)];
		message = new PushMessage();
		switch (type)
		{
			case PushType.Role://随机给买家推送角色，用当前角色较低的等级可以升级的角色
			case PushType.Pet:
				message.roleId = validateRoleId;
				break;
			case PushType.Rider:
				message.riderId = validateRiderId;
				break;
			case PushType.Skin:
				message.skinId = validateSkinId;
				break;
		}
		return type;
	}

    #endregion
}
