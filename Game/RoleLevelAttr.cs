/// <summary>
/// One level of a role (table "rolelevelattrs", keyed by id; RoleAttr.levelInfoIds lists a role's
/// levels from level 1): its life, grade sprite, bonus (an AdditionItem id), description and the
/// pay config of the upgrade to it.
/// </summary>
public class RoleLevelAttr
{
	public int id;
	public int blood = 1;
	public string gradeSpriteName = "";
	public int additionId;
	public int upgradePayConfigId;
	public string desc = "";
}
