using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The push offers shown after a level and on the revive page (table "pushCfg") and the texts of
/// each kind of offer ("pushNoticeCfg"), loaded by Initialize (DataController at start).
/// </summary>
public class PushManager
{
	const string PUSH_TABLE = "pushCfg";
	const string NOTICE_TABLE = "pushNoticeCfg";

	static readonly List<PushMessage> pushes = new List<PushMessage>();
	static readonly Dictionary<PushType, PushMessage> notices = new Dictionary<PushType, PushMessage>();

	public static void Initialize()
	{
		List<PushMessage> rows = new List<PushMessage>();
		if (FileUtil.loadConfig(PUSH_TABLE, ref rows, OnCfgUpdateResult, false))
		{
			pushes.Clear();
			foreach (PushMessage push in rows)
			{
				push.Init();
				pushes.Add(push);
			}
		}
		List<PushMessage> noticeRows = new List<PushMessage>();
		if (FileUtil.loadConfig(NOTICE_TABLE, ref noticeRows, OnCfgUpdateResult, false))
		{
			notices.Clear();
			foreach (PushMessage notice in noticeRows)
				notices[(PushType)notice.type] = notice;
		}
	}

	static void OnCfgUpdateResult(string cfgName)
	{
		Initialize();
	}

	/// <summary>
	/// A copy of one of the offers for that level, result and page, picked at random (the page
	/// changes its copy); null when there is none.
	/// </summary>
	public static PushMessage getPushItem(int level, bool isWin, bool isResurrect)
	{
		List<PushMessage> found = pushes.FindAll(p => p.Matches(level, isWin, isResurrect));
		if (found.Count == 0)
			return null;
		return found[Random.Range(0, found.Count)].Copy();
	}

	/// <summary>The text of an offer of that kind for the item going to that level ("" for a kind with none).</summary>
	public static PushMessage getPushNotice(PushType type, int itemId, int level)
	{
		PushMessage notice = new PushMessage();
		notice.type = (int)type;
		PushMessage row;
		if (notices.TryGetValue(type, out row))
		{
			string name = itemId > 0 ? ItemManager.instance.GetItem(itemId).name : "";
			notice.message = string.Format(row.message ?? "", name, level + 1);
		}
		return notice;
	}

	/// <summary>Opens the push page after a run's result, with an offer PushManager picks.</summary>
	public static void TryShowPushPanel(bool isWin)
	{
		PushUI.Show(PushPageType.Normal, PushType.Random, -1, isWin);
	}
}
