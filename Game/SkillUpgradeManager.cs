/// <summary>Levels the player's skills once paid (UpgradePayment), to toLevel and never past maxLevel; the first paid level gives the skill.</summary>
public class SkillUpgradeManager
{
	static PayConfigItem _payItem;
	static ItemID _skillId;
	static int _toLevel;
	static int _maxLevel;

	public static void dealPay(PayConfigItem payItem, ItemID skillId, int toLevel, int maxLevel, DealSkillReason reason, bool force = false)
	{
		_payItem = payItem;
		_skillId = skillId;
		_toLevel = toLevel;
		_maxLevel = maxLevel;
		int level = System.Math.Min(toLevel, maxLevel);
		if (!UpgradePayment.Pay(payItem, (int)skillId, level, UpgradePayment.Kind.Upgrade, force, OnPayResult))
			return;

		if (ItemManager.instance.GetItem(skillId).Count <= 0)
			ItemManager.instance.AddItem(skillId, 1);
		if (ItemManager.instance.GetItem(skillId).Level < level)
			ItemManager.instance.UpgradeItemTo(skillId, level);
	}

	public static void OnPayResult(bool result, int param1, int param2)
	{
		if (result)
			dealPay(_payItem, _skillId, _toLevel, _maxLevel, DealSkillReason.Upgrade, true);
	}
}
