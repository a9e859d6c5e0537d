/// <summary>
/// The message shown over the top of the screen: the UI root's alert tip (UIManager.showAlertTip).
/// </summary>
public class TopPopPanel
{
    public static void showTopPanelMsg(string msg)
    {
        UIManager.instance.showAlertTip(msg);
    }
}
