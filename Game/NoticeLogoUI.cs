using UnityEngine;

/// <summary>
/// NoticeUI's dialog with an item's logo (panel "NoticeLogoUI"): the message, the logo of the item
/// given, and the answer (confirm true, close false) told to the callback.
/// </summary>
public class NoticeLogoUI : MonoBehaviour
{
	const string Name = "NoticeLogoUI";
	static NoticeLogoUI instance;

	public UILabel labMessage;
	public UISprite spLogo;

	CallBack_Void_B callback;

	void Awake()
	{
		instance = this;
	}

	/// <summary>Shows the dialog at that depth (above the top panel when 0 or less).</summary>
	public static void Show(string message, int itemId, CallBack_Void_B callback, int depth)
	{
		if (depth <= 0)
			depth = UIManager.instance.GetTopPanelZ() + 100;
		UIManager.instance.ShowPanel(Name, depth);
		instance.labMessage.text = message;
		instance.spLogo.spriteName = ItemManager.instance.GetItem(itemId).spriteName;
		instance.callback = callback;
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
		UIManager.instance.HidePanel(Name);
		if (callback != null)
			callback(result);
	}
}
