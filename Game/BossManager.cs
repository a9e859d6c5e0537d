using UnityEngine;

/// <summary>
/// The boss stretch of an endless run (GroundManager lays boss roads after a map list's boss
/// entry): after bossRoadCount boss roads the ground goes back to the map list, the boss beaten (a
/// level to beat the boss counts them). Init starts a run with no boss met.
/// </summary>
public class BossManager : MonoBehaviour
{
	public static BossManager instance;

	public int bossRoadCount = 3;
	[HideInInspector]
	public int beaten;

	private int bossRoads;
	private Ground lastRoad;

	void Awake()
	{
		instance = this;
	}

	public void Init()
	{
		bossRoads = 0;
		beaten = 0;
		lastRoad = null;
	}

	void Update()
	{
		GroundManager ground = GroundManager.instance;
		if (ground == null || ground.groundType != GroundType.Boss || ground.nextMapGround == lastRoad)
			return;
		lastRoad = ground.nextMapGround;
		if (++bossRoads >= bossRoadCount)
		{
			bossRoads = 0;
			ground.groundType = GroundType.Normal;
			beaten++;
		}
	}
}
