using UnityEngine;

/// <summary>Asks whether to stop a pet model download; the caller is told the answer (true: stop).</summary>
public class CancelLoadPetWarningUI : MonoBehaviour
{
	public static string Name = "CancelLoadPetWarningPanel";
	private static CallBack_Void_B onResult;

	public static void Show(CallBack_Void_B callback)
	{
		onResult = callback;
		UIManager.instance.ShowPanel(Name, UIManager.instance.GetTopPanelZ() + 500);
	}

	public void OnConfirm()
	{
		Close(true);
	}

	public void OnCancel()
	{
		Close(false);
	}

	void Close(bool result)
	{
		UIManager.instance.HidePanel(Name);
		CallBack_Void_B callback = onResult;
		onResult = null;
		if (callback != null)
		{
			callback(result);
		}
	}
}
