/// <summary>
/// Keys of GameDataManager's values (its int and text slots).
/// <para>
/// Four members hold fixed numbers, as the code's reads of the same values show: 55 = EndlessRun
/// (the endless calls / red-envelope amount, read with sub-key 0 as UI_ModelLevelResultPanel reads
/// EndlessRun), 105 = MODEL_LEVEL_VALUE (MainUI
/// sets it to -999 when endless mode starts; PushUI takes a value &gt;= 0 as a model level) and
/// 125 = ENDLESS_GAME (the endless type, as PauseUI reads it); 98 = ModelLevelPoint, the level's
/// points when its player died (which a refused revival ends the level with). The other members
/// start at 200, clear of those.
/// </para>
/// <para>
/// One value read under several names shares one member: the endless type (-1 a plain run, 0 the
/// world tour's countries, 1 the calls race, 2 the red envelope race, as GameLevelType and
/// EndlessType number them) is also the HUD's GAME_MODEL, the game over's CurEndlessType, the level
/// result's EndlessSelectedType, the events screen's choice (ExcitingEventsUI_ModeIndex, which
/// starts a race) and the road's activity (ActivityType: the countries' invitation, the phone fares,
/// the red envelopes); the race's amount (EndlessRun) is also the HUD's counts (STATISTICS, each
/// slot) and the game over's JumpCallsNumber; the endless scene's level (G_level, -1 in the endless
/// run) is the game over's GameLevelPassCount; the model level played (MODEL_LEVEL_VALUE, -999 from
/// the menu on) is the one entered on the map (ModelLevel) or raced among the all-stars
/// (CurModelLevel); the run's coins (G_ENCRYPT_COINS_ROUND, which the runner counts) are also the
/// HUD's COLLECTION_COIN, the pause page's CURRENT_COINS and the privilege wheel's coins (JINBI);
/// the run's revivals (PLAYER_RESURRECTION) are the revive price's G_resurrection_times.
/// </para>
/// </summary>
public enum G_DataType
{
	EndlessRun = 55,
	ModelLevelPoint = 98,
	MODEL_LEVEL_VALUE = 105,
	ModelLevel = MODEL_LEVEL_VALUE,
	CurModelLevel = MODEL_LEVEL_VALUE,
	ENDLESS_GAME = 125,
	GAME_MODEL = ENDLESS_GAME,
	CurEndlessType = ENDLESS_GAME,

	ACCESSORIES_ADV = 200,
	ACTIVITY_PICK,
	ALREADY_RED_BOOM,
	Ads_PropCheap_Amount,
	BLOOD,
	COLLECTION,
	CUR_COMPLETE_LEVEL,
	CUR_MODELLEVELTYPE,
	CanUseEquip,
	Disposable,
	EQUIP,
	FLAGS_ID,
	GAME_START_FROM,
	GDT_GOLD,
	G_ENCRYPT_COINS_ROUND,
	G_GOLD_MAGNET_NUM,
	G_GOLD_SHIELD_NUM,
	G_Game_Model,
	G_level,
	GameOverRewardCards,
	IS_BASE_IOS_GOLD,
	I_GuideIndex,
	I_PositionFC,
	I_RiderId,
	JUST_SHOW_MAP,
	LAST_LEVEL_TYPE,
	LEVEL,
	LOGINING_TEST,
	LevelStar,
	Level_CurrentModelLevelGameType,
	MODEL_LEVEL,
	MODEL_LEVEL_SEED,
	Map,
	MapType,
	ModelLevelDataPurchased,
	ModelViewType,
	ORIGINAL_ROLE_LEVEL,
	PAY_CONFIRM,
	PET,
	PLAYER_RESURRECTION,
	PlayerStream,
	REDPAPER_COLLECT_GOAL,
	RIDER,
	ROBOT_ID,
	ROLE,
	ROLE_LEVEL,
	ROLE_SKIN,
	RandomCardNum,
	SAVE_PAY_POS,
	SELEC_COUNTRY,
	SHIP,
	SHOW_TENCENT_BTN,
	STOCK_PILE,
	ST_SELECT_ROLE,
	SingleJumpPlatForm,
	THRID_TYPE,
	TargetStrenState,
	UfoType,
	VIP,
	changge_wuyongying_fuhuokongge,
	eEquipIndex,
	eUsingMountIndex,
	fengt_module,
	septemberElement,
	vip,

	ActivityType = ENDLESS_GAME,
	EndlessSelectedType = ENDLESS_GAME,
	ExcitingEventsUI_ModeIndex = ENDLESS_GAME,
	COLLECTION_COIN = G_ENCRYPT_COINS_ROUND,
	CURRENT_COINS = G_ENCRYPT_COINS_ROUND,
	JINBI = G_ENCRYPT_COINS_ROUND,
	GameLevelPassCount = G_level,
	JumpCallsNumber = EndlessRun,
	G_resurrection_times = PLAYER_RESURRECTION,
	STATISTICS = EndlessRun,
}
