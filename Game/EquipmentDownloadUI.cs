/*
 * Shows a download panel for one equipment model. show opens the panel through UIManager, then the
 * instance captured in Awake stores the ID, labels the panel with the item's name and starts a
 * coroutine that waits on EquipmentModelManager's loadEquipmentAsset. While that manager's WWW
 * object is non-null, Update copies its progress into the bar every frame. onClick only hides the
 * panel; it does not stop the download.
 */
using System.Collections;
using UnityEngine;

public class EquipmentDownloadUI : MonoBehaviour
{
    public const string Name = "DownEquipmentModelUI";
    private static EquipmentDownloadUI s_instance = null;
    private int m_equipmentID;
    public UILabel m_labelInfo;
    public UIProgressBar m_progressDownload;

    public void Awake()
    {
        s_instance = this;
    }

    public static void show(int equipmentID)
    {
        UIManager.instance.ShowPanel(Name, 0);
        s_instance.showPanel(equipmentID);
    }

    public void showPanel(int equipmentID) {
        m_equipmentID = equipmentID;
        refreshInfo();
        StartCoroutine("Download");
    }

    private void refreshInfo() {
        Item item = ItemManager.instance.GetItem(m_equipmentID);
        m_labelInfo.text = "正在下载装备 " + item.name + " ,请稍等";
    }

    private IEnumerator Download() {
        yield return EquipmentModelManager.instance.StartCoroutine("loadEquipmentAsset", m_equipmentID);
    }

    public void Update() {
        if (EquipmentModelManager.instance.m_equipmentAssetFromWWW != null)
        {
            m_progressDownload.value = EquipmentModelManager.instance.m_equipmentAssetFromWWW.progress;
        }
    }

    public void onClick() {
        UIManager.instance.HidePanel(Name, false);
    }
}
