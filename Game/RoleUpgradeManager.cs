/// <summary>
/// Unlocks and levels roles once paid (UpgradePayment), as RiderUpgradeManager does riders: an
/// unlock gives the role and raises it to toLevel, an upgrade or a quick upgrade raises it to
/// toLevel; either way the level is set (ItemUpgradeEvent, which the buy screens wait for), even
/// when the role already stands at it. The one pending purchase is replayed with force when it is paid.
/// </summary>
public class RoleUpgradeManager
{
	static PayConfigItem _payItem;
	static ItemID _roleId;
	static int _toLevel;
	static DealRoleReason _reason;

	public static void dealPay(PayConfigItem payItem, ItemID roleId, int toLevel, DealRoleReason reason, bool force = false)
	{
		_payItem = payItem;
		_roleId = roleId;
		_toLevel = toLevel;
		_reason = reason;
		if (!UpgradePayment.Pay(payItem, (int)roleId, toLevel, (UpgradePayment.Kind)reason, force, OnPayResult))
			return;

		Item item = ItemManager.instance.GetItem(roleId);
		if (reason == DealRoleReason.Unlock && item.Count <= 0)
			ItemManager.instance.AddItem(roleId, 1);
		if (item.Level <= toLevel)
			ItemManager.instance.UpgradeItemTo(roleId, toLevel);
	}

	public static void OnPayResult(bool result, int param1, int param2)
	{
		if (result)
			dealPay(_payItem, _roleId, _toLevel, _reason, true);
	}
}
