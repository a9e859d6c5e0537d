/// <summary>
/// The phone fare activity (GroundManager's activity 1): RewardItem's timing, a fare of 1 .. 3 every
/// 200 .. 500 metres on a pickup group; the fares picked up add to the run's calls (the race's amount,
/// on the HUD).
/// </summary>
public class TelephoneFare : RewardItem
{
	public TelephoneFare()
	{
		minDistance = 200f;
		maxDistance = 500f;
		maxMoney = 3;
	}

	/// <summary>Whether the next pickup group should carry a fare.</summary>
	public bool OnCreated()
	{
		return CheckRewardCreated();
	}

	public override void Collect(int money)
	{
		GameRunUI.instance.addCallsNumber(money);
		GameRunUI.instance.showEndlessTargetCalls(money);
	}
}
