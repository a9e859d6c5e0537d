/// <summary>
/// Which roads GroundManager lays next: the tutorial's, the map list's, the boss road's or the
/// rainbow (gold) road's.
/// </summary>
public enum GroundType
{
	Tutorial,
	Normal,
	Boss,
	Rainbow,
}
