using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Role models, as RiderModelManager holds the riders': the ones shipped in Resources
/// (Players/Model/Player_n for role 99 + n) and the ones downloaded as asset bundles, named as
/// EquipmentModelManager names them (Player&lt;role - 100&gt;.unity3d holding Player_n) and kept in
/// the download cache by the role's version. RoleManager.Initialize initializes it; a role's download is started by name
/// ("LoadRoleAsset", with the role id) and ends in OnRoleModelDownloadedEvent.
/// </summary>
public class RoleModelManager : MonoBehaviour
{
    public const string Model_PATH = "Players/Model/";
    private const string ROLE_DEFAULT_MODEL = "Players/default/DefaultPlayer";
    private const string m_ServerURL = "http://cdn.example/u3d/232/";
    private const int ROLE_FIRST_ID = 100;

    public static RoleModelManager Instance;
    public WWW m_RoleAssetFromWWW = null;

    private Dictionary<int, RoleModelInfo> roleModels = new Dictionary<int, RoleModelInfo>();
    private OnRoleModelDownloadedEvent mDownloadEvent = new OnRoleModelDownloadedEvent(-1);

    public void Awake()
    {
        DontDestroyOnLoad(this);
        Instance = this;
    }

    public void Initialize()
    {
        StopCoroutine("InitRoleModels");
        StartCoroutine("InitRoleModels");
    }

    private IEnumerator InitRoleModels()
    {
        int count = RoleManager.instance.getRoleCount();
        for (int i = 0; i < count; i++)
        {
            int roleId = ROLE_FIRST_ID + i;
            GetInfo(roleId).prefab = Resources.Load(Model_PATH + "Player_" + (i + 1), typeof(GameObject)) as GameObject;
        }
        // Bundles already in the cache at the role's version are loaded now; nothing is downloaded.
        for (int i = 0; i < count; i++)
        {
            int roleId = ROLE_FIRST_ID + i;
            string fileName = m_ServerURL + GetRoleAssetBundleFileName(roleId);
            if (!HasRoleModel(roleId) && Caching.IsVersionCached(fileName, getRoleVersion(roleId)))
            {
                yield return StartCoroutine(Download(roleId, false));
            }
        }
    }

    private RoleModelInfo GetInfo(int roleId)
    {
        RoleModelInfo info;
        if (!roleModels.TryGetValue(roleId, out info))
        {
            info = new RoleModelInfo();
            info.roleId = roleId;
            roleModels.Add(roleId, info);
        }
        return info;
    }

    public string GetRoleAssetBundleFileName(int roleId)
    {
        return "Player" + (ToRoleId(roleId) - ROLE_FIRST_ID) + ".unity3d";
    }

    private int getRoleVersion(int roleId)
    {
        return PlayerUtils.GetInt("role_asset_version_" + ToRoleId(roleId), 1);
    }

    private void addRoleVersion(int roleId)
    {
        PlayerUtils.Save("role_asset_version_" + ToRoleId(roleId), getRoleVersion(roleId) + 1);
    }

    /// <summary>Downloads one role's model (item id or index); started by name.</summary>
    private IEnumerator LoadRoleAsset(int roleId)
    {
        yield return StartCoroutine(Download(ToRoleId(roleId), true));
    }

    private IEnumerator Download(int roleId, bool report)
    {
        string fileName = m_ServerURL + GetRoleAssetBundleFileName(roleId);
        int version = getRoleVersion(roleId);
        m_RoleAssetFromWWW = WWW.LoadFromCacheOrDownload(fileName, version);
        yield return m_RoleAssetFromWWW;
        if (string.IsNullOrEmpty(m_RoleAssetFromWWW.error))
        {
            RoleModelInfo info = GetInfo(roleId);
            info.prefab = m_RoleAssetFromWWW.assetBundle.Load("Player_" + (roleId - ROLE_FIRST_ID + 1)) as GameObject;
            info.version = version;
            if (report)
            {
                mDownloadEvent.roleId = roleId;
                GameEventDispatcher.dispatcherEvent("OnRoleModelDownloadedEvent", mDownloadEvent);
            }
        }
        else
        {
            // A failed download with a connection asks for the next version, so a broken cached copy is not used again.
            if (report && PaymentManager.instance.paymentSdk.isHaveInternet)
            {
                addRoleVersion(roleId);
            }
            Debug.LogError("LoadFromCache ----->" + fileName + " Error. " + m_RoleAssetFromWWW.error);
        }
    }

    /// <summary>Stops the role's download that LoadRoleAsset started (the player left the download).</summary>
    public void CancelDownLoadRoleAsset()
    {
        if (m_RoleAssetFromWWW != null)
        {
            m_RoleAssetFromWWW.Dispose();
        }
        StopCoroutine("LoadRoleAsset");
    }

    /// <summary>Whether the role (item id or index) has a model here.</summary>
    public bool HasRoleModel(int roleId)
    {
        RoleModelInfo info;
        return roleModels.TryGetValue(ToRoleId(roleId), out info) && info.prefab != null;
    }

    /// <summary>
    /// A new model of the role wearing the skin (index); the logo placeholder while the role has
    /// no model.
    /// </summary>
    public RoleModelItem loadRoleModel(int roleId, int skinIndex)
    {
        roleId = ToRoleId(roleId);
        RoleModelItem role = new RoleModelItem();
        if (HasRoleModel(roleId))
        {
            role.isPrefab = true;
            role.prefab = Instantiate(roleModels[roleId].prefab) as GameObject;
            role.prefab.SendMessage("UpdateSkin", skinIndex, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            GameObject fodder = Instantiate(Resources.Load(ROLE_DEFAULT_MODEL, typeof(GameObject))) as GameObject;
            role.defaultObj = fodder.GetComponent<DefaultRiderModel>();
            role.defaultObj.BindPet(roleId);
        }
        return role;
    }

    private static int ToRoleId(int roleId)
    {
        return roleId >= 0 && roleId < ROLE_FIRST_ID ? roleId + ROLE_FIRST_ID : roleId;
    }
}
