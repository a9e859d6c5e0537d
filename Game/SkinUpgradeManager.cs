/// <summary>Unlocks skins once paid (UpgradePayment), as RoleUpgradeManager unlocks roles.</summary>
public class SkinUpgradeManager
{
	/// <summary>
	/// The last request's arguments, kept so that OnPayResult can repeat it; each later dealPay
	/// call overwrites them.
	/// </summary>
	static PayConfigItem _payItem;
	static ItemID _skinId;
	static int _toLevel;

	public static void dealPay(PayConfigItem payItem, ItemID skinId, int toLevel, DealSkinReason reason, bool force = false)
	{
		_payItem = payItem;
		_skinId = skinId;
		_toLevel = toLevel;
		if (!UpgradePayment.Pay(payItem, (int)skinId, toLevel, UpgradePayment.Kind.Unlock, force, OnPayResult))
			return;

		// The skin is added only when none is held, so paying again never gives a second copy.
		if (ItemManager.instance.GetItem(skinId).Count <= 0)
			ItemManager.instance.AddItem(skinId, 1);
	}

	/// <summary>
	/// On success, repeats the stored request with force true; on failure, nothing is unlocked.
	/// </summary>
	public static void OnPayResult(bool result, int param1, int param2)
	{
		if (result)
			dealPay(_payItem, _skinId, _toLevel, DealSkinReason.Unlock, true);
	}
}
