using UnityEngine;

/// <summary>
/// The UI's one way into the game being played (LTUIInterface.mInf): the run's state (pause,
/// resume, revive), its coins and rank, the skills and props used from the run screen, the loading
/// of its roads, and the menu models' animations. The runner's RowingUIGameInterface is the
/// implementation a start installs (ProjectControl).
/// </summary>
public interface UIInterface
{
	bool UseRoleSkill(int skillId, bool release);
	bool UseDriverSkill(int skillId);
	bool UseProp(PropType type, ref float cdTime);
	void UseBufferProp();
	void UseRedPaperProp();
	bool setRelay(bool flag);
	bool isDoubleCoin();
	void addCoin(int num);
	int getPlayerSingleRoundCurrencyWithoutEncode();
	int[][] getRankInfo();
	void createRoadAndRole(bool isUpgrade);
	bool PauseGame();
	void ResumeGame();
	void SaveGameStateAndPause();
	void ReverseGameState();
	bool IsGameRunState();
	void Resurrection();
	float getLoadAssetPercent();
	void overCg();
	int getSkillItemId(int skillId);
	float GetSkillCDTime(int petId, int evoLevel);
	void playHumanHello(GameObject player);
	void PlayRoleChoiceAnima(int id);
	void PlayChoiceAnima(int petId);
	void PlayNeedPetAni();
}
