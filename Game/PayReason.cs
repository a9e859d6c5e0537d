/// <summary>
/// Why a payment is started: the reason recorded with each pay intent (LogSender.SaveIntentPayInfo).
/// Other codes reach it cast from Reason (Reason.Pay_CommonConsume).
/// </summary>
public enum PayReason
{
	OPENVIP,
	VIP奖励,
	Vip,
	BUY_GIFT,
	BUY_INSTRUMENT,
	Because_Free,
	BuyStep,
	Buyout,
	Get_Prop,
	IncreaseRole,
	OneKeyLV,
	PYR_NORMAL,
	PrilegeLottery,
	Reason_RoleChartlet,
	ResurrectionPlayer,
	SHOP,
	Simple_Buy,
	UPGRADE_INSTRUMENT,
	UnlockPet,
	UnlockRole,
	UpRoleLevel,
	Upgrade,
	UpgradeGetItem,
	UpgradePet,
	升级,
	升级加强,
	升级设备,
	圣兽升级,
	圣兽解锁,
	快捷兑换,
	解锁,
	解锁变身,
}
