using UnityEngine;

/// <summary>
/// The phone fare activity (GroundManager's activity 1): every minDistance .. maxDistance metres a
/// pickup group carries a phone fare of minMoney .. maxMoney; the fares picked up add to the run's
/// calls (the race's amount, on the HUD).
/// </summary>
public class TelephoneFare : MonoBehaviour
{
	public float minDistance = 200f;
	public float maxDistance = 500f;
	public int minMoney = 1;
	public int maxMoney = 3;

	private float nextDistance;

	public void Init()
	{
		Reset(true);
	}

	/// <summary>Whether the next pickup group should carry a fare.</summary>
	public bool OnCreated()
	{
		return DynamicData.RunDistance >= nextDistance;
	}

	public int GetMoney()
	{
		return Random.Range(minMoney, maxMoney + 1);
	}

	/// <summary>Waits for the next fare: from the run's start (isRunStart), else from here.</summary>
	public void Reset(bool isRunStart)
	{
		nextDistance = (isRunStart ? 0f : DynamicData.RunDistance) + Random.Range(minDistance, maxDistance);
	}

	public void Collect(int money)
	{
		GameRunUI.instance.addCallsNumber(money);
		GameRunUI.instance.showEndlessTargetCalls(money);
	}
}
