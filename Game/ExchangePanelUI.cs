/*
 * Shows a panel that trades a held debrisItem for an exchangeItem. On each enable, the three
 * hard-coded config strings are parsed into modelArr, and then SetData fills the items slot at the
 * same index with the held count, progress, name and sprites. A click derives the slot from the
 * button's name, checks the held count against exchangeNum, deducts it, and then either grants one
 * item or unlocks a role. Both parseConfig and SetData assume items has at least as many entries
 * as the config.
 */
using UnityEngine;

public class ExchangePanelUI : MonoBehaviour
{
    public static ExchangePanelUI instance;
    public GameObject[] items;
    public GameObject goodsReward;
    /// <summary>
    /// Fields are exchangeItem id | debrisItem id | exchangeNum | 1 for repeatable. For example,
    /// "20|1040|10|1" trades 10 of item 1040 for one of item 20, repeatably.
    /// </summary>
    private string[] exchangeConfig = new string[3] { "20|1040|10|1", "3|1041|10|1", "4|1042|10|1" };
    public ExchangeModel[] modelArr;
    string[] strs;
    public UIScrollView scrollView;
    void parseConfig()
    {
        // Rebuilt on every OnEnable, so the item references come fresh from ItemManager each time
        // the panel opens.
        modelArr = new ExchangeModel[exchangeConfig.Length];
        for (int i = 0; i < exchangeConfig.Length; i++)
        {
            strs = exchangeConfig[i].Split('|');
            ExchangeModel model = new ExchangeModel();
            model.exchangeItem = GetItemById(strs[0]);
            model.debrisItem = GetItemById(strs[1]);
            model.exchangeNum = int.Parse(strs[2]);
            model.isExchangeAgain = (int.Parse(strs[3]) == 1) ? true : false;
            modelArr[i] = model;
        }
    }
    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        // The goodsReward entry is hidden when IsCM is true.
        goodsReward.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());
        scrollView.ResetPosition();
        parseConfig();
        SetData();
    }

    void SetData()
    {
        for (int i = 0; i < modelArr.Length; i++)
        {
            ExchangeModel model = modelArr[i];
            int haveNum = model.debrisItem.Count;
            UILabel numLabel = items[i].transform.FindChild("Text/numLabel").GetComponent<UILabel>();
            numLabel.text = haveNum + "/" + model.exchangeNum;

            UISprite progressBar = items[i].transform.Find("ProgressBar/foreground").GetComponent<UISprite>();

            // The float cast avoids integer division; for example, 4 held of 10 gives 0.4.
            progressBar.fillAmount = (float)haveNum / model.exchangeNum;

            items[i].transform.Find("Label").GetComponent<UILabel>().text = model.exchangeItem.name;

            items[i].transform.Find("icon").GetComponent<UISprite>().spriteName = model.exchangeItem.spriteName;

            items[i].transform.Find("Sprite").GetComponent<UISprite>().spriteName = model.debrisItem.spriteName;

            items[i].transform.Find("icon").GetComponent<UISprite>().MakePixelPerfect();
        }
    }

    #region 点击事件
    /// <summary>
    /// 点击兑换按钮
    /// </summary>
    /// <param name="obj"></param>
    public void OnClickButton(GameObject obj)
    {
        Debug.Log(obj.name);
        // The button name must have a six-character prefix followed by a 1-based slot number. For
        // example, a name like "Button2" gives 2, which selects modelArr[1].
        int position = int.Parse(obj.name.Substring(6));
        ExchangeModel model = modelArr[position - 1];
        if (model.debrisItem.Count < model.exchangeNum)
        {
            UIManager.instance.showAlertTip(model.debrisItem.name + "不足!");
        }
        else
        {
            if (model.isExchangeAgain)
            {
                // Repeatable trades deduct exchangeNum, grant one exchangeItem and then redraw the
                // counts.
                ItemManager.instance.AddItem(model.debrisItem.itemId, -model.exchangeNum);
                ItemManager.instance.AddItem(model.exchangeItem.itemId, 1);
                SetData();
                UIManager.instance.showAlertTip("兑换" + model.exchangeItem.name + "成功!");
            }
            else
            {
                ItemManager.instance.AddItem(model.debrisItem.itemId, -model.exchangeNum);
                // Non-repeatable trades pick the role by exchangeNum: 50 unlocks role 1 and 80
                // unlocks role 2. Any other value only deducts.
                if (model.exchangeNum == 50)
                {
                    LTUIInterface.instance.UnlockRole(1, false);
                }
                else if (model.exchangeNum == 80)
                {
                    LTUIInterface.instance.UnlockRole(2, false);
                }
                UIManager.instance.showAlertTip("兑换" + model.exchangeItem.name + "成功!");
            }

        }
    }

    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    public void OnClose()
    {
        UIManager.instance.HidePanel("ExchangePanel", false);
    }

    /// <summary>
    /// 点击首页超值兑换按钮
    /// </summary>
    public void OnGoodsReward()
    {
        UIManager.instance.ShowPanel("ToyExchangePanel", 0);
    }
    #endregion

    int GetItemNum(string itemID)
    {
        return 10;
    }

    Item GetItemById(string itemID)
    {
        // int.Parse throws on a non-numeric id in the config string.
        int id = int.Parse(itemID);
        return ItemManager.instance.GetItem(id);
    }
}
