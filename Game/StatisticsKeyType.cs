/// <summary>
/// The slots of G_DataType.STATISTICS: the calls collected, the deaths.
/// </summary>
public enum StatisticsKeyType
{
	CALLS_NUM = 0,
	DEATH_NUM = 1,
}
