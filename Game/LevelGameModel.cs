/// <summary>
/// Level ids the runner treats apart: the new player's first level (no mount rides there, and the
/// tutorial runs in it).
/// </summary>
public enum LevelGameModel
{
	newUser = 1,
}
