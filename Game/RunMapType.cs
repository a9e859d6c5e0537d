/// <summary>
/// Where the pre-level offer leads (G_DataType.LAST_LEVEL_TYPE): the endless run or the level mode.
/// </summary>
public enum RunMapType
{
	normal = 0,
	model = 1,
}
