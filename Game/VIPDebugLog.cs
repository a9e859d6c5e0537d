/// <summary>
/// Sends VIP button or page IDs as debug logs; the boolean is true for pages.
/// </summary>
public class VIPDebugLog
{
    public static void SendButtonLog(VIPButtonID btnId)
    {
        AldeniaManager.instance.logSender.SendDebugLog(false, (int)btnId);
    }

    public static void SendPageLog(VIPPageID pageId)
    {
        AldeniaManager.instance.logSender.SendDebugLog(true, (int)pageId);
    }
}
