/// <summary>
/// The player enters or leaves a balance stretch (BalanceChanger): its model plays the balance
/// loop while isBalance holds.
/// </summary>
public class BalanceChangeEvent : GameEvent
{
	public const string EVT_TAG = "BALANCE_CHANGE_EVT";
	public bool isBalance;
	public PlayerControl playerControl;

	public BalanceChangeEvent(bool isBalance, PlayerControl playerControl) : base(EVT_TAG)
	{
		this.isBalance = isBalance;
		this.playerControl = playerControl;
	}
}
