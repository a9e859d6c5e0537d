/// <summary>What RiderUpgradeManager.dealPay pays for (in the order of DealRoleReason).</summary>
public enum DealRiderReason
{
	Unlock,
	Upgrade,
	QuickUpgrade,
}
