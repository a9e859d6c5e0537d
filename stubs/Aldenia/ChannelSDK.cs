// Stand-in for the vendor's channel SDK that SDKManager holds (ads, sign-in, leaderboard, exit):
// answers as a device without the channel service would (no ad ready, not signed in), and records
// what it was sent. With no channel service the game's own panels serve: the leaderboard panel it
// is handed, and the game's exit dialog.
using System.Collections.Generic;

public class ChannelSDK
{
	public static readonly List<string> Calls = new List<string>();

	public void ShowAD()
	{
		Calls.Add("ShowAD");
	}

	// Whether a start banner was shown.
	public bool ShowInitBanner(bool show)
	{
		Calls.Add("ShowInitBanner " + show);
		return false;
	}

	public void Login()
	{
		Calls.Add("Login");
	}

	public void OnGamePause()
	{
		Calls.Add("OnGamePause");
	}

	public void ShowRank(string panelName)
	{
		Calls.Add("ShowRank " + panelName);
		UIManager.instance.ShowPanel(panelName);
	}

	public void ExitGame()
	{
		Calls.Add("ExitGame");
		UIManager.instance.ShowPanel(PanelNames.ExitGame);
	}
}
