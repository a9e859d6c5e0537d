/*
 * Shows a paged shop grid built from a config list, and animates a gem reward into the player's
 * inventory. Awake picks the config name, stores the singleton and calls LoadConfig. LoadConfig
 * copies the entries, counts pages of w*h slots, toggles the page buttons and spawns one item
 * prefab per entry, and a config update callback repeats that load. Page buttons and drag snapping
 * change curColumnId and send the SpringPanel to -width*w*curColumnId, while Update keeps the
 * panel clip offset opposite to the panel's x. The static Show needs Awake to have set instance
 * already, and canClose blocks closing while the coin coroutine runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoreUI : MonoBehaviour
{
    private const string Name = "StorePanel";

    public Transform DragPanel;

    /// <summary>
    /// Index of the page currently shown; page p sits at x = -width*w*p on the drag panel.
    /// </summary>
    public int curColumnId = 0;
    private int preColumnId = 0;
    /// <summary>
    /// Page count, rounded up: 13 entries with w*h = 6 give 13 % 6 = 1, so 13 / 6 + 1 = 3 pages.
    /// </summary>
    private int ColumnNum;

    /// <summary>
    /// Spawned item objects; null before the first build and after DestroyRankItem.
    /// </summary>
    private List<GameObject> storeItemList = null;

    public Transform parentTransform;
    public Transform upPos;
    public GameObject preButton;
    public GameObject nextButton;
    static StoreUI instance;

    CallBack_Void mOnClose = null;

    /// <summary>
    /// curBoxId is the page index worked out from the drag position by DragIcon, which
    /// AdjustIconsAfterDrag then adopts as the current page.
    /// </summary>
    private int preBoxId = 0;
    private int curBoxId = 0;

    /// <summary>
    /// width is one slot's horizontal step and height one row's vertical step, in the parent's
    /// local units.
    /// </summary>
    public int width = 310;
    public int height = 315;
    private float iconwidth = 650;

    List<StoreItemModel> items = new List<StoreItemModel>();

    /// <summary>
    /// Slots per page are w columns by h rows, six with the defaults.
    /// </summary>
    public int w = 2;
    public int h = 3;

    /// <summary>
    /// Opens the panel through UIManager, then stores the close callback; instance must already be
    /// set by Awake, or the second call throws.
    /// </summary>
    public static void Show(CallBack_Void onCloseCallback = null)
    {
        UIManager.instance.ShowPanel(Name, 5000);

        instance.ShowPage(onCloseCallback);
    }

    private void ShowPage(CallBack_Void onCloseCallback)
    {
		DebugLog.SendPageLog (PageID.商店界面);
		
        mOnClose = onCloseCallback;
    }

    public static void StartCoinAnim()
    {
        if (instance != null && instance.gameObject.activeSelf)
        {
            instance.ShowCoinAnim();
        }
    }

    /// <summary>
    /// Chosen in Awake before LoadConfig, so the channel check decides which config is read and
    /// which name the update callback answers to.
    /// </summary>
    public string SHOP_CFG_NAME = "shopCfg";
    void Awake()
    {
        if (GameDataManager.getCurrentChannel() == GameChannel.CMMM)
        {
            SHOP_CFG_NAME = "shopCfg2";
        }
        instance = this;

        LoadConfig();
    }

    void LoadConfig()
    {
        List<StoreItemModel> Items = new List<StoreItemModel>();

        // Passing OnConfigUpdateResult lets a later config refresh call back into LoadConfig with
        // the updated file.
        FileUtil.loadConfig<List<StoreItemModel>>(SHOP_CFG_NAME, ref Items, OnConfigUpdateResult, false);

        // A null or empty result leaves the previous items, page count and spawned objects
        // untouched.
        if (Items != null && Items.Count > 0)
        {
            items.Clear();

            items.AddRange(Items);


            if (items.Count % (w * h) > 0)
            {
                ColumnNum = items.Count / (w * h) + 1;
            }
            else
            {
                ColumnNum = items.Count / (w * h);
            }

            // Page buttons only appear when there is more than one page.
            if (ColumnNum > 1)
            {
                preButton.SetActive(true);
                nextButton.SetActive(true);
            }
            else
            {
                preButton.SetActive(false);
                nextButton.SetActive(false);
            }

            // Rebuilds the whole grid each time the config loads.
            OnInitStoreUI();
        }
    }

    public void OnConfigUpdateResult(string cfgName)
    {
        // Other configs reported through the same callback are ignored.
        if (cfgName == SHOP_CFG_NAME)
        {
            LoadConfig();
        }
    }

    void Update()
    {
        // Offsetting the clip by the panel's negative x keeps the clipped window fixed on screen
        // while the content slides under it.
        DragPanel.GetComponent<UIPanel>().clipOffset = new Vector2(-DragPanel.localPosition.x, 0);
    }

    public void NextBtnClick()
    {
        // On the last page the index stays put, but the spring is still re-aimed, pulling a partly
        // dragged panel back to the current page.
        if (curColumnId < ColumnNum - 1)
        {
            preColumnId = curColumnId;
            curColumnId++;
            UpdateGoods();
        }
        else
        {
            UpdateGoods();
        }
    }

    public void PreBtnClick()
    {
        if (curColumnId > 0)
        {
            preColumnId = curColumnId;
            curColumnId--;
            UpdateGoods();
        }
        else
        {
            UpdateGoods();
        }
    }

    private bool canClose = true;

    void UpdateGoods()
    {
        // Cancelling pending invokes and re-enabling the spring restarts its motion toward the new
        // target; with width 310 and w 2, page 1 targets x = -620.
        DragPanel.GetComponent<SpringPanel>().CancelInvoke();
        DragPanel.GetComponent<SpringPanel>().target = new Vector3(-width * w * curColumnId, 0, 0);
        DragPanel.GetComponent<SpringPanel>().enabled = true;
    }

    void OnInitStoreUI()
    {
        // Clears the previous objects so a reload does not stack duplicates.
        DestroyRankItem();

        StoreItemModel item = null;

        GameObject StoreItem = Resources.Load("UI/StoreItem", typeof(GameObject)) as GameObject;
        storeItemList = new List<GameObject>();

        for (int i = 0, len = items.Count; i < len; i++)
        {
            item = items[i];

            GameObject go = (GameObject)Instantiate(StoreItem);
            storeItemList.Add(go);
            go.name = "good" + (i + 1);
            go.SetActive(true);
            go.transform.parent = parentTransform.transform;
            // x is the page offset plus the column, y is the row below upPos. With the defaults,
            // entry 7 is on page 7 / 6 = 1 at upPos.x + 1*2*310 + (7 % 2)*310 = +930, in row (7 %
            // 6) / 2 = 0; entry 4 is on page 0, column 0, row 2, so 630 below upPos.
            go.transform.localPosition = new Vector3(upPos.localPosition.x + (float)(i / (w * h)) * w * width + (float)(i % w) * width, upPos.localPosition.y - (float)((i % (w * h)) / 2) * height, 0);
            go.transform.localScale = Vector3.one;

            ShopItemUI ui = go.GetComponent<ShopItemUI>();
            ui.BindItem(item);

        }
    }

    public void DestroyRankItem()
    {
        if (storeItemList != null)
        {
            int count = storeItemList.Count;
            for (int i = 0; i < count; i++)
            {
                Destroy(storeItemList[i]);
            }

            storeItemList = null;
        }
    }


    private void DragIcon()
    {
        int id = 0;
        // Any positive panel x, a drag past the first page, maps to page 0.
        if (DragPanel.localPosition.x > 0)
        {
            id = 0;
        }
        else
        {
            id = Mathf.Abs(Mathf.FloorToInt((DragPanel.localPosition.x + width * w * 0.5f) / width * w));
        }
        // Clamps the result so a drag past the last page maps to the last page.
        id = id > (ColumnNum - 1) ? (ColumnNum - 1) : id;

        if (id == curBoxId)
        {
            return;
        }
        else
        {
            preBoxId = curBoxId;
            curBoxId = id;
        }
    }

    private void AdjustIconsAfterDrag()//拖拽完毕调整图标居中
    {

        // Adopts the page found by DragIcon, then springs the panel to that page's exact offset so
        // it comes to rest aligned.
        if (curColumnId != curBoxId)
        {
            preColumnId = curColumnId;
            curColumnId = curBoxId;
        }
        DragPanel.GetComponent<SpringPanel>().CancelInvoke();
        DragPanel.GetComponent<SpringPanel>().target = new Vector3(-width * w * curColumnId, 0, 0);
        DragPanel.GetComponent<SpringPanel>().enabled = true;
    }


    public void ShowCoinAnim()
    {
        // Started by name, so StopCoroutine with the same name can stop it.
        StartCoroutine("showDoubleCoin");
    }

    public GameObject doubleCoinObj;
    public UISprite coinObj;
    public AnimationCurve aniCurve;
    public GameObject goldIcon;

    float upTime = 0;

    float p;

    /// <summary>
    /// Total gems one run of the coin animation grants when the curve ends at 1.
    /// </summary>
    int target = 50000;

    int cur = 0;

    /// <summary>
    /// Running amount already granted; each step adds only the difference from it.
    /// </summary>
    int pre = 0;

    int add = 0;

    int total = 0;

    private ItemID[] ids = {ItemID.BOOK_1,ItemID.BOOK_1,ItemID.BOOK_1,ItemID.BOOK_1,ItemID.JEWELRY_2,ItemID.JEWELRY_2,ItemID.JEWELRY_2};

    private int[] nums = {20,70,180,600,10000,30000,60000 };

    private IEnumerator showDoubleCoin()
    {
        // Blocks OnClose until the animation ends.
        canClose = false;
        doubleCoinObj.SetActive(true);
        coinObj.gameObject.SetActive(true);
        // Converts the gold icon's world position into the coin's parent space, the local space
        // the tween moves in.
        Vector3 targetPos = coinObj.parent.transform.InverseTransformPoint(goldIcon.transform.position);
        TweenPosition.Begin(coinObj.gameObject, 0.1f, targetPos).style = UITweener.Style.Loop;
        upTime = 0;
        // Steps of 0.005 give about 200 iterations, each waiting at least 0.01 seconds.
        while (upTime < 1)
        {
            upTime += 0.005f;
            p = aniCurve.Evaluate(upTime);
            p = Mathf.Clamp01(p);

            // Clamping p keeps cur in 0..50000; with p = 0.5, cur = 25000, and if pre was 24000
            // this step grants 1000.
            cur = Mathf.FloorToInt(target * p);

            add = cur - pre;

            pre = cur;

            // Because only differences are added, the sum granted in a run equals the final cur:
            // 50000 if the curve ends at 1 or above.
            total += add;

            ItemManager.instance.AddItem(ItemID.JEWELRY_2, add);

            yield return new WaitForSeconds(0.01f);
        }
        Debug.Log(total);

        canClose = true;
        // Resetting cur and pre lets the next run count from zero again.
        cur = 0;
        pre = 0;
        doubleCoinObj.SetActive(false);
        coinObj.gameObject.SetActive(false);
    }

    public void OnClose()
    {
        // Ignored while the coin animation runs.
        if (canClose)
            onClose();
    }

    public void onClose()
    {
        // The caller's callback runs before the panel is hidden.
        if (mOnClose != null)
        {
            mOnClose();
        }

        UIManager.instance.HidePanel(Name);
    }

    public void BuyGood(GameObject good)
    {


    }
}
