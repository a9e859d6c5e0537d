using System.Collections.Generic;

/// <summary>
/// The player's level and experience (PlayerLevelManager saves them), the experience each level
/// needs (entry n for level n) and the top level.
/// </summary>
public class PlayerAttribute
{
	public int level;
	public int experience;
	public List<int> levelExps = new List<int>();
	public int maxLevel;
}
