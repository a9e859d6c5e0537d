/// <summary>
/// A prize of the lottery (table "lottery", DataController.lotteryItems): the item and count it
/// gives and its weight among the prizes.
/// </summary>
public class LotteryItem
{
	public int id;
	public int itemId;
	public int count;
	public int rate;
}
