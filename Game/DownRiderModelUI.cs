/*
 * Shows a rider model's download progress: DownloadRider opens the panel with the rider's name,
 * then starts RiderModelManager's LoadRiderAsset coroutine, and the overrides give the base
 * ModelDownloadUI that manager's WWW and its cancel call.
 */
using UnityEngine;

/// <summary>
/// The rider model's download panel: RiderModelManager downloads the rider.
/// </summary>
public class DownRiderModelUI : ModelDownloadUI
{
	public const string Name = "DownRiderModelUI";
	static DownRiderModelUI instance;

	void Awake()
	{
		instance = this;
	}

	public static void DownloadRider(int riderId, int layer, CallBack_Void_B callback, int depth)
	{
		UIManager.instance.ShowPanel(Name, Depth(depth));
		// The panel takes the caller's layer.
		instance.gameObject.layer = layer;
		instance.Open("正在下载坐骑 " + ItemManager.instance.GetItem(riderId).name + " ,请稍等", callback);
		// Started by name, so the string must match the coroutine on RiderModelManager.
		RiderModelManager.Instance.StartCoroutine("LoadRiderAsset", riderId);
	}

	protected override string PanelName()
	{
		return Name;
	}

	protected override WWW CurDownload()
	{
		return RiderModelManager.Instance.m_PetAssetFromWWW;
	}

	protected override void CancelDownload()
	{
		RiderModelManager.Instance.CancelDownLoadPetAsset();
	}
}
