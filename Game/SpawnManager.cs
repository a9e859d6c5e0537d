using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The pool of the things laid on the roads: obstacles by id (Resources "Obstacles/Obstacle_&lt;id&gt;"),
/// props ("Props/Prop_&lt;id&gt;"), the prop race's buff props ("BuffProps/BuffProp_&lt;id&gt;"), buildings
/// by name ("Builds/&lt;name&gt;") and the sleigh ("Drivers/SleighCar"). A thing taken is handed out
/// hidden, for its taker to place and show; a thing put back is hidden under the pool and handed
/// out again. The editor's calls (…InEdit) and the sleigh are fresh copies outside the pool.
/// </summary>
public class SpawnManager : MonoBehaviour
{
	static SpawnManager instance;

	public static SpawnManager Instance
	{
		get { return instance; }
	}

	private readonly Dictionary<string, Stack<GameObject>> pools = new Dictionary<string, Stack<GameObject>>();
	// The pool each thing handed out belongs to, while it is out.
	private readonly Dictionary<GameObject, string> outside = new Dictionary<GameObject, string>();

	void Awake()
	{
		instance = this;
	}

	/// <summary>Empties the pool of an earlier run, then calls back on the next frame.</summary>
	public void Init(CallBack_Void onLoaded)
	{
		StartCoroutine(Prepare(onLoaded));
	}

	IEnumerator Prepare(CallBack_Void onLoaded)
	{
		foreach (Stack<GameObject> pool in pools.Values)
		{
			foreach (GameObject go in pool)
			{
				if (go != null)
					Destroy(go);
			}
		}
		pools.Clear();
		outside.Clear();
		yield return null;
		if (onLoaded != null)
			onLoaded();
	}

	private static string ObstaclePath(int obstacleId)
	{
		return "Obstacles/Obstacle_" + obstacleId;
	}

	private static string SpawnPath(SpawnType type, int id)
	{
		return type == SpawnType.道具 ? "Props/Prop_" + id : "BuffProps/BuffProp_" + id;
	}

	public GameObject GetSpawnObject(int obstacleId)
	{
		return Take(ObstaclePath(obstacleId), null);
	}

	public GameObject GetSpawnObject(SpawnType type, int id)
	{
		return Take(SpawnPath(type, id), null);
	}

	public GameObject GetSpawnObjectInEdit(int obstacleId)
	{
		return Create(Resources.Load<GameObject>(ObstaclePath(obstacleId)));
	}

	public GameObject GetSpawnObjectInEdit(SpawnType type, int id)
	{
		return Create(Resources.Load<GameObject>(SpawnPath(type, id)));
	}

	public GameObject GetBuildObjectInEdit(string buildName)
	{
		return Create(GetBuildPrefab(buildName));
	}

	public GameObject GetBuildPrefab(string buildName)
	{
		return Resources.Load<GameObject>("Builds/" + buildName);
	}

	/// <summary>A pooled copy of the prefab; with create false only one already in the pool.</summary>
	public GameObject GetSpawnObjectByPrefab(GameObject prefab, bool create)
	{
		if (prefab == null)
			return null;
		string key = "prefab:" + prefab.GetInstanceID();
		Stack<GameObject> pool;
		if (!create && (!pools.TryGetValue(key, out pool) || pool.Count == 0))
			return null;
		return Take(key, prefab);
	}

	public GameObject GetSleighCarModel()
	{
		return Create(Resources.Load<GameObject>("Drivers/SleighCar"));
	}

	/// <summary>Back to the pool, hidden; a thing the pool never handed out is destroyed.</summary>
	public void PutbackSpawnObject(GameObject go)
	{
		if (go == null)
			return;
		string key;
		if (!outside.TryGetValue(go, out key))
		{
			Destroy(go);
			return;
		}
		outside.Remove(go);
		go.SetActive(false);
		go.transform.parent = transform;
		pools[key].Push(go);
	}

	/// <summary>Puts back every music note (tag "Music") still on the road.</summary>
	public void ClearMusicItem()
	{
		List<GameObject> notes = new List<GameObject>();
		foreach (GameObject go in outside.Keys)
		{
			if (go != null && go.CompareTag("Music"))
				notes.Add(go);
		}
		foreach (GameObject go in notes)
			PutbackSpawnObject(go);
	}

	private GameObject Take(string key, GameObject prefab)
	{
		Stack<GameObject> pool;
		if (!pools.TryGetValue(key, out pool))
		{
			pool = new Stack<GameObject>();
			pools[key] = pool;
		}
		GameObject go = null;
		while (go == null && pool.Count > 0)
			go = pool.Pop();
		if (go == null)
		{
			go = Create(prefab != null ? prefab : Resources.Load<GameObject>(key));
			if (go == null)
				return null;
			go.SetActive(false);
		}
		outside[go] = key;
		return go;
	}

	private GameObject Create(GameObject prefab)
	{
		if (prefab == null)
			return null;
		GameObject go = Instantiate(prefab) as GameObject;
		go.name = prefab.name;
		return go;
	}
}
