/// <summary>
/// How an addition's bonus is given (AdditionItem.Init reads it from its text): NONE for no bonus,
/// Rate for a percentage ("20%"), NUMBIC for a flat amount ("5").
/// </summary>
public enum AdditionType
{
	NONE = 0,
	Rate,
	NUMBIC,
}
