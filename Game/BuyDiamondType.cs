/// <summary>
/// The diamond offer BuyDiamondUI shows when a run's prop is short of diamonds
/// (LTUIInterface.PayBuyProp): 20 diamonds with four magnets or four shields, or double coins.
/// </summary>
public enum BuyDiamondType
{
	Type_d20_magnet4,
	Type_d20_shield4,
	Type_DoubleCoin,
}
