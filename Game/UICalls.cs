/*
 * Panel with buttons that start a game, open the big wheel or open the upgrade screen. Show opens
 * it and resets its state through the instance set in Awake. Closing it always shows
 * ExcitingEventsUI first.
 */
using UnityEngine;

public class UICalls : MonoBehaviour 
{
    public const string c_name = "UICalls";

    public static UICalls instance;
    public TweenPosition m_tweenPosition;
    private bool m_isGame = false;
    public GameObject m_objectFinger;

    private void init(bool isFinger) {
        // Resets the flag on every Show, and the finger hint follows the caller's choice.
        m_isGame = false;
        m_objectFinger.SetActive(isFinger);
    }

    public static void Show(bool isFinger = false)
    {
        UIManager.instance.ShowPanel(c_name, 0);
        instance.init(isFinger);
    }

    public void Awake()
    {
        instance = this;
    }

    public void onClickClose()
    {
        ExcitingEventsUI.Show(ExcitEnterFrom.NONE);
        UIManager.instance.HidePanel(c_name,false);
    }
    
    public void onClickStartGame()
    {
        // Resets the call reserve count and hides this panel, the main, select and map UIs. It
        // then records start source 1, country 2007 and selected role 4, logs the button and
        // finally ends endless mode.
        CallsManager.instance.setCallReserveCount(0);
        UIManager.instance.HidePanel(c_name, false); 
        UIManager.instance.HidePanel(c_name, false);
        UIManager.instance.HidePanel("MainPanel", false);
        ExcitingEventsUI.s_eventUI = false;
        GameDataManager.setVal(G_DataType.GAME_START_FROM, 1);
        CallsManager.instance.setCountryID(2007);
        ModelLeveLDebugLog.SendButtonLog(ButtonID.BUTTON_CALL);
        UIManager.instance.HidePanel("SelectModelUI", false);
        UIMapManager.instance.Hide(false);
        GameDataManager.setVal(G_DataType.ST_SELECT_ROLE, 4);
        ModelLevelUIController.ModelLevelImpl.EndEndless();
    }

    public void onClickWheel() {
        // Opens the wheel with fixed arguments 1, 1, 0 rather than a reward from a list.
        UIBigWheelManager.SharedUIBigWheelManager().init(1, 1, 0);
        UIManager.instance.ShowPanel("UIBigWheelMainPanel", 1500);
    }

    public void onClickUpgrade() {
        UpgradeAllUI.Show(0);
    }

    public void OnClose() {
        onClickClose();
    }
}
