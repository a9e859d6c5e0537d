using UnityEngine;
using System.Collections;

/// <summary>
/// Pet models: the ones shipped in Resources (Pets/Model/Pet_n) and the ones downloaded as asset
/// bundles from PetConfigs.ServerURL (Petn.unity3d, kept in the download cache by version), as
/// RiderModelManager does for riders. It sits on the PetManager object; PetManager.LoadData
/// initializes it.
/// </summary>
public class PetModelManager : MonoBehaviour
{
    public const string PET_MODEL_PATH = "Pets/Model/";
    private const string PET_DEFAULT_MODEL = "Pets/default/DefaultPet";
    private const int PET_ITEM_ID_BASE = 31;

    public WWW m_PetAssetFromWWW = null;
    /// <summary>The model of each pet by index (item id - 31); null while it is not loaded.</summary>
    public GameObject[] m_PetModels = new GameObject[0];

    private static PetModelManager m_Instance;

    private int coroutineId = 0;
    private string m_ServerURL;
    private int petCount;
    private int loadIndex;
    private CallBack_Void m_LoadModelcb;
    private OnPetModelDownloadedEvent mDownloadEvent = new OnPetModelDownloadedEvent(-1);

    void Awake()
    {
        m_Instance = this;
    }

    public static PetModelManager SharedPetModelManager()
    {
        return m_Instance;
    }

    public void Initialize()
    {
        PetManager petManager = PetManager.SharedPetManager();
        m_ServerURL = petManager.m_PetConfigs.ServerURL;
        if (m_ServerURL == null)
        {
            m_ServerURL = "";
        }
        if (!m_ServerURL.EndsWith("/"))
        {
            m_ServerURL += "/";
        }
        petCount = petManager.PetCount;
        m_PetModels = new GameObject[petCount];
        StartCoroutine(InitPetModels());
    }

    private IEnumerator InitPetModels()
    {
        for (int i = 0; i < petCount; i++)
        {
            m_PetModels[i] = Resources.Load(PET_MODEL_PATH + "Pet_" + (i + 1), typeof(GameObject)) as GameObject;
        }
        for (int i = 0; i < petCount; i++)
        {
            int petId = PET_ITEM_ID_BASE + i;
            string fileName = m_ServerURL + GetPetAssetBundleFileName(petId);
            if (!HasPetModel(petId) && Caching.IsVersionCached(fileName, getPetVersion(petId)))
            {
                m_PetAssetFromWWW = WWW.LoadFromCacheOrDownload(fileName, getPetVersion(petId));
                yield return m_PetAssetFromWWW;
                if (string.IsNullOrEmpty(m_PetAssetFromWWW.error))
                {
                    m_PetModels[i] = m_PetAssetFromWWW.assetBundle.Load("Pet_" + (i + 1)) as GameObject;
                }
                else
                {
                    Debug.LogError("LoadFromCache ----->" + fileName + " Error. " + m_PetAssetFromWWW.error);
                }
            }
        }
        int curPetId = PetManager.SharedPetManager().m_OnBoatPetId;
        if (curPetId >= 0 && !HasPetModel(curPetId))
        {
            PetManager.SharedPetManager().UseValidatePet();
        }
    }

    public string GetPetAssetBundleFileName(int petId)
    {
        return "Pet" + (ToIndex(petId) + 1) + ".unity3d";
    }

    /// <summary>Downloads one pet's model (item id or index); started by name from the pet screens.</summary>
    private IEnumerator LoadPetAsset(int petId)
    {
        coroutineId = 1;
        yield return Download(ToIndex(petId) + PET_ITEM_ID_BASE);
        coroutineId = 0;
    }

    private IEnumerator DownLoadAllPet()
    {
        loadIndex = 0;
        coroutineId = 2;
        for (int i = 0; i < petCount; i++)
        {
            if (!HasPetModel(PET_ITEM_ID_BASE + i))
            {
                yield return Download(PET_ITEM_ID_BASE + i);
                loadIndex++;
            }
        }
        coroutineId = 0;
        if (m_LoadModelcb != null)
        {
            m_LoadModelcb();
        }
    }

    private int getPetVersion(int petId)
    {
        return PlayerUtils.GetInt("petId_asset_version_" + petId, 1);
    }

    private void addPetVersion(int petId)
    {
        PlayerUtils.Save("petId_asset_version_" + petId, getPetVersion(petId) + 1);
    }

    private IEnumerator Download(int petId)
    {
        string fileName = m_ServerURL + GetPetAssetBundleFileName(petId);
        m_PetAssetFromWWW = WWW.LoadFromCacheOrDownload(fileName, getPetVersion(petId));
        yield return m_PetAssetFromWWW;
        if (string.IsNullOrEmpty(m_PetAssetFromWWW.error))
        {
            int index = ToIndex(petId);
            m_PetModels[index] = m_PetAssetFromWWW.assetBundle.Load("Pet_" + (index + 1)) as GameObject;
            mDownloadEvent.petId = petId;
            GameEventDispatcher.dispatcherEvent("OnPetModelDownloadedEvent", mDownloadEvent);
        }
        else
        {
            // A failed download with a connection asks for the next version, so a broken cached copy is not used again.
            if (PaymentManager.instance.paymentSdk.isHaveInternet)
            {
                addPetVersion(petId);
            }
            Debug.LogError("LoadFromCache ----->" + fileName + " Error. " + m_PetAssetFromWWW.error);
        }
    }

    public void CancelDownLoadPetAsset()
    {
        m_PetAssetFromWWW.Dispose();
        if (coroutineId == 1)
        {
            StopCoroutine("LoadPetAsset");
            coroutineId = 0;
        }
        else if (coroutineId == 2)
        {
            StopCoroutine("DownLoadAllPet");
            coroutineId = 0;
        }
    }

    public void InitAllPetPrefabs(CallBack_Void callBack)
    {
        m_LoadModelcb = callBack;
        StartCoroutine("DownLoadAllPet");
    }

    public int GetLoadIndex()
    {
        return loadIndex;
    }

    public bool IsAllPetLoaded()
    {
        for (int i = 0; i < petCount; i++)
        {
            if (!HasPetModel(PET_ITEM_ID_BASE + i))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>Whether the pet (item id or index) has a model here.</summary>
    public bool HasPetModel(int petId)
    {
        int index = ToIndex(petId);
        return index >= 0 && index < m_PetModels.Length && m_PetModels[index] != null;
    }

    /// <summary>
    /// A new model of the pet (item id or index) at its level, sized at once when quick (else it
    /// grows to its size); the logo placeholder while the pet has no model (or for no pet, -1).
    /// </summary>
    public PetModelItem loadPetModel(int petId, bool quick = true)
    {
        PetModelItem pet = new PetModelItem();
        if (HasPetModel(petId))
        {
            pet.isPrefab = true;
            pet.prefab = Instantiate(m_PetModels[ToIndex(petId)]) as GameObject;
            PetModelCtrl ctrl = pet.prefab.GetComponent<PetModelCtrl>();
            if (ctrl != null)
            {
                ctrl.petID = ToIndex(petId) + PET_ITEM_ID_BASE;
                ctrl.UpdatePetModel(quick);
            }
        }
        else
        {
            GameObject fodder = Instantiate(Resources.Load(PET_DEFAULT_MODEL, typeof(GameObject))) as GameObject;
            pet.defaultObj = fodder.GetComponent<DefaultRiderModel>();
            pet.defaultObj.BindPet(petId < 0 ? petId : ToIndex(petId) + PET_ITEM_ID_BASE);
        }
        return pet;
    }

    /// <summary>A new model of the pet showing its next evolution (what an upgrade offer gives).</summary>
    public PetModelItem loadPetModel2(int petId)
    {
        PetModelItem pet = loadPetModel(petId, true);
        if (pet.isPrefab)
        {
            pet.prefab.SendMessage("ShowNextModel", SendMessageOptions.DontRequireReceiver);
        }
        return pet;
    }

    private int ToIndex(int petId)
    {
        return petId >= PET_ITEM_ID_BASE ? petId - PET_ITEM_ID_BASE : petId;
    }
}
