/// <summary>
/// The mount's skill in a run (PlayerDate.driverInfo): its kind (G_SKILL_ENUM) and whether its one
/// use (the driver's free revival) is still there.
/// </summary>
[System.Serializable]
public class DriverConfigInfo
{
	public int driverSkillType;
	public bool isCanUseSkill = true;
}
