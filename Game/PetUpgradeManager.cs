/// <summary>
/// Unlocks and levels pets once paid (UpgradePayment), as RoleUpgradeManager does roles: an unlock
/// gives the pet and raises it to toLevel, an upgrade or a quick upgrade raises it to toLevel.
/// </summary>
public class PetUpgradeManager
{
	static PayConfigItem _payItem;
	static ItemID _petId;
	static int _toLevel;
	static DealPetReason _reason;

	public static void dealPay(PayConfigItem payItem, ItemID petId, int toLevel, DealPetReason reason, bool force = false)
	{
		_payItem = payItem;
		_petId = petId;
		_toLevel = toLevel;
		_reason = reason;
		if (!UpgradePayment.Pay(payItem, (int)petId, toLevel, (UpgradePayment.Kind)reason, force, OnPayResult))
			return;

		Item item = ItemManager.instance.GetItem(petId);
		if (reason == DealPetReason.Unlock && item.Count <= 0)
			ItemManager.instance.AddItem(petId, 1);
		if (item.Level < toLevel)
			ItemManager.instance.UpgradeItemTo(petId, toLevel);
	}

	public static void OnPayResult(bool result, int param1, int param2)
	{
		if (result)
			dealPay(_payItem, _petId, _toLevel, _reason, true);
	}
}
