/*
 * Runs the menu screen that hides itself and starts play, either through the map or through the
 * main game view. Awake registers the mail-count listener, asks the SDK for the unread count and
 * publishes the static instance. OnDestroy removes the same listener. OnEnable rebuilds the screen
 * on every activation: it rebinds the two mode buttons from a stored module value, shows or hides
 * the side entries by SDK and channel, and makes sure menu music is playing. Both mode buttons end
 * in StartGame, which keeps a persistent click counter to choose between the map and the main game
 * view.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectModelUI : MonoBehaviour
{
    /// <summary>
    /// Show and StartGame both pass this string to UIManager, so it acts as this panel's key there.
    /// </summary>
    public const string Name = "SelectModelUI";
    public UIButton musicButton;
    public GameObject setupPanel;
    public GameObject rlActivity;
    public GameObject rlMoreGame;
    public GameObject rlKefu;
    public GameObject rlLogin;
    public UISprite spLogin;
    /// <summary>
    /// Resolved in OnEnable from the object named "Start" and stays null when that object is
    /// absent, in which case StartGame falls back to MainUI.Show(false).
    /// </summary>
    private StartSceneCtrl sceneCtrl = null;
    public GameObject rlMail;
    public UILabel labMailNum;
    public UIButton btnEndless;
    public UIButton btnAdvance;
    public UISprite spEndless;
    public UISprite spAdvance;
    public GameObject rlTopButton;
    public GameObject rlTopClose;
    public GameObject rlGiftReward;
    private void Awake()
    {
        // The listener is registered before the count is requested, so a reply raised during that
        // call is still handled.
        GameEventDispatcher.addListener("OnMailCountChangeEvent", this.OnEmailChanged);
        AldeniaManager.instance.aldeniaSDK.GetNeverReadMailNum();
        s_instance = this;
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException if "model" is missing. A value of 2
    /// starts StartNormal, and any other value, such as 0, 1 or 5, starts StartAdvance.
    /// </summary>
    public void Init(Dictionary<string, int> param)
    {
        var model = param["model"];
        if (model == 2)
        {
            StartNormal();
        }
        else
        {
            StartAdvance();
        }
    }

    void Start()
    {
        // Invoke finds InitAd by name after 0.5 seconds, so renaming InitAd breaks this call
        // without a compile error.
        Invoke("InitAd", 0.5f);
        SDKManager.instance.sdkInstance.ShowAD();
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("OnMailCountChangeEvent", this.OnEmailChanged);
    }

    void InitAd()
    {
        AldeniaManager.instance.aldeniaSDK.showInitAd();
    }


    public void OnVIP()
    {
        VIPUI.Show(-1, -1);
    }

    public void OnTask()
    {
        AldeniaManager.instance.aldeniaSDK.openOldRank("", "normal");
    }

    public void GetNewActivity()
    {
        AldeniaManager.instance.aldeniaSDK.openOldRank("", "normal");
    }

    public void ShowGameCenter()
    {
        UIManager.instance.ShowPanel("ActivityPanel", 0);
    }
    public void OpenKefu()
    {
        AldeniaManager.instance.aldeniaSDK.openKefu();
    }

    public void OnSetupButtonClick()
    {
        // OnEnable always hides this panel again, so the toggle state is not kept across
        // activations.
        if (setupPanel.activeSelf)
        {
            setupPanel.SetActive(false);
        }
        else
        {
            setupPanel.SetActive(true);
        }
    }

    public void OnSoundButtonClick()
    {
        MusicManager.instance.Toogle();
        LTUIInterface.instance.IsMute = !LTUIInterface.instance.IsMute;
        // The sprite is chosen after Toogle has run, so it shows the new music state rather than
        // the old one.
        musicButton.normalSprite = MusicManager.instance.IsMusicOn ? "shouye_6" : "shouye_4";
    }

    public void ShowHelp()
    {
        UIManager.instance.ShowPanel("HelpPanel", 0);
    }

    public void ShowAboud()
    {
        UIManager.instance.ShowPanel("AboutPanel", 0);
    }

    public void ShowMoreGame()
    {
        PaymentManager.instance.paymentSdk.startMoreGame();
    }

    public void Login()
    {
        SDKManager.instance.sdkInstance.Login();
    }

    public void GetGiftReward()
    {
        AldeniaManager.instance.aldeniaSDK.openOldRank("giftReward", "normal");
    }


    /* 静态方法获取 */
    static public SelectModelUI s_instance;

    public UILabel labPlayerID;

    void OnEnable()
    {
        labPlayerID.text = "ID:" + AldeniaManager.instance.aldeniaSDK.getUid();
        GameObject startObj = GameObject.Find("Start");
        sceneCtrl = startObj != null ? startObj.GetComponent<StartSceneCtrl>() : null;
        // OnEnable runs on each activation and Add appends, so without these clears every re-show
        // would stack another handler on the buttons.
        btnEndless.onClick.Clear();
        btnAdvance.onClick.Clear();
        // Case 0 sends the first button to onClickExcitingEvents and the second to StartAdvance.
        // Cases 1 and 2 bind StartAdvance and StartNormal and differ only in the second button's
        // sprite. Case 3 swaps those two handlers. Any other value leaves both buttons with no
        // handler after the clears.
        int module = GameDataManager.getVali(G_DataType.fengt_module);
        switch (module)
        {
            case 0:
                // EventDelegate looks up the method by its string name, so renaming any target
                // method silently unbinds the button.
                btnEndless.onClick.Add(new EventDelegate(this, "onClickExcitingEvents"));
                btnAdvance.onClick.Add(new EventDelegate(this, "StartAdvance"));
                spEndless.spriteName = "activity_wordbtn";
                btnAdvance.normalSprite = "xuanren_103";
                btnAdvance.disabledSprite = "xuanren_103";
                btnAdvance.hoverSprite = "xuanren_103";
                btnAdvance.pressedSprite = "xuanren_103";
                spAdvance.spriteName = "xuanren_103";
                break;
            case 1:
                btnEndless.onClick.Add(new EventDelegate(this, "StartAdvance"));
                btnAdvance.onClick.Add(new EventDelegate(this, "StartNormal"));
                spEndless.spriteName = "shouye_1";
                btnAdvance.normalSprite = "xuanren_103";
                btnAdvance.disabledSprite = "xuanren_103";
                btnAdvance.hoverSprite = "xuanren_103";
                btnAdvance.pressedSprite = "xuanren_103";
                spAdvance.spriteName = "xuanren_103";
                break;
            case 2:
                btnEndless.onClick.Add(new EventDelegate(this, "StartAdvance"));
                btnAdvance.onClick.Add(new EventDelegate(this, "StartNormal"));
                spEndless.spriteName = "shouye_1";
                btnAdvance.normalSprite = "shouye_3";
                btnAdvance.disabledSprite = "shouye_3";
                btnAdvance.hoverSprite = "shouye_3";
                btnAdvance.pressedSprite = "shouye_3";
                spAdvance.spriteName = "shouye_3";
                break;
            case 3:
                btnEndless.onClick.Add(new EventDelegate(this, "StartNormal"));
                btnAdvance.onClick.Add(new EventDelegate(this, "StartAdvance"));
                spEndless.spriteName = "shouye_3";
                btnAdvance.normalSprite = "shouye_1";
                btnAdvance.disabledSprite = "shouye_1";
                btnAdvance.hoverSprite = "shouye_1";
                btnAdvance.pressedSprite = "shouye_1";
                spAdvance.spriteName = "shouye_1";
                break;
        }
        // With a count of 0, one item is added, and if its level is then 1 or less it is upgraded
        // to level 1. With a count of 1 or more, nothing changes.
        if (ItemManager.instance.GetItem(ItemID.LevelTwoStyleTrial).Count <= 0)
        {
            ItemManager.instance.AddItem(ItemID.LevelTwoStyleTrial, 1);
            if (ItemManager.instance.GetItem(ItemID.LevelTwoStyleTrial).Level <= 1)
            {
                ItemManager.instance.UpgradeItemTo(ItemID.LevelTwoStyleTrial, 1);
            }
        }
        GameDataManager.setVal(G_DataType.changge_wuyongying_fuhuokongge, 0); //预防性防止 flappybird 中途未存储 状态
        musicButton.normalSprite = MusicManager.instance.IsMusicOn ? "shouye_6" : "shouye_4";
        setupPanel.SetActive(false);
        // Without an SDK instance, the more-games entry is hidden instead of being queried.
        if (PaymentManager.instance.paymentSdk != null)
            rlMoreGame.SetActive(PaymentManager.instance.paymentSdk.haveMoreGame());
        else
            rlMoreGame.SetActive(false);
        Debug.LogError("isCm == " + AldeniaManager.instance.aldeniaSDK.IsCM());
        // The activity and kefu entries are shown only when the SDK exists and IsCM returns false.
        if (AldeniaManager.instance.aldeniaSDK != null)
        {
            rlActivity.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());
            rlKefu.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());
        }
        else
        {
            rlActivity.SetActive(false);
            rlKefu.SetActive(false);
        }
        // The gift entry is optional in the scene. When it exists, it is visible only while the
        // stored value is above zero.
        if (rlGiftReward != null)
            rlGiftReward.SetActive(GameDataManager.getVali(G_DataType.septemberElement) > 0);

        // The y positions are set to fixed values rather than shifted, so repeated activations do
        // not keep moving the rows. x and z are kept.
        if (SDKManager.instance.sdkInstance.ShowInitBanner(true))
        {
            if (rlTopButton != null)
            {
                Vector3 tmp = rlTopButton.transform.localPosition;
                rlTopButton.transform.localPosition = new Vector3(tmp.x, -50, tmp.z);
            }
            if (rlTopClose != null)
            {
                Vector3 tmp = rlTopClose.transform.localPosition;
                rlTopClose.transform.localPosition = new Vector3(tmp.x, -120, tmp.z);
            }
        }

        // On the 360 channel, the SDK decides visibility. On the two Tencent channels, the entry
        // is shown only when the stored flag is exactly 1. In every other case it is hidden.
        if (GameDataManager.getCurrentChannel() == GameChannel.Ch360)
        {
            spLogin.spriteName = "360_login";
            if (rlLogin != null)
            {
                rlLogin.SetActive(AldeniaManager.instance.aldeniaSDK.getIs360Channel());
            }
        }
        else if ((GameDataManager.getVali(G_DataType.SHOW_TENCENT_BTN) == 1) && (GameDataManager.getCurrentChannel() == GameChannel.ChTencent || GameDataManager.getCurrentChannel() == GameChannel.ChTencentRepair))
        {
            spLogin.spriteName = "tecent_login";
            if (rlLogin != null)
            {
                rlLogin.SetActive(true);
            }
        }
        else
        {
            if (rlLogin != null)
            {
                rlLogin.SetActive(false);
            }
        }
        // Menu music is restarted only when something else is playing, so re-showing the menu does
        // not restart the track.
        if (!MusicManager.instance.isMenuBGM())
        {
            MusicManager.instance.PauseBGM();
            MusicManager.instance.PlayMenuBGM();
        }
        DebugLog.SendPageLog(PageID.待机界面);
    }

    public void ShowExchange()
    {
        UIManager.instance.ShowPanel("InputCodeView", 0);
    }

    public void ShowEmail()
    {
        AldeniaManager.instance.aldeniaSDK.showMailDialogT("normal");
    }

    public void OnEmailChanged(System.Object sender, GameEvent evt)
    {
        OnMailCountChangeEvent _event = (OnMailCountChangeEvent)evt;
        // The label's parent is the badge that is shown or hidden. A count of zero or less hides
        // it and leaves the old text in place.
        if (_event.curCount > 0)
        {
            labMailNum.gameObject.transform.parent.gameObject.SetActive(true);
            labMailNum.text = _event.curCount.ToString();
        }
        else
        {
            labMailNum.gameObject.transform.parent.gameObject.SetActive(false);
        }
    }

    static public void Show()
    {
        UIManager.instance.ShowPanel(SelectModelUI.Name, 0);
    }

    //闯关模式
    public void StartAdvance()
    {
        // This clears the ExcitingEventsUI flag, while StarExcting logs the same button ID and
        // leaves that flag as it was.
        ExcitingEventsUI.s_eventUI = false;
        DebugLog.SendButtonLog(ButtonID.关卡模式按钮);
        StartGame();
    }
    //令人兴奋的事件
    public void StarExcting()
    {
        DebugLog.SendButtonLog(ButtonID.关卡模式按钮);
        StartGame();
    }

    //无尽模式
    public void StartNormal()
    {
        DebugLog.SendButtonLog(ButtonID.无尽模式按钮);
        StartGame();
    }

    private void StartGame()
    {
        // The panel is hidden first, so the map or main view that follows is not covered by it.
        UIManager.instance.HidePanel(SelectModelUI.Name);
        int clickTimes = PlayerUtils.GetInt("clickTimes_SelectModelUI", 0);
        // The counter is saved as one more than the value read, and the branch uses the value
        // read. On a fresh install the read is 0, 1 is saved, game data is saved and the map
        // opens. The next call reads 1, saves 2 and takes the camera path.
        PlayerUtils.Save("clickTimes_SelectModelUI", clickTimes + 1);
        if (clickTimes == 0)
        {
            DataController.instance.SaveGameData(100);
            UIMapManager.instance.ShowMap();
        }
        else
        {
            if (sceneCtrl != null)
            {
                // DontRequireReceiver means that if the controller has no cameraShow method,
                // nothing happens and no error is raised.
                sceneCtrl.SendMessage("cameraShow", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                MainUI.Show(false);
            }
        }
    }

    public void OnClose()
    {
        // When another panel is on top, the close request is forwarded to that panel. Only when
        // this menu is the top panel does closing exit the game.
        if (UIManager.instance.GetTopPanel() != this.gameObject)
        {
            UIManager.instance.GetTopPanel().SendMessage("OnClose", SendMessageOptions.DontRequireReceiver);
        }
        else
            SDKManager.instance.sdkInstance.ExitGame();
    }

    #region 大转盘入口
    public void onClickExcitingEvents()
    {
        ExcitingEventsUI.Show(ExcitEnterFrom.待机界面);
    }
    public void onClickWheels()
    {
        UIBigWheelManager.SharedUIBigWheelManager().init(2, 1, false);//type 2代表待机 State 1活动 
        // This panel is opened with 1500 as the second argument, while every other ShowPanel call
        // in this class passes 0.
        UIManager.instance.ShowPanel("UIBigWheelMainPanel", 1500);
    }
    #endregion
}
