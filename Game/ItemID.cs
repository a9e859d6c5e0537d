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

	// The level mode: stamina, spent 8 a level (ModelLevelManager, PhysicalSystem), and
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

	// Money paid through the payment SDK: never held, it names the price in real money.
	人民币 = 10,
	Money = 人民币,
	BlueCoin = 人民币,
	BUY_GIFT_BAG = 人民币,
	// ButtonPayInfo names the diamond price so.
	MONEY = DIAMOND,
	// The store's flying rewards: diamond packs and coin packs.
	BOOK_1 = DIAMOND,
	JEWELRY_2 = COIN,
	// The coins of a run, added at its end; the VIP card's default reward.
	musicticket = COIN,
	P2 = COIN,
	// No item (EquipmentUpgradeManager, PayItemManager); bullet sorts below every currency
	// (UISkillManager tests itemType > bullet for a coin or diamond price).
	INVALID_ID = -1,
	NULL_ITEM = INVALID_ID,
	bullet = None,

	// The run's props (their ids are PropType's values): the shield, the magnet, double coins
	// (PropManger's moss) and the shark dash.
	SHIELD = 3,
	shield = SHIELD,
	MAGNET = 20,
	magnet = MAGNET,
	DOUBLE_COIN = doubleCoin,
	moss = doubleCoin,
	SHARK = 21,
	// Pet fragments, spent to unlock and level pets.
	DEBRIS = 80,
	// The toy cards a run gives (GameRunUI, ToyExchangeUI).
	TOY_1 = 201,
	TOY_2 = 202,
	TOY_3 = 203,
	TOY_4 = 204,
	// The score and coin doubling skills, cleared at each start (DataController).
	CoinDoubleSkill = 170,
	SocreDoubleSkill = 171,
	// The revive item: a free revive on the revive page.
	RESURRECT_SKILL = 806,
	ITEM_RESURRECT = RESURRECT_SKILL,
	// The endless mode's phone calls and red envelopes, cleared after each run.
	CALLS = 2007,
	RED_PAPER = 2008,

	// Roles are 100 and up (RoleManager's table): the first role, the all-star race's free role and
	// the two swimsuit roles.
	GIRL = 100,
	EmmyBear = GIRL,
	Tifflyra = 103,
	Swinsuit = 104,
	Swinsuit1 = 105,
	// Pets are 31 and up (PetManager), riders 930 and up (RiderManager).
	BEAR_1 = 31,
	HORSE = 930,
	// A skin's item is SKIN plus its id in RoleAttr.skinIds; the shipped skins are numbered from 10,
	// clear of the level mode's items 900 to 905.
	SKIN = 900,

	// Counters and flags kept as items: runs played, roles unlocked, the guide's step on the ship
	// button, the level-two style trial, a random role's turn on the home stage and the friendship
	// value the speeches unlock by.
	PlayTimes = 3001,
	UnlockRole3 = 3002,
	GUIDE_2 = 3003,
	LevelTwoStyleTrial = 3004,
	RANDOM_ROLE_ITEM = 3005,
	ITEMID_MONEY = 3006,
	// The gift sets, as pay intents name them.
	GIFT_ROLE = 3011,
	GIFT_PET = 3012,
	GIFT_RIDER = 3013,
	GIFT_ZXJ = 3014,
}
