/// <summary>What SkinUpgradeManager.dealPay pays for.</summary>
public enum DealSkinReason
{
	Unlock,
}
