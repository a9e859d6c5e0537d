using UnityEngine;

/// <summary>
/// The no-network alert (panel "NoNetworkAlertView", opened by DataController.showNotePanel); a
/// screen's back action closes it first (RankUI).
/// </summary>
public class NoNetworkAlertViewUI : MonoBehaviour
{
	public const string Name = "NoNetworkAlertView";
	public static NoNetworkAlertViewUI instance;

	void Awake()
	{
		instance = this;
	}

	public void OnClose()
	{
		UIManager.instance.HidePanel(Name, false);
	}
}
