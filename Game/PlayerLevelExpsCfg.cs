/// <summary>
/// The player levels' table (Resources/config/playerLevelExperienceCfg.json): the experience each
/// level needs from level 0, "_" between levels ("100_200_400"), and the top level.
/// </summary>
public class PlayerLevelExpsCfg
{
	public string exps = "";
	public int maxLevel;
}
