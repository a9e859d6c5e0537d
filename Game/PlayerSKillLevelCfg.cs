/// <summary>
/// An upgrade of a player skill (table "player_skill_level_cfg", keyed by levelId): its price,
/// a pay config id.
/// </summary>
public class PlayerSKillLevelCfg
{
	public int levelId;
	public int upgradePrice;
}
