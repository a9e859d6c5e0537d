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

	// A page view (isPage) or a button press, by its id, with a detail (the level played).
	public void SendDebugLog(bool isPage, int id, string info = "")
	{
		Sent.Add("SendDebugLog " + isPage + " " + id + (string.IsNullOrEmpty(info) ? "" : " " + info));
	}

	// A free-form event (its id and two values) and a finished run (won or not).
	public void SendTmpLog(int id, int value1, int value2, string info)
	{
		Sent.Add("SendTmpLog " + id + " " + value1 + " " + value2 + " " + info);
	}

	public void sendPlayLog(bool isWin)
	{
		Sent.Add("sendPlayLog " + isWin);
	}

	// The intent to pay: why, for which item and how many, from where.
	public static void SaveIntentPayInfo(PayReason reason, int itemId, int num, int extra, PayPos pos, string info = "")
	{
		Sent.Add("SaveIntentPayInfo " + reason + " " + itemId + " " + num + " " + extra + " " + pos + " " + info);
	}

	public static void SaveIntentPayInfo(PayReason reason, ItemID itemId, int num, int extra, PayPos pos, string info = "")
	{
		SaveIntentPayInfo(reason, (int)itemId, num, extra, pos, info);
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
}
