/// <summary>
/// Two model categories with explicit values 1 and 2, so the default value 0 matches neither.
/// </summary>
public enum ModelType
{
	UI = 1,
	GAME = 2,
}
