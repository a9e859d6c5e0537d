// Stand-in for the vendor's analytics SDK component (LogSender): records what it was sent.
using System.Collections.Generic;
using UnityEngine;

public class LogSender : MonoBehaviour
{
	public static readonly List<string> Sent = new List<string>();

	public bool initialized;

	public void Initialize()
	{
		initialized = true;
		Sent.Add("Initialize");
	}

	// A page view (isPage) or a button press, by its id.
	public void SendDebugLog(bool isPage, int id)
	{
		Sent.Add("SendDebugLog " + isPage + " " + id);
	}

	// The intent to pay: why, for which item and how many, from where.
	public static void SaveIntentPayInfo(PayReason reason, int itemId, int num, int extra, PayPos pos, string info = "")
	{
		Sent.Add("SaveIntentPayInfo " + reason + " " + itemId + " " + num + " " + extra + " " + pos + " " + info);
	}

	// What the player collected (an opened egg's rewards) and the source's log type.
	public void SendCollectInfo(List<Item> items, int type)
	{
		Sent.Add("SendCollectInfo " + type + " " + string.Join(",", items.ConvertAll(item => item.itemId + "x" + item.Count)));
	}

	public void SendCollectInfo(Item item, int type)
	{
		SendCollectInfo(new List<Item> { item }, type);
	}

	// The log of a play that ended.
	public void sendPlayLog(bool isWin)
	{
		Sent.Add("sendPlayLog " + isWin);
	}
}
