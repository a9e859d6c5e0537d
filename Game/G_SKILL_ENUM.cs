/// <summary>
/// The skill kinds the ships read from a skill row's skillType under their fight names: the shield,
/// and the mount ride, spelled FIGHT_DRIVER and FIGHT_DRIVE (PlayerDate's free revival needs 5).
/// </summary>
public enum G_SKILL_ENUM
{
	FIGHT_SHIELD = (int)SkillType.SHIELD,
	FIGHT_DRIVER = (int)SkillType.RIDE_DRIVER,
	FIGHT_DRIVE = FIGHT_DRIVER,
}
