/// <summary>
/// Where a payment is started from: the screen recorded with each pay intent
/// (LogSender.SaveIntentPayInfo), also set on drop boxes in the Inspector (DropBoxController.pos).
/// </summary>
public enum PayPos
{
	VIP面板,
	CardUI,
	翻牌领取,
	GAME_PROP,
	GameOver,
	INSTRUMENT_QUICK,
	INSTRUMENT_UPGRADE,
	LevelUpGuide,
	MAXLVPANEL,
	Online_Reward_Panel,
	OtherCountry,
	POS_BALLON,
	POS_ROLEPACK,
	PayPos_RoleWindown,
	PetUI,
	Privilege,
	Rider,
	SpecUI_MainRole,
	SpecUI_Prop,
	WIN_SUIT,
	bottom,
	choosefuhuo,
	roleUpgradePanel,
	关前兑换物品,
	十连抽,
	升级加强界面,
	变身界面,
	复活界面购买,
	游戏中主界面,
	结算界面购买,
	角色升级,
}
