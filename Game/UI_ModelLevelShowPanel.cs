/*
 * Shows the description panel for one model level: its stars, per-star rewards, goal text,
 * possible rewards and VIP rewards, plus buttons to start, upgrade or open VIP. Show opens the
 * panel through UIManager and calls ShowPage on the static instance that Awake stored. ShowPage
 * saves the level, fetches the level message, fills every widget in Flush and subscribes to
 * "ItemUpgradeEvent". ClosePanel hides the panel and removes that listener again.
 * clickEnterGameButton asks ModelLevelManager whether the level can be entered, then either starts
 * endless mode, opens PrivilegeUI, or shows an alert for each refusal.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UI_ModelLevelShowPanel : MonoBehaviour 
{
    public const string Name = "ModelLevelShowPanel";
    /// <summary>
    /// Each index in starts pairs with the same index in lines, message.starTargets and
    /// message.Star_Reward, so those lists need at least starts.Count entries.
    /// </summary>
    public List<LevelStarItem> starts;                   //星星信息
    public UILabel targetLabel;                         //tarLabel1 建立关卡+3 label 没有
    public Transform probablyRewardGrid;                //Reward  需要建立Grid组件
    public List<LevelItem> lines;                       //第一栏星星
    public UILabel vipLabel;                            //VIP等级
    public Transform vipRewardGrid;                     //VIP奖励 需要添加Grid组件
    public TweenScale tweenScale;                       //检测VIP升级
    public UIButton btnContinue;

    public UILabel labContinue;

    public UISprite spContinue;

    public UIButton btnUpgrade;

    public GameObject rlUpgradeFinger;
    public Vector3 posAtTwo;

    public GameObject rlTexture;

    /// <summary>
    /// Loaded once in Awake and used to make every reward icon in both grids.
    /// </summary>
    private GameObject Reward_Item_Prefab;

    /// <summary>
    /// Level ID passed to Show; CheckButton and clickEnterGameButton read it.
    /// </summary>
    private int level = 0;

    public PageTitle mTitle;

    /// <summary>
    /// Flush sets this to true and a successful entry sets it to false, so repeated taps cannot
    /// start the level twice before the next refresh.
    /// </summary>
    public bool canClickEnterGameButton;

    public UISprite m_spriteIcon;
    public UILabel m_tileLevel;


    public ModelLevelShowMessage message;

    public static UI_ModelLevelShowPanel _instance;
    void OnEnable()
    {
        // Unlocks map clicks each time the panel becomes active.
        UIMapManager.instance.curMap.lockClick = false;
    }

    public void OnClose()
    {
        ClosePanel();
    }

    /// <summary>
    /// Rebuilds the whole panel from message; call it only after ShowPage has assigned message.
    /// </summary>
    public void Flush()
    {
        canClickEnterGameButton = true;
        tweenScale.ResetToBeginning();
        tweenScale.enabled = true;
        int index;
        LevelItem line;
        LevelStarItem star;
        ModelLevelMessage levelMessage = ModelLevelManager.instance.getModelLevelMessage(message.id);
        //显示VIP奖励
        int vipLevel = VIPManager.getVipLevel();
        // VIP level 0 or below is treated as level 1, so VIP rewards are always looked up for a
        // real level.
        if(vipLevel <= 0)
        {
            vipLevel = 1;
        }
        message.vipReward = levelMessage.getVIPRewardByVIPLevel(vipLevel); 

        bool isEndless = levelMessage.levelType == (int)LevelType.EndlessBoss;

        #region 关卡标题
        CalcTitle(levelMessage.levelID);
        #endregion 
        {
            int length = starts.Count;

            // In endless levels the labels show ranks counting down, so with three stars index 0
            // shows 第3名 and index 2 shows 第1名.
            for (index = 0; index < length; index ++)
            {
                line = lines[index];
                star = starts[index];
                if (isEndless)
                {
                    star.labNum.text = "第" + (length - index) + "名";
                }
                else
                {
                    star.labNum.text = message.starTargets[index];
                }
                // Stars below starNumber are lit; with starNumber 2, stars 0 and 1 are lit and the
                // rest are dark.
                if (index < message.starNumber)
                {
                    star.spLogo.spriteName = "ye_light_" + 1;
                }
                else
                {
                    star.spLogo.spriteName = "ye_dark_" + 1;
                }
                // Only the first reward of each star's list is shown.
                Item item = message.Star_Reward[index][0];
                line.spLogo.spriteName = item.spriteName;
                line.labNum.text = item.Count.ToString();
                // Marks that star's reward with a flag when the star has been earned.
                if (index < message.starNumber)
                {
                    line.spFlag.gameObject.SetActive(true);
                }
                else
                {
                    line.spFlag.gameObject.SetActive(false);
                }
            }

            // The target template can use placeholders {0} to {3}: the level number, then the
            // conditions for stars 1, 2 and 3.
            string target = string.Format(message.target, message.Full_Message.number, message.Full_Message.getStartCondition(1), message.Full_Message.getStartCondition(2), message.Full_Message.getStartCondition(3));
            targetLabel.text = target;
        }
        vipLabel.text = VIPManager.getMessage().vipName;
        m_spriteIcon.spriteName = message.Full_Message.iconSpriteName;
        // The grids are cleared before refilling, so refreshing again does not duplicate the
        // items.
        probablyRewardGrid.DeleteAllChild();
        probablyRewardGrid.AddItemToGrid(Reward_Item_Prefab, message.probablyRewardSpriteName);
        probablyRewardGrid.RefreshUIGrid();

        vipRewardGrid.DeleteAllChild();
        vipRewardGrid.AddItemToGrid(Reward_Item_Prefab, message.vipReward, false);
        vipRewardGrid.RefreshUIGrid();
        CheckButton();
    }

    /// <summary>
    /// With the upgrade button shown, the two buttons mirror each other across x = 0 at posAtTwo's
    /// height; otherwise the start button is centred. z is always forced to 0.
    /// </summary>
    private void CheckButton()
    {
        if (ModelLevelUIController.ModelLevelImpl.ShowUpgradeBtnInLevelDesc(level))
        {
            btnUpgrade.gameObject.SetActive(true);

            btnUpgrade.transform.localPosition = new Vector3(posAtTwo.x, posAtTwo.y, 0);
            btnContinue.transform.localPosition = new Vector3(-posAtTwo.x, posAtTwo.y, 0);
            rlUpgradeFinger.SetActive( ModelLevelUIController.ModelLevelImpl.ShowFingerInButton());
            labContinue.text = "开始探险";
            rlTexture.gameObject.SetActive(true);
        }
        else
        {
            btnUpgrade.gameObject.SetActive(false);
            btnContinue.transform.localPosition= new Vector3(0, posAtTwo.y, 0);
            labContinue.text = "开始探险";
            rlTexture.gameObject.SetActive(false);
        }
    }

    public void ShowUpgrade()
    {
        ModelLeveLDebugLog.SendButtonLog(ButtonID.关卡描述我要变强按钮);
        ModelLevelUIController.ModelLevelImpl.ShowUpgradeAll();
    }

    private void CalcTitle(int level)
    {
        m_tileLevel.text = "第" + level + "关";
    }
    /// <summary>
    /// Stored in PlayerPrefs with a default of 1, so it reads true until something saves 0.
    /// </summary>
    public static bool s_skillResurrect
    {
        get
        {
            return PlayerPrefs.GetInt("s_skill_Resurrect_", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("s_skill_Resurrect_", (value ? 1 : 0));
        }
    }
    public void clickEnterGameButton()
    {
        // Set to true on every press, even when the guard below returns early.
        s_skillResurrect = true;
        if (!canClickEnterGameButton)
            return;
        int ct = GameDataManager.getVali(G_DataType.Ads_PropCheap_Amount, false);
        bool isFree = true;
        if (ct < 0)//不免费
        {
            isFree = false;
        }
        else if (ct == 0)//一直免费
        {
            isFree = true;
        }
        else//一定次数内免费
        {
            // The per-day counter key is built from the local date without zero padding, and each
            // press adds one to it.
            DateTime dt = DateTime.Now;
            string key = dt.Year + "_" + dt.Month + "_" + dt.Day;
            int count = PlayerUtils.GetInt(key, 0);
            if (count < ct)
            {
            	isFree = false;
            }
            else
            {
                isFree = false;
            }
            PlayerUtils.Save(key, count + 1);
        }

        isFree = false;
        EnterGameResult er = ModelLevelManager.instance.CheckCanGame(false);
        if (er == EnterGameResult.Success)
        {
            canClickEnterGameButton = false;
            // Records which level is being entered before any mode-specific step runs.
            GameDataManager.setVal(G_DataType.ModelLevel, message.id);
            if (level == 20)
            {
                //无尽模式
                OnClose();
                UIMapManager.instance.Hide(false);
                GameDataManager.setVal(G_DataType.MapType, 3);
                ModelLevelManager.instance.CurLevelID = level;
                GameDataManager.setVal(G_DataType.MapType, 3);
                UIManager.instance.HidePanel(Name, false);
                ModelLevelUIController.ModelLevelImpl.EndEndless();
            }
            else
            {
                if (!isFree)
                {
                    PrivilegeUI.Show(level, targetLabel.text, m_spriteIcon.spriteName);
                }
                else
                {
                    UIMapManager.instance.Hide(false);
                    ModelLevelUIController.ModelLevelImpl.ShowPropUI();
                }
               
            }
        }
        else if (er == EnterGameResult.Last_Level_Not_Complete)
        {
            UIManager.instance.showAlertTip("上一关尚未通过，无法进入游戏！");
        }
        else if (er == EnterGameResult.Lock_Star)
        {
            UIManager.instance.showAlertTip("已获得星星数不足，无法开启本关卡！");
        }
        else if (er == EnterGameResult.Lock_Physical)
        {
            UIManager.instance.showAlertTip("体力不足，无法进入关卡！");
        }
    }

    /// <summary>
    /// 进入主城
    /// </summary>
    public void showGamePanel()
    {
        if (ModelLevelUIController.ModelLevelImpl != null)
        {
            Debug.Log("接口实例是否有值：" + ModelLevelUIController.ModelLevelImpl);
        }
        else
        {
            Debug.LogError("接口实例为空值：" + ModelLevelUIController.ModelLevelImpl);
        }
        GameDataManager.setVal(G_DataType.Map, 2);
        ModelLevelUIController.ModelLevelImpl.EnterModelLevel();
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void ClosePanel()
    {
        UIManager.instance.HidePanel(UI_ModelLevelShowPanel.Name, false);
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnVIPUpgradeEvent);
    }

    public void OnClickShowVIPButton()
    {
        ModelLeveLDebugLog.SendButtonLog(ButtonID.关卡描述领取VIP按钮);
        // Stopping the tween and resetting the scale to one leaves the VIP button at its normal
        // size.
        tweenScale.enabled = false;
        tweenScale.transform.localScale = Vector3.one;
        if (VIPManager.hasNextLevel(-1))
        {
            VIPUI.Show(-1, -1);
        }
        else
        {
            VIPUI.Show(-1, -1);
        }
    }

    /// <summary>
    /// 显示关卡描述UI
    /// </summary>
    /// <param name="level">关卡ID</param>
    /// <param name="depth">UI容器的深度值</param>
    static public void Show(int level, int depth = -1)
    {
        // When no depth is given, it is set 500 above the current top panel.
        if (depth < 0)
        {
            depth = UIManager.instance.GetTopPanelZ() + 500;
        }

        UIManager.instance.ShowPanel(Name,PanelLayer.Normal);
        // Depends on Awake having already run on the panel, because instance is only set there.
        instance.ShowPage(level);

    }

    private void ShowPage(int level)
    {
        ModelLeveLDebugLog.SendPageLog(ModelLevelPageID.关卡描述界面);
        this.level = level;
        message = ModelLevelManager.instance.getLevelShowMessage();
        Flush();
        // The listener is added every time the page is shown and removed in ClosePanel, so the two
        // calls need to stay paired.
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnVIPUpgradeEvent);
    }

    void Awake()
    {
        // Loading with "as GameObject" gives null if the asset is missing or is not a GameObject.
        Reward_Item_Prefab = Resources.Load("UI/ModelLevelUIPrefab/ModelLevelUI_RewardItem") as GameObject;
        _instance = this;
    }

    public void OnVIPUpgradeEvent(object sender, GameEvent evt)
    {
        // This direct cast throws if the event is not an ItemUpgradeEvent. Only the matching item
        // ID triggers Flush, which reads the VIP level again.
        ItemUpgradeEvent itemUpgradeEvt = (ItemUpgradeEvent)evt;
        if ((int)itemUpgradeEvt.itemId == 803)
        {
            Flush();
        }
    }

    /// <summary>
    /// Returns the component whose Awake ran most recently.
    /// </summary>
    public static UI_ModelLevelShowPanel instance
    {
        get
        {
            return _instance;
        }
    }
}
/// <summary>
/// Plain serializable groups of widgets, filled in through the inspector.
/// </summary>
[Serializable]
public class PageTitle
{
    public UISprite spLeft;
    public UISprite spRight;
    public Transform levelContainer;
    public List<UISprite> levelNums;
    public float numWidth = 36;
}

[Serializable]
public class LevelItem
{
    public UISprite spLogo;
    public UILabel labNum;
    public UISprite spFlag;
}

[Serializable]
public class LevelStarItem
{
    public GameObject rlContent;
    public UILabel labNum;
    public UISprite spBg;
    public UISprite spLogo;
}
