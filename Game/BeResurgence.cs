/*
 * Runs a touch-driven combat screen: a quick-time event that slows time and reveals buttons, a
 * press-and-swipe handler that turns input into hammer or lane attacks on a model, and three kinds
 * of health bar that follow targets on screen. Each component does its per-frame work only while
 * GameManager.gameState is GameReady. QTE, MouseControl and GameController publish themselves
 * through a static instance set in Awake, which PortUI reaches. QTE reports each outcome to the
 * current rock boss through IsQTERight with 0, 1 or 2.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class QTE : MonoBehaviour
{
    public bool isQTEEnable = false;
    /// <summary>
    /// Delay, in scaled seconds through WaitForSeconds, between StartQTE and arming the QTE.
    /// </summary>
    public float QTEStartTime = 0;
    /// <summary>
    /// Time limit for an open QTE, compared with NowTime, which counts real seconds.
    /// </summary>
    public float QTEKeepTime = 0;
    public float QTEFailTime = 0;
    public float QTERedTime = 0;
    /// <summary>
    /// Round counter that picks the next button group; it stops advancing once it reaches
    /// maxQTEList.
    /// </summary>
    int curQTENum = 1;
    public int maxQTEList = 5;
    public static QTE instance;
    private int curtimes = 0;
    /// <summary>
    /// Time.timeScale used while a QTE is open; Update puts it back to 1 when the QTE resolves.
    /// </summary>
    public float timeScaleValue;
    /// <summary>
    /// Set to the open group's number while a QTE runs and to 0 when it resolves.
    /// </summary>
    public int isHitKeyList = 0;
    public float delayTime = 1.4f;
    public QTEButtonList[] hitKeyListOne;
    public QTEButtonList[] hitKeyListTwo;
    public QTEButtonList[] hitKeyListThree;
    public QTEButtonList[] hitKeyListFour;
    public QTEButtonList[] hitKeyListFive;
    /// <summary>
    /// Pool of buttons not yet shown; it is refilled only when empty, and each opening removes one
    /// random entry.
    /// </summary>
    private List<QTEButtonList> curHitKeyList;
    public float keyRadius;
    public int maxHitKey;
    public int minHitKey;
    public float screenWidthLeft;
    public float screenWidthRight;
    public float screenHeightTop;
    public float screenHeightBottom;
    public float screenRealHeight;
    public GameObject bossRock;
    public GameObject QTESprite;
    private float NowTime = 0;
    private float curNowTime = 0;
    private bool isCalcTime = false;
    /// <summary>
    /// Number of the group last loaded into the pool, also used as the number of hits required.
    /// </summary>
    private int curQTENumber = 1;
    /// <summary>
    /// Hits counted by HitKeyButton; zeroed only when a QTE resolves.
    /// </summary>
    public int hitKeyCount = 0;
    /// <summary>
    /// Hits required for the open QTE, copied from curQTENumber when it opens.
    /// </summary>
    private int curHitKeyCount = 0;
    void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Resets round state so re-enabling starts again from the first group; the pool list is
    /// created only here, so AllPause, AllResume and the coroutine need it to have run.
    /// </summary>
    void OnEnable()
    {
        isQTEEnable = false;
        curQTENum = 1;
        curHitKeyList = new List<QTEButtonList>();
        isHitKeyList = 0;
        isCalcTime = false;
        curNowTime = 0;
    }
    // Use this for initialization
    void Start()
    {
        // Init runs once on every button of all five groups before any of them can enter the pool.
        for (int i = 0; i < hitKeyListOne.Length; i++)
        {
            hitKeyListOne[i].Init();
        }
        for (int i = 0; i < hitKeyListTwo.Length; i++)
        {
            hitKeyListTwo[i].Init();
        }
        for (int i = 0; i < hitKeyListThree.Length; i++)
        {
            hitKeyListThree[i].Init();
        }
        for (int i = 0; i < hitKeyListFour.Length; i++)
        {
            hitKeyListFour[i].Init();
        }
        for (int i = 0; i < hitKeyListFive.Length; i++)
        {
            hitKeyListFive[i].Init();
        }
    }
    /// <summary>
    /// Reaches only buttons still in the pool; a button already activated and removed is not
    /// paused.
    /// </summary>
    public void AllPause()
    {
        for (int i = 0; i < curHitKeyList.Count; i++)
        {
            curHitKeyList[i].AllPause();
        }
    }
    public void AllResume()
    {
        for (int i = 0; i < curHitKeyList.Count; i++)
        {
            curHitKeyList[i].AllResume();
        }
    }
    public void StartQTE()
    {
        StartCoroutine(StartToCalcTime());
    }
    /// <summary>
    /// With maxQTEList = 3 and an empty pool each time, calls load groups One, Two, then Three
    /// through the capped branch, and later calls repeat Three. If the pool still holds buttons,
    /// nothing is loaded and curQTENumber keeps its value.
    /// </summary>
    System.Collections.IEnumerator StartToCalcTime()
    {
        yield return new WaitForSeconds(QTEStartTime);
        if (curHitKeyList.Count <= 0)
        {
            if (curQTENum >= maxQTEList)
            {
                // Values of maxQTEList or curQTENum outside 1 to 5 match no case, so nothing is
                // added.
                switch (maxQTEList)
                {
                    case 1:
                        ChangeList(hitKeyListOne);
                        break;
                    case 2:
                        ChangeList(hitKeyListTwo);
                        break;
                    case 3:
                        ChangeList(hitKeyListThree);
                        break;
                    case 4:
                        ChangeList(hitKeyListFour);
                        break;
                    case 5:
                        ChangeList(hitKeyListFive);
                        break;
                }
                curQTENumber = maxQTEList;
            }
            else
            {
                switch (curQTENum)
                {
                    case 1:
                        ChangeList(hitKeyListOne);
                        curQTENumber = 1;
                        break;
                    case 2:
                        ChangeList(hitKeyListTwo);
                        curQTENumber = 2;
                        break;
                    case 3:
                        ChangeList(hitKeyListThree);
                        curQTENumber = 3;
                        break;
                    case 4:
                        ChangeList(hitKeyListFour);
                        curQTENumber = 4;
                        break;
                    case 5:
                        ChangeList(hitKeyListFive);
                        curQTENumber = 5;
                        break;
                }
                curQTENum += 1;
            }
        }
        // Set whether or not a group was loaded; Update opens the QTE on its next GameReady frame.
        isQTEEnable = true;
    }
    /// <summary>
    /// Appends without clearing, which is why StartToCalcTime calls it only when the pool is empty.
    /// </summary>
    public void ChangeList(QTEButtonList[] _curList)
    {
        for (int i = 0; i < _curList.Length; i++)
        {
            curHitKeyList.Add(_curList[i]);
        }
    }
    void Update()
    {
        if (GameManager.gameState != GameState.GameReady)
            return;

        if (isCalcTime)
        {

            // Resolution is checked before NowTime advances and before a new opening, so one frame
            // can close a QTE and open the next. It ends on timeout or once hits equal the target.
            if (NowTime > QTEKeepTime || hitKeyCount == curHitKeyCount)
            {
                isHitKeyList = 0;
                isQTEEnable = false;
                Time.timeScale = 1;
                isCalcTime = false;
                // Full hits give 2, none give 0, anything between gives 1; with a target of 3 and
                // two hits at timeout the boss gets 1.
                if (hitKeyCount == curHitKeyCount)
                {
                    NpcManager.instance.curRockBoss.GetComponent<BossRock>().IsQTERight(2);
                }
                else if (hitKeyCount == 0)
                {
                    NpcManager.instance.curRockBoss.GetComponent<BossRock>().IsQTERight(0);
                }
                else
                {
                    NpcManager.instance.curRockBoss.GetComponent<BossRock>().IsQTERight(1);
                }
                hitKeyCount = 0;
            }
            // Dividing by timeScale turns scaled deltaTime back into real time; at timeScale 0.2 a
            // 0.02 s frame has deltaTime 0.004, and 0.004 × 5 adds 0.02.
            NowTime += Time.deltaTime * (1.0f / Time.timeScale);
        }

        if (isQTEEnable)
        {
            int i = 0;
            // The group number doubles as the hit target, so group 3 needs three hits.
            isHitKeyList = curQTENumber;
            i = curQTENumber;
            curHitKeyCount = i;

            // Random.Range with int bounds excludes the upper bound, so the index lies within the
            // pool.
            int index = UnityEngine.Random.Range(0, curHitKeyList.Count);
            curHitKeyList[index].gameObject.SetActive(true);
            curHitKeyList.RemoveAt(index);

            // Slow motion starts together with timing; NowTime restarts from 0.
            Time.timeScale = timeScaleValue;
            isQTEEnable = false;
            isCalcTime = true;
            NowTime = 0;
            curNowTime = Time.realtimeSinceStartup;
        }
    }
    /// <summary>
    /// Counts any press during GameReady, not only while a QTE is open; the count is zeroed only on
    /// resolution.
    /// </summary>
    public void HitKeyButton()
    {
        if (GameManager.gameState != GameState.GameReady)
            return;
        hitKeyCount += 1;
    }
}

/// <summary>
/// A press either swings the hammer at an enabled hit box or, on the layer-20 area, attacks at
/// once; a release attacks only after a long enough upward swipe. Either way the lane comes from
/// the tag of the layer-8 collider under the pointer.
/// </summary>
public class MouseControl : MonoBehaviour
{
    public static MouseControl instance;
    public ModelControl model;
    public LayerMask laymask = -1;
    public Camera camera;
    Vector2 startTouchPosition = new Vector2 (0,0);
    Vector2 endTouchPosition = new Vector2 (0,0);
    string _tag = "abc";
    public float maxSlideDistance = 0;
    public float minSlideDistance = 0;
    public LayerMask laymaskPointBox0 = -1;
    public LayerMask laymaskPointBox1 = -1;
    /// <summary>
    /// Indexes 0 and 1 gate the left and right hit boxes; refreshed from
    /// NpcManager.enableToHitByFinger on every press.
    /// </summary>
    public bool[] hitBoxEnable;
    /// <summary>
    /// Fraction of the screen height, measured from the top, in which releases are ignored.
    /// </summary>
    public float forbidScreen = 1;
    void Awake()
    {
        instance = this;
    }
    void Update()
    {
        if (GameManager.gameState != GameState.GameReady)
            return;

        // No input is taken once the player's health is zero or below.
        if (AvatarPlayer.instance.curAtt.health <= 0)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            startTouchPosition = Input.mousePosition;
            Ray r0 = camera.ScreenPointToRay(startTouchPosition);
            RaycastHit hit;

            for (int j = 0; j < hitBoxEnable.Length; j++)
            {
               hitBoxEnable[j] = NpcManager.instance.enableToHitByFinger[j];
            }
            
            
            // A layer-11 hit on an enabled box ends the press even when isHammer blocks a new
            // swing, so no lane attack follows.
            if (Physics.Raycast(r0, out hit, 2000f, 1 << 11))
            {
                if (hitBoxEnable[0])
                {
                    if (!model.isHammer)
                    {
                        model.PlayLeftHitNpc();
                        model.isHammer = true;
                    }
                    return;
                }
            }
            else if (Physics.Raycast(r0, out hit, 2000f, 1 << 12))
            {
                if (hitBoxEnable[1])
                {
                    if (!model.isHammer)
                    {
                        model.PlayRightHitNpc();
                        model.isHammer = true;
                    }
                    return;
                }
            }
            if (Physics.Raycast(r0, out hit, 2000f, 1 << 20))
            {
                // Speed grows with the press's height above helpPoint on screen: with height 1000,
                // max 0.5 and min 0.1 the divisor is 400, so a press 200 px above gives 0.5 and
                // any press below gives 0.
                float temppos = (startTouchPosition.y - Camera.main.WorldToScreenPoint(AvatarPlayer.instance.helpPoint.transform.position).y) 
                                                        / (Screen.height * (maxSlideDistance - minSlideDistance));
                model._Vspeed = Mathf.Clamp(temppos, 0, 1);
                Ray r = camera.ScreenPointToRay(startTouchPosition);
                RaycastHit hitInfo;
                // The lane is the tag of the layer-8 collider under the press; with no collider,
                // or a tag matching no case, no attack is played.
                Physics.Raycast(r, out hitInfo, 2000f, 1 << 8);
                if (hitInfo.collider == null)
                {
                    return;
                }
                _tag = hitInfo.collider.tag;
                switch (hitInfo.collider.tag)
                {
                    case "RoadMiddle":
                        model.PlayMiddleAttack();
                        break;
                    case "RoadLeft1":
                        model.PlayLeft1Attack();
                        break;
                    case "RoadLeft2":
                        model.PlayLeft2Attack();
                        break;
                    case "RoadLeft3":
                        model.PlayLeft3Attack();
                        break;
                    case "RoadRight1":
                        model.PlayRight1Attack();
                        break;
                    case "RoadRight2":
                        model.PlayRight2Attack();
                        break;
                    case "RoadRight3":
                        model.PlayRight3Attack();
                        break;
                    case "RoadLeftOut":
                        model.PlayLeftOutAttack();
                        break;
                    case "RoadRightOut":
                        model.PlayRightOutAttack();
                        break;
                }
            }

        }
        else if (Input.GetMouseButtonUp(0))
        {
            endTouchPosition = Input.mousePosition;

            // Mouse y counts from the bottom: with forbidScreen 0.2 and height 1280 the limit is
            // 1024, so releases in the top fifth are dropped, and at 1 every release above y 0 is
            // dropped.
            if (endTouchPosition.y > Screen.height*(1-forbidScreen))
            {
                return;
            }


            // The swipe must rise at least minSlideDistance of the height, 100 px at height 1000
            // and 0.1; downward swipes fail here.
            if (endTouchPosition.y - startTouchPosition.y < minSlideDistance * Screen.height)
            {
                return;
            }
            // The rise is divided by the full span, so with a 400 divisor a 300 px rise gives 0.75
            // and any rise of 400 px or more gives 1.
            float temppos = (endTouchPosition.y - startTouchPosition.y) / (Screen.height * (maxSlideDistance - minSlideDistance));
            model._Vspeed = Mathf.Clamp(temppos, 0, 1);
            // The lane is taken at the release point, not at the press.
            Ray r = camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;
            Physics.Raycast(r, out hitInfo, 2000f, 1 << 8);
            if (hitInfo.collider == null)
            {
                return;
            }
            _tag = hitInfo.collider.tag;
            switch (hitInfo.collider.tag)
            {
                case "RoadMiddle":
                    model.PlayMiddleAttack();
                    break;
                case "RoadLeft1":
                    model.PlayLeft1Attack();
                    break;
                case "RoadLeft2":
                    model.PlayLeft2Attack();
                    break;
                case "RoadLeft3":
                    model.PlayLeft3Attack();
                    break;
                case "RoadRight1":
                    model.PlayRight1Attack();
                    break;
                case "RoadRight2":
                    model.PlayRight2Attack();
                    break;
                case "RoadRight3":
                    model.PlayRight3Attack();
                    break;
                case "RoadLeftOut":
                    model.PlayLeftOutAttack();
                    break;
                case "RoadRightOut":
                    model.PlayRightOutAttack();
                    break;
            }
        }
    }
}

/// <summary>
/// Gives an enemy or boss bullet a UISlider bar in the BloodPanel, placed each frame over
/// npcBarTrans, shrunk with distance from the player and filled from the health source chosen by
/// bloodType.
/// </summary>
public class BloodBar : MonoBehaviour
{
    float ScreenWidth = 720f;
    /// <summary>
    /// Height of the virtual panel space; ScreenWidth is recomputed in OnEnable to keep the
    /// screen's aspect.
    /// </summary>
    float ScreenHeight = 1280f;

    public BloodBarType bloodType;
    public GameObject bloodBar;
    [HideInInspector]
    public UISlider uiBarSlider;
    [HideInInspector]
    public Transform bar;

    public float maxDistance = 0;
    public float minDistance = 0;

    private NpcEnermy npcEnermy = null;
    private BossRockBullet bossRockBullet = null;

    public Transform npcBarTrans;


    void OnEnable()
    {
        // A 1080×1920 screen gives 1080 / (1920 / 1280) = 720.
        ScreenWidth = Screen.width / (Screen.height / ScreenHeight);
        // When the game is not ready, no bar is made and no health source is fetched.
        if (!GameObjectDiction.instance.isGameReady)
            return;

        GameObject bar = (GameObject)Instantiate(bloodBar);
        bar.transform.parent = GameObject.Find("BloodPanel").transform;
        // Parked far off screen until Update places it.
        bar.transform.position = new Vector2(-1000, -1000);
        uiBarSlider = bar.GetComponent<UISlider>();
        bar.transform.localScale = Vector3.one;
        bar.gameObject.SetActive(true);
        // The field holds the sizeControl transform that CalcSize scales, not the instantiated
        // bar.
        this.bar = bar.GetComponent<BloodBarSize>().sizeControl.transform;

        // Only the component matching bloodType is fetched; the other stays null.
        switch (bloodType)
        {
            case BloodBarType.NpcEnermy:
                npcEnermy = GetComponent<NpcEnermy>();
                break;
            case BloodBarType.BossBullet:
                bossRockBullet = GetComponent<BossRockBullet>();
                break;
        }
    }

    /// <summary>
    /// Destroys the bar this component created, but only while the game is ready.
    /// </summary>
    void OnDisable()
    {
        if (!GameObjectDiction.instance.isGameReady)
            return;
        if (uiBarSlider != null)
            Destroy(uiBarSlider.gameObject);

    }

    /// <summary>
    /// Both points go through Calc so BeginnerHelp gets panel coordinates.
    /// </summary>
    public void ShowHelpMove()
    {
        Vector2 moveHandPos = Calc(UnityEngine.Camera.main.WorldToScreenPoint(AvatarPlayer.instance.helpPoint.transform.position));
        Vector2 bloodBarPos = Calc(UnityEngine.Camera.main.WorldToScreenPoint(transform.position));
        BeginnerHelp.instance.ShowMovePoint(moveHandPos, bloodBarPos);
    }

    public void ShowPointPosition()
    {
        // The enemy's hurtPoint indexes HurtPoints.lockSprite to find the point to mark.
        Vector2 pos = Calc(UnityEngine.Camera.main.WorldToScreenPoint(HurtPoints.instance.lockSprite[GetComponent<NpcEnermy>().hurtPoint].transform.position));
        BeginnerHelp.instance.ShowPointPoint(pos);
    }

    void Update()
    {
        if (GameManager.gameState != GameState.GameReady)
            return;

        //刷新血条位置
        uiBarSlider.transform.position = new Vector3();
        // World position is zeroed, then localPosition is set from Calc, so the bar sits in panel
        // space.
        Vector2 pos = Calc(UnityEngine.Camera.main.WorldToScreenPoint(npcBarTrans.position));
        uiBarSlider.transform.localPosition = pos;

        //刷新血条大小;
        bar.localScale = Vector3.one * CalcSize();

        //刷新血量
        switch (bloodType)
        {
            case BloodBarType.NpcEnermy:
                // Float casts avoid integer division: 30 of 120 gives 0.25.
                uiBarSlider.value = (float)npcEnermy.curAtt.health / (float)npcEnermy.avaAtt.health;
                break;
            case BloodBarType.BossBullet:
                uiBarSlider.value = (float)bossRockBullet.curHealth / (float)bossRockBullet.health;
                break;
        }
    }

    /// <summary>
    /// Scales x to ScreenWidth and flips y so the top is 0 and lower points are negative; on
    /// 1080×1920, (540, 960) maps to (360, -640).
    /// </summary>
    Vector2 Calc(Vector2 _cal)
    {

        Vector2 vec = new Vector2(_cal.x / Screen.width * ScreenWidth, (ScreenHeight - _cal.y / Screen.height * ScreenHeight) * -1);
        return vec;
    }

    /// <summary>
    /// Uses z distance only: 1 at or inside minDistance, 0.1 at or beyond maxDistance, otherwise 1
    /// minus the fraction of the span; min 10, max 50 and distance 30 give 1 - 20/40 = 0.5.
    /// </summary>
    float CalcSize()
    {
        float distance = Mathf.Abs(AvatarPlayer.instance.transform.position.z - transform.position.z);
        if (distance <= minDistance) return 1;
        if (distance >= maxDistance) return .1f;

        float count = maxDistance - minDistance;
        distance -= minDistance;
        distance = 1 - distance / count;
        return distance;
    }
}

public class BloodBarSize : MonoBehaviour
{
    /// <summary>
    /// The object whose transform BloodBar scales with distance.
    /// </summary>
    public GameObject sizeControl;
}
/// <summary>
/// Draws an IMGUI bar above a boss bullet, a full red texture under a green one whose width follows
/// curHealth over health.
/// </summary>
public class RockBloodBar : MonoBehaviour
{
    Camera camera;
    int HP = 0;
    [HideInInspector]
    public GameObject npc;
    float npcHeight;
    public Texture2D blood_green;
    public Texture2D blood_red;
    public float bloodSizeMu;

    void OnEnable()
    {
        npc = gameObject;
        camera = Camera.main;
        // The bar is drawn npcHeight above the transform, from the collider height times
        // localScale.y.
        float npcUnitySize = collider.bounds.size.y;
        float npcScaleSize = transform.localScale.y;
        this.npcHeight = npcUnitySize * npcScaleSize;
        HP = gameObject.GetComponent<BossRockBullet>().curHealth;
    }

    void Update()
    {
        if (GameManager.gameState != GameState.GameReady)
            return;

        HP = gameObject.GetComponent<BossRockBullet>().curHealth;
        // Clamped at 0 so the green width cannot turn negative.
        HP = Mathf.Max(HP, 0);
    }

    void OnGUI()
    {
        Vector3 bloodBarWorldPos = new Vector3(transform.position.x, transform.position.y + npcHeight,
            transform.position.z);
        Vector2 bloodBarScreenPos = (Vector2)camera.WorldToScreenPoint(bloodBarWorldPos);
        // GUI rects count y from the top while WorldToScreenPoint counts from the bottom.
        bloodBarScreenPos = new Vector2(bloodBarScreenPos.x, Screen.height - bloodBarScreenPos.y);

        Vector2 size = GUI.skin.label.CalcSize(new GUIContent(blood_green));

        // Both textures use the label size of blood_green divided by bloodSizeMu.
        size = size / bloodSizeMu;
        // Width × HP / health is integer arithmetic before the float division: width 200, HP 30,
        // health 100 give 60, then 30 with bloodSizeMu 2.
        float Width = blood_green.width * HP / gameObject.GetComponent<BossRockBullet>().health / bloodSizeMu;
        // Both rects share the left edge, so the fill shrinks toward the left.
        GUI.DrawTexture(new Rect(bloodBarScreenPos.x - size.x / 2, bloodBarScreenPos.y - size.y, size.x, size.y), blood_red);
        GUI.DrawTexture(new Rect(bloodBarScreenPos.x - size.x / 2, bloodBarScreenPos.y - size.y, Width, size.y), blood_green);
    }
}


/// <summary>
/// Same drawing as RockBloodBar, for an NpcEnermy: black background, red fill by curAtt.health over
/// avaAtt.health.
/// </summary>
public class NpcBloodBar : MonoBehaviour
{
    Camera camera;
    int HP = 0;

    [HideInInspector]
    public GameObject npc;
    float npcHeight;
    public Texture2D blood_red;
    public Texture2D blood_black;
    public float bloodSizeMu;

    void OnEnable()
    {
        npc = gameObject;
        camera = Camera.main;
        float npcUnitySize = collider.bounds.size.y;
        float npcScaleSize = transform.localScale.y;
        this.npcHeight = npcUnitySize * npcScaleSize;
        HP = gameObject.GetComponent<NpcEnermy>().curAtt.health;
    }

    void Update()
    {
        if (GameManager.gameState != GameState.GameReady)
            return;

        // Refreshed only during GameReady; OnGUI keeps drawing the last value otherwise.
        HP = gameObject.GetComponent<NpcEnermy>().curAtt.health;
        HP = Mathf.Max(HP, 0);
    }

    void OnGUI()
    {
        Vector3 bloodBarWorldPos = new Vector3(transform.position.x, transform.position.y + npcHeight,
            transform.position.z);
        Vector2 bloodBarScreenPos = (Vector2)camera.WorldToScreenPoint(bloodBarWorldPos);
        bloodBarScreenPos = new Vector2(bloodBarScreenPos.x, Screen.height - bloodBarScreenPos.y);

        Vector2 size = GUI.skin.label.CalcSize(new GUIContent(blood_red));

        size = size / bloodSizeMu;
        // Integer product and division, as in RockBloodBar, before dividing by bloodSizeMu.
        float Width = blood_red.width * HP / gameObject.GetComponent<NpcEnermy>().avaAtt.health / bloodSizeMu;
        GUI.DrawTexture(new Rect(bloodBarScreenPos.x - size.x / 2, bloodBarScreenPos.y - size.y, size.x, size.y), blood_black);
        GUI.DrawTexture(new Rect(bloodBarScreenPos.x - size.x / 2, bloodBarScreenPos.y - size.y, Width, size.y), blood_red);
    }
}
public enum HelpHandState
{
    NONE,
    MOVE,
    POINT,
}
/// <summary>
/// Publishes itself as instance so PortUI can set its model along with MouseControl's.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;
    public ModelControl model;
    public Camera camera;
    Vector2 startTouchPosition = new Vector2();
    Vector2 endTouchPosition = new Vector2();
    string _tag = "abc";
    public float maxSlideDistance = 0;
    public float minSlideDistance = 0;
    public bool[] hitBoxEnable;
    int test = 0;
    public float forbidScreen = 1;

    void Awake()
    {
        instance = this;
    }
}
