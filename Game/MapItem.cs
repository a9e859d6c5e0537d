/*
 * Drives one level node on a map. Editor context-menu steps (AutoFit, FixNums) rebuild its digit
 * and star sprites from a level number, and BindLevel sets the background colour and star sprites
 * from completion and unlock data. Three play methods run NGUI tween sequences and report
 * completion through stored callbacks. The point and star sequences chain themselves: each tween's
 * onFinished restarts a coroutine that advances a shared index until its list runs out, and then
 * the callback fires. SetAsGuidButton and ResetGuidButton shift sprite depths by +700 and -700, so
 * they have to be called in pairs; drags are forwarded to the current map's scroller, and
 * CompareTo orders items by local y.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 关卡图元素实体
/// </summary>
public class MapItem : MonoBehaviour, IComparable
{
    public UISprite spBackground;
    public GameObject rlBackground;
    public UISprite spLock;
    public List<UISprite> spStars;
    public Transform rlPoints;
    public Transform rlNums;
    public Transform rlStars;
    public List<UISprite> spNums;
    public Transform rlNumContainer;
    public List<UISprite> points;
    public UILabel labLevel;
    /// <summary>
    /// Horizontal spacing, in local units, between the digit sprites built by AutoFit and FixNums.
    /// </summary>
    public int itemWidth = 40;
    /// <summary>
    /// Spacing between the three star sprites, so they sit at x = -60, 0 and 60.
    /// </summary>
    private int starItemWidth = 60;
    public bool locked = false;

    /// <summary>
    /// Set by AutoFit. It starts at the lock sprite's y, is overwritten by each point's y plus
    /// rlPoints' y so the last point wins, and is then offset by this item's own local y.
    /// </summary>
    [HideInInspector]
    public float topY = 0;

    void Awake()
    {
    }
    /// <summary>
    /// Records whether the +700 depth boost is applied, so Execute can undo it before starting the
    /// game.
    /// </summary>
    private bool IsGuidButton = false;

    public void ResetGuidButton()
    {
        IsGuidButton = false;
        SetDepth(false);
    }

    public void SetAsGuidButton()
    {
        IsGuidButton = true;
        SetDepth(true);
    }

    /// <summary>
    /// Reparents rlPoints to this item's parent, then adds delta to the depth of every digit, star,
    /// background, lock and label sprite. A digit at 351 becomes 1051 when raised and 351 again
    /// when lowered; two calls in the same direction add up.
    /// </summary>
    private void SetDepth(bool add)
    {
        rlPoints.parent = transform.parent;
        int delta = 700;
        if (!add)
        {
            delta *= -1;
        }
        int count = spNums.Count;
        for (int i = 0; i < count; i++)
        {
            spNums[i].depth += delta;
        }
        count = spStars.Count;
        for (int i = 0; i < count; i++)
        {
            spStars[i].depth += delta;
        }
        spBackground.depth += delta;
        spLock.depth += delta;
        labLevel.depth += delta;
    }

    /// <summary>
    /// 绑定关卡信息
    /// </summary>
    /// <param name="level">关卡id</param>
    public void BindLevel(int level)
    {
        // Stored so StartGame and FixNums use the same level.
        this.level = level;
        int starNum = 0;
        // Without the completion manager, the star count stays 0 and the background keeps its
        // current sprite name.
        if (ModelLevelCompleteManager.instance != null)
        {
            starNum = ModelLevelCompleteManager.instance.GetStarNum(level);
            spBackground.spriteName = ModelLevelCompleteManager.instance.getMapIcon(level);
        }

        int count = spStars.Count;

        // The level is treated as locked when the LevelUnlock item count is below level - 1, so
        // level 5 needs at least 4. A locked level gets a grey background and hidden stars.
        if (ItemManager.instance.GetItem(ItemID.LevelUnlock).Count < level - 1)
        {
            spBackground.color = Color.grey;
            for (int i = 0; i < count; i++)
                spStars[i].gameObject.SetActive(false);
        }
        else
        {
            spBackground.color = Color.white;
            for (int i = 0; i < count; i++)
            {
                spStars[i].gameObject.SetActive(true);
                // Stars whose index is below starNum get the closed sprite. With starNum 2 and
                // three sprites, indices 0 and 1 are closed and index 2 is open.
                if (starNum > i)
                {
                    spStars[i].spriteName = "map_starclose";
                }
                else
                {
                    spStars[i].spriteName = "map_staropen";
                }
            }
        }
    }
    /// <summary>
    /// 自动生成编号
    /// </summary>
    /// <param name="level"></param>
    [ContextMenu("初始化")]
    public void AutoFit(int level)
    {
        // Fixed base depths are used throughout: points 300, background 350, digits 351, lock 353,
        // stars 355.
        spBackground.depth = 350;
        spLock.depth = 353;
        topY = spLock.transform.localPosition.y;
        spLock.gameObject.SetActive(false);
        //查找
        points.Clear();
        spStars.Clear();

        Transform oldStars = transform.FindChild("rlStars");

        DestroyImmediate(oldStars);

        // A fresh empty rlStars container is created 82 units below rlNums when no child of that
        // name is found.
        if (transform.FindChild("rlStars") == null)
        {
            rlStars = new GameObject().transform;
            rlStars.name = "rlStars";
            rlStars.transform.parent = this.transform;
            rlStars.transform.localPosition = new Vector3(rlNums.transform.localPosition.x, rlNums.transform.localPosition.y - 82, 0);
            rlStars.localScale = Vector3.one;
            rlStars.localEulerAngles = Vector3.zero;

        }

        int no = 0;
        UISprite sp;
        // Points are renamed p_1, p_2 and so on in child order and drawn at depth 300. They are
        // collected in that order, which is the order PlayPointAnima reveals them.
        foreach (Transform child in rlPoints)
        {
            child.name = "p_" + (++no);
            sp = child.GetComponent<UISprite>();
            topY = sp.transform.localPosition.y + rlPoints.transform.localPosition.y;
            sp.depth = 300;
            points.Add(sp);
        }

        /*
         *清理数字容器 
         */
        List<GameObject> list = new List<GameObject>();
        // Every child of rlNums except spBg and spLock is collected first and then destroyed,
        // which removes previously generated digits without changing the hierarchy while it is
        // being enumerated.
        foreach (Transform child in rlNums)
        {
            if (child.name != "spBg" && child.name != "spLock")
            {
                list.Add(child.gameObject);
            }
        }

        int count = list.Count;
        for (int i = 0; i < count; i++)
        {
            DestroyImmediate(list[i]);
        }
        list.Clear();

        foreach (Transform child in rlStars)
        {
            list.Add(child.gameObject);
        }
        count = list.Count;
        for (int i = 0; i < count; i++)
        {
            DestroyImmediate(list[i]);
        }
        list.Clear();
        list = null;

        // Digits are extracted least significant first: level 123 gives valList [3, 2, 1] and len
        // 3. A level of 0 or below leaves len at 0, so no digit sprites are made.
        int fasLevel = level;
        int len = 0;
        List<int> valList = new List<int>();
        while (fasLevel > 0)
        {
            len++;
            int cur = fasLevel % 10;
            fasLevel /= 10;
            valList.Add(cur);
        }

        sp = null;
        for (int i = 0; i < len; i++)
        {
            sp = new GameObject().AddComponent<UISprite>();
            sp.atlas = spBackground.atlas;
            sp.transform.parent = rlNums;
            // Digit i goes at x = ((len - 1) / 2 - i) * itemWidth. For len 3 and width 40 the x
            // values are 40, 0 and -40, so the group is centred and reads 1 2 3 from left to
            // right.
            sp.transform.localPosition = new Vector3((-i + (len - 1) / 2f) * itemWidth, 0, 0);
            sp.transform.localScale = Vector3.one;
            sp.transform.localEulerAngles = Vector3.zero;
            sp.depth = 351;

            int cLevel = valList[i];
            sp.name = "num_" + i;
            sp.spriteName = "shuzi_" + cLevel;
            sp.MakePixelPerfect();
        }

        // Exactly three star sprites are built, each resized to 77x75 after MakePixelPerfect, and
        // appended to the spStars list cleared above.
        for (int i = 0; i < 3; i++)
        {
            sp = new GameObject().AddComponent<UISprite>();
            sp.atlas = spBackground.atlas;
            sp.transform.parent = rlStars;
            sp.transform.localPosition = new Vector3((i - 1) * starItemWidth, 0, 0);
            sp.transform.localScale = Vector3.one;
            sp.transform.localEulerAngles = Vector3.zero;
            sp.depth = 355;
            sp.name = "star_" + i;
            sp.spriteName = "daxuedi_11";
            sp.MakePixelPerfect();
            sp.SetDimensions(77, 75);
            spStars.Add(sp);
        }

        // Converts topY into the parent's space by adding this item's own y.
        topY += transform.localPosition.y;
    }
    /// <summary>
    /// 隐藏关卡中的所有点
    /// </summary>
    public void HidePoint()
    {
        // Deactivates every point so that PlayPointAnima can reveal them one by one.
        int count = points.Count;
        for (int i = 0; i < count; i++)
            points[i].gameObject.SetActive(false);
    }
    /// <summary>
    /// Callbacks and durations recorded by the public play methods; the tween setup and the end of
    /// each sequence read them.
    /// </summary>
    private CallBack_Void onPointAnimaEnd;
    private CallBack_Void onBackAnimaEnd;
    private CallBack_Void onStarAnimaEnd;
    private float duration;
    private float pointDuration;
    private float starDuation;
    /// <summary>
    /// 背景动画
    /// </summary>
    /// <param name="duration">播放时间</param>
    /// <param name="onBackAnimaEnd">播放完成回调</param>
    public void PlayBackAnima(float duration, AnimationCurve curve, CallBack_Void onBackAnimaEnd)
    {
        // Stored before PlayBackgroundAnima runs, because that method reads these fields rather
        // than parameters.
        this.duration = duration;
        this.onBackAnimaEnd = onBackAnimaEnd;
        this.curve = curve;
        PlayBackgroundAnima();
    }
    /// <summary>
    /// 播放点动画
    /// </summary>
    /// <param name="duration">播放时间</param>
    /// <param name="onPointAnimaEnd">播放完成回调</param>
    public void PlayPointAnima(float duration, CallBack_Void onPointAnimaEnd)
    {
        this.onPointAnimaEnd = onPointAnimaEnd;
        pointDuration = duration;
        PlayPointAnima();
    }

    public AnimationCurve curve;
    public AnimationCurve starCurve;
    /// <summary>
    //播放星级动画
    /// </summary>
    /// <param name="duration">播放时间</param>
    /// <param name="onPointAnimaEnd">播放完成回调</param>
    public void PlayStarAnima(float duration, AnimationCurve curve, CallBack_Void onPointAnimaEnd)
    {
        // Replaces the stored star callback, duration and curve, then restarts the sequence from
        // the first star.
        onStarAnimaEnd = onPointAnimaEnd;
        starDuation = duration;
        starCurve = curve;
        PlayStarAnima();
    }

    private void PlayBackgroundAnima()
    {
        // The tween is created once, scaling from zero to one in unscaled time, and calls
        // OnBackAnimaEnd by name when it finishes. Later calls only rewind it, so the duration and
        // curve from the first call stay in effect.
        TweenScale tween = rlBackground.GetComponent<TweenScale>();
        if (tween == null)
        {
            tween = rlBackground.AddComponent<TweenScale>();
            tween.from = Vector3.zero;
            tween.to = Vector3.one;
            tween.ignoreTimeScale = true;
            tween.duration = duration;
            tween.animationCurve = curve;
            tween.onFinished.Add(new EventDelegate(this, "OnBackAnimaEnd"));
        }
        else
        {
            tween.ResetToBeginning();
        }
        if (tween == null)
        {
            Debug.LogError("tween is null for " + gameObject.name);
            rlBackground.transform.localScale = Vector3.one;
        }
        else
        {
            tween.Play();
        }
    }
    public void OnBackAnimaEnd()
    {
        if (onBackAnimaEnd != null)
        {
            onBackAnimaEnd();
        }
    }
    /// <summary>
    /// Lets a drag that begins on a map item still scroll the map.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        if (UIMapManager.instance.curMap != null)
        {
            UIMapManager.instance.curMap.mScroller.OnDrag(delta);
        }
    }
    public void PlayPointAnima()
    {
        // Resets the index and stops any running sequence by name before starting, so a new call
        // always restarts from the first point; string names are used so StopCoroutine matches
        // StartCoroutine.
        curPointAnimaIndex = 0;
        StopCoroutine("ExecutePointAnima");
        StartCoroutine("ExecutePointAnima");
    }
    private int curPointAnimaIndex = 0;
    IEnumerator ExecutePointAnima()
    {
        // Each run handles one step: it shows points[index] and fades its alpha linearly from 0 to
        // 1. The tween's onFinished calls PlayNextPoint, which runs this coroutine again. With 4
        // points, the fifth run finds the index equal to the count and calls onPointAnimaEnd.
        if (curPointAnimaIndex < points.Count)
        {
            GameObject go = points[curPointAnimaIndex].gameObject;
            go.SetActive(true);
            TweenAlpha tween = go.GetComponent<TweenAlpha>();
            if (tween == null)
            {
                tween = go.AddComponent<TweenAlpha>();
                tween.from = 0f;
                tween.to = 1f;
                tween.ignoreTimeScale = true;
                tween.method = UITweener.Method.Linear;
                tween.duration = pointDuration;
                tween.onFinished.Add(new EventDelegate(this, "PlayNextPoint"));
            }
            else
            {
                tween.ResetToBeginning();
            }
            // The index advances before Play, so the next run picks the following point.
            curPointAnimaIndex++;
            if (tween == null)
            {
                Debug.LogError("tween is null for " + gameObject.name + "_" + go.name);
                go.GetComponent<UISprite>().alpha = 1;
                PlayNextPoint();
            }
            else
            {
                tween.Play();
            }
        }
        else
        {
            if (onPointAnimaEnd != null)
            {
                onPointAnimaEnd();
            }
        }
        yield return null;
    }
    void PlayNextPoint()
    {
        StartCoroutine("ExecutePointAnima");
    }


    private void PlayStarAnima()
    {
        curStarAnimaIndex = 0;
        StopCoroutine("ExecuteStarAnima");
        StartCoroutine("ExecuteStarAnima");
    }
    private int curStarAnimaIndex = 0;
    IEnumerator ExecuteStarAnima()
    {
        // Works like the point sequence but scales each star from zero to one with starCurve in
        // scaled game time. It activates every star in spStars, including any that BindLevel hid.
        if (curStarAnimaIndex < spStars.Count)
        {
            GameObject go = spStars[curStarAnimaIndex].gameObject;
            go.SetActive(true);
            TweenScale tween = go.GetComponent<TweenScale>();
            if (tween == null)
            {
                tween = go.AddComponent<TweenScale>();
                tween.from = Vector3.zero;
                tween.to = Vector3.one;
                tween.ignoreTimeScale = false;
                tween.duration = starDuation;
                tween.animationCurve = starCurve;
                tween.onFinished.Add(new EventDelegate(this, "PlayNextStar"));
            }
            else
            {
                tween.ResetToBeginning();
            }
            curStarAnimaIndex++;
            if (tween == null)
            {
                Debug.LogError("tween is null for " + gameObject.name + "_" + go.name);
                go.GetComponent<UISprite>().transform.localScale = Vector3.one;
                PlayNextStar();
            }
            else
            {
                tween.Play();
            }
        }
        else
        {
            if (onStarAnimaEnd != null)
            {
                onStarAnimaEnd();
            }
        }
        yield return null;
    }
    void PlayNextStar()
    {
        StartCoroutine("ExecuteStarAnima");
    }

    public void Execute()
    {
        // While the current map's lockClick is set, a click does nothing.
        if (UIMapManager.instance.curMap.lockClick)
        {
            
        }
        else
        {

            // The guide depth boost is undone first so the depths are restored before the game
            // starts.
            if (IsGuidButton)
            {
                ResetGuidButton();
            }   
            StartGame();
        }
    }
    /// <summary>
    /// 进入游戏
    /// </summary>
    public void StartGame()
    {
        // Sets the current level and the bear's position to this item's level and stores 3 under
        // MODEL_LEVEL_SEED. It then shows the level panel with the level and 3500, moves the map
        // flag to this background and passes the level to the map's first-time guide.
        ModelLevelManager.instance.CurLevelID = level;

        GameDataManager.setVal(G_DataType.MODEL_LEVEL_SEED, 3);
        ModelLevelManager.instance.CurBearStandAt = level;
        UI_ModelLevelShowPanel.Show(level, 3500);
        this.sync_mapFlag();
        UIMapManager.instance.curMap.SetGuidFristTime(level);
    }


    public void sync_mapFlag() {

        LevelMapUI.instance.setMapFlag(spBackground.transform);
    }


    /// <summary>
    /// Sorts ascending by local y, so the lower item comes first. A non-MapItem argument throws on
    /// the cast, and null throws when its transform is read.
    /// </summary>
    public int CompareTo(object obj)
    {
        MapItem c = (MapItem)obj;
        if (transform.localPosition.y > c.transform.localPosition.y)
        {
            return 1;
        }
        else if (transform.localPosition.y == c.transform.localPosition.y)
        {
            return 0;
        }
        else
        {
            return -1;
        }
    }
    public int level;
    [ContextMenu("修正数字数组")]
    public void FixNums()
    {
        // Uses rlNumContainer, or the first child of rlNums named panzi when it is unassigned; one
        // of them must exist. All of its children are destroyed, the digits are rebuilt as level_
        // sprites with the same layout as AutoFit, and spNums is replaced with the new sprites,
        // which SetDepth then shifts.
        List<GameObject> list = new List<GameObject>();
        foreach (Transform child in rlNums)
        {
            if (rlNumContainer == null && child.name == "panzi")
                rlNumContainer = child;
        }
        foreach (Transform child in rlNumContainer)
        {
            list.Add(child.gameObject);
        }
        int count = list.Count;
        for (int i = 0; i < count; i++)
        {
            DestroyImmediate(list[i]);
        }

        int fasLevel = level;
        int len = 0;
        List<int> valList = new List<int>();
        while (fasLevel > 0)
        {
            len++;
            int cur = fasLevel % 10;
            fasLevel /= 10;
            valList.Add(cur);
        }
        UISprite sp = null;
        spNums = new List<UISprite>();
        for (int i = 0; i < len; i++)
        {
            sp = new GameObject().AddComponent<UISprite>();
            sp.atlas = spBackground.atlas;
            sp.transform.parent = rlNumContainer;
            sp.transform.localPosition = new Vector3((-i + (len - 1) / 2f) * itemWidth, 0, 0);
            sp.transform.localScale = Vector3.one;
            sp.transform.localEulerAngles = Vector3.zero;
            sp.depth = 351;

            int cLevel = valList[i];
            sp.name = "num_" + i;
            sp.spriteName = "level_" + cLevel;
            spNums.Add(sp);
            sp.MakePixelPerfect();
        }
    }
}
