/*
 * Keeps a table of rider model GameObjects keyed by rider id and hands out instantiated copies.
 * Initialize copies the server URL and rider count from RiderManager, then InitRiderModels fills
 * the table from local Resources and from bundles already in the Unity cache. InitAllPetPrefabs
 * downloads each still-missing bundle in turn through Download, which stores the loaded model,
 * dispatches OnRiderModelDownloadedEvent and on failure raises the saved bundle version. Rider ids
 * below 930 are shifted up by 930 throughout, so both forms reach the same entry. loadRiderModel
 * and GetModel build a scene object from the table, or a default model when none is loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RiderModelManager : MonoBehaviour
{
    public const string Pet_PREFAB_PATH = "Drivers/Prefab/";
    public const string Model_PATH = "Drivers/Model/";
    private const string PET_DEFAULT_MODEL_PATH = "Drivers/default/";

    public string VERSION = "V1";

    /// <summary>
    /// Shared by every download path; CancelDownLoadPetAsset disposes whichever request was
    /// assigned last.
    /// </summary>
    public WWW m_PetAssetFromWWW = null;
    public static RiderModelManager Instance;

    /// <summary>
    /// Tells CancelDownLoadPetAsset which named coroutine to stop; DownLoadAllRider sets it to 2.
    /// </summary>
    private int coroutineId = 0;

    private string m_ServerURL = "http://assets.example/u3d/232/";
    /// <summary>
    /// Keys are rider ids from 930 upward; a null value marks a rider whose key exists but whose
    /// model is not loaded, and HasRiderModel treats it as missing.
    /// </summary>
    private Dictionary<int, GameObject> riderModels = new Dictionary<int, GameObject>();
    private GameObject mRiderPrefab;
    private int riderCount;
    private int loadIndex;
    private CallBack_Void m_LoadModelcb;
    /// <summary>
    /// One event object is reused for every dispatch, with riderId overwritten before each.
    /// </summary>
    private OnRiderModelDownloadedEvent mDownloadEvent = new OnRiderModelDownloadedEvent(-1);

    public void Awake()
    {
        // The last instance to run Awake becomes Instance, and DontDestroyOnLoad keeps it across
        // scene loads.
        DontDestroyOnLoad(this);
        Instance = this;
    }

    public void Initialize()
    {
        RiderManager riderManager = RiderManager.instance;
        // Without a config or server URL the method returns before riderCount is set, so no models
        // are loaded and the default URL stays.
        if (riderManager.mConfig == null || riderManager.mConfig.mServerURL == null)
        {
            return;
        }

        m_ServerURL = riderManager.mConfig.mServerURL;
        // The trailing slash lets GetRiderAssetBundleFileName be appended as a new path segment
        // instead of joining onto the last one.
        if (!m_ServerURL.EndsWith("/"))
        {
            m_ServerURL += "/";
        }
        riderCount = riderManager.RiderCount;
        StartCoroutine(InitRiderModels());
    }

    private IEnumerator InitRiderModels()
    {
		// Wrapper object that loadRiderModel instantiates around every loaded model.
		mRiderPrefab=Resources.Load(Pet_PREFAB_PATH + "DriverPrefab") as GameObject;
        Debug.LogError("DriverPrefab == " + mRiderPrefab);
        for (int i = 0; i < riderCount; i++)
        {
			try
			{
				// The local model for index i is Driver_(i+1), stored under id 930+i; for i = 2,
				// Driver_3 goes into key 932.
				GameObject go=Resources.Load(Model_PATH +"Driver_" + (i + 1), typeof(GameObject)) as GameObject;
				if(go!=null){
					// Dictionary.Add throws if the key already exists; the catch below logs it and
					// the loop continues with the next index.
					this.riderModels.Add(930 + i, go);
				}else{
					// A null placeholder keeps the key present while HasRiderModel still reports
					// the model missing.
					this.riderModels.Add(930 + i, null);
					Log.e("坐骑-"+(i+1)+"没有本地模型");
				}
			}
			catch (System.Exception)
			{
				Debug.LogError("加载错误");
			}
		}
		for (int i = 0; i < riderCount; i++)
		{
			int riderId = 930 + i;
            string fileName = m_ServerURL + GetRiderAssetBundleFileName(riderId);
            // Only bundles already cached under the current saved version are loaded here, so this
            // pass does not fetch from the server; downloads are left to DownLoadAllRider.
            if (!HasRiderModel(riderId) && Caching.IsVersionCached(fileName, getRiderVersion(riderId)))
			{
                m_PetAssetFromWWW = WWW.LoadFromCacheOrDownload(fileName,getRiderVersion(riderId));
				
				// Yielding the WWW suspends the coroutine until the request finishes.
				yield return m_PetAssetFromWWW;   
				if (string.IsNullOrEmpty(m_PetAssetFromWWW.error))
				{
					Debug.Log(fileName + " Loaded.");
					if (!riderModels.ContainsKey(riderId))
					{
						riderModels.Add(riderId, null);
					}

					// The entry name follows the local naming: rider 932 loads Driver_3 from
					// Driver3.unity3d.
					riderModels[riderId] = m_PetAssetFromWWW.assetBundle.Load("Driver_" + (riderId+ 1-930)) as GameObject; 
				} else {
					Debug.LogError("LoadFromCache ----->" + fileName + " Error. " + m_PetAssetFromWWW.error);
				}
			}
		}
		Resources.UnloadUnusedAssets();
		int curRideId = RiderManager.instance.curRiderId;
		// If the selected rider still has no model after both passes, the choice is handed to
		// RiderManager.UseValidateRider.
		if(curRideId >= 0 && !HasRiderModel(curRideId))
		{
			RiderManager.instance.UseValidateRider();
		}
    }

    public string GetRiderAssetBundleFileName(int riderIndex)
    {
        // Both forms of id are accepted: 932 and 2 both become index 2 and return Driver3.unity3d.
        if (riderIndex >= 930)
        {
            riderIndex = riderIndex-930;
        }
		return "Driver" + (riderIndex + 1) + ".unity3d";
    }

	private IEnumerator LoadRiderAsset(int petID)
	{		
		if (petID >= 930)
		{
			petID = petID - 930;
		}
		
		// Started by name with the zero-based index; Download maps the id back into the 930 range
		// only on success.
		yield return StartCoroutine("Download", petID);
	}

	private IEnumerator DownLoadAllRider()
	{
		loadIndex = 0;
		// Marks this coroutine for CancelDownLoadPetAsset, which stops it by name.
		coroutineId = 2;
		
		for (int i = 0; i < riderCount; i++)
		{
			if (!HasRiderModel(930 + i))
			{
				// Downloads run one at a time in id order, and only for riders without a loaded
				// model.
				yield return Download(930 + i);
				// Counts attempts, not successes: it advances even when Download failed, and
				// GetLoadIndex exposes it as progress.
				loadIndex++;
			}
		}
		
		// The callback stored by InitAllPetPrefabs runs once after the loop, whether or not the
		// downloads succeeded.
		if (m_LoadModelcb != null)
		{
			m_LoadModelcb();
		}
	}

    public GameObject GetModel(int id)
    {
        RiderModelItem rider = loadRiderModel(id);

        // If loadRiderModel caught an exception, the field read here may not have been set.
        if (rider.isPrefab) {
            return rider.prefab;
        } else {
            return rider.defaultObj.gameObject;
        }
    }

    private int getRiderVersion(int riderId)
    {
        if (riderId < 930)
        {
            riderId = riderId + 930;
        }

        // Versions are stored per rider id in its 930-range form, starting at 1 when nothing is
        // saved.
        int version = PlayerUtils.GetInt("riderId_asset_version_" + riderId,1);
        Debug.LogError("当前坐骑模型版本号为 ： " + riderId + "__" + version);
        return version;
    }

    private void addRiderVersion(int riderId)
    {
        if (riderId < 930)
        {
            riderId = riderId + 930;
        }
        int version = getRiderVersion(riderId);
        version++;
        Debug.LogError("坐骑——" + riderId + "_模型版本号+1_" + version);
        // A higher version no longer matches the cached bundle, so the next
        // LoadFromCacheOrDownload for this rider fetches it from the server.
        PlayerUtils.Save("riderId_asset_version_" + riderId, version);
    }

    private IEnumerator Download(int riderId)
    {
        string petAssetFileName = GetRiderAssetBundleFileName(riderId);
        // Loads the bundle from the Unity cache when this version is cached, otherwise downloads
        // it.
        m_PetAssetFromWWW = WWW.LoadFromCacheOrDownload( m_ServerURL + petAssetFileName,getRiderVersion(riderId));
        
        yield return m_PetAssetFromWWW; 
        if (m_PetAssetFromWWW != null && string.IsNullOrEmpty(m_PetAssetFromWWW.error))
        {
            if (riderId < 930)
            {
                riderId = riderId + 930;
            }
            if (!riderModels.ContainsKey(riderId))
            {
                riderModels.Add(riderId, null);
            }
            riderModels[riderId] = m_PetAssetFromWWW.assetBundle.Load("Driver_" + (riderId+1-930)) as GameObject;      
          
            Resources.UnloadUnusedAssets();

            // Listeners receive the id in its 930-range form.
            mDownloadEvent.riderId = riderId;
            GameEventDispatcher.dispatcherEvent("OnRiderModelDownloadedEvent", mDownloadEvent);
        }
        else
        {     
            // The version is raised only when a connection exists, so failures while offline keep
            // the current cached version.
            if (PaymentManager.instance.paymentSdk.isHaveInternet)
            {
                addRiderVersion(riderId);
            }
            Debug.LogError("LoadFromCache ----->" + m_ServerURL + GetRiderAssetBundleFileName(riderId) + " Error. " + m_PetAssetFromWWW.error);
        }

    }

    public void CancelDownLoadPetAsset()
    {
        m_PetAssetFromWWW.Dispose();
        if (coroutineId == 1)
        {
            StopCoroutine("LoadRiderAsset");
            coroutineId = 0;
        }
        else if (coroutineId == 2)
        {
            // Stopping by name works because InitAllPetPrefabs started this coroutine with the
            // string overload.
            StopCoroutine("DownLoadAllRider");
            coroutineId = 0;
        }
    }

    public void InitAllPetPrefabs(CallBack_Void callBack)
    {
        // Stored for DownLoadAllRider to call once its loop ends.
        m_LoadModelcb = callBack;

        StartCoroutine("DownLoadAllRider");
    }

    public int GetLoadIndex()
    {
        return loadIndex;
    }

    public bool IsAllPetLoaded()
    {  
        // True only when every id from 930 to 929+riderCount has a non-null model; with riderCount
        // 0 it returns true.
        for (int i = 0; i < riderCount; i++)
        {
            if (!HasRiderModel(930 + i))
            {
                return false;
            }
        }

        return true;
    }

    public bool HasRiderModel(int riderId)
    {
        if (riderId < 930)
        {
            riderId = riderId + 930;
        }
        // The key is checked first because the dictionary indexer throws on a missing key.
        return riderModels.ContainsKey(riderId) && riderModels[riderId] != null;
    }

    public RiderModelItem loadRiderModel(int riderId)
    {
        RiderModelItem rider = new RiderModelItem();

        if (riderId < 930)
        {
            riderId = riderId + 930;
        }

        try
        {
            if (HasRiderModel(riderId))
            {
                rider.isPrefab = true;
                GameObject go = null;
                GameObject mMainObject = null;
                // The model copy is parented under a fresh DriverPrefab copy, and that wrapper is
                // what the caller receives.
                go = Instantiate(riderModels[riderId]) as GameObject;
                mMainObject = Instantiate(mRiderPrefab) as GameObject;
                go.transform.parent = mMainObject.transform;
                go.name = "Driver";
                go.transform.localPosition = Vector3.zero * 0.8f;

                rider.prefab = mMainObject;

                // The item's level selects the skin, and Init gets the zero-based index, so rider
                // 932 sends 2.
                int level = ItemManager.instance.GetItem(riderId).Level;
                // DontRequireReceiver stops SendMessage from reporting an error when no script
                // handles the message.
                mMainObject.SendMessage("Init", riderId - 930, SendMessageOptions.DontRequireReceiver);
                mMainObject.SendMessage("UpdateSkin", level, SendMessageOptions.DontRequireReceiver);
            } else {
                rider.isPrefab = false;

                // Fallback: a new default driver bound to the rider id, returned with isPrefab
                // false.
                GameObject fodder = Instantiate(Resources.Load("Drivers/default/DefaultDriver", typeof(GameObject)) as GameObject) as GameObject;
                rider.defaultObj = fodder.GetComponent<DefaultRiderModel>();
                rider.defaultObj.BindPet(riderId);
            }
        }
        catch (System.Exception e)
        {            
            // The exception is logged and the partly filled item is still returned.
            Debug.LogException(e);
        }
    
        return rider;
    }
}
