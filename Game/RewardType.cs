/// <summary>
/// What a combo pays (GameRunUI.ShowCombo): coins, score, or what was robbed (PlayerDate).
/// </summary>
public enum RewardType
{
	Coin,
	Score,
	Rob,
}
