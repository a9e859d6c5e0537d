/*
 * Drives one page of a scrolling level-select map and the editor tools that lay that page out. The
 * map nodes in items are bound to consecutive level numbers that start at fromLevel + 1. The
 * player's progress, the count of ItemID.item_level, picks the current node, which gets the flag,
 * the effect, the guide finger and the scroll target. ShowPage either plays the intro animation,
 * which then calls ScorllTo, or scrolls straight to the level; OnEnable starts the delayed speech
 * chain that locks clicks until it ends. The context-menu methods rebuild sprite depths, ground
 * tiles, items and levelYMap, and together they accumulate minY and maxY, so Sort runs them in a
 * fixed order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LevelMapUI : MonoBehaviour
{
	public UILabel m_coinNumber;
	public UILabel m_diamondNumber;
	public UISprite m_mapFlag;
	/// <summary>
	/// Local offset given to the flag sprite after setMapFlag reparents it.
	/// </summary>
	private Vector3 m_mapLocation = new Vector3(0, 60);
	public MapAnimationControl animaControl;
	public Transform traScroller;
	public GuidInLevelMap rlGuid;
	public GameObject rlLeft, rlRight;
	public GameObject rlEffect;
	public Vector3 m_vec3EffectPositon = new Vector3(0, -20, 0);
	private GameObject objEffect;
	public PlayAnimaType mPlayAnimaType = PlayAnimaType.一次;
	//随机播放
	public float randomPlayAnimaRate = 50;
    /// <summary>
    /// Level offset of this page: node i is bound to level fromLevel + i + 1, and the level count
    /// minus fromLevel indexes the current node.
    /// </summary>
    public int fromLevel = 0;
	public float waitForRoleAniTime = 1.5f;
    public GameObject mapRolePrefab;
    public bool lockClick = false;
    public bool intentToJump = false;//if true:first enter;else come back from game
	public DropBoxController dropBoxController;
    /// <summary>
    /// Tile size for ValidateGround; fixedSize is added to each step as spacing between tiles.
    /// </summary>
    public float groundItemWidth = 0, groundItemHeight = 0;
    public float screenWidth = 0, screenHeight = 0;
    public UILabel m_labelCountry;
    public float fixedSize = 0;
    public GameObject m_objectTaskCards;
    public UILabel m_labelPhysical;
    private GameObject m_objectTaskCardsShow;
    public string groundItemSpriteName = "daditu_15";
    public UIAtlas groundItemAtlas;
    public string defaultTreeSpriteName = "daidutu_3";
    public string defaultTrackerSpriteName = "daditu_11";
    public string defaultGrassSpriteName = "daditu_5";
    public float cloudMaxBetween = 400;
    public float cloudMinBetween = 50;
	public List<MapItem> items = new List<MapItem>();
    public float itemBeteen = 300;
    /// <summary>
    /// Vertical bounds built up by the validate methods; Sort seeds them with -999 and 999 so the
    /// first Max or Min replaces them. Awake passes them to the scroller's collider setup.
    /// </summary>
    public float maxY = 0, minY = 0;
	/// <summary>
	/// One Y per node, filled by ValidateItems and read by ScorllTo; entry 0 holds minY rather than
	/// the first node's own Y.
	/// </summary>
	public List<float> levelYMap = new List<float>();
    public string cloudPath = "rlScroller/cloud";
    public string grassPath = "rlScroller/grass";
    public string groundPath = "rlScroller/ground";
    public string treePath = "rlScroller/tree";
    public string trackerPath = "rlScroller/track";
    public string itemsPath = "rlScroller/items";

    private int curJumpIndex;
    public MapScroller mScroller;
    public int level = 0;

	/// <summary>
	/// Set at the end of ShowPage from the local variable of the same name.
	/// </summary>
	private int preLevelItemId = -1;
	private int preDownLevel;
	private int preJumpLevel;//fromLevel~toLevel
	private MapRoleAni curJumpAni;
	private bool needPlayRoleAni = false;
    public bool test = false;
    private bool m_isGuid = false;
	private bool hasPlayedAnima = false;

	public void setMapFlag(Transform tf)
	{
		m_mapFlag.transform.parent = tf;
		m_mapFlag.transform.localPosition = m_mapLocation;
		m_mapFlag.transform.localScale = Vector3.one;
	}
	
    public void updateCoinAndDiamond(object sender = null, GameEvent evt = null)
    {
        if (evt == null)
        {
            m_coinNumber.text = ItemManager.instance.GetItem(ItemID.coin).Count.ToString();
            m_diamondNumber.text = ItemManager.instance.GetItem(ItemID.item_diamond).Count.ToString();
        }
        else
        {
            ItemCountChangeEvent pEvent = (ItemCountChangeEvent)evt;
            if (pEvent.itemId == ItemID.coin || pEvent.itemId == ItemID.item_diamond)
            {
                m_coinNumber.text = ItemManager.instance.GetItem(ItemID.coin).Count.ToString();
                m_diamondNumber.text = ItemManager.instance.GetItem(ItemID.item_diamond).Count.ToString();
            }
        }
    }

    public void updatePhysical(int i)
    {
        m_labelPhysical.text = i.ToString();
    }

	/// <summary>
	/// Assigned in OnEnable, so it refers to the most recently enabled page.
	/// </summary>
	public static LevelMapUI instance;


    public LTSlideAnima2 sliderLogoAnima;

	void Awake()
	{
        if (sliderLogoAnima != null)
        {
            // Lets the end of the logo slide start the second speech step in OnSliderAnimaEnd.
            sliderLogoAnima.callback += OnSliderAnimaEnd;
        }
		dropBoxController = GetComponent<DropBoxController>();
        StartCoroutine(mScroller.generalCollider(minY,maxY));
        curJumpIndex = 0;
        // Only the first instance to run Awake stores its flag; OnEnable makes every other page
        // use that sprite.
        if (s_mapFlagActive == null)
        {
            s_mapFlagActive = m_mapFlag;
        }
	}

    /// <summary>
    /// Flag sprite shared by all pages; see OnEnable.
    /// </summary>
    private static UISprite s_mapFlagActive = null;
    public void onClickTaskCards()
    {
        TaskCardsUI.Show();
    }

	/// <summary>
	/// Waits 0.3 s, then aims the role animation at the node's background and plays its opening.
	/// </summary>
	IEnumerator PlayJump(MapRoleAni ani, int level)
	{
		yield return new WaitForSeconds(0.3F);
		if (ani != null)
		{
			ani.SetTarget(items[level].spBackground.gameObject, level);
            ani.transform.localScale = Vector3.one;
			ani.Init(false);
			ani.PlayGroundOpen();
		}
	}

	IEnumerator PlayDown(MapRoleAni ani, int level)
	{
		yield return null;
		if (ani != null)
		{
			ani.SetTarget(items[level].spBackground.gameObject, level);
			ani.Init(true);
            ani.transform.localScale = Vector3.one;
			ani.PlayGroundClose(false);
		}
	}

	public void ShowPage(bool first, bool showRoleAni = false)
	{
        // Both labels are refreshed with no event, so the counts are current even when no change
        // event arrived while disabled.
        updateCoinAndDiamond();
        ModelLeveLDebugLog.SendPageLog(ModelLevelPageID.大地图);
		if (first)
		{
			intentToJump = true;
		}
		// Each show adds one to the stored count, and that count is passed to TryDrop below.
		EnterTimes++;
        if (rlGuid.rlContent != null)
		{
            rlGuid.rlContent.SetActive(false);
		}

		int max = items.Count;
		MapItem mi;
		int preLevelItemId = -1;
        int tempLevel = ItemManager.instance.GetItem(ItemID.item_level).Count;
		MapItem preMi = null;
		// preLevelItemId ends as the level of the last node, in list order, whose level does not
		// exceed the player's level count.
		for (int i = 0; i < max; i++)
		{
			mi = items[i];
			if (tempLevel >= mi.level)
			{
				preLevelItemId = mi.level;
				preMi = mi;
			}
			mi.BindLevel(fromLevel + i + 1);
		}

		if (intentToJump)
		{
			bool jumpNow = false;
			needPlayRoleAni = showRoleAni;
			// The first mode plays only until one play has happened, the second plays on every
			// show, and the third plays the first time and then on a random roll.
			switch (mPlayAnimaType)
			{
				case PlayAnimaType.一次:
                jumpNow = !hasPlayedAnima;
				break;
				case PlayAnimaType.总是:
				jumpNow = true;
				break;
				case PlayAnimaType.随机:
                if (!hasPlayedAnima)
				{
				    jumpNow = true;
				}
				else
				{
					if (UnityEngine.Random.Range(0, 100) > randomPlayAnimaRate)
					{
						jumpNow = true;
					}
				}
				break;
			}
			if (jumpNow)
			{
				// The scroller is reset before the animation; the animation then calls ScorllTo
				// when it finishes.
				mScroller.Reset(Vector3.zero);
				PlayAnima();
                hasPlayedAnima = true;
            }
			if(!jumpNow)
            {
                ScorllTo();
			}
		}
        else
        {
            // Coming back from a game skips the animation and only sets up the first-time guide.
            CheckFirstBoxCollider();
        }
        
		this.preLevelItemId = preLevelItemId;

		//处理宝箱
		dropBoxController.TryDrop(EnterTimes, false);
        // The effect sits on node (count - fromLevel). With fromLevel 10 and a count of 12 that is
        // node 2, which is bound to level 13. The effect is created once and reused, and it is
        // destroyed when the count falls outside this page.
        if (tempLevel >= fromLevel && tempLevel < fromLevel + items.Count)
		{
			if (objEffect == null)
			{
				objEffect = Instantiate(rlEffect) as GameObject;
				NGUITools.SetLayer(objEffect, LayerMask.NameToLayer("UI"));
			}
            objEffect.transform.parent = items[tempLevel - fromLevel].spBackground.transform;
			objEffect.transform.localPosition = m_vec3EffectPositon;
		}
		else
		{
			DestroyObject(objEffect);
			objEffect = null;
		}
	}

	void ShowFinger()
	{
        // The finger shows only below a count of 5 and only while no guide speech is running.
        bool isComining = ItemManager.instance.GetItem(ItemID.item_level).Count >= 5;
		rlGuid.spFinger.gameObject.SetActive(!isComining&&!m_isGuid);
        if (m_isGuid)
        {

        }
        else
        {
            // The index is negative when the level is below fromLevel (a later page): no node
            // of this page is current then.
            int index = ItemManager.instance.GetItem(ItemID.item_level).Count - fromLevel;
            if (index >= 0 && index < items.Count)
            {
                MapItem mi = items[index];
                if (mi != null)
                {
                    // Depth 500 draws the finger above the node; the guide path in
                    // CheckFirstBoxCollider uses 1100 instead.
                    rlGuid.spFinger.depth = 500;
                    rlGuid.spFinger.transform.parent = mi.rlBackground.transform;
                    rlGuid.spFinger.transform.localPosition = new Vector3(53, -26, 0);
                }
            }
        }
	}

    //进入选关界面次数
	private int EnterTimes
	{
		get
		{
            // Read from and saved to PlayerUtils under one fixed key with a default of 0; each
            // assignment saves at once.
            return PlayerUtils.GetInt("enter_level_map_times______", 0);
		}
		set
		{
            PlayerUtils.Save("enter_level_map_times______", value);
		}
	}

	private void CheckFirstBoxCollider()
	{
		if (rlGuid != null && null != rlGuid.rlContent)
		{
			int preLevel = ItemManager.instance.GetItem(ItemID.item_level).Count;
            int value;
            int rlIndex;
			// A count of 0 or below uses the first guide flag on node 0, and a count of 1 uses the
			// second flag on node 1. Above that, value 1 marks the guide as done.
			if (preLevel <= 0)
			{
                value = PlayerUtils.GetInt("hasGuidLevelMapFirstTime1",0);
				rlIndex = 0;
			}
            else if (preLevel == 1)
            {
                value = PlayerUtils.GetInt("hasGuidLevelMapFirstTime2",0);
                rlIndex = 1;
            }
            else
            {
                value = 1;
                rlIndex = 0;
            }
            // The guide shows only when its flag is unset and the count is still before the end of
            // this page.
            if (value == 0 && preLevel < fromLevel + items.Count)
			{
                rlGuid.rlContent.SetActive(true);
				rlGuid.spFinger.gameObject.SetActive(true);
				rlGuid.spFinger.transform.parent = items[rlIndex].rlBackground.transform;
                if (rlGuid.rlBg != null)
                {
                    rlGuid.rlBg.SetActive(rlIndex == 0);
                }
				rlGuid.spFinger.transform.localPosition = new Vector3(53, -26, 0);
			}
			// Whenever the guide overlay is visible, the finger is moved again to the current node
			// and that node is made the guide button. This overrides the placement above.
			if (rlGuid.rlContent.activeSelf)
			{
                preLevel = ItemManager.instance.GetItem(ItemID.item_level).Count - fromLevel;
                if (preLevel >= 0 && preLevel < items.Count)
                {
                    MapItem mi = items[preLevel];
                    if (mi != null)
                    {
                        rlGuid.spFinger.gameObject.SetActive(true);
                        rlGuid.spFinger.depth = 1100;
                        mi.SetAsGuidButton();
                        rlGuid.spFinger.transform.parent = mi.rlBackground.transform;
                        rlGuid.spFinger.transform.localPosition = new Vector3(53, -26, 0);
                    }
                }
			}
			else
			{
			}
		}
		else
		{
		}
	}

    public void SetGuidFristTime(int level)
    {
        // level is appended to the key, so 1 and 2 match the two flags read in
        // CheckFirstBoxCollider; re-running that check lets the next guide step appear.
        PlayerUtils.Save("hasGuidLevelMapFirstTime" + level, 1);
        if (rlGuid.rlContent != null)
        {
            rlGuid.rlContent.SetActive(false);
        }
        CheckFirstBoxCollider();
    }
	public void EnterOpenEggUI()
	{
		// Clicks are ignored while the intro animation runs or while a speech holds lockClick.
		if (!animaControl.isAnimaFinished)
		{
			return;
		}
        if (lockClick)
        {
            return;
        }
        ModelLeveLDebugLog.SendButtonLog(ButtonID.选关界面十连抽按钮);
        OpenEggUI.Show(OpenEggFrom.FromLevelMap);
	}

	public void ShowLevelGift()
	{
        ModelLeveLDebugLog.SendButtonLog(ButtonID.星级奖励按钮);
		// Integer division gives one gift page per ten levels: fromLevel 0 gives 1 and fromLevel
		// 20 gives 3.
		LevelGiftUI.Show((fromLevel / 10) + 1);
	}

	public void EnterEndless()
	{
		if (!animaControl.isAnimaFinished)
		{
			return;
		}
        if (lockClick)
        {
            return;
        }
        ModelLeveLDebugLog.SendButtonLog(ButtonID.选关界面无尽按钮);
        UIMapManager.instance.Hide(false);
        ModelLevelUIController.ModelLevelImpl.EndEndless();
	}

	public void OnClose()
	{
        // Closing is refused while the guide overlay is on screen.
        if (rlGuid.rlContent != null)
        {
            if (rlGuid.rlContent.activeSelf)
            {
                return;
            }
        }
        UIMapManager.instance.Hide(true);
		dropBoxController.Hide();
	}

	public void PreMap()
	{
        UIMapManager.instance.ShowPre();
        ModelLevelUIController.ModelLevelImpl.PlayMusic(PlayMusicID.切换界面);
	}

	public void NextMap()
	{
        UIMapManager.instance.ShowNext();
        ModelLevelUIController.ModelLevelImpl.PlayMusic(PlayMusicID.切换界面);
	}

	public void ShowButton(bool left, bool right)
	{
		rlLeft.SetActive(left);
		rlRight.SetActive(right);
	}

	[ContextMenu("整理所有数据")]
	public void Sort()
	{
		// The order matters. Grass, tracker, tree and cloud widen the bounds first, then
		// ValidateItems stores minY as levelYMap[0], and ValidateGround tiles over the final
		// range.
		maxY = -999;
		minY = 999;
        ValidateGrass();
        ValidateTracker();
        ValidateTree();
		ValidateClouds();
		ValidateItems();
		ValidateGround();
	}

	[ContextMenu("滚动到关卡")]
	public void ScorllTo()
	{
        // Clears both the click lock and the drag lock, including when this runs as the end
        // callback of PlayAnima.
        lockClick = false;
        mScroller.LockDrag(false);
		int level = ItemManager.instance.GetItem (ItemID.item_level).Count;
		level = Math.Max (level, fromLevel);
		int index = level;
		index -= fromLevel;
		if (index >= levelYMap.Count - 1)
		{
			index = levelYMap.Count - 1;
		}
		else
		if (index <= 0)
		{
			index = 1;
		}
		else
		{
		    index += 1;
        }
        index = Mathf.Max(1, index - 3);
        index = Mathf.Min(index, ItemManager.instance.GetItem(ItemID.item_level).Count);
        index = Mathf.Min(index, levelYMap.Count);
        if (index > 1)
		{
            mScroller.ScrollTo(new Vector3(0, -levelYMap[index - 1] - 560, 0));
        }
        else
        {
            mScroller.targetPos = Vector3.zero;
            if (level < fromLevel + items.Count && level >= fromLevel)
            {
            }

        }
	}
    IEnumerator PlayRoleAni(float timeDelay)
    {
        yield return new WaitForSeconds(timeDelay);
    }

	public void onClickPhysic()
    {
    }

    private void initTaskCardsData()
    {
        // A pending card is present when itemID is not -1. getTaskCardsData fills the passed
        // object.
        TaskCardsData oTaskCardsData = new TaskCardsData();
        TaskCardsManager.intance.getTaskCardsData(oTaskCardsData);
        if (oTaskCardsData.itemID != -1)
        {
            List<TaskCardsData> pLis = TaskCardsManager.intance.getCompleteTaskCardsProgressList();
            int iTargetIndex = TaskCardsManager.intance.getCompleteTaskCardsWithItemID(oTaskCardsData.itemID, pLis);
            if (iTargetIndex != -1)
            {
                Item oItem = ItemManager.instance.GetItem(oTaskCardsData.itemID);
                m_objectTaskCardsShow = Instantiate(m_objectTaskCards) as GameObject;
                m_objectTaskCardsShow.transform.parent = m_objectTaskCards.transform.parent;
                m_objectTaskCardsShow.transform.localPosition = m_objectTaskCards.transform.localPosition;
                m_objectTaskCardsShow.transform.localScale = m_objectTaskCards.transform.localScale;
                m_objectTaskCardsShow.SetActive(true);
                UISprite oIcon = m_objectTaskCardsShow.GetComponent<UISprite>();
                oIcon.spriteName = oItem.spriteName;

                // The pending number is added to every entry with the same item id from the found
                // index onward, and then the list is saved.
                for (int i = iTargetIndex; i < pLis.Count; i++)
                {
                    if (pLis[i].itemID == oTaskCardsData.itemID)
                        pLis[i].itemNumber += oTaskCardsData.itemNumber;
                }
                TaskCardsManager.intance.saveCopmleteTaskCardsProgressList(pLis);
            }
            // The pending record is cleared whether or not a match was found, so each record is
            // handled only once.
            oTaskCardsData.itemID = -1;
            oTaskCardsData.itemNumber = 0;
            TaskCardsManager.intance.saveTaskCardsData(oTaskCardsData);
        }
    }

    public void onFinishShowTaskCards()
    {
        // Removes the clone made in initTaskCardsData.
        Destroy(m_objectTaskCardsShow);
    }
    [ContextMenu("播放选关动画")]
	public void PlayAnima()
	{
        // Drag is locked during the animation; both the 2 s ReleaseLock timer and ScorllTo at the
        // end unlock it.
        mScroller.LockDrag(true);
        Invoke("ReleaseLock", 2f);
		animaControl.PlayAnima(ScorllTo);
	}

    void ReleaseLock()
    {
        mScroller.LockDrag(false);
    }

	[ContextMenu("平铺地面")]
	public void ValidateGround()
	{
        // Every existing tile is deleted first. Children are copied into a list before destroying,
        // so the container is not changed while it is enumerated.
        Transform container = transform.FindChild(groundPath);
        //删除所有元素
        float groundItemWidthDalta = groundItemWidth + fixedSize;
        float groundItemHeightDalta = groundItemHeight + fixedSize;

        int columnCount = Mathf.CeilToInt(screenWidth / groundItemWidth);
        int row = 0, col = 0;

        int maxItemCount = Mathf.CeilToInt(screenWidth / groundItemWidth) * Mathf.CeilToInt(screenHeight / groundItemHeight);
        UISprite us;

        List<GameObject> cols = new List<GameObject>();
        foreach (Transform oChild in container)
        {
            cols.Add(oChild.gameObject);
        }

        int length = cols.Count;
        for (int i = 0; i < length; i++)
        {
            DestroyImmediate(cols[i]);
        }

        cols.Clear();
        cols = null;
        // Example with screenWidth 1000, tile width 100 and fixedSize 0: x runs from -600, and the
        // row ends at column 11, where 500 + 100 reaches 600, giving 12 tiles per row.
        float maxX = screenWidth * 0.6f, minX = screenWidth * -0.6f, startY = -750;
        float posX, posY = startY;
        // y changes only when a row ends, taking that row's posY, so rows are added from -750
        // upward until a finished row passes maxY + 200. If minY is already above that limit, no
        // tile is made.
        for (float y = minY; y <= maxY + 200; )
        {
            us = new GameObject().AddComponent<UISprite>();
            us.pivot = UIWidget.Pivot.BottomLeft;
            us.atlas = groundItemAtlas;
            us.spriteName = groundItemSpriteName;
            us.depth = 0;
            us.MakePixelPerfect();
            us.transform.parent = container;
            us.transform.localScale = Vector3.one;
            us.transform.localEulerAngles = Vector3.zero;

            posY = startY + row * groundItemHeightDalta;
            posX = col * groundItemWidthDalta + minX;
            us.transform.localPosition = new Vector3(posX, posY, 0);
            us.name = "g" + row + "_" + col;
            col++;
            if (posX + groundItemWidth >= maxX)
            {
                row++;
                col = 0;
                y = posY;
            }
        }
        Debug.LogError("生成成功");
	}

	[ContextMenu("整理树的层级")]
	public void ValidateTree()
	{
        Transform container = transform.FindChild(treePath);
        // Tree depths start above 100; grass uses base 10 and tracker uses base 2, so trackers
        // draw below grass and grass below trees.
        Debug.LogError("最后一棵树的深度为：" + ValidateDepth(container, 100, "tree_" ));
	}

	[ContextMenu("整理地面障碍物的层级")]
	public void ValidateTracker()
	{
        Transform container = transform.FindChild(trackerPath);
        Debug.LogError("最后一个障碍物的深度为：" + ValidateDepth(container, 2, "track_"));
	}
    [ContextMenu("整理草地的层级")]
    public void ValidateGrass()
    {
        Transform container = transform.FindChild(grassPath);
        Debug.LogError("最后一棵草的深度为：" + ValidateDepth(container, 10, "gra_" ));
    }

    [ContextMenu("整理云层的层级")]
    public void ValidateClouds()
    {
        Transform container = transform.FindChild(cloudPath);
        CloudItem ci;
        List<CloudItem> lis = new List<CloudItem>();
        // Every child is expected to carry a CloudItem; each one's tween is refreshed before
        // sorting.
        foreach (Transform t in container)
        {
            ci = t.GetComponent<CloudItem>();
            ci.ValidateTween();
            lis.Add(ci);
        }

        // Order comes from CloudItem's own comparison. The first entry's topY can raise maxY and
        // the last entry's topY can lower minY.
        lis.Sort();
        for (int i = 0; i < lis.Count; i++)
        {
            ci = lis[i];
            ci.transform.name = "cloud_" + i;
        }

        if (lis.Count > 0)
        {
            maxY = Mathf.Max(maxY, lis[0].topY);
            minY = Mathf.Min(minY, lis[lis.Count - 1].topY);

        }
    }

	[ContextMenu("整理关卡数据")]
	public void ValidateItems()
	{
		// Rebuilds items and levelYMap from the hierarchy, so hand edits to the list are replaced.
		// Nodes are ordered by MapItem's comparison and renamed by index.
		Transform container = transform.FindChild("rlScroller/items");
		items.Clear();
        levelYMap.Clear();
        MapItem mi;
		foreach (Transform t in container)
		{
            mi = t.GetComponent<MapItem>();
			items.Add(mi);
		}
		items.Sort();
		int length = items.Count;
		for (int i = 0; i < length; i++)
		{
            mi = items[i];
            mi.name = "MapItem_" + i;
            if (i == 0)
            {
                levelYMap.Add(minY);
            }
            else
            {
                levelYMap.Add(mi.transform.localPosition.y);
            }
		}

        if (items.Count > 0)
        {
            maxY = Mathf.Max(maxY, items[items.Count - 1].topY);
            minY = Mathf.Min(minY, items[0].topY);
        }
	}

	[ContextMenu("整理所有关卡的位置")]
	public void SortAllItems()
	{
        List<MapItem> lis = new List<MapItem>();
        MapItem mi;
        Transform container = transform.FindChild(itemsPath);
        foreach (Transform t in container)
        {
            mi = t.GetComponent<MapItem>();
            lis.Add(mi);
        }
        SortSelectItemLocal(lis);
	}

	/// <summary>
	/// Locked nodes keep their place and are removed from the passed list, so the caller's list
	/// changes. Unlocked nodes are stacked upward, each placed at the previous topY plus
	/// itemBeteen.
	/// </summary>
	public void SortSelectItemLocal(List<MapItem> items)
	{
        float minValue = 0;
		int count = items.Count;
		MapItem mi;

		List<MapItem> lastUnlockItems = new List<MapItem>();
        float maxValue = -999;
		for (int i = 0; i < count; i++)
		{
			mi = items[i];
			if (mi.locked)
			{
				lastUnlockItems.Add (mi);
                maxValue = Mathf.Max(maxValue, mi.topY);
            }
			else
				minValue = Mathf.Min(mi.transform.localPosition.y, minValue);
		}

		count = lastUnlockItems.Count;
		for (int i = 0; i < count; i++)
		{
            items.Remove(lastUnlockItems[i]);
		}

        count = items.Count;

        float startPos;
        // -999 means no locked node was found; stacking then starts at the lowest unlocked Y,
        // which is capped at 0.
        if (maxValue == -999)
        {
            startPos = minValue;
        }
        else
        {
            startPos = maxValue + itemBeteen;
        }
		for (int i = 0; i < count; i++)
		{
			mi = items[i];
			if (!mi.locked)
			{
				mi.transform.localPosition = new Vector3(0, startPos, 0);
			}
			mi.AutoFit(1);
			startPos = mi.topY + itemBeteen;
		}

		// Items and levelYMap are then rebuilt from the repositioned hierarchy.
		ValidateItems();
	}

	[ContextMenu("添加一朵云")]
	public GameObject AddCloud()
	{
		GameObject go = new GameObject();
		go.name = "cloud";
		go.transform.parent = transform.FindChild(cloudPath);
		go.transform.localScale = Vector3.one;
		// New objects are placed at the negated local position of traScroller; the same pattern is
		// used by AddItem, AddTree, AddGrass and AddTracker.
		go.transform.localPosition = -traScroller.localPosition;
		CloudItem mi = go.AddComponent<CloudItem>();
        mi.Validate(groundItemAtlas, cloudMinBetween, cloudMaxBetween, -traScroller.localPosition.y);
		return go;
	}

	[ContextMenu("添加一个关卡")]
	public GameObject AddItem()
	{
		int count = items.Count;
		List<MapItem> lis = new List<MapItem>();
		// Null entries, such as nodes deleted in the scene, are dropped first, so the new node's
		// name index and AutoFit argument equal the live count.
		for (int i = 0; i < count; i++)
		{
			if (items[i] == null)
			{
				lis.Add(items[i]);
			}
		}

		count = lis.Count;
		for (int i = 0; i < count; i++)
		{
			items.Remove(lis[i]);
		}
		lis.Clear();
		GameObject go = Instantiate(Resources.Load("UI/Item/MapItem", typeof(GameObject))) as GameObject;
        go.name = "MapItem_" + items.Count;
		go.transform.parent = transform.FindChild(itemsPath);
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = -traScroller.localPosition;
		MapItem mi = go.GetComponent<MapItem>();
		mi.AutoFit(items.Count);
		items.Add(mi);
		return go;
	}
	public void OnEnable()
	{
		instance = this;
		// Paired with removeListener in OnDisable, so only enabled pages react to count changes.
		GameEventDispatcher.addListener("ItemCountChangeEvent", updateCoinAndDiamond);

		// A page whose own flag is not the shared one hides its flag and takes over the shared
		// sprite.
		if (m_mapFlag != s_mapFlagActive)
		{
			m_mapFlag.gameObject.SetActive(false);
			m_mapFlag = s_mapFlagActive;
		}
        int curLevel = ItemManager.instance.GetItem(ItemID.item_level).Count;
		if (curLevel >= fromLevel && curLevel < fromLevel + items.Count)
		{
			// Moves the shared flag onto the node that holds the current level.
			items[curLevel - fromLevel].sync_mapFlag();
		}
        initTaskCardsData();
        // Speech starts 0.3 s after enabling.
        Invoke("ShowSpeak", 0.3f);
        refreshCountryName();
	}

    private void refreshCountryName()
    {
		//获取当前关卡的国家
        Item curLevelItem = ItemManager.instance.GetItem(ItemID.item_level);
        // Thresholds 14 and 8 pick one of three labels; a count of 10 gets the middle one.
        if (curLevelItem.Count >= 14)
        {
            m_labelCountry.text = "俄罗斯";
        }
        else if (curLevelItem.Count >= 8)
        {
            m_labelCountry.text = "澳大利亚";
        }
        else
        {
            m_labelCountry.text = "加拿大";
        }
    }

    private void ShowSpeak()
    {
        // startSpeak's result sets both the guide flag and the click lock, so ShowFinger hides the
        // finger while speech runs.
        m_isGuid = lockClick = ModelLevelUIController.ModelLevelImpl.startSpeak(-1, OnSpeakEvent);
        ShowFinger();
    }
	private void OnSpeakEvent(bool result)
	{
		if (result)
		{
            // At a count of 1 the logo slide plays between node 0 and node 6, so items needs at
            // least seven entries. Assigning a parent keeps the temporary object's world position,
            // so reading localPosition after the reparent gives each node's origin in the slider's
            // parent space.
            if (ItemManager.instance.GetItem(ItemID.item_level).Count == 1)
            {
                if (sliderLogoAnima != null)
                {
                    GameObject g = new GameObject();
                    g.transform.parent = items[0].spBackground.transform;
                    g.transform.localPosition = Vector3.zero;
                    g.transform.localScale = Vector3.one;
                    g.transform.parent = sliderLogoAnima.transform.parent;
                    sliderLogoAnima.startPos = g.transform.localPosition;
                    g.transform.parent = items[6].spBackground.transform;
                    g.transform.localPosition = Vector3.zero;
                    g.transform.localScale = Vector3.one;
                    g.transform.parent = sliderLogoAnima.transform.parent;
                    sliderLogoAnima.endPos = g.transform.localPosition;

                    sliderLogoAnima.startIntro(false);
                }
            }
            else
            {
                // Any other count ends the speech chain here and shows the guide.
                lockClick = false;
                CheckFirstBoxCollider();
            }
		}
	}

    private void OnSencondSpeakEvent(bool result)
    {
        if (result)
        {
            lockClick = false;
            CheckFirstBoxCollider();
            // Last step of the chain that runs from OnSpeakEvent through the slide to the speech
            // with id 4; at a count of 1 it also calls showSecondGame.
            if (ItemManager.instance.GetItem(ItemID.item_level).Count == 1)
            {
                ModelLevelUIController.ModelLevelImpl.showSecondGame();
            }
        }
    }

    private void OnSliderAnimaEnd(LTAnimation target, bool intro, bool finish)
    {
        // Only a finished intro play continues the chain.
        if (intro && finish)
        {
            lockClick = ModelLevelUIController.ModelLevelImpl.startSpeak(4, OnSencondSpeakEvent);
        }
    }

    [ContextMenu("测试")]
    public void Test()
    {
        // Clears the second guide flag and one speech flag so the speech sequence can be replayed.
        PlayerUtils.Save("hasGuidLevelMapFirstTime2", 0);
        PlayerUtils.Save("speak_system_level1", 0);
        ShowSpeak();
    }

	public void OnDisable()
	{
        GameEventDispatcher.removeListener("ItemCountChangeEvent", updateCoinAndDiamond);
	}

	private void sync_flag()
	{
	}
	[ContextMenu("添加一棵树")]
    public GameObject AddTree()
    {
        GameObject go = new GameObject();
        UISprite us = go.AddComponent<UISprite>();
        us.atlas = groundItemAtlas;
        us.spriteName = defaultTreeSpriteName;
        us.MakePixelPerfect();
        go.name = "tree";
        go.transform.parent = transform.FindChild(treePath);
        go.transform.localScale = Vector3.one * 2;
        go.transform.localPosition = -traScroller.localPosition;

        return go;
    }
	[ContextMenu("添加一棵草")]
    public GameObject AddGrass()
    {
        GameObject go = new GameObject();
        UISprite us = go.AddComponent<UISprite>();
        us.atlas = groundItemAtlas;
        us.spriteName = defaultGrassSpriteName;
        us.MakePixelPerfect();
        go.name = "grass";
        go.transform.parent = transform.FindChild(grassPath);
        go.transform.localScale = Vector3.one * 2;
        go.transform.localPosition = -traScroller.localPosition;

        return go;
    }
    [ContextMenu("添加一个障碍物")]
    public GameObject AddTracker()
    {
        GameObject go = new GameObject();
        UISprite us = go.AddComponent<UISprite>();
        us.atlas = groundItemAtlas;
        us.spriteName = defaultTrackerSpriteName;
        us.MakePixelPerfect();
        go.name = "tracker";
        go.transform.parent = transform.FindChild(trackerPath);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = -traScroller.localPosition;

        return go;
    }

	[ContextMenu("隐藏所有动画对象")]
	public void HideSelectAnimaObject()
	{
		ShowOrHideSelectAnimaObjects(false);
	}

	[ContextMenu("显示所有动画对象")]
	public void ShowSelectAnimaObject()
	{
		ShowOrHideSelectAnimaObjects(true);
	}


	private void ShowOrHideSelectAnimaObjects(bool isShow)
	{
		// Toggles every non-null object in every group of the animation control.
		int animaGroupMax = animaControl.groups.Count;
		AnimaGroup ag;
		for (int j = 0; j < animaGroupMax; j++)
		{
			ag = animaControl.groups[j];
			for (int i = 0, length = ag.items.Count; i < length; i++)
			{
				if (ag.items[i] != null)
				{
					ag.items[i].SetActive(isShow);
				}
			}
		}
	}

    /// <summary>
    /// Sets each sprite's pivot to Bottom and sorts with MapDepthItemTmp's comparison. Depths are
    /// then given from from + 1 upward and used in the names; with only set, every sprite gets
    /// from. Example: from 10 and three children give depths 11, 12 and 13, and 13 is returned. An
    /// empty container returns from.
    /// </summary>
    public int ValidateDepth(Transform container, int from, string prefx, bool only = false)
    {
        int depth = from;
        List<MapDepthItemTmp> lis = new List<MapDepthItemTmp>();
        MapDepthItemTmp tmp;
        foreach (Transform t in container)
        {
            tmp = new MapDepthItemTmp();
            tmp.y = t.localPosition.y;
            tmp.value = t.GetComponent<UISprite>();
            tmp.value.pivot = UIWidget.Pivot.Bottom;
            lis.Add(tmp);
        }

        lis.Sort();
        int length = lis.Count;
        for (int i = 0; i < length; i++)
        {
			if (only)
			{
			} else {
				depth = depth + 1;
			}
            lis[i].value.depth = depth;
            lis[i].value.name = prefx + depth;
        }

        if (lis.Count > 0)
        {
            // The first entry's Y can raise maxY and the last entry's Y can lower minY, which is
            // how Sort gathers bounds from the decoration layers.
            maxY = Mathf.Max(maxY, lis[0].y);
            minY = Mathf.Min(minY, lis[lis.Count - 1].y);
        }

        return depth;
    }
}
