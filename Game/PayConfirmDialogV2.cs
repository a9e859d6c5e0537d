using UnityEngine;

/// <summary>
/// PayConfirmDialog with the payment's own text (panel "PayConfirmDialogV2"), which
/// OnPaymentCallBackImpl shows before a charge: confirm goes on with the payment, close cancels it.
/// </summary>
public class PayConfirmDialogV2 : MonoBehaviour
{
	const string Name = "PayConfirmDialogV2";
	static PayConfirmDialogV2 instance;

	public UILabel labMessage;

	OnConfirmPaymentListener callback;

	void Awake()
	{
		instance = this;
	}

	public static void Show(string msg, OnConfirmPaymentListener callback)
	{
		UIManager.instance.ShowPanel(Name, LTUIInterface.instance.GetTopDepth() + 500);
		instance.labMessage.text = msg ?? "";
		instance.callback = callback;
	}

	public void OnConfirm()
	{
		UIManager.instance.HidePanel(Name);
		if (callback != null)
			callback.OnConfirm();
	}

	public void OnClose()
	{
		UIManager.instance.HidePanel(Name);
		if (callback != null)
			callback.OnCancel();
	}
}
