using UnityEngine;

/// <summary>
/// The question the pause page's menu button asks (PauseUI.OnMenu, panel "BackMainPanel"): leave
/// the run for the menu (the pause page goes, LTUIInterface.GotoMenuScene loads the menu), or stay
/// paused.
/// </summary>
public class BackMainUI : MonoBehaviour
{
    public void OnSure()
    {
        UIManager.instance.HidePanel(PanelNames.BackMainPanel, false);
        UIManager.instance.HidePanel(PanelNames.GamePause, false);
        LTUIInterface.instance.GotoMenuScene(false);
    }

    public void OnCancel()
    {
        UIManager.instance.HidePanel(PanelNames.BackMainPanel, false);
    }
}
