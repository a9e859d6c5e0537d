using UnityEngine;

/// <summary>
/// The reward activity of a level (GroundManager's activity 2): every minDistance .. maxDistance
/// metres one of an obstacle group's buff props is a reward of minMoney .. maxMoney red envelope,
/// added to the run's amount (the race's amount, on the HUD) when picked up.
/// </summary>
public class RewardItem : MonoBehaviour
{
	public float minDistance = 300f;
	public float maxDistance = 600f;
	public int minMoney = 1;
	public int maxMoney = 5;

	private float nextDistance;

	public void Init()
	{
		Reset(true);
	}

	public bool CheckRewardCreated()
	{
		return DynamicData.RunDistance >= nextDistance;
	}

	public int GetMoney()
	{
		return Random.Range(minMoney, maxMoney + 1);
	}

	/// <summary>Waits for the next reward: from the run's start (isRunStart), else from here.</summary>
	public void Reset(bool isRunStart)
	{
		nextDistance = (isRunStart ? 0f : DynamicData.RunDistance) + Random.Range(minDistance, maxDistance);
	}

	public virtual void Collect(int money)
	{
		GameRunUI.instance.addCallsNumber(money);
		GameRunUI.instance.showEndlessTargetRed(money);
	}
}
