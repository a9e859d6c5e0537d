using UnityEngine;

/// <summary>
/// The run's random missions: every minDistance .. maxDistance metres rowed, the player gets a
/// random reward (a box, a coin bag, a prop or the little white one), given by the run screen
/// (GameRunUI.ShowRandomMissionAward).
/// </summary>
public class RandomMissionManager : MonoBehaviour
{
	public static RandomMissionManager instance;

	public float minDistance = 500f;
	public float maxDistance = 1000f;

	private float nextDistance = -1f;

	void Awake()
	{
		instance = this;
	}

	public void Initialize()
	{
		nextDistance = DynamicData.RunDistance + Random.Range(minDistance, maxDistance);
	}

	void Update()
	{
		if (nextDistance < 0f || Master.GameState != GameState.Running || DynamicData.RunDistance < nextDistance)
			return;
		Initialize();
		if (GameRunUI.instance != null)
			GameRunUI.instance.ShowRandomMissionAward((RandomMissionType)Random.Range(0, 4));
	}
}
