using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A list of roads to lay, by scene: each entry of mapConfigs belongs to its sceneID. The list is
/// read in order within the current scene (SceneID, from SceneMapId), going round at its end; a
/// Special entry can move it to another place or scene. An entry of a Normal road whose obstacleID
/// is 0 gets a random obstacle set of 1..randomObstacleCount.
/// </summary>
public class MapRandom : MonoBehaviour
{
	public MapConfig[] mapConfigs = new MapConfig[0];
	public int randomObstacleCount = 3;

	/// <summary>The place in the current scene's list of the entry read next.</summary>
	[HideInInspector]
	public int SceneMapId;
	/// <summary>The scene whose list is read.</summary>
	public int SceneID = 1;

	private int startSceneID;

	void Awake()
	{
		startSceneID = SceneID;
	}

	public MapConfig GetNextMapContent()
	{
		List<MapConfig> list = GetSceneList(SceneID);
		if (list.Count == 0)
			return new MapConfig();
		if (SceneMapId < 0 || SceneMapId >= list.Count)
			SceneMapId = 0;
		MapConfig config = list[SceneMapId++];
		if (config.type == MapType.Normal && config.obstacleID == 0)
		{
			MapConfig picked = config.Clone();
			picked.obstacleID = Random.Range(1, randomObstacleCount + 1);
			return picked;
		}
		return config;
	}

	/// <summary>Back to the start of the first scene's list.</summary>
	public void ResetMapRandom()
	{
		SceneID = startSceneID;
		SceneMapId = 0;
	}

	/// <summary>The scenes the list holds, in order.</summary>
	public int[] GetAllSceneID()
	{
		List<int> scenes = new List<int>();
		foreach (MapConfig config in mapConfigs)
		{
			if (!scenes.Contains(config.sceneID))
				scenes.Add(config.sceneID);
		}
		scenes.Sort();
		return scenes.ToArray();
	}

	public int GetRoadCount(int sceneID)
	{
		return GetSceneList(sceneID).Count;
	}

	private List<MapConfig> GetSceneList(int sceneID)
	{
		List<MapConfig> list = new List<MapConfig>();
		foreach (MapConfig config in mapConfigs)
		{
			if (config.sceneID == sceneID)
				list.Add(config);
		}
		return list;
	}
}
