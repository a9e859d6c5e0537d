using UnityEngine;

/// <summary>
/// The boat's flags on the old boat roads (ObstacleManager): shielded, riding the shark. Init
/// clears them for a run; PlayGameNum counts the games played (saved).
/// </summary>
public class PlayerFlags : MonoBehaviour
{
	[HideInInspector]
	public bool isShield;
	[HideInInspector]
	public bool isRideShark;

	public int PlayGameNum
	{
		get { return PlayerUtils.GetInt("PlayGameNum", 0); }
		set { PlayerUtils.Save("PlayGameNum", value); }
	}

	public void Init()
	{
		isShield = false;
		isRideShark = false;
	}
}
