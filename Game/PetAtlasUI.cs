/*
 * Shows pets six to a page in slots Pet1 to Pet6 under pets, each slot with a shadow and a name
 * label. Refresh destroys the previous page's models, restores the placeholder shadow and label,
 * then places the current page's models by global pet id. Pre and Next wrap between the first and
 * last page. The OK button closes the atlas, asks to load models, or loads all pet prefabs and
 * calls Refresh again when done.
 */
using UnityEngine;

/// <summary>
/// 鉴宠图鉴
/// </summary>
public class PetAtlasUI : MonoBehaviour
{
    public static string Name = "BearPetAtlasPanel";

    public Transform pets;
    public GameObject[] petModels;
    PetManager petMgr;

    public UILabel okBtnLabel;
    public GameObject tipLabel;

    public bool isPetShowAll = false;
    void Awake()
    {
        petMgr = PetManager.SharedPetManager();
        petTotalCount = petMgr.m_PetConfigs.m_TotalPetCount;
        // Pages round up: 14 pets give ceil(2.33) = 3 pages, with the last page holding two.
        maxPage = (int)System.Math.Ceiling(petTotalCount / 6.0f);
    }

    void OnEnable()
    {
        Refresh();

    }

    void ShowGift()
    {
        // Checks four consecutive item ids starting at 31. It opens GifPanel at the first one with
        // a count of zero or less, then stops.
        for (int i = 0; i < 4; i++)
        {
            if (ItemManager.instance.GetItem((ItemID)31 + i).Count <= 0)//判断该碎片是否存在
            {
                //显示恭喜获得由四块碎片合成一个神奇礼包，此礼包包含碎片合成游戏出场需要的金币和道具，非常实用哦
                UIManager.instance.ShowPanel("GifPanel", 1000);
                return;
            }
        }
    }

    int petTotalCount = 0;
    int curPage = 1;

    int maxPage = 1;

    public float sizeForModel = 500;
    public float sizeForTexture = 50;
    public Vector3 posForModel = new Vector3(0, 0, -300);
    public Vector3 posForTexture = new Vector3(0, 0, -300);
    public void Refresh()
    {
        if(petModels != null)
        {
            // Each old model's slot gets its shadow and the placeholder text back before the model
            // is destroyed.
            for(int i = 0; i < petModels.Length;i++)
            {
                petModels[i].transform.parent.FindChild("shadow").gameObject.SetActive(true);
                petModels[i].transform.parent.FindChild("Label").GetComponent<UILabel>().text = "神秘生物";
                Destroy(petModels[i]);
            }
        }
        petModels = null;
        // Pages before the last always hold six; the last holds the rest. With 14 pets, page 3
        // gets an array of 2 for ids 12 and 13.
        if(curPage < maxPage)
        {
            petModels = new GameObject[6];

            for(int petId = (curPage - 1)* 6; petId < curPage * 6; petId++)
            {
                InitPetModel(petId);
            }
        }
        else
        {
            petModels = new GameObject[petTotalCount - (curPage - 1) * 6];
            for(int petId = (curPage - 1) * 6; petId < petTotalCount; petId++)
            {
                InitPetModel(petId);
            }
        }
    }

    void InitPetModel(int petId)
    {
		Debug.Log ("InitPetModel");
        // Maps the global id to a slot: on page 3, id 13 is array index 1 and child Pet2.
        if (petModels[petId - (curPage - 1) * 6] != null)
            Destroy(petModels[petId - (curPage - 1) * 6]);

        Transform parent = pets.FindChild("Pet" + (petId + 1 - (curPage -1) * 6));

        PetModelItem modelItem = PetModelManager.SharedPetModelManager().loadPetModel(petId,true);

        float size = 0;
        Vector3 vec3 = Vector3.zero;

        GameObject pet = null;

        // Loaded prefabs and default objects use separate public scale and position fields.
        if(modelItem.isPrefab)
        {
            pet = modelItem.prefab;
            size = sizeForModel;
            vec3 = posForModel;
            
        }
        else
        {
            pet = modelItem.defaultObj.gameObject;

            size = sizeForTexture;
            vec3 = posForTexture;
			
        }

        // If the slot or the object is missing, the placeholder is left in place, but the slot
        // still records pet.
        if (parent != null && pet != null)
        {
            GameUtil.SetGameObjectLayer(pet, LayerMask.NameToLayer("UI"));
            pet.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
            pet.transform.parent = parent;
            pet.transform.localPosition = vec3;
            pet.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
            pet.transform.localScale = Vector3.one * size;
			// Children of an object named PetEgg are moved to a fixed local offset.
			if(pet.gameObject.name == "PetEgg")
			{
				foreach (Transform child in pet.transform)
				{
			        child.localPosition = new Vector3(-14.3f, 65f, -100.0f);
				}
			}


            parent.FindChild("shadow").gameObject.SetActive(false);
            parent.FindChild("Label").GetComponent<UILabel>().text = petMgr.GetPetItem(petId).name;
        }

        petModels[petId - (curPage - 1) * 6] = pet;
    }

    public void Pre()//前翻
    {
        // Pre on page 1 jumps to maxPage; Next on the last page returns to page 1.
        if (curPage > 1)
            curPage--;
        else
            curPage = maxPage;

        Refresh();
    }
    public void Next()//后翻
    {
        if (curPage < maxPage)
            curPage++;
        else
            curPage = 1;

        Refresh();
    }
    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }

    public void OkBtnClick()
    {
        if (isPetShowAll)
        {
            OnClose();
        }
        else if (!petMgr.IsPetAtlasLoad)
        {
            if (!PaymentManager.instance.paymentSdk.isHaveInternet)
            {
                UIManager.instance.showAlertTip("网络未连接");
            }
            else
                UIManager.instance.ShowPanel(PetloadModelUI.Name, 500);

        }
        else
        {
            if(!PaymentManager.instance.paymentSdk.isHaveInternet)
            {
                UIManager.instance.showAlertTip("网络未连接");
            }
            else
            {
                UIManager.instance.ShowPanel(PanelNames.LoadingAllPetAssetPanel,500);
                // Refresh is passed as the callback, so the page is rebuilt once all prefabs are
                // loaded.
                PetModelManager.SharedPetModelManager().InitAllPetPrefabs(Refresh);
            }

        }
    }

    /// <summary>
    /// petId is a global id; it maps to a slot only when the pet is on the current page.
    /// </summary>
    public void UpdatePetModel(int petId)
    {
        int slot = petId - (curPage - 1) * 6;
        // With curPage 2, id 8 maps to slot 2 and id 3 to slot -3, which is skipped.
        if (petModels == null || slot < 0 || slot >= petModels.Length)
        {
            // Not on the current page: no model shown to refresh.
        }
        else if (petModels[slot] != null)
        {
            var ctrl = petModels[slot].GetComponent<PetModelCtrl>();
            if (ctrl != null)
                ctrl.UpdatePetModel();
        
        }
        else //刷新的图
        {
            InitPetModel(petId);
        }
        // Recomputed on every call, so the OK button closes the atlas once all pets are loaded.
        isPetShowAll = PetModelManager.SharedPetModelManager().IsAllPetLoaded();
    }

    public void GetPetBtnClick()
    {
        UIManager.instance.HidePanel(Name, false);
        OpenEggUI.Show(OpenEggFrom.OnPetAtlas, -1,1, -1, 500);
    }
}
