/*
 * Confirms loading all pet models. If any model is missing, it hides itself, shows the loading
 * panel and loads all prefabs. OnPetAtlas then hides the loading panel, marks the atlas loaded,
 * adds 2500 DEBRIS and refreshes an open atlas panel.
 */
using UnityEngine;

/// <summary>
/// 确定加载宠物模型界面
/// </summary>

public class PetloadModelUI : MonoBehaviour
{
    public static string Name = "LoadingPetModelPanel";

    public bool isShowProcessPanel = false;

    PetModelManager pmm;

    void OnEnable()
    {
        // pmm is set only here, so OnOkBtnClick needs the panel to have been enabled first.
        pmm = PetModelManager.SharedPetModelManager();
    }

    public void OnOkBtnClick()
    {
        for (int i = 0; i < pmm.m_PetModels.Length; i++)
        {
            if (pmm.m_PetModels[i] == null)
            {
                UIManager.instance.HidePanel(Name, false);
                UIManager.instance.ShowPanel("LoadingAllPetAssetPanel", 500);
                PetModelManager.SharedPetModelManager().InitAllPetPrefabs(this.OnPetAtlas);
                return;
            }
        }

        UIManager.instance.ShowPanel("LoadingAllPetAssetPanel", 500);
    }

    void OnPetAtlas()
    {
        UIManager.instance.HidePanel("LoadingAllPetAssetPanel", false);
        PetManager.SharedPetManager().IsPetAtlasLoad = true;

        //添加碎片
        ItemManager.instance.AddItem(ItemID.DEBRIS, 2500);

        if (UIManager.instance.GetPanel(PetAtlasUI.Name) != null)
        {
            // SendMessage with DontRequireReceiver raises no error if nothing handles Refresh.
            UIManager.instance.GetPanel(PetAtlasUI.Name).SendMessage("Refresh", SendMessageOptions.DontRequireReceiver);
        }

    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}
