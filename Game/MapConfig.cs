/// <summary>
/// One entry of a map list (MapRandom): a road to lay (scene, road, obstacle set, buildings, speed,
/// path), or, for a Special entry, a command to GroundManager by mapID, whose speed carries the
/// command's number.
/// </summary>
[System.Serializable]
public class MapConfig
{
	public MapType type = MapType.Normal;
	public int mapID = 1;
	public int sceneID = 1;
	public int obstacleID = 1;
	public int decorationID = 1;
	public float speed = 20f;
	public int pathID = 1;

	public MapConfig Clone()
	{
		return (MapConfig)MemberwiseClone();
	}
}
