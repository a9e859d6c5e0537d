/*
 * Runs the in-run HUD of a Unity game built on NGUI-style widgets. It refreshes the coin, score,
 * diamond, heart and prop labels, and it operates the role skill, equipment, rider and role-switch
 * buttons, whose cooldowns are absolute DynamicData.RunTime deadlines. Start and OnEnable
 * subscribe to GameEventDispatcher events that trigger label refreshes. OnEnable reads the game
 * mode into m_endlessType, which decides the panels, rank rows and buy-role button shown. Update
 * then advances prop cooldowns, fill amounts, click markers, the progress slider and the rank rows
 * every frame. Pickup rewards play as coroutines that lerp a sprite to a HUD icon before crediting
 * the item or data value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class GameRunUI : MonoBehaviour
{
    public TweenAlpha m_flashSprite;

    [HideInInspector]
    public Camera _camera;

    /// <summary>
    /// Assigned in Awake, so it points at whichever GameRunUI awoke last; other scripts reach the
    /// HUD through it.
    /// </summary>
    public static GameRunUI instance;
    /// <summary>
    /// Heart sprites in display order; RefreshBloods lights index i only while i is below curLife.
    /// </summary>
    public List<UISprite> spBloods;
    public GameObject[] boxObjects;
    public UILabel shieldNum;
    public UILabel magnetNum;
    public UILabel doublecoinNum;
    /// <summary>
    /// Flush sets maxLife and curLife to the role level from GetRoleLevel; OnPlayerHurt later
    /// overwrites curLife alone.
    /// </summary>
    private int maxLife;
    private int curLife;
    /// <summary>
    /// Static, so it outlives this component; switchRole swaps it with m_oldRoleID, and Flush
    /// resets it from RoleManager.
    /// </summary>
    private static int roleId;
    public UILabel currentCoin;
    public UILabel currentScore;
    public UILabel currentDiamond;
    public UILabel currentDistance;

    public GameObject Gold50Particle;
    public GameObject Gold100Particle;
    public GameObject BrokeSmoke;
    public GameObject distancePanel;
    public UILabel distanceLabel;
    public GameObject doubleCoinObj;
    public UISprite coinObj;

    public UISprite toyCardSprite;

    //神奇宝贝动画资源
    public GameObject goldIcon;
    public GameObject bxIcon;

    public float clickUsefulDistance = 100.0f;
    public UISprite baoxiangSprite;
    public UISprite bingganSprite;
    public UISprite coinBagSprite;
    public UISprite propItemSprite;
    public UISprite xiaobaiSprite;
    public UILabel bxNumLabel;
    public UISprite magnetSprite;
    public UISprite shieldSprite;
    public UISprite rideSharkSprite;
    public GameObject sharkPanel;
    public GameObject[] sharkIcons;
    public GameObject targetPet;
    public UILabel targetDistance;

    //buff cd
    public UISprite DoubleCoinIcon;
    public UISprite MagnetCDIcon;
    public UISprite ShieldCDIcon;
    public UISprite SharkCDIcon;
    [HideInInspector]
    public Vector3 playerPositionInScreen;
    Camera Cam;
    public UILabel addCoinLabel;
    LTUIInterface ltuiInterface;

    //蓝里路PET
    public Vector3 targetEnemyPosition;
    public GameObject targetEnemy;
    public UILabel enenyDistance;
    //点击判定
    public GameObject clickPrefab;
    public Transform clickParent;
    //空白动画
    public LTAlphaAnima blankAnima;
    //水动画
    public LTAlphaAnima waterAnima;
    //遮挡要用的全部黑
    public LTAlphaAnima blackAnima;
    //特效
    public GameObject[] effection;
    /// <summary>
    /// Rank rows for mode 2; updateRank indexes them in parallel with the rows of getRankInfo, and
    /// row 3 always shows the player's own head sprite.
    /// </summary>
    public List<RankData> m_listRank;
    //排名 前进长度
    public float m_lengthRank;
    //排名位置
    public Vector3 m_vec3Rank;
    //排名移动的速度.
    public float m_speedRank;
    //分段展示的数值
    public int m_redPaperShow = 20;
    public UILabel m_labelRadPaperDistance;
    public UISprite spSkillLogo;
    public UISprite spCDLogo;
    public GameObject rlLock;
    public UISprite spFinger;
    public UIButton btnSkill;
    public GameObject rlPetSkill;
    public GuidUI mGuidUI;
    public UISkillManager mUISkillManager;

    /// <summary>
    /// Broadcast configs filtered by initTips for the current mode; showPlayerTips picks one at
    /// random each cycle.
    /// </summary>
    private List<BigWheelBroadCastConfig> m_listTips;
    public GameObject m_objectRedPaperTipsObject;

    public GameObject heartEffect;//回復心星動畫
    public Vector3[] heartEffectPosition;
    public float heartWidth = 400f;
    private int heartDesDimensionX = 0;
    private float heartBackCurDimensionX = 0f;
    private float heartBeforeCurDimensionX = 0f;
    private float heartMoveSpeed = 100f;
    /// <summary>
    /// Static item of the current role; its Level minus one indexes the per-level cooldown and
    /// duration lists of the skills.
    /// </summary>
    private static Item mItem;
    private static RoleAttr roleAttr;

    public GameObject rlProps;

    public UISprite m_skillSprite;
    public UIButton m_buttonEquipmentSkill;
    public UISprite m_spriteEquipmentSkill;
    public UIButton m_buttonRiderSkill;
    public UISprite m_spriteRiderSkill;
    public UISprite m_spriteEndless;
    public UILabel m_labelEndless;
    public GameObject m_objectPrefab;

    public GameObject m_objectRedPaper;
    public UILabel m_labelRedPaper;


    public GameObject m_objectChest;
    //是否购买装备.
    bool m_isBuyEquipment = false;

    public GameObject m_objectFinger;
    bool m_isEuqipmentTeach = false;

    //体验
    public UISlider m_sliderCalls;
    //进度移动的速度.
    public float m_speedCallsProgress;
    //提示人物购买短信时间
    public float m_tipsMinTime;
    public float m_tipsMaxTime;
    public UILabel m_labelTips;
    /// <summary>
    /// Multiplier for the ShowDistancePanel threshold; OnEnable resets it to 1 and each opening of
    /// the panel rewrites it.
    /// </summary>
    int m_redPaperShowProgress;

    public GameObject m_objectCalls;
    public GameObject m_objectBox;

    /// <summary>
    /// Role offered by the buy or relay button; switchRole trades it with roleId, so a second
    /// switch returns to the first role.
    /// </summary>
    private int m_oldRoleID;
    public UIButton m_buttonBuyRole;
    public UISprite m_spriteRole;
    public UILabel m_labelRole;
    public UISprite m_spriteSwitchRole;
    /// <summary>
    /// RunTime before which switchRole returns without acting; also the deadline for the
    /// switch-role fill sprite.
    /// </summary>
    float m_switchRoleTime;
    /// <summary>
    /// Count shown in the endless label; depending on mode it is either incremented locally or
    /// reloaded from the DEATH_NUM statistic.
    /// </summary>
    int m_endlessNumber;
    public UISprite spPropLogo;
    public ComboUI mCombo;
    public UISprite m_skillProgress;
    public float m_switchRoleCDTime;

    /// <summary>
    /// Rebuilt by fromUI_getDropCalls on every call; it is null once the threshold in that method
    /// is reached.
    /// </summary>
    public int[] m_dorpCalls;
    /// <summary>
    /// The CDTime fields hold cooldown lengths used as fill denominators; the matching time fields
    /// hold the absolute RunTime at which each cooldown ends.
    /// </summary>
    float m_skillCDTime = 0;
    float m_equipmentCDTime = 0;
    bool m_isEquipmentSkill;
    bool m_isRiderSkill;

    /// <summary>
    /// Static ids reset to -1 by initSkill; -1 means no skill found.
    /// </summary>
    static int m_skillID1 = -1;
    static int m_skillID2 = -1;
    //天赋展示
    public UILabel m_labelRadePaperShowTips;
   
    /// <summary>
    /// The single floating tip label currently alive; showViewTips1 and OnDisable destroy it before
    /// it is replaced or left behind.
    /// </summary>
    UILabel ul;

    /// <summary>
    /// Persisted in PlayerPrefs as 1 or 0; a missing key reads as true because the default passed
    /// to GetInt is 1.
    /// </summary>
    public static bool s_skillResurrect
    {
        get
        {
            return PlayerPrefs.GetInt("s_skill_Resurrect_", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("s_skill_Resurrect_", value ? 1 : 0);
        }
    }

    /// <summary>
    /// While the CALLS_NUM statistic is below 70, builds a fresh nine-entry array summing to 15 and
    /// shuffles it with five random pair swaps. A pair may pick the same index twice, which makes
    /// that swap a no-op. From 70 upward the field becomes null and null is returned.
    /// </summary>
    public int[] fromUI_getDropCalls()
    {
        if (!(GameDataManager.getVali (G_DataType.STATISTICS, (int)StatisticsKeyType.CALLS_NUM) >= 70)) {
             m_dorpCalls = new int[]{ 3, 3, 2, 2, 1, 1, 1, 1, 1};
            for (int i = 0; i < 5; i++) {
                int first = UnityEngine.Random.Range(0,m_dorpCalls.Length);
                int second = UnityEngine.Random.Range (0, m_dorpCalls.Length);
                int tmp = m_dorpCalls [first];
                m_dorpCalls [first] = m_dorpCalls [second];
                m_dorpCalls [second] = tmp;

            }
        } else {
             m_dorpCalls = null;
        }
       
        return m_dorpCalls;
    }


    /// <summary>
    /// Loads the level-indexed duration and cooldown from m_skill1, so mItem.Level must be at least
    /// 1 and within both lists. For example, a cooldown of 10 used at RunTime 30 sets
    /// m_skillUsetime to 40; Update keeps the button disabled until RunTime passes 40. Update also
    /// recomputes the fill each frame, so the zero written here lasts at most one frame.
    /// </summary>
    public void OnClickSkill()
    {
        m_skill1 .duration = m_skill1 .durationList [mItem.Level - 1];
        m_skillCDTime = m_skill1.cdTimeList[mItem.Level - 1];
        m_skillUsetime = DynamicData.RunTime + m_skillCDTime;
        m_skillProgress.fillAmount = 0;        
		LTUIInterface.instance.mInf.UseRoleSkill (m_skillID1, true);

    }

    float m_skillUsetime = 0;
    float m_equipmentTime = 0;
    float m_riderTime = 0;
    float m_riderCDTime = 0;
    /// <summary>
    /// Clearing the flag also performs the equipment action right away. onClickEquipment runs after
    /// the flag is false, so it takes the teach or normal branch rather than the purchase alert.
    /// The equipment stream id for the role is then saved and EquipmentUpdateEvent is broadcast.
    /// </summary>
    public void setBuyEquipment(bool bl)
    {
        m_isBuyEquipment = bl;
        if (!bl)
        {
            onClickEquipment();
            int id = EquipmentManage.instance.getEquipmentStream(roleId);
            GameDataManager.setVal(G_DataType.ACCESSORIES_ADV, id);
            GameEventDispatcher.dispatcherEvent(null, new EquipmentUpdateEvent());
        }
    }
    
    /// <summary>
    /// Three paths, all gated by m_isEquipmentSkill, which Update sets once RunTime reaches
    /// m_equipmentTime. The teach path resumes the paused game before using the skill. The purchase
    /// path only pauses and offers the exclusive equipment. The normal path uses the skill or shows
    /// a failure alert.
    /// </summary>
    public void onClickEquipment()
    {
        if (m_isEquipmentSkill)
        {
            if (m_isEuqipmentTeach)
            {
                LTUIInterface.instance.ResumeGame();
                EquipmentManage.instance.initSkillV2();
                int itemID = EquipmentManage.instance.getEquipmentItemIDTeach(roleId);
                // UseRoleSkill is first called with false and, only when that returns true, called
                // again with true after the cooldown is recorded. A false result leaves the finger
                // and dim overlay visible.
                if (LTUIInterface.instance.mInf.UseRoleSkill(itemID,false))
                {
                    m_objectFinger.SetActive(false);
                    blankAnima.gameObject.SetActive(false);
                    SkillV2 tmpSkillV2 = SkillConfigManager.getSkill(itemID);
                    // Cooldown bookkeeping: with cdTime 8 at RunTime 20, m_equipmentTime becomes
                    // 28 and the fill sprite runs from 1 down to 0 over those 8 seconds.
                    m_equipmentTime = DynamicData.RunTime + tmpSkillV2.cdTime;
                    m_equipmentCDTime = tmpSkillV2.cdTime;
					LTUIInterface.instance.mInf.UseRoleSkill (itemID, true);
                }
            }
            else if(m_isBuyEquipment)
            {
                int exclusiveEquipID = EquipmentManage.instance.getExclusiveEquipID(roleId);
                Item item = ItemManager.instance.GetItem(exclusiveEquipID);
                // The alert is shown only when PauseGame reports success, so a failed pause leaves
                // the game running with no view.
                if (ltuiInterface.PauseGame())
                    UILockEquipmentAlertView.Show (item.itemId);
            }
            else
            {
                EquipmentManage.instance.initSkillV2();
                int itemID = EquipmentManage.instance.getEquipmentItemID(roleId);
                if (LTUIInterface.instance.mInf.UseRoleSkill(itemID,false))
                {
                    SkillV2 tmpSkillV2 = SkillConfigManager.getSkill(itemID);
                    m_equipmentTime = DynamicData.RunTime + tmpSkillV2.cdTime;
                    m_equipmentCDTime = tmpSkillV2.cdTime;
					LTUIInterface.instance.mInf.UseRoleSkill (itemID, true);
                }
                else
                {
                    UIManager.instance.showAlertTip("暂时无法使用！");
                }
            }
        }
        else
        {
            UIManager.instance.showAlertTip("冷却中，暂时无法使用！");
        }
    }
    string s_redDontUseTips = "该技能无法使用";
    /// <summary>
    /// Mode 2 always refuses the rider skill. Otherwise the skill must be off cooldown and accepted
    /// by UseDriverSkill before the cooldown is taken from the current rider's configured skill.
    /// </summary>
    public void onClickRiderSkill()
    {
        if (m_endlessType == 2)
        {
            UIManager . instance . showAlertTip (s_redDontUseTips);
        }
        else
        {
            if (m_isRiderSkill)
            {
                if (LTUIInterface.instance.mInf.UseDriverSkill(RiderManager.instance.curRiderSkillID))
                {                    
                    RiderManager.instance.initRiderSkill();
                    Rider rider = RiderManager.instance.getRider(RiderManager.instance.curRiderId);
                    SkillV2 tmpSkillV2 = SkillConfigManager.getSkill(rider.skillId);
                    m_riderTime = DynamicData.RunTime + tmpSkillV2.cdTime;
                    m_riderCDTime = tmpSkillV2.cdTime;
                }
                else
                {
                    UIManager.instance.showAlertTip("暂时无法使用！");
                }
            }
            else
            {
                UIManager.instance.showAlertTip("冷却中，暂时无法使用！");
            }
        }
    }

    /// <summary>
    /// Replaces any previous tip label with a fresh clone of the template under the same parent and
    /// transform. The text holds for one second, then rises 200 units while fading over 0.2 seconds
    /// before the clone is destroyed.
    /// </summary>
    IEnumerator showViewTips1(string st)
    {
        // A coroutine stopped mid-way by showViewTips leaves its clone alive in ul; this removes
        // it before the new clone is made.
        if (ul != null) { 
            Destroy(ul.gameObject);
            ul = null;
        }

        ul = Instantiate(m_labelRadePaperShowTips) as UILabel;
        ul.gameObject.SetActive(true);
        ul.transform.parent = m_labelRadePaperShowTips.transform.parent;

        ul.transform.localScale = m_labelRadePaperShowTips.transform.localScale;
        ul.transform.localPosition = m_labelRadePaperShowTips.transform.localPosition;
        ul.transform.localRotation = m_labelRadePaperShowTips.transform.localRotation;
        ul.text = st;

        yield return new WaitForSeconds(1f);

        Vector3 mv = ul.transform.localPosition;
        mv.y += 200;
        TweenPosition.Begin(ul.gameObject, 0.2f, mv);
        TweenAlpha.Begin( ul.gameObject, 0.2f, 0 );

        yield return new WaitForSeconds(0.2f);
        Destroy(ul.gameObject);
        ul = null;
    }

    public void showViewTips(string st)
    {
        // Starting and stopping by string name lets the previous run be cancelled, so only one tip
        // animation is active at a time.
        StopCoroutine("showViewTips1");
        StartCoroutine("showViewTips1", st);
    }

    /// <summary>
    /// Rebuilds the static skill state, then applies the per-level cooldown and duration to the
    /// passive skill only where the lists are long enough for the current level. It shows an alert
    /// naming that skill's item, or an empty alert when no skill id is above zero. The returned id
    /// is -1 when the role has no matching skill.
    /// </summary>
    public static int getPassiveSkillID()
    {
        initSkill();
        if (m_skillID2 != -1)
        {
            if (m_skill2.cdTimeList.Count > mItem.Level - 1)
                m_skill2.cdTime = m_skill2.cdTimeList[mItem.Level - 1];

            if (m_skill2.durationList.Count > mItem.Level - 1)
                m_skill2.duration = m_skill2.durationList[mItem.Level - 1];
        }
        string info = "";
        if (m_skillID2 > 0)
        {
            SkillV2 tmpSkillV2 = SkillConfigManager.getSkill(m_skillID2);
            Item item = ItemManager.instance.GetItem(tmpSkillV2.itemID);
            info = "触发了" + item.name+"技能";
        }
        UIManager.instance.showAlertTip(info);
        return m_skillID2;
    }

    void setSkillUse()
    {
        m_skillButton.enabled = true;
    }

    /// <summary>
    /// Resets both ids to -1, then reloads the current role's attributes and item. The scan over
    /// skillInfoIds keeps the last skill whose initiative equals 1. When none matches, m_skill2
    /// keeps its previous object, but m_skillID2 stays -1, and callers test the id first.
    /// </summary>
    static void initSkill()
    {
        m_skillID2 = m_skillID1 = -1;
        roleAttr = RoleManager.instance.getRoleAttr(RoleManager.instance.curRoleID);

        mItem = ItemManager.instance.GetItem(RoleManager.instance.curRoleID);
        for (int i = 0; i < roleAttr.skillInfoIds.Count; i++)
        {
            SkillV2 tmpSkillV2 = SkillConfigManager.getSkill(roleAttr.skillInfoIds[i]);
            if (tmpSkillV2 .initiative == 1)
            {
                m_skillID2 = tmpSkillV2.skillID;
                m_skill2 = tmpSkillV2;
            }
        }
    }

    static SkillV2 m_skill1;
    static SkillV2 m_skill2;
    public UIButton m_skillButton;
    int getRoleSkillID()
    {
        return 1;
    }

    /// <summary>
    /// Awake runs before any other script's Start, so instance is available to them from the first
    /// frame.
    /// </summary>
    void Awake()
    {
        DebugLog.SendPageLog(PageID.运行界面);
        instance = this;
    }

    /// <summary>
    /// These four listeners live from Start to OnDestroy, while EquipCreatedEvent is added and
    /// removed in OnEnable and OnDisable, so it is only heard while the HUD is enabled. The prop
    /// manager and static skills are prepared before the skill button is hidden.
    /// </summary>
    void Start()
    {
        GameEventDispatcher.addListener("G_CollectionCoinEvent", OnCoinCollectEvent);
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeEvent);
        GameEventDispatcher.addListener("PickUpPetEvent", OnPickUpPetEvent);
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
        InitPropManager();
        initSkill();
        initSKillUI();
    }
    bool m_isFirstTimeRandk;
    int m_endlessType;

    void initSKillUI()
    {
        m_skillButton.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Registers exactly three props in order (magnet, double coin, shield), each tied to its
    /// cooldown sprite and count label, and counts them in propCount. Update ticks only the first
    /// propCount entries of PropManger.items. The closing HideBreath call starts the alternating
    /// breath-animation cycle.
    /// </summary>
    void InitPropManager()
    {
        PropManger.Clear();

        PropItem item = new PropItem();
        item.itemId = ItemID.MAGNET;
        item.type = PropType.Magnet;
        item.spLogo = MagnetCDIcon;
        item.labPropNum = magnetNum;
        item.Reset();
        PropManger.AddPropItem(item);
        propCount++;

        PropItem item2 = new PropItem();
        item2.itemId = ItemID.DOUBLE_COIN;
        item2.type = PropType.DoubleCoin;
        item2.spLogo = DoubleCoinIcon;
        item2.labPropNum = doublecoinNum;
        item2.Reset();
        PropManger.AddPropItem(item2);
        propCount++;

        PropItem item3 = new PropItem();
        item3.itemId = ItemID.SHIELD;
        item3.type = PropType.Shield;
        item3.spLogo = ShieldCDIcon;
        item3.labPropNum = shieldNum;
        item3.Reset();
        PropManger.AddPropItem(item3);
        propCount++;

        HideBreath();
    }

    /// <summary>
    /// Both pending Invokes of the breath cycle are cancelled first, since each half of that cycle
    /// reschedules the other.
    /// </summary>
    void OnDestroy()
    {
        CancelInvoke("RandomBreath");
        CancelInvoke("HideBreath");

        GameEventDispatcher.removeListener("G_CollectionCoinEvent", OnCoinCollectEvent);
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChangeEvent);
        GameEventDispatcher.removeListener("PickUpPetEvent", OnPickUpPetEvent);
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
    }

    /// <summary>
    /// Stops the tip loop and any floating tip, destroying its label so no half-faded clone remains
    /// when the HUD is re-enabled.
    /// </summary>
    public void OnDisable()
    {
        GameEventDispatcher.removeListener("EquipCreatedEvent", OnEquipCreate);
        StopCoroutine("showPlayerTips");

        StopCoroutine("showViewTips1");
        if (this.ul != null) {            
            Destroy(ul.gameObject);
            ul = null;
        }

    }

    /// <summary>
    /// Resets the HUD for a new run every time it is enabled. ltuiInterface is assigned before
    /// Flush, which reads the role level through it. The mode value read from GameDataManager then
    /// decides every mode-specific panel below.
    /// </summary>
    public void OnEnable()
    {
        ModelLevelUIController.ModelLevelImpl.setGameBuyShow(false);
        GameEventDispatcher.addListener("EquipCreatedEvent", OnEquipCreate);
        m_objectFinger.SetActive(false);
        m_isEuqipmentTeach = false;
        _camera = Camera.main;
        InitTrail(); ltuiInterface = LTUIInterface.instance;
        // The skill manager is built only on the first enable and then kept; later enables reuse
        // it, and Flush resets it to -1.
        if (mUISkillManager == null)
        {
            mUISkillManager = new UISkillManager();
            mUISkillManager.Init(btnSkill, spSkillLogo, spCDLogo, spFinger, rlLock);
            mUISkillManager.InitIsGuid();

            //原终身技能
            mUISkillManager.Reset(-1);

            mUISkillManager.cdRemain = 0;
            mUISkillManager.isCDing = false;
        }
        InitHideObeject();
        Flush();
        Bezier.init();

        //体验
        m_endlessType = GameDataManager.getVali(G_DataType.GAME_MODEL, false);
        m_endlessNumber = 0;
        m_objectRedPaper.SetActive(m_endlessType == 2);
        Item item;
        // Modes 0, 1 and 2 show the endless sprite and counter, starting from the country item and
        // a count of 0; other modes hide them.
        if (m_endlessType == 1 || m_endlessType == 2 || m_endlessType == 0)
        {
            m_spriteEndless.gameObject.SetActive(true);
            m_labelEndless.gameObject.SetActive(true);
            item = ItemManager.instance.GetItem(CallsManager.instance.getCountryID());
            m_spriteEndless.spriteName = item.spriteName;

            m_labelEndless.text = getShowString(0);
        }
        else
        {
            m_spriteEndless.gameObject.SetActive(false);
            m_labelEndless.gameObject.SetActive(false);
        }
        //红包体验...
        if (m_endlessType == 2 || m_endlessType == 3)
        {
            ModelLevelMessage message = ModelLevelManager.instance.getModelLevelMessage();
            m_objectChest.SetActive(!(message.levelType == 9));
        }
        //体验
        m_sliderCalls.gameObject.SetActive(m_endlessType == 1);
        m_sliderCalls.value = 0;

        btnSkill.gameObject.SetActive(false);
        targetEnemy.SetActive(false);
        print("enemy hide");

        //初始化道具
        PropManger.Reset();
        mGuidUI.InitShowCount();
        mGuidUI.InitHasGuid();
        mGuidUI.isTimeSlow = false;
        spFinger.gameObject.SetActive(false);

        Cam = Camera.main;
        HideDistancePanel();
        RefreshCollectCoin();
        UpdateDiamond();
        canPlayCard = true;
        enenyDistance.gameObject.SetActive(false);
        playerPositionInScreen = new Vector3((float)Screen.width / 2, (float)Screen.height * 2 / 5, 0);
        print("gamerun onenable end");
        if (m_skill1 != null)
        {
            item = ItemManager.instance.GetItem(m_skill1.itemID);
            m_skillSprite.spriteName = item.spriteName;
        }
        
        // Item 808 is cached for the red paper button. A one-time grant of 5 is guarded by a saved
        // flag that defaults to 1 and is written as 0 before the items are added, so later enables
        // skip it.
        m_redPaperNumber = ItemManager.instance.GetItem(808);
        bool b = PlayerUtils.GetInt("free_red_boom_", 1) ==1;
        if (b)
        {
            PlayerUtils.Save("free_red_boom_", 0);
            ItemManager.instance.AddItem(m_redPaperNumber.itemId, 5);
        }
        refreshRedPaper();
        refreshSkillButton();
        foreach (RankData ra in m_listRank)
        {
            ra.objectContain.SetActive(m_endlessType == 2);
        }
        // Row 3 always shows the player's head, built from the role id. For example, role 102
        // yields "herohead_3".
        m_listRank[3].headIcon.spriteName = "herohead_" + (1 + RoleManager.instance.curRoleID - 100);

        // The random broadcast loop runs only in modes -1, 0 and 1; OnDisable stops it.
        if (m_endlessType == 1 || m_endlessType == 0 || m_endlessType == -1)
        {
            m_listTips = new List<BigWheelBroadCastConfig>();
            initTips();
            StartCoroutine("showPlayerTips");
            
        }
        m_labelRadPaperDistance.gameObject.SetActive(m_endlessType == 2);
        m_labelTips.gameObject.SetActive(false);
        // Per-run resets: the distance threshold starts at one step, and both equipment and rider
        // skills start as usable.
        m_redPaperShowProgress = 1;
        m_isEquipmentSkill = true;
        m_isRiderSkill = true;

        //大转盘
        m_isFirstTimeRandk = true;

        if (m_endlessType == 1)//体验
        {
            m_objectBox.SetActive(false);
            m_objectCalls.SetActive(true);
        }
        else
        {
            m_objectCalls.SetActive(false);
            m_objectBox.SetActive(true);
        }
        LogHelper.intance.gameModel = m_endlessType;
        // Mode 2 shows the buy button only while the current role is not owned. Modes -1 and 0
        // always show it as a relay to the next unlockable role. Every other mode hides it.
        switch(m_endlessType)
        {
            case 2: //红包
                item = ItemManager.instance.GetItem(RoleManager.instance.curRoleID);
                m_buttonBuyRole.gameObject.SetActive(item.Count <= 0);
                m_spriteRole.spriteName = item.spriteName;
                m_labelRole.text = "帮你抢";
                break;
            case -1:
            case 0: //无、花费限制
                m_oldRoleID = RoleManager.instance.getUnlockRoleID();
                item = ItemManager.instance.GetItem(m_oldRoleID);
                m_buttonBuyRole.gameObject.SetActive(true);
                m_spriteRole.spriteName = item.spriteName;
                m_labelRole.text = "接 力";
                break;
            default:
                m_buttonBuyRole.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Ignored unless the game is in its running state. In modes -1 and 0, setRelay(false) acts as
    /// a gate. An unowned relay role pauses the run and opens the purchase view with argument 2. An
    /// owned one switches immediately and then calls setRelay(true). Mode 2 pauses and opens the
    /// purchase view for the current role with argument 1. All other modes do nothing.
    /// </summary>
    public void OnClickBuyRole()
    {
        if (!LTUIInterface.instance.IsGameRunState())
        {
            return;
        }
        switch (m_endlessType)
        {
            case -1:
            case 0://无、接力
                if (LTUIInterface.instance.mInf.setRelay(false))
                {
                    Item item = ItemManager.instance.GetItem(m_oldRoleID);
                    if (item.Count <= 0)
                    {
                        LTUIInterface.instance.SaveGameStateAndPause();
                        LTUIInterface.instance.PauseGame();
                        UIGameBuyRole.Show(m_oldRoleID, 2);
                    }
                    else
                    {
                        switchRole();
                        LTUIInterface.instance.mInf.setRelay(true);
                    }
                }
                else
                {
                    UIManager.instance.showAlertTip("请稍后!");
                }
                break;
            case 2://红包
                LTUIInterface.instance.SaveGameStateAndPause();
                LTUIInterface.instance.PauseGame();
                UIGameBuyRole.Show(RoleManager.instance.curRoleID, 1);
                break;
        }
    }

    //切换角色
    public void switchRole()
    {
        // Switches within m_switchRoleCDTime of the last one are dropped without feedback.
        if(DynamicData.RunTime <= m_switchRoleTime){
            return;
        }
        // Swapping rather than overwriting lets the button alternate between the two roles.
        int tmpRoleID = roleId;
        roleId = m_oldRoleID;
        m_oldRoleID = tmpRoleID;
        roleAttr = RoleManager.instance.getRoleAttr(roleId);
        mItem = ItemManager.instance.GetItem(roleId);

        // The new role's level is written to both ROLE_LEVEL and ORIGINAL_ROLE_LEVEL, which
        // UpdateHearts reads.
        RoleManager.instance.curRoleID = roleId;
        GameDataManager.setVal(G_DataType.ROBOT_ID, PetManager.SharedPetManager().m_OnBoatPetId);
        GameDataManager.setVal(G_DataType.ROLE_LEVEL, mItem.Level);
        GameDataManager.setVal(G_DataType.ORIGINAL_ROLE_LEVEL, mItem.Level);

        //装备技能
        int configItemLevel = EquipmentManage.instance.getEquipmentStream(roleId);
        GameDataManager.setVal(G_DataType.ACCESSORIES_ADV, configItemLevel);
        //刷新按钮状态
        Item item = ItemManager.instance.GetItem(m_oldRoleID);
        m_buttonBuyRole.gameObject.SetActive(true);
        m_spriteRole.spriteName = item.spriteName;
        // Zeroing the equipment deadline makes the new role's equipment usable immediately, while
        // the switch cooldown starts now for the fill sprite.
        m_equipmentTime = 0;
        m_switchRoleTime = DynamicData.RunTime + m_switchRoleCDTime;
        refreshSkillButton();

        // Same rule as initSkillButton: outside the teaching flow, the purchase path is armed only
        // when the role has an exclusive equipment with zero owned.
        if (m_isEuqipmentTeach)
        {
            m_isBuyEquipment = false;
        }
        else
        {
            m_isBuyEquipment = false;
            int exclusiveEquipID = EquipmentManage.instance.getExclusiveEquipID(roleId);
            if (exclusiveEquipID != -1)
            {
                Item item1 = ItemManager.instance.GetItem(exclusiveEquipID);
                if (item1.Count == 0)
                {
                    m_isBuyEquipment = true;
                }
            }
        }
    }
 
    void showLabel()
    {
        
      StartCoroutine("showLabel1");
    }

    /// <summary>
    /// After 0.1 seconds, spawns the tip prefab under this object at height 450.6 with a fixed
    /// message. It holds for 4 seconds, then moves to height 1000 while fading over 0.5 seconds,
    /// and is destroyed.
    /// </summary>
    IEnumerator showLabel1()
    {
        yield return new WaitForSeconds (0.1f);

        GameObject tmpGameObject = gameObject;
        GameObject obj = Instantiate (m_objectRedPaperTipsObject) as GameObject;
        obj.transform.parent = tmpGameObject.transform;
        obj.transform.localPosition = new Vector3 (0, 450.6f, 0);
        obj.transform.localScale = Vector3.one;
        obj.transform.localRotation = Quaternion.identity;
		UILabel label = obj.GetComponent<UILabel>();
        label.text = "为了公平起见\n所有明星都不可使用技能";
        yield return new WaitForSeconds(4);

        TweenPosition.Begin(label.gameObject, 0.5f, new Vector3(0, 1000, 0));
        TweenAlpha.Begin(label.gameObject, 0.5f, 0);
        yield return new WaitForSeconds(0.5f);
        Destroy(label.gameObject);


    }
    /// <summary>
    /// Ids 4, 3 and 20 map to the double coin, shield and magnet privilege counts; any other id
    /// returns 0.
    /// </summary>
    public int getPrivilegePropNumber(int id)
    {
        int number = 0;
        Privilege privilege = PrivilegeManage.instance.getPrivilegeAward();
        switch (id)
        {
            case 4://4.基础双倍
                number = privilege.doubleCoinNum;
                break;
            case 3://护盾
                number = privilege.shildNum;
                break;
            case 20://吸铁石
                number = privilege.magnetNum;
                break;
        }
        return number;
    }

    /// <summary>
    /// Writes one privilege count by id and saves the award back; unknown ids save it unchanged.
    /// </summary>
    public void setPrivilegePropNumber(int id, int number)
    {
        Privilege privilege = PrivilegeManage.instance.getPrivilegeAward();
        switch (id)
        {
            case 4://4.基础双倍
                privilege.doubleCoinNum = number;
                break;
            case 3://护盾
                privilege.shildNum = number;
                break;
            case 20://吸铁石
                privilege.magnetNum = number;
                break;
        }
        PrivilegeManage.instance.setPrivilegeAward(privilege);
    }

    /// <summary>
    /// Mode -1 is matched as competition version 0, so modes -1 and 0 share the same broadcast
    /// entries.
    /// </summary>
    void initTips()
    {
        int competitionVersion = m_endlessType == -1 ? 0 : m_endlessType;
        foreach (BigWheelBroadCastConfig config in UIBigWheelManager.instance.bwBroadCastConfigList)
        {
            if (config.competition_version == competitionVersion)
            {
                m_listTips.Add(config);
            }
        }
    }

    /// <summary>
    /// Loops until stopped. Each cycle waits a random float time between m_tipsMinTime and
    /// m_tipsMaxTime. Only with internet access it shows one random config, prefixed by a random
    /// integer from 1000 to 9998, and replays the label's legacy animation.
    /// </summary>
    IEnumerator showPlayerTips()
    {
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(m_tipsMinTime, m_tipsMaxTime));

            if (AldeniaManager.instance.aldeniaSDK.IsHaveInternet)
            {
                
                BigWheelBroadCastConfig config = m_listTips[UnityEngine.Random.Range(0, m_listTips.Count)];
                m_labelTips.gameObject.SetActive(true);
                m_labelTips.text = "玩家:*******" + UnityEngine.Random.Range(1000, 9999) + config.desc + config.itemname;
        
                m_labelTips.animation.Play();
            }

        }
    }

    /// <summary>
    /// Ride equipment is ignored. For other equipment, a successful pause starts the teaching flow:
    /// the finger and an 80%-alpha blank overlay appear, and the game-buy view is pointed at the
    /// role's exclusive equipment. m_equipmentTime is set to the current RunTime, so the skill is
    /// ready at once while its cooldown length is already loaded for the fill.
    /// </summary>
    void OnEquipCreate(object sender, GameEvent evt)
    {
        bool isRide = (evt as EquipCreatedEvent).isRide;
        if (!isRide)
        {
            if (ltuiInterface.PauseGame())
            {
                m_objectFinger.SetActive(true);
                blankAnima.enabled = false;
                blankAnima.GetComponent<UISprite>().alpha = 0.8f;
                blankAnima.gameObject.SetActive(true);
                m_isEuqipmentTeach = true;
                ModelLevelUIController.ModelLevelImpl.setGameBuyID(EquipmentManage.instance.getExclusiveEquipID(roleId));
                ModelLevelUIController.ModelLevelImpl.setGameBuyShow(true);
                int itemID = EquipmentManage.instance.getEquipmentItemIDTeach(roleId);
                SkillV2 tmpSkillV2 = SkillConfigManager.getSkill(itemID);
                m_equipmentTime = DynamicData.RunTime;
                m_equipmentCDTime = tmpSkillV2.cdTime;
            }
            // Runs whether or not the pause succeeded, so the purchase path is disarmed either
            // way.
            m_isBuyEquipment = false;
        }
    }

    /// <summary>
    /// Only modes 0, 1 and 2 produce text; mode -1 and any other value yield an empty string.
    /// </summary>
    string getShowString(int number)
    {
        Item item = ItemManager.instance.GetItem(CallsManager.instance.getCountryID());
        string str = "";
        switch (m_endlessType)
        {
            case 0:
                str = item.name + "X" + number;
                break;
            case 1:
                str = "话费:" + number + "元";
                break;
            case 2:
                str = "红包:" + number + "元";
                break;
        }
        return str;
    }


    /// <summary>
    /// initSkillV2 runs before the exclusive equipment lookup. The equipment button is shown only
    /// when an exclusive id exists, and all four button states plus the Background child take that
    /// item's sprite. The rider button only receives sprites here; its visibility is set in
    /// initSkillButton.
    /// </summary>
    void refreshSkillButton()
    {
        EquipmentManage.instance.initSkillV2();

        int exclusiveEquipID = EquipmentManage.instance.getExclusiveEquipID(roleId);
        if (exclusiveEquipID != -1)
        {
            m_buttonEquipmentSkill.gameObject.SetActive(true);
            Item item = ItemManager.instance.GetItem(exclusiveEquipID);
            m_buttonEquipmentSkill.normalSprite = item.spriteName;
            m_buttonEquipmentSkill.disabledSprite = item.spriteName;
            m_buttonEquipmentSkill.hoverSprite = item.spriteName;
            m_buttonEquipmentSkill.pressedSprite = item.spriteName;
            UISprite spriteBackground = m_buttonEquipmentSkill.transform.FindChild("Background").GetComponent<UISprite>();
            spriteBackground.spriteName = item.spriteName;
        }
        else
        {
            m_buttonEquipmentSkill.gameObject.SetActive(false);
        }
        RiderManager.instance.initRiderSkill();
        if (RiderManager.instance.curRiderId != -1)
        {
            Item item = ItemManager.instance.GetItem(RiderManager.instance.curRiderId);
            m_buttonRiderSkill.normalSprite = item.spriteName;
            m_buttonRiderSkill.disabledSprite = item.spriteName;
            m_buttonRiderSkill.hoverSprite = item.spriteName;
            m_buttonRiderSkill.pressedSprite = item.spriteName;
            UISprite spriteBackground = m_buttonRiderSkill.transform.FindChild("Background").GetComponent<UISprite>();
            spriteBackground.spriteName = item.spriteName;
        }
    }

    public void refreshRedPaper()
    {
        m_labelRedPaper.text = "X" + m_redPaperNumber.Count;
    }

    //初始化需要隐藏的对象
    void InitHideObeject()
    {
        distancePanel.SetActive(false);
        toyCardSprite.gameObject.SetActive(false);
        baoxiangSprite.gameObject.SetActive(false);
        bingganSprite.gameObject.SetActive(false);
        coinBagSprite.gameObject.SetActive(false);
        propItemSprite.gameObject.SetActive(false);
        xiaobaiSprite.gameObject.SetActive(false);
        mGuidUI.rlContent.SetActive(false);
    }

    /// <summary>
    /// Each call refreshes a single shared timestamp. The HideTrail coroutine started here hides
    /// the effect only if no newer call came within 0.09 seconds. For example, calls at 1.00 and
    /// 1.05 keep it visible at 1.10, and the second call's check at 1.15 hides it.
    /// </summary>
    public void SetTrail(Vector3 position, int trailId = 0)
    {
        effection[trailId].SetActive(true);
        effection[trailId].transform.localPosition = position;
        traiShowTime = Time.time;
        StartCoroutine(HideTrail(trailId));
    }

    //隐藏拖尾特效
    float traiShowTime;
    void InitTrail()
    {
        for (int i = 0; i < effection.Length; i++)
        {
            effection[i].SetActive(false);
        }
    }
    IEnumerator HideTrail(int trailId)
    {
        yield return new WaitForSeconds(0.1f);
        if (Time.time - traiShowTime > 0.09f)
        {
            effection[trailId].SetActive(false);
        }
    }

    //以下用于暗雷关卡三的计数.
    void ShowDistancePanel(int miter)
    {
        if (miter > m_redPaperShowProgress * m_redPaperShow)
        {
            m_redPaperShowProgress = miter % m_redPaperShow;
            distancePanel.SetActive(true);
            TweenPosition[] tps = distancePanel.GetComponents<TweenPosition>();
            foreach(TweenPosition tp in tps){
                tp.ResetToBeginning();
                tp.enabled = true;
            }
            distanceLabel.text = miter + "元";
        }
    }

    /// <summary>
    /// The animation speed is minus one over time, so 0.5 seconds gives -2; a time of zero gives
    /// negative infinity under float division.
    /// </summary>
    public void ShowBlankView(float time)
    {
        Debug.LogError("ShowBlankView");
        if(blankAnima != null){
            blankAnima.startSpeed = -1 / time;
            blankAnima.reset();
            blankAnima.startIntro(false);
        }
    }

    public void ShowBlackView(float time)
    {
        Debug.LogError("ShowBlackView");
        if(blackAnima != null){
            blackAnima.startSpeed = -1 / time;
            blackAnima.reset();
            blackAnima.startIntro(false);
        }
    }

    /// <summary>
    /// Only modes -1 and 0 count locally; each call adds one and spawns the popup for the country
    /// item.
    /// </summary>
    public void ShowEndlessTarget()
    {
        switch (m_endlessType)
        {
            case -1:
            case 0:
                m_endlessNumber++;
                //执行缩小动画
                setEndlessObjectPrefabByIItemID(CallsManager.instance.getCountryID());
                break;

        }
    }
    /// <summary>
    /// The count is reloaded from the DEATH_NUM statistic rather than incremented, then the popup
    /// for item 2007 is spawned and the distance threshold is checked.
    /// </summary>
    public void showEndlessTargetCalls(int num)
    {
        m_endlessNumber = GameDataManager.getVali(G_DataType.STATISTICS, (int)StatisticsKeyType.DEATH_NUM);
        setEndlessObjectPrefabByIItemID(2007, num);
        ShowDistancePanel(m_endlessNumber);
    }
    /// <summary>
    /// Adds num to statistics keys 0, 1 and 2, which is three keys in total.
    /// </summary>
    public void addCallsNumber(int num)
    {
        for (int i = 0; i <= 2; i++)
        {
            GameDataManager.addVal(G_DataType.STATISTICS, i, num);
        }
    }

    public void showEndlessTargetRed(int num)
    {

        m_endlessNumber = GameDataManager.getVali(G_DataType.STATISTICS, (int)StatisticsKeyType.DEATH_NUM);
        setEndlessObjectPrefabByIItemID(2008, num);
        ShowDistancePanel(m_endlessNumber);
    }



    /// <summary>
    /// Clones the template as a sibling with the same local transform and activates it;
    /// endShowEndlessTarget destroys the clone.
    /// </summary>
    GameObject getEndlessObjectPrefab()
    {
        GameObject tmpGameObect = Instantiate(m_objectPrefab) as GameObject;
        tmpGameObect.transform.parent = m_objectPrefab.transform.parent;
        tmpGameObect.transform.localPosition = m_objectPrefab.transform.localPosition;
        tmpGameObect.transform.localScale = m_objectPrefab.transform.localScale;
        tmpGameObect.transform.localRotation = m_objectPrefab.transform.localRotation;
        tmpGameObect.SetActive(true);
        return tmpGameObect;
    }

    /// <summary>
    /// Also switches the persistent endless sprite to this item. Items 2007 and 2008 use the item
    /// name with tip style 1; every other item uses a fixed label with style 2.
    /// </summary>
    void setEndlessObjectPrefabByIItemID(int id, int num = 1)
    {
        GameObject gb = getEndlessObjectPrefab();
        Item item = ItemManager.instance.GetItem(id);
        UISprite sprite = gb.GetComponent<UISprite>();
        sprite.spriteName = item.spriteName;
        UILabel label = gb.GetComponentInChildren<UILabel>();
        label.text = item.name + "X" + num;
        m_spriteEndless.spriteName = item.spriteName;
        if (item.itemId == 2007 || item.itemId == 2008)
            MethodHelper.showTipMessage(item.name, num.ToString(), 1);
        else
        {
            MethodHelper.showTipMessage("兑换券", num.ToString(), 2);
        }
    }

    /// <summary>
    /// Destroys the finished popup, re-shows the counter, and refreshes it per mode. Modes 1 and 2
    /// reload the count from DEATH_NUM first.
    /// </summary>
    public void endShowEndlessTarget(GameObject obj)
    {
        m_spriteEndless.gameObject.SetActive(true);
        m_labelEndless.gameObject.SetActive(true);
        Destroy(obj);
        switch (m_endlessType)
        {
            case -1:
            case 0:
                setObjectEndlessWithItemID(CallsManager.instance.getCountryID());
                break;
            case 1://话费
                m_endlessNumber = GameDataManager.getVali(G_DataType.STATISTICS, (int)StatisticsKeyType.DEATH_NUM);
                setObjectEndlessWithItemID(2007);
                break;
            case 2://红包
                m_endlessNumber = GameDataManager.getVali(G_DataType.STATISTICS, (int)StatisticsKeyType.DEATH_NUM);
                setObjectEndlessWithItemID(2008);
                break;
        }
    }
    void setObjectEndlessWithItemID(int id)
    {
        Item item = ItemManager.instance.GetItem(id);
        m_spriteEndless.spriteName = item.spriteName;
        m_labelEndless.text = getShowString(m_endlessNumber);
    }
    public void syncEndlessRed()
    {
        m_endlessNumber = GameDataManager.getVali(G_DataType.STATISTICS, (int)StatisticsKeyType.DEATH_NUM);
        Item item = ItemManager.instance.GetItem(CallsManager.instance.getCountryID());
        m_spriteEndless.spriteName = item.spriteName;
        m_labelEndless.text = getShowString(m_endlessNumber);
    }

    //显示水动画
    public void ShowWaterAnima(float time = 0.5f)
    {
        if(waterAnima != null){
            waterAnima.startSpeed = 1 / time;
            waterAnima.reset();
            waterAnima.startIntro(false);
        }
    }

    //隐藏暗雷红包计数...
    public void HideDistancePanel()
    {
        if (!(GameDataManager.getVali(G_DataType.ALREADY_RED_BOOM, false) == 1))
        {
            return;
        }
        distancePanel.SetActive(false);
    }

    public void OnPlayerHurt(int tcurLife)
    {
        curLife = tcurLife;
        RefreshBloods();
    }

    /// <summary>
    /// Lights the first curLife sprites and darkens the rest. For example, 5 sprites and curLife 3
    /// give three lit and two dark.
    /// </summary>
    private void RefreshBloods()
    {
        int itemCount = spBloods.Count;
        for (int i = 0; i < itemCount; i++)
        {
            UISprite sprite = spBloods[i];
            if (i < curLife)
            {
                sprite.spriteName = "blood_light";
            }
            else
            {
                sprite.spriteName = "blood_dark";
            }
        }
    }

    /// <summary>
    /// Resets the HUD for the current role. roleId is loaded first because GetRoleLevel and
    /// initSkillButton read it. Life is restored to full and the skill manager is reset to -1. Prop
    /// counts, the box count and the skill buttons are also refreshed.
    /// </summary>
    public void Flush()
    {
        roleId = RoleManager.instance.curRoleID;
        maxLife = ltuiInterface.GetRoleLevel(roleId);
        curLife = maxLife;
        UpdateHearts();
        RefreshBloods();
        mUISkillManager.Reset(-1);
        UpdatePropNum();
        bxNumLabel.text = GameDataManager.getVali(PickUpType.BOX).ToString();
        initSkillButton();
    }

    /// <summary>
    /// Computes whether the equipment button opens the purchase alert, which happens outside
    /// teaching when the exclusive equipment is owned zero times. Each button is then shown only
    /// when its id is not -1.
    /// </summary>
    void initSkillButton()
    {
        if (m_isEuqipmentTeach)
        {
            m_isBuyEquipment = false;
        }
        else
        {
            m_isBuyEquipment = false;
            int exclusiveEquipID = EquipmentManage.instance.getExclusiveEquipID(roleId);
            if (exclusiveEquipID != -1)
            {
                Item item = ItemManager.instance.GetItem(exclusiveEquipID);
                if (item.Count == 0)
                {
                    m_isBuyEquipment = true;
                }
            }
        }
        int id = EquipmentManage.instance.getExclusiveEquipID(roleId);
        m_buttonEquipmentSkill.gameObject.SetActive(id != -1);
        int riderID = RiderManager.instance.curRiderSkillID;
        m_buttonRiderSkill.gameObject.SetActive(riderID!=-1);

    }
    //以下用于跑琦满分的粒子效果

    public void ShowGold50(GameObject obj)
    {
        // Converts the screen anchor to a centred local offset and raises it by 200. On a 720 by
        // 1280 screen the anchor (360, 512) becomes (0, 72).
        Vector3 initPosition = playerPositionInScreen;
        initPosition = new Vector3(initPosition.x - Screen.width * 0.5f, initPosition.y - Screen.height * 0.5f + 200, 0);
        GameObject obj3 = null;
        // The tip amount comes from g_data_num, the last value parsed by PlayBingGanAni, and is
        // doubled while double coin is active.
        if (ltuiInterface.mInf.isDoubleCoin())
        {
            obj3 = (GameObject)Instantiate(Gold100Particle);
            MethodHelper.showTipMessage("金币", (g_data_num * 2).ToString(), 2);
        }
        else
        {
            obj3 = (GameObject)Instantiate(Gold50Particle);
            MethodHelper.showTipMessage("金币", g_data_num.ToString(), 2);
        }
        obj3.transform.parent = transform;
        obj3.transform.localPosition = initPosition;
    }

    public void ShowBrokenSmoke(Vector3 objPosition)
    {
        // World to screen pixels, then shifted so the screen centre is the local origin of this
        // object.
        Vector3 initPosition = Cam.WorldToScreenPoint(objPosition);
        initPosition = new Vector3(initPosition.x - Screen.width * 0.5f, initPosition.y - Screen.height * 0.5f, 0);
        GameObject obj1 = (GameObject)Instantiate(BrokeSmoke);
        obj1.transform.parent = transform;
        obj1.transform.localPosition = initPosition;
    }

    /// <summary>
    /// Box and coin-bag rewards restart their coroutine, so a repeat pickup cancels the running
    /// animation. The prop reward picks type 1, 2 or 3, since the integer Range excludes 4. The
    /// xiaobai coroutine is started without stopping a previous one.
    /// </summary>
    public void ShowRandomMissionAward(RandomMissionType type)
    {
        switch (type)
        {
            //宝箱
            case RandomMissionType.TresureBox:
                ItemDropMgr.AddBox();
                PlayBoxAni();
                UIManager.instance.showAlertTip("获得宝箱");
                break;
            //钱袋
            case RandomMissionType.CoinBag:
                StopCoroutine("MoveToCoinBagSprite");
                StartCoroutine("MoveToCoinBagSprite");
                UIManager.instance.showAlertTip("获得钱袋");
                break;
            //道具
            case RandomMissionType.PropItem:
                StopCoroutine("MoveToPropItemSprite");
                StartCoroutine("MoveToPropItemSprite", UnityEngine.Random.Range(1, 4));
                break;
            //小白
            case RandomMissionType.Xiaobai:
                StartCoroutine("MoveToXiaobaiSprite");
                break;
        }
    }

    float _runDistance;
    bool canPlayCard = true;


    void Update()
    {
        // Eases time to a stop during guidance. Time.deltaTime is itself scaled, so each step
        // shrinks as timeScale falls; the clamp keeps it from going negative.
        if (mGuidUI.isTimeSlow)
        {
            if (Time.timeScale > 0)
            {
                Time.timeScale -= Time.deltaTime * 2;
                if (Time.timeScale < 0)
                {
                    Time.timeScale = 0;
                }
            }
        }

        _runDistance = DynamicData.RunDistance;
		// A one-shot card reward: once the run distance reaches a positive threshold and no card
		// animation is playing, the threshold is zeroed so it cannot fire again. A random item 201
		// to 204 is granted and animated, and PlayToyCardAniCor re-allows cards when it finishes.
		if (((int)_runDistance) >= ltuiInterface.AcquriedToyCardDistance 
			&& ltuiInterface.AcquriedToyCardDistance>0 && canPlayCard)
        {
            ltuiInterface.AcquriedToyCardDistance = 0;
            canPlayCard = false;
			int acquriedCard = UnityEngine.Random.Range(0, 4);
			ltuiInterface.acquriedToyCard = ItemManager.instance.CloneItem(201 + acquriedCard, 1);
			PlayToyCardAni(ltuiInterface.acquriedToyCard.spriteName);
			Debug.Log("获得卡片:"+ltuiInterface.acquriedToyCard.name);
			ItemManager.instance.AddItem(201 + acquriedCard, 1);
		}
        currentScore.text = ltuiInterface.GetPlayerRunScore().ToString();

        // Cooldowns advance only in the running state, so pausing freezes prop and skill timers.
        if (LTUIInterface.instance.mInf.IsGameRunState())
        {            
            deltaTime = Time.deltaTime;
            for (int i = 0; i < propCount; i++)
            {
                tmpPropItem = PropManger.items[i];
                if (tmpPropItem.isCDing)
                {
                    tmpPropItem.Update(deltaTime);
                }
            }
            // Each fill is the remaining time over the cooldown length. A rider cooldown of 12
            // ending at RunTime 40 gives 0.25 at RunTime 37 and goes negative once ready. Mode 2
            // forces the rider fill to 1, matching the skill being disabled there.
            m_skillButton.enabled = DynamicData.RunTime > m_skillUsetime ;
            m_isEquipmentSkill = DynamicData.RunTime >= m_equipmentTime;
            m_isRiderSkill = m_endlessType!=2 &&DynamicData.RunTime >= m_riderTime;
            m_skillProgress.fillAmount = (m_skillUsetime - DynamicData.RunTime) / m_skillCDTime;
            m_spriteRiderSkill.fillAmount = m_endlessType == 2? 1 : (m_riderTime - DynamicData.RunTime) / m_riderCDTime;            
            m_spriteSwitchRole.fillAmount = ( m_switchRoleTime - DynamicData.RunTime) / m_switchRoleCDTime;
            mUISkillManager.Update(deltaTime);
        }
        // Equipment fill updates even outside the running state, so the teaching pause still shows
        // the cooldown. Outside teaching, a pending purchase shows it full.
        if (m_isEuqipmentTeach)
        {
            m_spriteEquipmentSkill.fillAmount = (m_equipmentTime - DynamicData.RunTime) / m_equipmentCDTime;
        }
        else
        {
            m_spriteEquipmentSkill.fillAmount = m_isBuyEquipment ? 1 : (m_equipmentTime - DynamicData.RunTime) / m_equipmentCDTime;
        }

        // Click markers that report isShow are ticked; the others are hidden and removed from the
        // shared list.
        List<ClickItem> cItems = ClickItemManager.clickItems;
        for (int i = 0; i < cItems.Count; i++)
        {
            temClickItem = cItems[i];

			if (temClickItem.isShow) {
                temClickItem.Updata();
			} else {
                cItems[i].Hide ();
                cItems.RemoveAt (i);							
			}
        }

        updateCalls();
        updateRank();
    }

    /// <summary>
    /// In mode 1 the slider eases toward m_endlessNumber divided by 100, so a count of 35 aims at
    /// 0.35. The Lerp factor of deltaTime times speed slows the movement as it approaches the
    /// target.
    /// </summary>
    void updateCalls()
    {
        if (m_endlessType == 1)
        {           
            float value = m_sliderCalls.value;
            float maxValue = m_endlessNumber / 100.0f;
            m_sliderCalls.value = Mathf.Lerp(value, maxValue, Time.deltaTime * m_speedCallsProgress);
        }
    }

    /// <summary>
    /// Runs only in mode 2 and only when rank data is returned. Each data row holds a zero-based
    /// rank, an amount and a head item id. Heads are set once on the first successful frame,
    /// skipping the player's row 3. Each row eases toward a base position offset by rank: with base
    /// y 100 and step 60, rank 2 targets y 220. The last row's amount is mirrored into
    /// distanceLabel.
    /// </summary>
    void updateRank()
    {
        if (m_endlessType == 2)
        {
            int[][] rankDate = getRedRank();
            if (rankDate != null)
            {

                for (int i = 0; i < m_listRank.Count; i++)
                {
                    if (m_isFirstTimeRandk)
                    {
                        if (i != 3)
                        {
                            Item item = ItemManager.instance.GetItem(rankDate[i][2]);
                            m_listRank[i].headIcon.spriteName = item.spriteName;
                            
                        }
                    }
                    m_listRank[i].labelRank.text = (rankDate[i][0] + 1).ToString();
                    m_listRank[i].labelMoney.text = rankDate[i][1].ToString() + "元";
                    Vector3 currentPosition = m_listRank[i].objectContain.transform.localPosition;
                    Vector3 targetPosition = m_vec3Rank;
                    targetPosition.y = targetPosition.y + rankDate[i][0] * m_lengthRank;
                    m_listRank[i].objectContain.transform.localPosition = Vector3.Lerp(currentPosition, targetPosition, Time.deltaTime * m_speedRank);

                    if (i == m_listRank.Count - 1)
                    {
                        distanceLabel.text = rankDate[i][1] + "元";
                    }
                }
                m_isFirstTimeRandk = false;
            }
        }
    }

    int[][] getRedRank()
    {
        return LTUIInterface.instance.mInf.getRankInfo();
    }

    //蓝里路PET
    public void SetEnemyShow(bool isShow)
    {
        targetEnemy.SetActive(isShow);
    }

    Camera mainCamera;
    //蓝里路
    public void ShowTargetEnemy(Vector3 position, int distance)
    {

        if (mainCamera == null)
        {
            if (Camera.main == null)
            {
                return;
            }
            mainCamera = Camera.main;
        }

        Vector3 realPosition = mainCamera.WorldToScreenPoint(position);
        targetEnemy.transform.localPosition = new Vector3( (realPosition.x / Screen.width) * 720 - 360,  (realPosition.y / Screen.height) * 1280 - 640, 0);
        if (!enenyDistance.gameObject.activeSelf)
        {
            enenyDistance.gameObject.SetActive(true);
        }
        enenyDistance.text = distance + "米";
    }

    //蓝里路
    public void ShowTargetEnemy( int distance)
    {
        targetEnemy.transform.localPosition = new Vector3(0, 350, 0);
        if (!enenyDistance.gameObject.activeSelf)
        {
            enenyDistance.gameObject.SetActive(true);
        }
        enenyDistance.text = distance + "米";
    }

	Item m_redPaperNumber;
    /////////////////////////////////////////////////////
    ///道具按钮的一些功能 暂停/吸铁/护盾/双倍金币
    ///
    void OnPause()
    {
        if(ltuiInterface.PauseGame())
        {
            UIManager.instance.ShowPanel("GamePausePanel", 0);
        }
    }
    void UseMagnet()
    {
        DebugLog.SendButtonLog(ButtonID.运行界面吸铁石道具按钮, "");
        PropManger.UseProp(PropType.Magnet);
    }

    /// <summary>
    /// Rewinds and replays the banner's tween so repeated calls restart the slide;
    /// OnPetSkillAniaEnd hides it again.
    /// </summary>
    public void ShowUsePetSkill ()
    {
        if(rlPetSkill!=null)
        {
            rlPetSkill.SetActive(true);
            TweenPosition tp = rlPetSkill.GetComponent<TweenPosition>();
            if(tp!=null)
            {
                tp.ResetToBeginning();
                tp.PlayForward();
            }
        }
    }

    public void OnPetSkillAniaEnd ()
    {
        if (rlPetSkill != null)
        {
            rlPetSkill.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the rider guidance and restores the skill logo that the guidance covered.
    /// </summary>
    public void OnRiderGuidAniEnd()
    {
        if (mGuidUI.rlSkill != null)
        {
            mGuidUI.rlSkill.SetActive(false);
            if (mUISkillManager != null)
            {
                mUISkillManager.spLogo.gameObject.SetActive(true);
            }
        }
    }

    void UseShield()
    {
        DebugLog.SendButtonLog(ButtonID.运行界面护盾道具按钮, "");
        PropManger.UseProp(PropType.Shield);
    }
    void UseDouble()
    {
        DebugLog.SendButtonLog(ButtonID.运行界面双倍金币按钮, "");
        PropManger.UseProp(PropType.DoubleCoin);
    }
    public void UseSkill()
    {
        mUISkillManager.UseSkill();
    }

    /// <summary>
    /// The default argument hides the prop bar; passing false shows it.
    /// </summary>
    public void HideProp(bool hdie = true)
    {
        rlProps.SetActive(!hdie);
    }

    public void ShowRiderButton(bool visiable)
    {
        mUISkillManager.ShowButton(visiable);
    }

    void UpdateDiamond()
    {
        currentDiamond.text = ItemManager.instance.GetItem(ItemID.DIAMON).Count.ToString();
    }
    /// <summary>
    /// Starts from wherever the sprite was left and lerps toward the fixed local point (0, -185),
    /// stopping within 10 units, then hides it.
    /// </summary>
    IEnumerator MoveToXiaobaiSprite()
    {
        Vector3 curPosition = playerPositionInScreen;
        xiaobaiSprite.gameObject.SetActive(true);
        Vector3 targetPos = new Vector3(0, -185, 0);

        while (Vector3.Distance(xiaobaiSprite.transform.localPosition, targetPos) > 10f)
        {
            xiaobaiSprite.transform.localPosition = Vector3.Lerp(xiaobaiSprite.transform.localPosition, targetPos, Time.deltaTime * 3);
            yield return 1;
        }
        xiaobaiSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts at the player anchor converted to local space and lerps in world space toward the box
    /// icon, covering a fixed fraction each frame until within 0.02 units. The icon then pulses to
    /// 1.1 scale and back over 0.4 seconds before the box count label is refreshed.
    /// </summary>
    IEnumerator MoveToBoxSprite()
    {
        Vector3 curPosition = playerPositionInScreen;
        baoxiangSprite.transform.localPosition = new Vector3(curPosition.x - Screen.width * 0.5f, curPosition.y - Screen.height * 0.5f, 0);
        baoxiangSprite.gameObject.SetActive(true);
        Vector3 targetPos = baoxiangSprite.transform.InverseTransformPoint(bxIcon.transform.position);

        while (Vector3.Distance(baoxiangSprite.transform.position, bxIcon.transform.position) > 0.02f)
        {
            baoxiangSprite.transform.position = Vector3.Lerp(baoxiangSprite.transform.position, bxIcon.transform.position, Time.deltaTime * 3);
            yield return 1;
        }
        baoxiangSprite.gameObject.SetActive(false);
        TweenScale.Begin(bxIcon.gameObject, 0.2f, Vector3.one * 1.1f).style = UITweener.Style.Once;
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(bxIcon.gameObject, 0.2f, Vector3.one).style = UITweener.Style.Once;
        bxNumLabel.text = GameDataManager.getVali(PickUpType.BOX).ToString();
        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// Types 1 to 4 select the sprite; any other type keeps the previous sprite name. The faster
    /// factor of 10 makes this flight shorter than the others.
    /// </summary>
    IEnumerator MoveToBingGanSprite(int type)
    {
        switch (type)
        {
            case 1:
                bingganSprite.spriteName = "caomei";
                break;
            case 2:
                bingganSprite.spriteName = "pingguo";
                break;
            case 3:
                bingganSprite.spriteName = "putao";
                break;
            case 4:
                bingganSprite.spriteName = "renwumubiao_note";
                break;
        }
        bingganSprite.MakePixelPerfect();
        Vector3 curPosition = playerPositionInScreen;
        bingganSprite.transform.localPosition = new Vector3(curPosition.x - Screen.width * 0.5f, curPosition.y - Screen.height * 0.5f, 0);
        bingganSprite.gameObject.SetActive(true);
        Vector3 targetPos = bingganSprite.transform.InverseTransformPoint(goldIcon.transform.position);


        while (Vector3.Distance(bingganSprite.transform.position, goldIcon.transform.position) > 0.02f)
        {
            bingganSprite.transform.position = Vector3.Lerp(bingganSprite.transform.position, goldIcon.transform.position, Time.deltaTime * 10);
            yield return 1;
        }

        bingganSprite.gameObject.SetActive(false);
        TweenScale.Begin(goldIcon.gameObject, 0.2f, Vector3.one * 1.1f).style = UITweener.Style.Once;
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(goldIcon.gameObject, 0.2f, Vector3.one).style = UITweener.Style.Once;
        // The pending reward parsed by PlayBingGanAni is applied only on arrival and then zeroed.
        // A later call's first line therefore adds zero, unless this flight was interrupted.
        if (ltuiInterface != null)
        {
            addCoinLabel.gameObject.animation.Play("AddCoinLabelUp");
            Debug.Log("ddCoinLabel.gameObject.animation.Play(CoinLabelUp)");
            GameDataManager.addVal((G_DataType)this.g_data_type, this.g_data_num);
            g_data_type = g_data_num = 0;
        }
        
        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// Flies from the UI centre to the coin icon, pulses it, then credits a random 500 to 999 coins
    /// for the round.
    /// </summary>
    IEnumerator MoveToCoinBagSprite()
    {
        Vector3 targetPos;
        coinBagSprite.transform.localPosition = Vector3.zero;
        coinBagSprite.gameObject.SetActive(true);
        targetPos = coinBagSprite.transform.InverseTransformPoint(goldIcon.transform.position);

        while (Vector3.Distance(coinBagSprite.transform.position, goldIcon.transform.position) > 0.02f)
        {
            coinBagSprite.transform.position = Vector3.Lerp(coinBagSprite.transform.position, goldIcon.transform.position, Time.deltaTime * 3);
            yield return 1;
        }
        coinBagSprite.gameObject.SetActive(false);
        TweenScale.Begin(goldIcon.gameObject, 0.2f, Vector3.one * 1.1f).style = UITweener.Style.Once;
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(goldIcon.gameObject, 0.2f, Vector3.one).style = UITweener.Style.Once;
        if (ltuiInterface != null)
        {
            ltuiInterface.AddPlayerSingleRoundCurrency(ItemID.COIN, UnityEngine.Random.Range(500, 1000));
        }
        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// Types 1 and 2 fly the magnet or shield toward their own sprites and type 3 flies the shark.
    /// The credit expression maps every type other than 1 and 2 to the shark item. Flush afterwards
    /// refreshes the prop counts and hearts.
    /// </summary>
    IEnumerator MoveToPropItemSprite(int type)
    {
        UISprite targetSprite = magnetSprite;
        if (type == 1)
        {
            propItemSprite.spriteName = ItemManager.instance.GetItem(ItemID.MAGNET).spriteName;
            targetSprite = magnetSprite;
            UIManager.instance.showAlertTip("获得吸铁石");
        }
        else if (type == 2)
        {
            propItemSprite.spriteName = ItemManager.instance.GetItem(ItemID.SHIELD).spriteName;
            targetSprite = shieldSprite;
            UIManager.instance.showAlertTip("获得护盾");
        }
        else if (type == 3)
        {
            propItemSprite.spriteName = ItemManager.instance.GetItem(ItemID.SHARK).spriteName;
            UIManager.instance.showAlertTip("获得鲨鱼冲刺");
            targetSprite = rideSharkSprite;
        }
        propItemSprite.MakePixelPerfect();
        propItemSprite.transform.localPosition = Vector3.zero;
        propItemSprite.gameObject.SetActive(true);
        Vector3 targetPos = propItemSprite.transform.InverseTransformPoint(targetSprite.transform.position);

        while (Vector3.Distance(propItemSprite.transform.position, targetSprite.transform.position) > 0.02f)
        {
            propItemSprite.transform.position = Vector3.Lerp(propItemSprite.transform.position, targetSprite.transform.position, Time.deltaTime * 3);
            yield return 1;
        }
        propItemSprite.gameObject.SetActive(false);

        // The item id of the prop shown for this type is added.
        ItemManager.instance.AddItem(type == 1 ? ItemID.MAGNET : (type == 2 ? ItemID.SHIELD : ItemID.SHARK), 1);
        Flush();
        yield return new WaitForSeconds(0.2f);
    }



    public void PlayToyCardAni(string spriteName)
    {
        toyCardSprite.spriteName = spriteName;
        toyCardSprite.MakePixelPerfect();
        StartCoroutine("PlayToyCardAniCor");

    }
    /// <summary>
    /// Pops the card from 0.1 to full scale at height 300, holds until 1.5 seconds have passed,
    /// then shrinks it while moving it to height -250 over 0.5 seconds. Clearing canPlayCard at the
    /// end lets Update grant the next card.
    /// </summary>
    IEnumerator PlayToyCardAniCor()
    {
        toyCardSprite.gameObject.SetActive(true);
        toyCardSprite.transform.localScale = Vector3.one * 0.1f;
        toyCardSprite.transform.localPosition = new Vector3(0, 300, 0);
        TweenScale.Begin(toyCardSprite.gameObject, 0.5f, Vector3.one).method = UITweener.Method.EaseOut;
        yield return new WaitForSeconds(1.5f);
        TweenScale.Begin(toyCardSprite.gameObject, 0.5f, Vector3.one * 0.1f).method = UITweener.Method.EaseIn;
        TweenPosition.Begin(toyCardSprite.gameObject, 0.5f, new Vector3(0, -250, 0)).method = UITweener.Method.EaseIn;
        yield return new WaitForSeconds(0.5f);
        toyCardSprite.gameObject.SetActive(false);
        canPlayCard = true;
    }

    /// <summary>
    /// The pending data reward of the current fruit flight: a G_DataType value and an amount,
    /// applied when MoveToBingGanSprite arrives.
    /// </summary>
    int g_data_type = 0;
    int g_data_num = 0;

    /// <summary>
    /// Expects three underscore-separated integers: "2_5_30" gives animation type 2, data type 5
    /// and amount 30. Any pending reward is applied first, because stopping the running flight
    /// would otherwise drop it. int.Parse throws on non-numeric parts.
    /// </summary>
    public void PlayBingGanAni(string type_data_num)
    {
        GameDataManager.addVal((G_DataType)g_data_type, g_data_num);
        StopCoroutine("MoveToBingGanSprite");
        int type = 0;
        var parts = type_data_num.Split('_');
        if(parts.Length == 3)
        {
             type = int.Parse(parts[0]);
            g_data_type = int.Parse(parts[1]);
            g_data_num = int.Parse(parts[2]);
        }
        StartCoroutine("MoveToBingGanSprite", type);
    }

    public void PlayBoxAni()
    {
        StopCoroutine("MoveToBoxSprite");
        StartCoroutine("MoveToBoxSprite");
    }


    void UseProp(PropType type)
    {
        if (type == PropType.Magnet)
        {
            UseMagnet();
        }
        else if (type == PropType.Shield)
        {
            UseShield();
        }
        else if (type == PropType.DoubleCoin)
        {
            UseDouble();
        }
    }
    /// <summary>
    /// Enables the Animator on the parent of exactly one randomly chosen prop logo and disables the
    /// rest. HideBreath then runs after 3, 4 or 5 seconds, since the integer Range excludes 6.
    /// </summary>
    public void RandomBreath()
    {
        int index = UnityEngine.Random.Range(0, PropManger.items.Count);
        int len = PropManger.items.Count;

        for (int i = 0; i < len; i++)
        {
            PropItem item = PropManger.items[i];
            Animator an = item.spLogo.transform.parent.gameObject.GetComponent<Animator>();
            if (an != null)
            {
                if (i == index)
                {
                    an.enabled = true;
                }
                else
                {
                    an.enabled = false;
                }
            }
        }
        Invoke("HideBreath", UnityEngine.Random.Range(3, 6));
    }

    /// <summary>
    /// Disables every prop breath animator and schedules RandomBreath again, forming a loop with
    /// it. Exceptions are swallowed; if one occurs before the Invoke, the loop does not continue.
    /// </summary>
    public void HideBreath()
    {

        try { 

        if (gameObject == null)
        {
            return;
        }

        int len = PropManger.items.Count;
        for (int i = 0; i < len; i++)
        {

            PropItem item = PropManger.items[i];

                Animator an = item.spLogo.transform.parent.gameObject.GetComponent<Animator>();
            if (an != null)
            {
                an.enabled = false;
            }
        }
        Invoke("RandomBreath", UnityEngine.Random.Range(3, 6));
        }
        catch (Exception)
        {
        }
    }
    public float timeDelay = 0.1f;

    /// <summary>
    /// Each shown count is the owned amount plus the privilege bonus, so 2 owned magnets and 1
    /// privilege magnet display as 3.
    /// </summary>
    private void UpdatePropNum()
    {
        Privilege privilege = PrivilegeManage.instance.getPrivilegeAward();
        magnetNum.text = ((ItemManager.instance.GetItem(ItemID.MAGNET).Count + privilege.magnetNum)).ToString();
        shieldNum.text = ((ItemManager.instance.GetItem(ItemID.SHIELD).Count + privilege.shildNum)).ToString();
        doublecoinNum.text = ((ItemManager.instance.GetItem(ItemID.DOUBLE_COIN).Count + privilege.doubleCoinNum)).ToString();
    }

    /// <summary>
    /// Reads the level values into locals that shadow the fields. Every heart sprite is activated,
    /// and those below ROLE_LEVEL are lit. Sprites at or beyond that index keep their current
    /// sprite name.
    /// </summary>
    void UpdateHearts()
    {
        int itemCount = spBloods.Count;
        int curLife = GameDataManager.getVali(G_DataType.ROLE_LEVEL, false);
        int maxLife = GameDataManager.getVali(G_DataType.ORIGINAL_ROLE_LEVEL, false);
        for (int i = 0; i < itemCount; i++)
        {
            UISprite sprite = spBloods[i];
            if (i < curLife)
            {
                sprite.gameObject.SetActive(true);
                if (i < curLife)
                {
                    sprite.spriteName = "blood_light";
                }
                else
                {
                    sprite.spriteName = "blood_dark";
                }
            }
            else
            {
                sprite.gameObject.SetActive(true);
            }
        }
    }
    private void OnClose()
    {
        OnPause();
    }

    public void RefreshCollectCoin()
    {
        currentCoin.text = GameDataManager.getVali(G_DataType.COLLECTION_COIN, false).ToString();
    }

    public void OnCoinCollectEvent(object sender, GameEvent evt)
    {
        RefreshCollectCoin();
    }

    /// <summary>
    /// Prop-tagged items refresh the prop counts, item 1 refreshes diamonds, and the current role's
    /// item toggles the buy button, shown only while the role is not owned.
    /// </summary>
    public void OnItemCountChangeEvent(object sender, GameEvent evt)
    {
        ItemCountChangeEvent countChangedEvent = evt as ItemCountChangeEvent;
        Item item = ItemManager.instance.GetItem(countChangedEvent.itemId);
        if (item.tag == "prop")
        {
            UpdatePropNum();
        }
        else if (item.itemId == 1) //钻石
        {
            UpdateDiamond();
        }else if(item.itemId == RoleManager.instance.curRoleID){
            m_buttonBuyRole.gameObject.SetActive(item.Count <= 0);
        }
    }

    /// <summary>
    /// Negative pet ids are ignored; any other id resets the skill manager to that pet.
    /// </summary>
    public void OnPickUpPetEvent(object sender, GameEvent evt)
    {
            //更新...
        PickUpPetEvent petEvent = evt as PickUpPetEvent;
        int petId = petEvent.petId;

        if (petId < 0)
        {
            return;
        }
        
        mUISkillManager.Reset(petId);
    }

    /// <summary>
    /// Only upgrades of the current role matter: the blood value of the new level becomes
    /// ORIGINAL_ROLE_LEVEL before the hearts are redrawn.
    /// </summary>
    public void OnRoleUpgradeEvent(object sender, GameEvent evt)
    {
        var upgradeEvent = evt as ItemUpgradeEvent;
        Item item = ItemManager.instance.GetItem(upgradeEvent.itemId);
        if (item.itemId == RoleManager.instance.curRoleID)
        {
            RoleLevelAttr attr = RoleManager.instance.getRoleLevelAttr(item.itemId, item.Level);
            GameDataManager.setVal(G_DataType.ORIGINAL_ROLE_LEVEL, attr.blood);
            UpdateHearts();
        }
    }

    public void DestroyShield()
    {
        PropManger.DestroyShield();
    }
    /// <summary>
    /// Id 0 gets double scale. The start time uses realtimeSinceStartup, which keeps counting even
    /// when Update slows timeScale to 0. The marker joins the shared list that Update ticks and
    /// ClickTheItem removes from.
    /// </summary>
    public void CreateClick(Vector3 createPosition,int id,float time)
    {
        GameObject tmpGameObject = Instantiate(clickPrefab) as GameObject;
        tmpGameObject.transform.parent = clickParent;
        if(id == 0)
        {
            tmpGameObject.transform.localScale = new Vector3(2, 2, 2);
        }
        else
        {
            tmpGameObject.transform.localScale = Vector3.one;
        }
        ClickItem tmpClickItem = tmpGameObject.GetComponent<ClickItem>();
        tmpClickItem.SetSprite("gq_bossdianjilv");
        tmpClickItem.startTime = Time.realtimeSinceStartup;
        tmpClickItem.SetPosition(createPosition);
        tmpClickItem.id = id;
        tmpClickItem.lifeTime = time;
            ClickItemManager.clickItems.Add(tmpClickItem);
    }
    

    /// <summary>
    /// Clicks the item.
    /// </summary>
    public void ClickTheItem(int id)
    {
        int clickIndex  = -1;
        List<ClickItem> clickItems = ClickItemManager.clickItems;
        for (int i = 0; i < clickItems.Count; i++) { 
            if (clickItems[i].id == id)
            {
                clickIndex = i;
                break;
            }
        }
        if (clickIndex > -1)
        {
            clickItems[clickIndex].ClickDestroy();
            clickItems.RemoveAt(clickIndex);

        }
    }

    public void showpanel()
    {
        LTUIInterface.instance.ShowTestPetPanl();
    }

    float deltaTime;
    PropItem tmpPropItem;
    ClickItem temClickItem;
    
    int propCount = 0;

    /// <summary>
    /// Shows the buffer button if hidden, replays its slide-in tween and sets the logo to the given
    /// sprite.
    /// </summary>
    public void SetPropInfo(string spriteName)
    {
        GameObject obj = spPropLogo.transform.parent.gameObject;
        if (!obj.activeSelf)
        {
            SetBufferBtnVisiable(true);
        }
        TweenPosition tp = obj.GetComponent<TweenPosition>();
        tp.ResetToBeginning();
        tp.PlayForward();
        spPropLogo.spriteName = spriteName;
        spPropLogo.MakePixelPerfect();
    }

    public void UseBufferProp()
    {
        LTUIInterface.instance.mInf.UseBufferProp();
        SetBufferBtnVisiable(false);
    }
    /// <summary>
    /// With stock, one red paper is spent, its label refreshed and the prop used. With none, a
    /// successful pause opens the prop shop view.
    /// </summary>
    public void UseBufferRedPaper()
    {
        if(m_redPaperNumber.Count > 0)
        {
            ItemManager.instance.AddItem(m_redPaperNumber.itemId,-1);
            refreshRedPaper();
            LTUIInterface.instance.mInf.UseRedPaperProp();

        }
        else
        {
            if (ltuiInterface.PauseGame()) UIGameProp.Show();
        }
    }

    public void SetBufferBtnVisiable(bool visiable)
    {
        spPropLogo.transform.parent.gameObject.SetActive(visiable);
    }

    public void SetSkillBtnvisiable (bool visiable)
    {
        mUISkillManager.ShowButton(visiable);
    }


    #region  combo
    /// <summary>
    /// Editor menu test: PlayCombo loops forever, showing a combo every timeDelay seconds, with the
    /// combo count rising by 1 and the amount by 26 each time.
    /// </summary>
    [ContextMenu("测试连击")]
    public void TestCombo()
    {
        StartCoroutine(PlayCombo());
    }

    public ComboType comboType;
    public RewardType rewardType;
    public int comboTime;
    public int num;

    IEnumerator PlayCombo()
    {
        while (true)
        {
            yield return new WaitForSeconds(timeDelay);
            ShowCombo(comboType, rewardType, comboTime, num);
            comboTime++;
            num += 26;
        }
    }

    public void HideCombo()
    {
        mCombo.rlNormalContent.SetActive(false);
    }

    /// <summary>
    /// Non-star combos show the normal panel with a type logo and digits prefixed "jb" for coins or
    /// "jf" for score; that panel stays until HideCombo. Star combos show the star panel, add num
    /// to COLLECTION_COIN, and hide themselves after 2 seconds.
    /// </summary>
    public void ShowCombo(ComboType type, RewardType rewardType, int comboTime, int num)
    {
        if (type != ComboType.Star)
        {
            mCombo.rlNormalContent.SetActive(true);
            switch (type) 
            {
                case ComboType.Hit:
                    mCombo.spLogo.spriteName = "combo_hurt";
                    break;
                case ComboType.MeshRoom:
                    mCombo.spLogo.spriteName = "combo_mushroom";
                    break;
                case ComboType.Track:
                    mCombo.spLogo.spriteName = "combo_track";
                    break;
            }
            switch (rewardType)
            {
                case RewardType.Coin:
                    mCombo.spRewardLogo.spriteName = "combo_jinbi";
                    CalcSpriteNum(mCombo.traLine1NumContainer, comboTime,mCombo.coinNumWidth,"jb");
                    CalcSpriteNum(mCombo.tranLine2NumContainer, num,mCombo.coinNumWidth,"jb");
                    break;
                case RewardType.Score:
                    mCombo.spRewardLogo.spriteName = "combo_score";
                    CalcSpriteNum(mCombo.traLine1NumContainer, comboTime,mCombo.scoreNumWidth,"jf");
                    CalcSpriteNum(mCombo.tranLine2NumContainer, num,mCombo.scoreNumWidth,"jf");           
                    break;
            }
        }
        else
        {
            mCombo.rlStarContent.SetActive(true);
            CalcSpriteNum(mCombo.tranStarComboNumContainer, comboTime, mCombo.coinNumWidth, "jb");
            CalcSpriteNum(mCombo.tranStarCoinNumContainer, num, mCombo.coinNumWidth, "jb");
            GameDataManager.addVal(G_DataType.COLLECTION_COIN, num);

            Invoke("HideStarCombo", 2);
        }

        mCombo.spRewardLogo.MakePixelPerfect();
        mCombo.spLogo.MakePixelPerfect();
    }

    void HideStarCombo()
    {
        mCombo.rlStarContent.SetActive(false);
    }

    /// <summary>
    /// Only mode 2 shows the remaining distance, with negative points shown as 0.
    /// </summary>
    public void showUIPoint(int point)
    {
		if (m_endlessType == 2 ) {
			if (point < 0) point = 0;
			m_labelRadPaperDistance.text = "距离终点还有:"+point+"M";
		}
    }

    /// <summary>
    /// Writes num as digit sprites under t. For example, 307 splits into 7, 0, 3, is reversed to 3,
    /// 0, 7, and shows prefx3, prefx0, prefx7 at x 0, w and 2w with y rising 3 per digit. Existing
    /// children are reused first, and extra digits get new sprites that stay as children for later
    /// calls. Only the last digit's animation is started. A num of zero or less leaves no digits,
    /// and the final indexing then throws into the catch with every digit hidden.
    /// </summary>
    void CalcSpriteNum(Transform t, int num, int itemWidth, string prefx)
    {
        try
        {
            //默认sprite数量
            int spCount = t.childCount;
            List<UISprite> splist = new List<UISprite>();
            UISprite sp;
            foreach (Transform tra in t)
            {
                sp = tra.GetComponent<UISprite>();
                sp.gameObject.SetActive(false);
                splist.Add(sp);
            }
            //计算当前总计数量
            List<int> numlist = new List<int>();
            int itemNum = 0;
            while (num > 0)
            {
                itemNum = num % 10;
                num /= 10;
                numlist.Add(itemNum);
            }
            //注意反转
            numlist.Reverse();

            //设置sprite数量
            int itemCount = Mathf.Min(numlist.Count, spCount);
            int i = 0;
            for (; i < itemCount; i++)
            {
                itemNum = numlist[i];
                sp = splist[i];
                sp.spriteName = prefx + itemNum;
                sp.transform.localPosition = new Vector3(itemWidth * i, 3 * i, 0);
                sp.MakePixelPerfect();
                ValidateSpriteAnima(sp, sp.transform.localPosition);
                sp.gameObject.SetActive(true);
            }
            //设置默认最大值sprite
            itemCount = numlist.Count;
            for (; i < itemCount; i++)
            {
                itemNum = numlist[i];
                sp = new GameObject().AddComponent<UISprite>();
                sp.transform.parent = t;
                sp.transform.localScale = Vector3.one;
                sp.atlas = mCombo.spLogo.atlas;
                sp.spriteName = prefx + itemNum;
                sp.transform.localPosition = new Vector3(itemWidth * i, 3 * i, 0);
                sp.MakePixelPerfect();
                ValidateSpriteAnima(sp, sp.transform.localPosition);
                splist.Add(sp);
                sp.gameObject.SetActive(true);
            }
            splist[itemCount - 1].GetComponent<LTAnimation>().startIntro(false);
        }
        catch (Exception)
        {
        }

    }

    /// <summary>
    /// The pop-up animation is added once, disabled, with fixed speed and scale defaults. Every
    /// call sets it to rise from 10 units below the target position to the target.
    /// </summary>
    void ValidateSpriteAnima(UISprite sp , Vector3 targetPos)
    {
        LTPopUpAnimation bi = sp.GetComponent<LTPopUpAnimation>();
        if (bi == null)
        {
            bi = sp.gameObject.AddComponent<LTPopUpAnimation>();
            bi.hideAfterFinish = true;
            bi.speed = 5;
            bi.accelerata = 10;
            bi.startScale = 0.6f * Vector3.one;
            bi.endScale = Vector3.one;
            bi.enabled = false;
        }
        bi.startPos = targetPos - new Vector3(0, 10, 0);
        bi.endPos = targetPos;
    }
    #endregion
}
