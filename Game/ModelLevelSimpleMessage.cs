/// <summary>
/// A level's number, whether it is open (the level before it cleared) and its stars.
/// </summary>
public class ModelLevelSimpleMessage
{
    public int id;
    public bool isOpen;
    public int starNumber;

    public ModelLevelSimpleMessage(ModelLevelMessage message, int starNumber)
    {
        id = message.levelID;
        isOpen = ItemManager.instance.GetItem(ItemID.CUR_OPEN_LEVEL_ID).Count >= id - 1;
        this.starNumber = starNumber;
    }
}
