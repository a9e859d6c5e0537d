using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The road segments of a run and their cache: a scene's roads (Resources
/// "Roads/Scene&lt;scene&gt;/Road&lt;map&gt;"), the tutorial's roads in order ("Roads/Tutorial&lt;n&gt;"), the
/// boss road ("Roads/Boss") and the equipment road ("Roads/Equip"). LoadAsset reads the roads of the
/// map list in use before the run (its progress is the loading bar's); a road left behind comes back
/// to the cache (addObject) and is laid again.
/// </summary>
public class AssetManager : MonoBehaviour
{
	public static AssetManager instance;

	public int tutorialRoadCount = 3;
	/// <summary>The scene of the last road laid from a map list.</summary>
	[HideInInspector]
	public int SceneId = 1;
	/// <summary>How much of LoadAsset is done, 0 .. 1.</summary>
	[HideInInspector]
	public float progress;

	private readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	private readonly Dictionary<string, Stack<GameObject>> cache = new Dictionary<string, Stack<GameObject>>();
	private readonly Dictionary<GameObject, string> roadKeys = new Dictionary<GameObject, string>();
	private int tutorialIndex;

	void Awake()
	{
		instance = this;
	}

	/// <summary>Reads the roads of the ground's map list, one a frame, then calls back.</summary>
	public void LoadAsset(CallBack_Void onLoaded)
	{
		StartCoroutine(Load(onLoaded));
	}

	IEnumerator Load(CallBack_Void onLoaded)
	{
		progress = 0f;
		tutorialIndex = 0;
		List<string> paths = new List<string>();
		GroundManager ground = GroundManager.instance;
		if (ground != null && ground.mapRandom != null)
		{
			foreach (MapConfig config in ground.mapRandom.mapConfigs)
			{
				string path = RoadPath(config.sceneID, config.mapID);
				if (config.type == MapType.Normal && !paths.Contains(path))
					paths.Add(path);
			}
		}
		for (int i = 0; i < paths.Count; i++)
		{
			GetPrefab(paths[i]);
			progress = (i + 1) / (float)(paths.Count + 1);
			yield return null;
		}
		progress = 1f;
		if (onLoaded != null)
			onLoaded();
	}

	private static string RoadPath(int sceneId, int mapId)
	{
		return "Roads/Scene" + sceneId + "/Road" + mapId;
	}

	public GameObject GetRoad(int sceneId, int mapId)
	{
		SceneId = sceneId;
		return Take(RoadPath(sceneId, mapId));
	}

	public GameObject GetTutorialRoad()
	{
		tutorialIndex = Mathf.Min(tutorialIndex + 1, tutorialRoadCount);
		return Take("Roads/Tutorial" + tutorialIndex);
	}

	public bool IsTutorialEnd()
	{
		return tutorialIndex >= tutorialRoadCount;
	}

	public GameObject GetBossRoad()
	{
		return Take("Roads/Boss");
	}

	public GameObject getEquipRoad()
	{
		return Take("Roads/Equip");
	}

	/// <summary>A road left behind: hidden in the cache to be laid again (keep), else destroyed.</summary>
	public void addObject(GameObject road, bool keep)
	{
		if (road == null)
			return;
		string key;
		if (!keep || !roadKeys.TryGetValue(road, out key))
		{
			roadKeys.Remove(road);
			Destroy(road);
			return;
		}
		road.SetActive(false);
		Stack<GameObject> stack;
		if (!cache.TryGetValue(key, out stack))
		{
			stack = new Stack<GameObject>();
			cache[key] = stack;
		}
		if (!stack.Contains(road))
			stack.Push(road);
	}

	private GameObject GetPrefab(string path)
	{
		GameObject prefab;
		if (!prefabs.TryGetValue(path, out prefab))
		{
			prefab = Resources.Load<GameObject>(path);
			prefabs[path] = prefab;
			if (prefab == null)
				Debug.LogError("AssetManager: no road " + path);
		}
		return prefab;
	}

	private GameObject Take(string path)
	{
		Stack<GameObject> stack;
		if (cache.TryGetValue(path, out stack))
		{
			while (stack.Count > 0)
			{
				GameObject cached = stack.Pop();
				if (cached != null)
					return cached;
			}
		}
		GameObject prefab = GetPrefab(path);
		if (prefab == null)
			return null;
		GameObject road = Instantiate(prefab) as GameObject;
		road.name = prefab.name;
		roadKeys[road] = path;
		return road;
	}
}
