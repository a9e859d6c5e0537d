using UnityEngine;

/// <summary>
/// The boss game's dialog offering ammo (DataController.OnPayByBossBuyBullet, the game paused): the
/// answer goes back to DataController's OnConfirmBuyBulletResult, which buys the prop gift or
/// resumes the game.
/// </summary>
public class NoticeBuyBulletUI : MonoBehaviour
{
	public const string Name = "NoticeBuyBulletUI";

	public static void Show(int depth)
	{
		if (depth < 0)
		{
			depth = UIManager.instance.GetTopPanelZ() + 500;
		}
		UIManager.instance.ShowPanel(Name, depth);
	}

	public void OnConfirm()
	{
		Close(true);
	}

	public void OnClose()
	{
		Close(false);
	}

	void Close(bool result)
	{
		UIManager.instance.HidePanel(Name, false);
		DataController.instance.SendMessage("OnConfirmBuyBulletResult", result);
	}
}
