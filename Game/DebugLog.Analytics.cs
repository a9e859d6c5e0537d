/// <summary>
/// The analytics half of DebugLog (the runner's overlay half is in DebugLog.cs): page views and
/// button presses of the menu and run screens, sent by their number as VIPDebugLog sends the VIP
/// screen's, with a button's detail (the level played) beside it.
/// </summary>
public partial class DebugLog
{
	public static void SendPageLog(PageID pageId)
	{
		AldeniaManager.instance.logSender.SendDebugLog(true, (int)pageId);
	}

	public static void SendButtonLog(ButtonID btnId, string info = "")
	{
		AldeniaManager.instance.logSender.SendDebugLog(false, (int)btnId, info);
	}
}
