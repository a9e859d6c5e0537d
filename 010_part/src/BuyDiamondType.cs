/// <summary>
/// What BuyDiamondUI buys the diamonds for: 20 diamonds for 4 magnets, for 4 shields, for the
/// double coins.
/// </summary>
public enum BuyDiamondType
{
	Type_d20_magnet4,
	Type_d20_shield4,
	Type_DoubleCoin,
}
