/// <summary>
/// Three evolution outcomes with implicit values 0 to 2, where Success is 2.
/// </summary>
public enum EvoResult
{
	InsufficientPet,
	NonQualified,
	Success,
}
