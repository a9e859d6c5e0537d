// Stand-in for the vendor's Android channel SDK component (AldeniaSDK): answers as a device
// without the channel service would, and records what it was sent.
using System.Collections.Generic;
using UnityEngine;

public class AldeniaSDK : MonoBehaviour
{
	public static readonly List<string> Calls = new List<string>();

	public bool initialized;

	public void initSDK()
	{
		initialized = true;
		Calls.Add("initSDK");
	}

	// The operator channel of this device: neither China Mobile (IsCX, IsCM) nor its MM store (IsCMMM).
	public bool IsCX()
	{
		return false;
	}

	public bool IsCMMM()
	{
		return false;
	}

	// Nor China Mobile (IsCM) or China Unicom (IsCU), nor the 360 store.
	public bool IsCM()
	{
		return false;
	}

	public bool IsCU()
	{
		return false;
	}

	public bool getIs360Channel()
	{
		return false;
	}

	public bool IsHaveInternet
	{
		get { return Application.internetReachability != NetworkReachability.NotReachable; }
	}

	// The player's id on this device, made on the first call and kept.
	public string getUid()
	{
		string uid = PlayerPrefs.GetString("aldenia_uid", "");
		if (uid == "")
		{
			uid = Random.Range(10000000, 100000000).ToString();
			PlayerPrefs.SetString("aldenia_uid", uid);
		}
		return uid;
	}

	// With no account on the server, a new nickname is refused.
	public void UpdateNickName(string nickName, CallBack_Void_B callback)
	{
		Calls.Add("UpdateNickName " + nickName);
		callback(false);
	}

	// The server pages (ranks, rewards, exchange...), the unread mail count, the mail and service
	// dialogs and the start ad: asked for, with no answer.
	public void openOldRank(string param, string page)
	{
		Calls.Add("openOldRank " + param + " " + page);
	}

	public void GetNeverReadMailNum()
	{
		Calls.Add("GetNeverReadMailNum");
	}

	public void showMailDialogT(string type)
	{
		Calls.Add("showMailDialogT " + type);
	}

	public void openKefu()
	{
		Calls.Add("openKefu");
	}

	public void showInitAd()
	{
		Calls.Add("showInitAd");
	}
}
