using UnityEngine;

/// <summary>
/// The rainbow road (the gold level's roads, GroundType.Rainbow): for each scene, the road laid
/// while the player is on it.
/// </summary>
public class RainbowManger : MonoBehaviour
{
	public static RainbowManger instance;

	public MapConfig[] goldLevelMaps = new MapConfig[0];

	void Awake()
	{
		instance = this;
	}

	/// <summary>The scene's gold road; the first one when the scene has none.</summary>
	public MapConfig GetGoldLevelMapConfig(int sceneID)
	{
		foreach (MapConfig config in goldLevelMaps)
		{
			if (config.sceneID == sceneID)
				return config;
		}
		return goldLevelMaps.Length > 0 ? goldLevelMaps[0] : new MapConfig();
	}
}
