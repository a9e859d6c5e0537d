/// <summary>
/// One trade of the fragment exchange (ExchangePanelUI): exchangeNum of debrisItem for one
/// exchangeItem, again and again when isExchangeAgain.
/// </summary>
public class ExchangeModel
{
	public Item exchangeItem;
	public Item debrisItem;
	public int exchangeNum;
	public bool isExchangeAgain;
}
