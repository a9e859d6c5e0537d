/// <summary>
/// The level screens' page and button logs, sent as VIPDebugLog sends the VIP screen's: a page
/// view with the flag true, a button press with false, each by its enum value.
/// </summary>
public class ModelLeveLDebugLog
{
    public static void SendButtonLog(ButtonID btnId)
    {
        AldeniaManager.instance.logSender.SendDebugLog(false, (int)btnId);
    }

    public static void SendPageLog(ModelLevelPageID pageId)
    {
        AldeniaManager.instance.logSender.SendDebugLog(true, (int)pageId);
    }
}
