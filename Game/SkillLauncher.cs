/// <summary>
/// Who started a skill on the character: the player (a prop or a button), or the character's pet
/// or mount.
/// </summary>
public enum SkillLauncher
{
	PLAYER,
	PET,
	DRIVER,
}
