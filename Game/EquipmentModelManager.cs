/*
 * Keeps a map from equipment ID to model prefab and fills it in two passes: local prefabs from
 * Resources, then asset bundles already in Unity's download cache. initialize starts that work as
 * a coroutine, and callers check HasEquipmentModel before getModel. Each bundle's cache version is
 * saved per exclusive[0] key through PlayerUtils. loadEquipmentAsset raises that version after a
 * failed online load, so the next request uses a new version number and fetches the bundle again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EquipmentModelManager : MonoBehaviour {
	private const string c_equipmentPrefabPath = "Equipment/";
	private const string c_ServerURL = "http://cdn.example/u3d/232/";
	private static EquipmentModelManager s_instance;

	public WWW m_equipmentAssetFromWWW;

	public void Awake() {
		// Keeps the manager and its loaded models alive across scene loads.
		DontDestroyOnLoad (this);
		s_instance = this;
	}

	public static EquipmentModelManager instance {
		get { return s_instance; }
	}

	/// <summary>
	/// Defaults to version 1 when nothing is saved; equipments sharing exclusive[0] share one
	/// version.
	/// </summary>
	public int getEquipmentVersion(int equipID) {
		Equipment equip = EquipmentManage.instance.getEquipment(equipID);
		int version = PlayerUtils.GetInt ("role_asset_version_" + equip.exclusive [0], 1);
		return version ;
	}

	private void addEquipmentVersion(int equipID) {
		Equipment equip = EquipmentManage.instance.getEquipment(equipID);
		int version = PlayerUtils.GetInt ("role_asset_version_" + equip.exclusive [0], 1);
		version++;
		PlayerUtils.Save ("role_asset_version_" + equip.exclusive [0], version);
	}

	public void initialize () {
		StartCoroutine ("initEquipmentPrefabs");
	}

	/// <summary>
	/// For exclusive[0] = 101 this gives "Player1.unity3d", while the prefab inside is loaded as
	/// "Player_2" (101 + 1 - 100).
	/// </summary>
	public string GetEquipmentAssetBundleFileName (int equipID) {
		Equipment equip = EquipmentManage.instance.getEquipment(equipID);
		return "Player" + (equip.exclusive [0]-100) + ".unity3d";
	}

	public bool HasEquipmentModel (int equipID) {
		// The first loading pass stores null for equipment with no local prefab, so a present key
		// alone does not mean a model exists.
		return m_equipmentDic.ContainsKey (equipID) && m_equipmentDic[equipID] != null;
	}
	
	private IEnumerator initEquipmentPrefabs() {
		int equipmentCount = EquipmentManage.instance.getEquipmentCount ();
		for (int i = 0; i < equipmentCount; i++) {
			GameObject prefab = Resources.Load<GameObject>(c_equipmentPrefabPath+"Equipment_"+(i+1));
			// Keys run from 850 upward; Add throws on an existing key, so this coroutine must run
			// only once.
			m_equipmentDic.Add(850+i, prefab);
			if(prefab == null){
				Debug.LogWarning("装备-"+(i+1)+"没有本地模型");
			}
		}
		for (int i = 0; i < equipmentCount; i++) {
			int equipID = 850 + i;
			string url = c_ServerURL + GetEquipmentAssetBundleFileName(equipID);
			// Only bundles that are missing locally and already cached at the saved version are
			// loaded here, so startup never starts a download.
			if(!HasEquipmentModel(equipID) && Caching.IsVersionCached(url, this.getEquipmentVersion(equipID))){
				m_equipmentAssetFromWWW = WWW.LoadFromCacheOrDownload(url, this.getEquipmentVersion(equipID));
				yield return m_equipmentAssetFromWWW;
				if(string.IsNullOrEmpty(m_equipmentAssetFromWWW.error)) {
					Debug.Log(url+"Loaded.");
					if(!m_equipmentDic.ContainsKey(equipID)) {
						m_equipmentDic.Add(equipID, null);
					}
					Equipment equipment = EquipmentManage.instance.getEquipment(equipID);
					m_equipmentDic[equipID] = m_equipmentAssetFromWWW.assetBundle.Load("Player_"+(equipment.exclusive[0]+1-100)) as GameObject;
					// Unload(false) frees the bundle but keeps the prefab just loaded from it.
					m_equipmentAssetFromWWW.assetBundle.Unload(false);
				} else {
					Debug.LogError("LoadFromCache------------>"+url+" Error. "+m_equipmentAssetFromWWW.error);
				}
			}
		}
	}
	
	private IEnumerator loadEquipmentAsset(int equipID) {
		string fileName = GetEquipmentAssetBundleFileName (equipID);
		m_equipmentAssetFromWWW = WWW.LoadFromCacheOrDownload ( c_ServerURL+fileName, this.getEquipmentVersion(equipID) );
		yield return m_equipmentAssetFromWWW;
		if(m_equipmentAssetFromWWW != null && string.IsNullOrEmpty (m_equipmentAssetFromWWW.error)) {
			if(!m_equipmentDic.ContainsKey(equipID)) {
				m_equipmentDic.Add(equipID,null);
			}
			Equipment equipment = EquipmentManage.instance.getEquipment(equipID);
			m_equipmentDic[equipID] = m_equipmentAssetFromWWW.assetBundle.Load("Player_"+(equipment.exclusive[0]+1-100)) as GameObject;
			m_equipmentAssetFromWWW.assetBundle.Unload(false);
		} else {
			// The version is raised only when online, so a failed download forces a fresh fetch
			// next time, while an offline failure keeps the current cached version.
			if(PaymentManager.instance.paymentSdk.isHaveInternet) {
				addEquipmentVersion(equipID);
			}
			Debug.LogError("LoadFromCache------>http://cdn.example/u3d/232/"+GetEquipmentAssetBundleFileName (equipID)+" Error. "+m_equipmentAssetFromWWW.error);
		}
		m_equipmentAssetFromWWW.Dispose();
		m_equipmentAssetFromWWW = null;
	}
	public GameObject getModel(int equipmentID){
		// Throws for an ID never added and returns null for one without a model.
		return m_equipmentDic [equipmentID];
	}
	
	private Dictionary<int,GameObject> m_equipmentDic = new Dictionary<int, GameObject> ();
}
