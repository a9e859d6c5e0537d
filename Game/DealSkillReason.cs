/// <summary>What SkillUpgradeManager.dealPay pays for.</summary>
public enum DealSkillReason
{
	Upgrade,
}
