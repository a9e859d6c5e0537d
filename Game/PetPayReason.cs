public enum PetPayReason
{
	/// <summary>
	/// None is zero, so default(PetPayReason) equals None.
	/// </summary>
	None = 0,

	Buy_Food_1      = 1,    //购买宠物口粮1
	Buy_Food_2      = 2,    //购买宠物口粮2
	Buy_Pet_Net     = 3,    //购买宠物渔网
	Evolue_Pet      = 4,    //宠物进化
	Evolue_Pet_Super= 5,    //降价宠物进化
	Buy_Egg_Normal  = 6,    //普通宠物房
	Buy_Egg_Super   = 7,    //幸运宠物房
	skin            = 8,    //宠物皮肤
	upgradeSkill    = 9,    //升级技能
	monsters        = 10,
	shop            = 11,   //商店
	upgradePet      = 12,   //升级宠物
	upgradeShield   = 13,   //升级护盾
	bridge          = 14,

}
