/*
 * Shows a role model's download progress: DownloadRole opens the panel with the role's name, then
 * starts RoleModelManager's LoadRoleAsset coroutine, and the overrides give the base
 * ModelDownloadUI that manager's WWW and its cancel call.
 */
using UnityEngine;

/// <summary>
/// The role model's download panel: RoleModelManager downloads the role.
/// </summary>
public class DownRoleModelUI : ModelDownloadUI
{
	public const string Name = "DownRoleModelUI";
	static DownRoleModelUI instance;

	void Awake()
	{
		instance = this;
	}

	public static void DownloadRole(int roleId, CallBack_Void_B callback = null, int depth = -1)
	{
		UIManager.instance.ShowPanel(Name, Depth(depth));
		instance.Open("正在通知 " + ItemManager.instance.GetItem(roleId).name + " 参加,请稍等", callback);
		// Started by name, so the string must match the coroutine on RoleModelManager.
		RoleModelManager.Instance.StartCoroutine("LoadRoleAsset", roleId);
	}

	protected override string PanelName()
	{
		return Name;
	}

	protected override WWW CurDownload()
	{
		return RoleModelManager.Instance.m_RoleAssetFromWWW;
	}

	protected override void CancelDownload()
	{
		RoleModelManager.Instance.CancelDownLoadRoleAsset();
	}
}
