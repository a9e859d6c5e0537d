/// <summary>
/// The kinds of skill effect (a skill row's skillType, SkillV2.skillType; UsePetSkillEvent): speed
/// up, magnet, shield, flight on the pet, the mount ride, growing big, clearing the obstacles ahead,
/// turning obstacles into coins.
/// </summary>
public enum SkillType
{
	SPEEDUP = 1,
	MAGNET = 2,
	SHIELD = 3,
	FLY_BY_PET = 4,
	RIDE_DRIVER = 5,
	GrowUp = 6,
	CLEANOBSTACLE = 7,
	OBSTACLE_TO_GOLD = 8,
}
