using UnityEngine;

/// <summary>
/// A model's download panel (DownRoleModelUI, DownRiderModelUI): follows its model manager's
/// download and closes when it is done (the callback hears whether the model came), or when the
/// player gives it up (false).
/// </summary>
public abstract class ModelDownloadUI : MonoBehaviour
{
	public UIProgressBar pbBar;
	public UILabel labInfo;

	private CallBack_Void_B onCloseCb;

	protected abstract string PanelName();
	protected abstract WWW CurDownload();
	protected abstract void CancelDownload();

	protected static int Depth(int depth)
	{
		return depth < 0 ? UIManager.instance.GetTopPanelZ() + 500 : depth;
	}

	protected void Open(string info, CallBack_Void_B callback)
	{
		onCloseCb = callback;
		labInfo.text = info;
		pbBar.value = 0;
	}

	void Update()
	{
		WWW www = CurDownload();
		if (www != null)
		{
			pbBar.value = www.progress;
			if (www.isDone)
			{
				Close(string.IsNullOrEmpty(www.error));
			}
		}
	}

	public void OnClose()
	{
		CancelDownload();
		Close(false);
	}

	void Close(bool result)
	{
		UIManager.instance.HidePanel(PanelName(), false);
		if (onCloseCb != null)
		{
			CallBack_Void_B cb = onCloseCb;
			onCloseCb = null;
			cb(result);
		}
	}
}
