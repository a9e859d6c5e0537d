/// <summary>
/// One task goal's item and count: a card slot's progress, or the result a level hands the map.
/// </summary>
public class TaskCardsData
{
    public int itemID;
    public int itemNumber;
}
