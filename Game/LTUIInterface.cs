/*
 * Acts as the single entry point the UI calls to read run results, manage roles, pay for
 * resurrection and props, and change scenes. It gathers values from GameDataManager, DynamicData,
 * AdditionManager and ItemManager, and forwards gameplay actions to the UIInterface held in mInf
 * or to GameRunUI.instance. Awake sets the static instance, installs a TestUIInterface and
 * subscribes to PaymentManager's static pay event; Start and OnDestroy add and remove the
 * pay-result handler. Scene loads run as coroutines that set loadScene, which GetLevelLoadProgress
 * reads to decide where progress comes from. When diamonds are short, resurrection starts a
 * purchase with request code 34, and OnPayResult retries the resurrection once that purchase
 * succeeds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 这里为ui当前操作接口
/// </summary>
public class LTUIInterface : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Awake; the static OnPayEvent and the doPlayIdleAni coroutine reach mInf through
	/// it.
	/// </summary>
	public static LTUIInterface instance;
	/// <summary>
	/// Most gameplay calls here forward to this object, so it must be set before they run; Awake
	/// installs a TestUIInterface.
	/// </summary>
	public UIInterface mInf;
	/**加到玩家身上还没显示的卡片数*/
	public Item acquriedToyCard;
	
	/// <summary>
	/// Backing field for IsTestPet; ShowTestPetPanl sets it to true.
	/// </summary>
	private  bool isTestPet =false;
	/// <summary>
	/// Only stored and returned as given; it gets no 100 offset, unlike the role methods below.
	/// </summary>
	private int SelectRoleId;
	/**加载进度*/
	private int loadScene = 1;
	/**异步加载，用于获取进度*/
	private AsyncOperation async; // 读取进度
	/**免费复活次数*/
	private int vipResurrectCount = 0;
	private int upgradeRoleId;
	/// <summary>
	/// Starts at -1 and is read or written only through AcquriedToyCardDistance.
	/// </summary>
	private int acquiredToyCardDistance = -1;
	/// <summary>
	/// Starts at 1 and is read or written only through DisCheck.
	/// </summary>
	private int disCheck = 1;

	public void SetUIInterface(UIInterface inf)
	{
		mInf = inf;
		Debug.Log("SetUIInterface  " + inf.ToString());
	}

	void Awake ()
	{
		// GameDataManager is initialized before anything else in this class reads game data.
		GameDataManager.Initialize ();
		SetUIInterface (new TestUIInterface ());
		PaymentManager.OnPayEvent += OnPayEvent;
		instance = this;
	}

	void Start()
	{
		// Subscribed in Start and removed in OnDestroy, so the handler lives only as long as this
		// component.
		PaymentManager.instance.onPayResult += OnPayResult;
	}

	void OnDestroy()
	{
		PaymentManager.instance.onPayResult -= OnPayResult;
	}
	
	#region RowerUI
	/**获取玩家当前单圈的币数*/
	public int GetPlayerSingleRoundCurrency(ItemID type = ItemID.ITEM_COIN)
	{
		// Role 105 doubles the stored round coins: 30 stored gives 60. The type parameter is not
		// read.
		int doubleNum = 1;
		if(RoleManager.instance != null && RoleManager.instance.curRoleID == 105)
			doubleNum = 2;
		return GameDataManager.getVali(G_DataType.G_ENCRYPT_COINS_ROUND, false) * doubleNum;
	}
	/**获取玩家当前单圈的未编码的币数*/
	public int GetPlayerSingleRoundCurrencyWithoutEncode(ItemID type = ItemID.ITEM_COIN)
	{
		return mInf.getPlayerSingleRoundCurrencyWithoutEncode();
	}
	/**提升比例*/
	public int GetPlayerSingleRoundCurrencyAdd(ItemID type = ItemID.ITEM_COIN)
	{
		// Example: a base of 60 that CalcCoinResult raises to 75.6 floors to 75, so this returns
		// 15.
		return GetPlayerSingleRoundCurrencyWithAdd() - GetPlayerSingleRoundCurrency();
	}
	/**附加属性比例下的币数*/
	public int GetPlayerSingleRoundCurrencyWithAdd(ItemID type = ItemID.ITEM_COIN)
	{
		// The base already includes the role-105 doubling before AdditionManager applies its
		// bonus.
		float currency = GetPlayerSingleRoundCurrency();
		currency = AdditionManager.instance.CalcCoinResult(currency);
		return Mathf.FloorToInt(currency);
	}
	/**增加一圈获得的币数*/
	public void AddPlayerSingleRoundCurrency(ItemID type = ItemID.ITEM_COIN, int num = 1)
	{
		// With double coin on, num 3 adds 6 coins; otherwise it adds 3.
		if (mInf.isDoubleCoin()) 
				mInf.addCoin(2*num);
			else mInf.addCoin(num);
	}
	/**玩家角色受伤*/
	public void OnPlayerHurt(int health)
	{
		// The hurt sound plays even when there is no GameRunUI to update.
		MusicManager.instance.PlayHurt();
		if(GameRunUI.instance != null)
		{
			GameRunUI.instance.OnPlayerHurt(health);
		}
	}
	/**得到玩家角色最大生命值<个数>*/
	public int GetPlayerMaxHealth(int roleId)
	{
		// Max health equals role level, so a level-3 role has 3 health; a level of 0 or less
		// counts as 1.
		return GetRoleLevel(roleId);
	}
	/**获取玩家当前单圈运行获得赛车碎片*/
	public int GetPlayerDebris()
	{
		return GameDataManager.getVali(PickUpType.COLLECT_CARDS);
	}

	/**获取玩家当前单圈跑行时间*/
	public string GetPlayerRunTime()
	{
		// Example: 3725 seconds gives 1 h, 2 min, 5 s, shown as "01:02:05"; hours above 99 print
		// with more digits.
		int runTime = Mathf.FloorToInt(DynamicData.RunTime);
		int hour = runTime / 3600;
		int min = runTime % 3600 / 60;
		int sec = runTime % 3600 % 60;
		string runTimeStr = string.Format("{0:d2}:{1:d2}:{2:d2}", hour, min, sec);
		return runTimeStr;
	}

	/**玩家当前单圈获得跑行分数*/
	public int GetPlayerRunScore()
	{
		// The cast drops any fraction of the score.
		return (int)DynamicData.RunScore;
	}

	/**玩家当前单圈获得跑行分数提升比例*/
	public int GetPlayerRunScoreAdd()
	{
		return GetPlayerRunScoreWithAdd() - GetPlayerRunScore();
	}

	/**玩家当前单圈获得跑行分数附加属性后分数*/
	public int GetPlayerRunScoreWithAdd()
	{
		// Works like the coin version: the bonus is applied as a float, then floored.
		float score = GetPlayerRunScore();
		float resultScore = AdditionManager.instance.CalcScoreResult(score);
		return Mathf.FloorToInt(resultScore);
	}
	#endregion
	
	#region ExchangeUI
	/**解锁赛车<角色>*/
	public void UnlockRole(int roleId, bool sendLog = false)
	{
		// Ids below 100 are treated as indexes and shifted, so 3 and 103 name the same role item;
		// IsRoleUnlock, GetRoleLevel and both upgrade methods apply the same shift.
		if (roleId < 100)
			roleId += 100;
		ItemManager.instance.AddItem(roleId, 1);
		// A newly unlocked role is raised to level 1 so that it never stays at level 0.
		if(ItemManager.instance.GetItem(roleId).Level <= 0)
			ItemManager.instance.UpgradeItemTo(roleId, 1);
		// The exchange panel refreshes if it exists; DontRequireReceiver avoids an error when
		// nothing handles SetData.
		GameObject panel = UIManager.instance.GetPanel("ExchangePanel");
		if(panel != null)
			panel.SendMessage("SetData", SendMessageOptions.DontRequireReceiver);
	}
	/**判断是否解锁赛车<角色>*/
	public bool IsRoleUnlock(int roleId)
	{
		if (roleId < 100)
			roleId += 100;
		// A role counts as unlocked when at least one copy of its item is owned.
		return ItemManager.instance.GetItem(roleId).Count > 0;
	}
	
	/**最大等级*/
	public int GetRoleMaxLevel()
	{
		// UpgradeMax uses this value, while IsAllRoleUpgradeToMax compares against its own literal
		// 5.
		return 5;
	}
	/**得到现有角色等级*/
	public int GetRoleLevel(int roleId)
	{
		if (roleId < 100)
			roleId += 100;
		// Levels of 0 or below are reported as 1.
		int level = ItemManager.instance.GetItem(roleId).Level;
		if(level <= 0)
			level = 1;
		return level;
	}
	/**升级角色到最大等级*/
	public void UpgradeMax(int roleId)
	{
		if (roleId < 100)
			roleId += 100;
		ItemManager.instance.UpgradeItemTo(roleId, GetRoleMaxLevel());
		// Outside the Menu scene, the road and role are rebuilt so that the new level appears at
		// once; UpgradeRole does the same.
		if (IsRowing()) mInf.createRoadAndRole (true);
	}
	/**角色升一级*/
	public void UpgradeRole(int roleId)
	{
		if (roleId < 100)
			roleId += 100;
		ItemManager.instance.UpgradeItem(roleId, 1);
		if (IsRowing()) mInf.createRoadAndRole (true);
	}
	
	/**当前提供赛车数量*/
	public int GetRolesNum()
	{
		// Matches the five indexes, 0 to 4, that IsAllRoleUnlock and IsAllRoleUpgradeToMax loop
		// over.
		return 5;
	}
	
	public GameObject GetMaxRoleModel()
	{
		return LTUITest.instance.GetMaxRoleModel();
	}
	
	public GameObject GetBoatModelByLevel(int level)
	{
		return LTUITest.instance.GetBoatModelByLevel(level);
	}
	#endregion
	
	/**选择了角色<角色>*/
	public void SelectRole(int roleId)
	{
		SelectRoleId = roleId;
	}
	/**获取当前选中的OR上次选中的赛车*/
	public int GetSelectedRoleId()
	{
		return SelectRoleId;
	}
	/**暂停游戏*/
	public bool PauseGame()
	{
		return mInf.PauseGame();
	}
	/**继续游戏*/
	public void ResumeGame()
	{
		mInf.ResumeGame();
	}
	/**玩家复活*/
	public void PlayerResurrection()
	{
		// Hides the resurrect and game-over UI and shows the run panel before mInf resumes play.
		UIManager.instance.HidePanel("ResurrectPanel");
		PushUI.Hide();
		UIManager.instance.HidePanel("GameOverPanel");
		UIManager.instance.ShowPanel("BearGameRunPanel");
		int count = CallsManager.instance.getCallsReserveCount();
		// Pre-increment stores one more than the count that was read.
		CallsManager.instance.setCallReserveCount(++count);

		mInf.Resurrection();
	}
	/**去<跳转到>游戏场景*/
	public void GotoGameScene()
	{
		// Game data for the current role is saved before the scene is left.
		DataController.instance.SaveGameData(RoleManager.instance.curRoleID);

		// G_level is set to -1 here; LoadMenuScene sets it to -999, and LoadLevelModelScene leaves
		// it as it is.
		GameDataManager.setVal(G_DataType.G_level, -1);
		
		GameModel gameModel = (GameModel)GameDataManager.getVali(G_DataType.G_Game_Model, false);
		if(gameModel != GameModel.RacingGame)
		{
			// The jump-source log is skipped in RacingGame mode, and any exception it throws is
			// swallowed so that the scene load still starts.
			try {
				AldeniaManager.instance.logSender.SendTmpLog (99, (int)ExcitingEventsUI.mFrom, (int)gameModel, null);		//记录是从哪个地方跳转到开始界面
			} catch (System.Exception) {
			}
		}

		StartCoroutine (LoadGameScene ());

	}

	IEnumerator LoadGameScene()
	{
		// A loadScene other than 1 makes GetLevelLoadProgress report mInf's asset percent instead
		// of async.progress.
		loadScene = 2;
		UIManager.instance.ShowPanel("LoadGameScenePanel");
		async = Application.LoadLevelAsync (2);
		yield return async;
	}
	
	/**去<跳转到>关卡模式场景*/
	public void GoToLevelModelScene()
	{
		StartCoroutine (LoadLevelModelScene ());
	}
	
	IEnumerator LoadLevelModelScene()
	{

		DataController.instance.SaveGameData(RoleManager.instance.curRoleID);

		GameModel gameModel = (GameModel)GameDataManager.getVali(G_DataType.G_Game_Model, false);
		if(gameModel != GameModel.RacingGame)
		{
			try {
				AldeniaManager.instance.logSender.SendTmpLog (99, (int)ExcitingEventsUI.mFrom, (int)gameModel, null);		//记录是从哪个地方跳转到开始界面
			} catch (System.Exception) {
			}
		}

		loadScene = 3;
		UIManager.instance.ShowPanel("LoadGameScenePanel");
		DebugLog.SendButtonLog(ButtonID.开始游戏, "" + GameDataManager.getVali(G_DataType.G_level, false));
		// A plot-type map level loads scene 4; any other level loads scene 3.
		async = Application.LoadLevelAsync (ModelLevelManager.instance.getModelLevelMessage ().levelType == (int)LevelType.PlotTypeMap? 4 : 3);
		yield return async;
		
		yield return new WaitForSeconds(1.0f);
	}
	/**去<跳转到>菜单场景，结束当前游戏*/
	public void GotoMenuScene(bool isWin)
	{
		// Counts each finished game; isWin is passed on but is not read in LoadMenuScene.
		DataController.instance.GameTimes += 1;
		UIManager.instance.HidePanel("BearGameRunPanel", true);
		Time.timeScale = 1.0f;
		if(MainUI.instance != null)
		{
			MainUI.instance.RandomRole();
		}

		// Adding the negative of the current count clears items 2007 and 2008: a count of 4
		// becomes 0.
		ItemManager.instance.AddItem(2007, -ItemManager.instance.GetItem(2007).Count);
		ItemManager.instance.AddItem(2008, -ItemManager.instance.GetItem(2008).Count);
		
		StartCoroutine (LoadMenuScene (isWin));
	}
	IEnumerator LoadMenuScene(bool isWin)
	{
		int gameMode = GameDataManager.getVali(G_DataType.G_level, false);
		GameDataManager.setVal (G_DataType.G_level, -999);
		// loadScene 1 makes progress come straight from async.progress.
		loadScene = 1;
		Time.timeScale = 1.0f;
		UIManager.instance.ShowPanel("LoadGameScenePanel");
		async = Application.LoadLevelAsync (1);
		yield return async;
		// Once the menu scene has loaded, run-time panels that may still be shown are hidden.
		UIManager.instance.HidePanel("LoadGameScenePanel");
		UI_ModelLevelGamePanel.Hide (true);
		UIManager.instance.HidePanel("BearGameRunPanel", true);
		UIManager.instance.HidePanel ("GameOverPanel");
		UIManager.instance.HidePanel ("TutorialPanel");
		// Resetting this count makes getResurrectCost start the next run without any earlier free
		// or VIP uses.
		vipResurrectCount = 0;
		// This expects an object named Start in the loaded menu scene.
		GameObject.Find ("Start").SendMessage ("cameraBackFromRole");
	}
	
	public float GetLevelLoadProgress()
	{
		// Scene loads 2 and 3 report asset loading from mInf instead of the scene load.
		if (loadScene == 1)
		{
			// 这里只要返回当前加载主场景或者菜单场景的进度就可以了
			return async.progress;
		}
		else
			return instance.mInf.getLoadAssetPercent ();
	}
	
	public int GetItemTotalCount()
	{
		// Sums the counts of all card-tagged items: counts 3 and 2 give 5, and an empty list gives
		// 0.
		List<Item> trackItems = ItemManager.instance.getItemsByTag("card");
		int trackLen = trackItems.Count;
		int cardTotalLen = 0;
		for (int i=0; i<trackLen; ++i)
		{
			cardTotalLen += trackItems[i].Count;
		}
		return cardTotalLen;
	}
	
	/**是否静音*/
	public bool IsMute
	{
		get
		{
			Debug.Log("get:" + (PlayerUtils.GetInt ("IsMute", 0) == 1));
			// Stored as 1 or 0 under the key IsMute; a missing key reads as 0, which means not
			// muted.
			return PlayerUtils.GetInt("IsMute", 0) == 1;
		}
		set
		{
			Debug.Log("set:" + value);
			PlayerUtils.Save("IsMute", value? 1: 0);
		}
	}
	
	public void PayUnlockRole(int roleId, bool force = false)
	{
	}

	public bool CanFreeResurrect() {
		int freeCount = PlayerUtils.GetInt("free_resurrect_count", 0);
		// The count is saved in PlayerUtils, so the two free resurrections (counts 0 and 1) are
		// shared across runs.
		if (freeCount < 2)  return true;
		return false;
	}

	/**付钱并复活*/
	public void PayPlayerResurrection(bool force = false)
	{
		// Tries these in order: a free resurrection, a VIP resurrection, a resurrect item,
		// diamonds, and finally buying diamonds.
		BuyDiamondUI.Hide();

		if (CanFreeResurrect()) {
			// Free, VIP and item resurrections raise vipResurrectCount, which getResurrectCost
			// subtracts; diamond-paid ones do not.
			vipResurrectCount++;
			PlayerResurrection ();
			int freeCount = PlayerUtils.GetInt("free_resurrect_count", 0);
			PlayerUtils.Save(("free_resurrect_count"), freeCount + 1);
		} else if (VIPManager.canResurrect()) {
			vipResurrectCount++;
			PlayerResurrection();
			VIPManager.AddResurrectd();
		} else if (ItemManager.instance.UseItem (ItemID.ITEM_RESURRECT, 1)) {
			vipResurrectCount++;
			PlayerResurrection();
		}
		else
		{
			int consumeDiamond = getResurrectCost();
			// 支付复活
			if (ItemManager.instance.UseItem(ItemID.ITEM_DIAMOND, consumeDiamond))
			{
				PlayerResurrection();
			}
			else
			{
				int lackDiamond = 0;
				// Buys a fixed pack rather than the exact shortfall: a cost of 70 or less asks for
				// 70, a higher cost asks for 140.
				if (consumeDiamond <= 70) {
					lackDiamond = 70;
				} else {
					lackDiamond = 140;
				}
				// Request code 34 makes OnPayResult call PayPlayerResurrection again after a
				// successful purchase.
				PaymentManager.instance.StartBuyItem(34, ItemID.ITEM_DIAMOND,lackDiamond);
			}
		}
	}

	public int getResurrectCost() {
		int roleId = RoleManager.instance.curRoleID;
		// Example: 3 recorded resurrections and 1 non-diamond use give 3 + 1 - 1 = 3, so the cost
		// is 15 diamonds.
		int resurrectCount = GameDataManager.getVali (G_DataType.G_resurrection_times, false) + 1 - vipResurrectCount;
		RoleAttr roleAttr;
		if (roleId == 104) {
			roleAttr = RoleManager.instance.getRoleAttr(roleId);
			// Role 104 with skin 1 lowers the step by one, so the example above would cost 10.
			if(RoleManager.instance.getSkinIDWithRoleID(roleId) == 1) resurrectCount--;
		}
		int consumeDiamond = resurrectCount * 5;
		// The cost is capped at DataController's resurrect maximum, with 50 passed in.
		consumeDiamond = Mathf.Min(consumeDiamond, DataController.instance.GetResurrectMax(50));
		return consumeDiamond;
	}

	/**入口2---用于购买道具<金币或者钻石><护盾，磁铁>*/
	public void PayBuyProp(PropType type)
	{
		Item item = ItemManager.instance.GetItem(type);

		// The item's price field selects the pay config that holds its coin and diamond prices.
		PayConfigItem config = PayConfigManager.getPayConfig(item.price);

		int itemCost = 0;
		// If neither price is positive, the cost stays 0 and the currency stays diamonds.
		ItemID currency = ItemID.ITEM_DIAMOND;
		// Coin price is used first, in coins, and diamond price only when there is no coin price.
		if (config.priceInCoin > 0)
		{
			itemCost = config.priceInCoin;
			currency = ItemID.ITEM_COIN;
		}
		else if (config.priceInDiamond > 0)
		{
			itemCost = config.priceInDiamond;
		}

		int itemNum = 0;
		// Shield reads the shield amount; Magnet and every other type read the magnet amount.
		if (type == PropType.Shield)
			itemNum = GameDataManager.getVali(G_DataType.G_GOLD_SHIELD_NUM);
		else if (type == PropType.Magnet)
			itemNum = GameDataManager.getVali(G_DataType.G_GOLD_MAGNET_NUM);
		else
			itemNum = GameDataManager.getVali(G_DataType.G_GOLD_MAGNET_NUM);

		// 支付道具
		if (ItemManager.instance.UseItem (currency, itemCost))
		{
			// The prop item, with id (int)type, receives itemNum units, and one is used at once if
			// the run panel is active.
			ItemManager.instance.AddItem((int)type, itemNum);
			// 使用一枚道具
			GameObject gameRunPanel = UIManager.instance.GetPanel("BearGameRunPanel");
			if (gameRunPanel != null && gameRunPanel.activeSelf)
				gameRunPanel.SendMessage ("UseProp", type);
		}
		else
		{
			// Any type not listed below logs an error but still opens the magnet diamond pack.
			BuyDiamondType buytype = BuyDiamondType.Type_d20_magnet4;
			if(type == PropType.Magnet)
				buytype = BuyDiamondType.Type_d20_magnet4;
			else if(type == PropType.Shield)
				buytype = BuyDiamondType.Type_d20_shield4;
			else if(type == PropType.DoubleCoin)
				buytype = BuyDiamondType.Type_DoubleCoin;
			else
				Debug.LogError("try to buy what ????");

			BuyDiamondUI.Show(-1,buytype);
		}
	}

	/**处理付款的回调*/  
	public void OnPayResult(int requestCode, int resultCode,int chargeId, bool alreadyAddToUserData)
	{
		// 支付成功
		if (resultCode == 1)
		{
			BuyCoinUI.Hide();
			BuyDiamondUI.Hide();
			// Code 130 restarts an active lottery and falls through to ReverseGameState; 150 and
			// 34 return before it.
			switch (requestCode)
			{
			case 130:
				if(LotteryUI.instance != null && LotteryUI.instance.gameObject.activeSelf)
				{
					LotteryUI.instance.OnStart();
				}
				break;
			case 150:
				BuyCoinUI.Hide();
				BuyDiamondUI.Hide();
				if(GameRunUI.instance!=null)
				{	
					GameRunUI.instance.mUISkillManager.OnBuySkillResult(true);
				}
				return;
			case 34:
				PayPlayerResurrection();
				return;
			}
		}
		// 用户取消支付
		else
		{
			BuyCoinUI.Hide();
			BuyDiamondUI.Hide();
			// On cancel, codes 34 and 130 return without ReverseGameState, and 150 reports the
			// failed skill purchase.
			switch (requestCode)
			{
			case 34:
			case 130:
				return;
			case 150:
				if(GameRunUI.instance!=null)
				{	
					GameRunUI.instance.mUISkillManager.OnBuySkillResult(false);
				}
				return;
			}
		}
		// Reached only after a successful 130 or after any other code not listed in these
		// switches.
		ReverseGameState();
	}

	public void ReverseGameState()
	{
		mInf.ReverseGameState();
	}

	public void SaveGameStateAndPause()
	{
		mInf.SaveGameStateAndPause();
	}

	public bool IsGameRunState() {
		return mInf.IsGameRunState();
	}

	/// <summary>
	/// 获取生成下一个Card的间距
	/// </summary>
	/// <returns>The next card distance.</returns>
	public int GetNextCardDistance ()
	{
		// Random.Range with ints excludes its maximum: a min of 10 and a max of 20 give 10 to 19.
		return Random.Range(ItemDropMgr.instance.CardMinDistance, ItemDropMgr.instance.CardMaxDistance);
	}

	/// <summary>
	/// 获取玩家已获得的toyCard的距离
	/// </summary>
	/// <value>The acqurid coy card distace.</value>
	public int AcquriedToyCardDistance
	{
		get
		{
			return this.acquiredToyCardDistance;
		}
		set
		{
			this.acquiredToyCardDistance = value;
		}
	}
	public int DisCheck
	{
		get
		{
			return this.disCheck;
		}
		set
		{
			this.disCheck = value;
		}
	}

	/// <summary>
	/// Starts true and is changed only through IsPre1000.
	/// </summary>
	private bool isPre1000 = true;
	public bool IsPre1000{
		get{ return isPre1000; }
		set{ isPre1000 = value;}
	}

	public bool IsRowing() {
		Debug.Log ("now scene is " + Application.loadedLevelName);
		// Any loaded scene not named Menu counts as rowing.
		if (Application.loadedLevelName != "Menu") return true;
		else return false;
	}

	/*排行榜对手的位置*/
	public Vector3 GetEnemyPosition() {
		// Always returns the origin.
		return new Vector3 (0, 0, 0);
	}

	/*排行榜对手的位置,真对场景水上竞技*/
	public void SetEnemyPosition(Vector3 enemyPosition, int distance) {
		// The level panel's NPC distance is refreshed first, if that panel exists, then the run UI
		// shows the enemy.
		if (UI_ModelLevelGamePanel.instance != null) {
			UI_ModelLevelGamePanel.instance.RefreshLeftAsNPCDistance(distance);
		}
		if (GameRunUI.instance != null) {
			GameRunUI.instance.ShowTargetEnemy(enemyPosition, distance);
		} else {
			Debug.Log("GameRunUI.instance == null");
		}
	}

	public void SetEnemyPosition(int distance) {
		if (GameRunUI.instance != null) {
			GameRunUI.instance.ShowTargetEnemy(distance);
		} else {
			Debug.Log("GameRunUI.instance == null");
		}
	}

	/// <summary>
	/// 对手的位置
	/// </summary>
	/// <param name="isShow">If set to <c>true</c> is show.</param>
	public void SetIsShowEnemy(bool isShow) {
		// Acts only while the run panel is active; otherwise it only logs.
		if (UIManager.instance.GetPanel("BearGameRunPanel").activeSelf) 
		{
			Debug.Log("SetIsShowEnemy    " + isShow);
			GameRunUI.instance.SetEnemyShow(isShow);
		} else {
			Debug.Log("GameRunUI.instance == null");
		}
		
	}
	/// <summary>
	/// while ad has been play the GameRunUI hide,Create the prop Item and since the prop bloking the GameRunUI,create it to the GameRunUI
	/// </summary>
	public void CreateClickItem(Vector3 createPosition, int id, float lifeTime) {
		if (UIManager.instance.GetPanel("BearGameRunPanel").activeSelf) 
		{
			Debug.Log("CLICK " + id+"is create");
			Vector3 _screenVect3 = Camera.main.WorldToScreenPoint(createPosition);
			// Screen pixels map to a 720x1280 space centred on zero: on a 1080x1920 screen, (540,
			// 960) becomes (0, 0) and (1080, 1920) becomes (360, 640).
			Vector3 _createPosition= new Vector3(_screenVect3.x/Screen.width * 720 - 360, _screenVect3.y/Screen.height * 1280 - 640, 0); 
			GameRunUI.instance.CreateClick(_createPosition, id,lifeTime);
		} else {
			Debug.Log("GameRunUI.instance == null");
		}
	}
	
	public void TapClickItem(int id = 0) {
		if (UIManager.instance.GetPanel("BearGameRunPanel").activeSelf) 
		{
			GameRunUI.instance.ClickTheItem(id);
		} else {
			Debug.Log("GameRunUI.instance == null");
		}
	}


	public void ShowBlankView(float time){
		if(GameRunUI.instance != null){
			GameRunUI.instance.ShowBlankView(time);
		}
    }

	public void ShowBlackView(float time){
		if(GameRunUI.instance != null){
			GameRunUI.instance.ShowBlackView(time);
		}
	}

	public void ShowWaterView(float time = 0.5f){
		if(GameRunUI.instance != null)
			GameRunUI.instance.ShowWaterAnima (time);
	}

	/// <summary>
	/// 是否所有的船员全部解锁
	/// </summary>
	/// <returns><c>true</c> if this instance is all crew unlock;</returns>
	public bool IsAllRoleUnlock ()
	{
		for (int i = 0; i < 5; i++) {
			if (!IsRoleUnlock (i)) {
				return false;
			}
		}
		return true;
	}
	/// <summary>      
	/// 是否所有的船员全部都升满级
	/// </summary>
	/// <returns><c>true</c> if this instance is all crew upgrade to max ;</returns>
	public bool IsAllRoleUpgradeToMax ()
	{
		for (int i=0; i<5; i++)
		{
			if(GetRoleLevel(i) < 5)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 开局的换女孩动画
	/// </summary>

	public void PlayPlayerAni(){
		// Stopping by name first means that repeated calls restart the delay rather than stack.
		StopCoroutine ("PlayPlayerAnim");
		StartCoroutine ("PlayPlayerAnim");
	}

	IEnumerator PlayPlayerAnim()
	{
		yield return new WaitForSeconds(0.01f);
		// The int Random.Range(1, 3) picks animation 1 or 2.
		mInf.PlayRoleChoiceAnima(Random.Range(1, 3));
	}

	public void PlayPetAnim(int petId) {
		StopCoroutine("doPlayIdleAni");
		// The string form is needed so that StopCoroutine can stop the earlier run by name.
		StartCoroutine ("doPlayIdleAni", petId);
	}

	IEnumerator doPlayIdleAni(int id){
		Debug.Log ("doPlayIdleAni start");
		//防止开始就播放
		yield return new WaitForSeconds(0.01f);
		LTUIInterface.instance.mInf.PlayChoiceAnima (id);
		Debug.Log ("doPlayIdleAni end");
	}

	IEnumerator PlayNeedPetAnim()
	{
		yield return new WaitForSeconds(0.1f);
		// Waits 0.1 s, then asks mInf to play the need-pet animation.
		LTUIInterface.instance.mInf.PlayNeedPetAni ();
	}


	/// <summary>
	/// The context menu lets this pet-guide test run from the Unity inspector.
	/// </summary>
	[ContextMenu("坐骑引导")]
	public void ShowTestPetPanl() {
		Debug.Log ("showTestPet");
		IsTestPet = true;
		GameRunUI.instance.mGuidUI.Show (true);
	}

	/// <summary>
	/// 通过教程时隐藏Prop
	/// </summary>
	public void HidePropInGameRun() {
		if (GameRunUI.instance != null) {
			GameRunUI.instance.HideProp (true);
		}
	}

	public bool IsTestPet {
		get {
			return isTestPet;
		}
		set {
			isTestPet = value;
		}
	}

	/// <summary>
	/// 跑行结束
	/// </summary>
	/// <returns><c>true</c> if this instance show tip u specified IsWin win; otherwise, <c>false</c>.</returns>
	public bool ShowTipUI(bool IsWin) 
	{
		// IsWin is not read: the result comes from ModelLevelManager, and the method always
		// returns true.
		GameOverMessage gameOverMessage = ModelLevelManager.instance.gameOverAndGetReward(-1, true, true);
		UI_ModelLevelGamePanel.Hide(true);
		UI_ModelLevelResultPanel.Show(gameOverMessage, -1);
		return true;
	}
	/// <summary>
	/// 获取当前面板的深度
	/// </summary>
	/// <returns>The top depth.</returns>
	public int GetTopDepth() {
		// Uses the absolute z of the top panel, truncated: a z of -12.7 gives 12.
		return (int)Mathf.Abs(UIManager.instance.GetTopPanel().transform.localPosition.z);
	}
	
	public static void OnPayEvent(bool isReq)
	{
		// Only pay requests matter; the run is saved and paused only if it is currently in the run
		// state.
		if(isReq){

			if(instance.IsGameRunState()){
				instance.SaveGameStateAndPause();
			}
				
		}
	}
	
	public void ShowTrail(Vector3 position, int trailId = 0)
	{
		GameRunUI.instance.SetTrail(position, trailId);
	}
	
	public void SetPropInfo (string spriteName )
	{
		if (GameRunUI.instance != null) {
			GameRunUI.instance.SetPropInfo (spriteName);
		}
	}

	public void UsePrivilege() {
		// After the privilege is used, the run UI refreshes its coin display if it exists.
		PrivilegeManage.instance.UsePrivilege ();
		if (GameRunUI.instance != null)
				GameRunUI.instance.RefreshCollectCoin ();
	}
}
