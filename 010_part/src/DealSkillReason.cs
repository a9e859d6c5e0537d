/// <summary>Why SkillUpgradeManager is paid: a skill's upgrade.</summary>
public enum DealSkillReason
{
	Upgrade,
}
