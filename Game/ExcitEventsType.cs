/// <summary>
/// The events screen's modes (G_DataType.ExcitingEventsUI_ModeIndex): the world tour, the calls
/// contest, the all-star contest.
/// </summary>
public enum ExcitEventsType
{
	Type1,
	Type2,
	Type3,
}
