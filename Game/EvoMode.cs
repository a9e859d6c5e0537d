/// <summary>
/// Two evolution modes, Normal and Advanced, with implicit values 0 and 1.
/// </summary>
public enum EvoMode
{
	Normal,
	Advanced,
}
