/// <summary>
/// A MapConfig entry: a road to lay (Normal), or a command to GroundManager (Special: mapID 1 boss,
/// 2 gold mine, 3 scene change, 4 back map, 5 other map list, 6 equipment road, 7 activity road).
/// </summary>
public enum MapType
{
	Normal,
	Special,
}
