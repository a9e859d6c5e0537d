/// <summary>
/// A screen that opens the run's treasure box: ItemDropMgr hands it the items the box holds.
/// </summary>
public interface IOpenTresureBox
{
	void GetItems(Item[] itemArr);
}
