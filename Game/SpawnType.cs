/// <summary>
/// The pools of SpawnManager besides the obstacles (which go by obstacle id): the props laid on the
/// road, and the buff props of the prop race.
/// </summary>
public enum SpawnType
{
	道具,
	道具赛道具,
}
