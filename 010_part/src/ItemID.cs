/// <summary>
/// Item ids (the inventory's keys; ints in the config tables). The code spells one item in
/// several ways; all spellings of an item share its value.
/// DIAMOND is 1 and COIN is 2: PaymentManager takes items 1 and 2 as the virtual currencies,
/// PrivilegeUI counts item 1 as diamonds and 2 as coins, GameRunUI notes "1 钻石", and
/// TaskCardsUI's case 2 ("金币") grants SYS_Gold. Gold/GOLD are coins (UpgradeInGame prices coins in
/// Gold, VIPUI logs GOLD as the coin count), while ITEM_ID_GOLD is the diamond price
/// (RiderUpgradeManager pays priceInDiamond with it).
/// Other parts add their own members here.
/// </summary>
public enum ItemID
{
	DIAMOND = 1,
	Diamond = DIAMOND,
	diamond = DIAMOND,
	DIAMON = DIAMOND,
	ITEM_DIAMOND = DIAMOND,
	item_diamond = DIAMOND,
	ITEM_ID_GOLD = DIAMOND,
	钻石 = DIAMOND,

	COIN = 2,
	Coin = COIN,
	coin = COIN,
	COINS = COIN,
	coin_gold = COIN,
	ITEM_COIN = COIN,
	ITEM_ID_COIN = COIN,
	Gold = COIN,
	GOLD = COIN,
	SYS_Gold = COIN,
	金币 = COIN,

	// The VIP card: its level is the VIP level (VIPManager); 803 is the item the VIP purchase
	// charges (VIPPayManager) and the one UI_ModelLevelResultPanel watches.
	VIP = 803,

	// The boss game's two ammunition items: GameManager gives, shows and watches PLASTIC (the
	// bomb, Weapon.BOOM) and GRASS (the haystack, Weapon.GRASS); FireManager loads and spends the
	// same stock as MACHINE_GUN_BULLET and GRASS_BULLET.
	PLASTIC = 301,
	MACHINE_GUN_BULLET = PLASTIC,
	GRASS = 302,
	GRASS_BULLET = GRASS,

	// No item: below every real id (OpenEggUI tests id > None before spending a currency).
	None = 0,
	NONE = None,

	// The egg a real-money egg purchase grants and OpenEggUI spends at once (pay/item id 1160).
	TenCieldEgg = 1160,

	// The level mode (006_part): stamina, spent 8 a level (ModelLevelManager, PhysicalSystem), and
	// the player's progress, the count of levels opened past level 1, held four times over as the
	// screens read it (ModelLevelCompleteManager writes all four).
	PHYSICAL = 900,
	item_level = 901,
	LevelUnlock = 902,
	CUR_OPEN_LEVEL_ID = 903,
	CHAPTER = 904,
	// Passes that make the online reward offer the balloon package (Online_Reward_Mananger).
	PassCard = 905,
	// The props the map's drop box gives (DropBoxUI); double coins is also a privilege wheel prize
	// (PrivilegeUI's item 4), with the shield (3) and the magnet (20).
	PETBOOK = 311,
	Skull = 312,
	doubleFireForce = 313,
	doubleCoin = 4,
	depthBomb = 315,
}
