/// <summary>
/// The level screens' link to the rest of the game (ModelLevelInf), which DataController.Start
/// hands to ModelLevelUIController.ModelLevelImpl: scene changes through LTUIInterface, the menu
/// panels, sounds through MusicManager, and the server's switches and prices through
/// DataController and AdditionManager.
/// </summary>
public class LevelModelInterface : ModelLevelInf
{
	bool gameBuyShow;
	int gameBuyId;
	ItemID roleItemId = ItemID.None;

	// ---- leaving the map and starting runs ----

	public void BackToMenu()
	{
		MainUI.Show(false);
	}

	public void EnterModelLevel()
	{
		LTUIInterface.instance.GoToLevelModelScene();
	}

	public void EndEndless()
	{
		LTUIInterface.instance.GotoGameScene();
	}

	public void ShowPropUI()
	{
		PropUI.Show();
	}

	public void ShowUpgradeAll()
	{
		UpgradeAllUI.Show();
	}

	public void UpdatePlayer()
	{
		UpgradeInGame.Show(RoleManager.instance.curRoleID, false);
	}

	/// <summary>The level HUD's close pauses the run as the run HUD's pause does.</summary>
	public void GamePanelOnClose()
	{
		if (LTUIInterface.instance.PauseGame())
			UIManager.instance.ShowPanel(PanelNames.GamePause, 0);
	}

	public void ChallengeZeroStar()
	{
		LTUIInterface.instance.ShowTipUI(false);
	}

	public void OnGameOver(bool isWin)
	{
		LTUIInterface.instance.GotoMenuScene(isWin);
	}

	// ---- sounds and logs ----

	public void PlayMusic(PlayMusicID id)
	{
		if (id == PlayMusicID.获得奖励)
			MusicManager.instance.PlayGetReward();
		else
			MusicManager.instance.PlayChangePage();
	}

	public void PlayGameResultVoice()
	{
		MusicManager.instance.PlayGameOver();
	}

	public void SendGameOverLog(bool isWin)
	{
		AldeniaManager.instance.logSender.sendPlayLog(isWin);
	}

	// ---- the guide ----

	public bool startSpeak(int step, CallBack_Void_B result)
	{
		return UISpeak.Show(step, result);
	}

	public void showSecondGame()
	{
		ExcitingEventsUI.Show(ExcitEnterFrom.大地图);
	}

	public bool ShowFingerInButton()
	{
		return DataController.instance.GetShowFingerInButton(false);
	}

	// ---- offers and dialogs ----

	public void ShowNotice(string title, string annotate, CallBack_Void_B result)
	{
		NoticeUI.Show(string.IsNullOrEmpty(annotate) ? title : title + "\n" + annotate, result, -1f);
	}

	public string GetPayItemAnnotate(PayConfigItem item)
	{
		return DataController.instance.GetAnnotateText(item, false);
	}

	/// <summary>Opens the balloon package when it has an offer left; false when it has none.</summary>
	public bool ShowBallonPackage(CallBack_Void_B result)
	{
		if (CallsManager.instance.getAllBollonProgress())
			return false;
		BallonPackageUI.Show(result);
		return true;
	}

	public bool isGameBuyShow()
	{
		return gameBuyShow;
	}

	public void setGameBuyShow(bool show)
	{
		gameBuyShow = show;
	}

	public int getGameBuyID()
	{
		return gameBuyId;
	}

	public void setGameBuyID(int itemId)
	{
		gameBuyId = itemId;
	}

	public void ShowGameBuy(int itemId)
	{
		UIGameBuy.Show(itemId);
	}

	public void ShowGameBuyRole(int itemId)
	{
		UIGameBuyRole.Show(itemId);
	}

	public bool ShowUpgradeBtnInLevelDesc(int level)
	{
		return DataController.instance.GetIsTryShowButtonInLevelDescPanel(level);
	}

	// ---- the server's switches and the player's bonuses ----

	public bool DropBox()
	{
		return DataController.instance.ShowDropBox(false);
	}

	public string GetDropBoxRate()
	{
		return DataController.instance.GetDropBoxRate();
	}

	public CardType GetRewardShowType(CardType defaultType)
	{
		return DataController.instance.GetRewardShowType(defaultType);
	}

	public Item GetCardVipReward()
	{
		return DataController.instance.GetCardVipReward();
	}

	public float getLettryFreeNumic()
	{
		return AdditionManager.instance.CalcLettryFreeResult();
	}

	public float getRewardRate()
	{
		return AdditionManager.instance.CalcRewardRateResulet();
	}

	public float getRewardNumic()
	{
		return AdditionManager.instance.CalcRewardNumicResult();
	}

	/// <summary>The run's coins, with the role's, rider's and VIP's bonus or without.</summary>
	public int GetCoinAdd(bool withBonus)
	{
		return withBonus ? LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd() : LTUIInterface.instance.GetPlayerSingleRoundCurrency();
	}

	// ---- roles and icons ----

	public int getCurRoleID()
	{
		return RoleManager.instance.curRoleID;
	}

	public ItemID getRoleItemID()
	{
		return roleItemId;
	}

	public void setRoleItemID(ItemID roleId)
	{
		roleItemId = roleId;
	}

	public string getSpriteName(int itemId)
	{
		return ItemManager.instance.GetItem(itemId).spriteName;
	}
}
