/// <summary>
/// The rewards of the run's random missions (RandomMissionManager draws one, GameRunUI.ShowRandomMissionAward
/// gives it): a treasure box, a coin bag, a prop, or the little white one.
/// </summary>
public enum RandomMissionType
{
	TresureBox,
	CoinBag,
	PropItem,
	Xiaobai,
}
