/// <summary>
/// Items a run collects beside ItemID's: the calls (话费).
/// </summary>
public enum NormalItemID
{
	Calls = 2007,
}
