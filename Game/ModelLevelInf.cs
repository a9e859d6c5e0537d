/// <summary>
/// What the level screens ask of the rest of the game (menus, scenes, roles, sounds, offers and
/// the server's switches). DataController hands the game's implementation (LevelModelInterface)
/// to ModelLevelUIController.ModelLevelImpl at start.
/// </summary>
public interface ModelLevelInf
{
    // Leaving the map and starting runs.
    void BackToMenu();
    void EnterModelLevel();
    void EndEndless();
    void ShowPropUI();
    void ShowUpgradeAll();
    void UpdatePlayer();
    void GamePanelOnClose();
    void ChallengeZeroStar();
    void OnGameOver(bool isWin);

    // Sounds and logs.
    void PlayMusic(PlayMusicID id);
    void PlayGameResultVoice();
    void SendGameOverLog(bool isWin);

    // The guide's speeches: true when one started (result reports its end).
    bool startSpeak(int step, CallBack_Void_B result);
    void showSecondGame();
    bool ShowFingerInButton();

    // Offers and dialogs.
    void ShowNotice(string title, string annotate, CallBack_Void_B result);
    string GetPayItemAnnotate(PayConfigItem item);
    bool ShowBallonPackage(CallBack_Void_B result);
    bool isGameBuyShow();
    void setGameBuyShow(bool show);
    int getGameBuyID();
    void setGameBuyID(int itemId);
    void ShowGameBuy(int itemId);
    void ShowGameBuyRole(int itemId);
    bool ShowUpgradeBtnInLevelDesc(int level);

    // The server's switches and the player's bonuses.
    bool DropBox();
    string GetDropBoxRate();
    CardType GetRewardShowType(CardType defaultType);
    Item GetCardVipReward();
    float getLettryFreeNumic();
    float getRewardRate();
    float getRewardNumic();
    int GetCoinAdd(bool withBonus);

    // Roles and icons.
    int getCurRoleID();
    ItemID getRoleItemID();
    void setRoleItemID(ItemID roleId);
    string getSpriteName(int itemId);
}
