using UnityEngine;

/// <summary>
/// The level being played on a level scene: its id and kind (from ModelLevelManager's current
/// level), its progress once its UI is up (the run's distance or time, the coins of the round, the
/// run's collectibles, the bosses beaten, the boss war's health left), shown on the level HUD
/// (ModelLevelManager.UpdateGameUI). The run's collectibles (G_DataType.COLLECTION, with the
/// privilege wheel's) are what the level's kind collects: the pickups, the props or the obstacles
/// knocked away (Collect); the bosses beaten are BossManager's. A level run is a challenge (play mode 3: the HUD
/// shows and the result is saved) of an ordinary level (PZDZ: its result, won or lost, ends in the card draw). Reaching the level's target wins it (GameState.LevelComplete,
/// the result panel); in a level to catch an NPC, catching it wins with the time it took (its
/// distance on the HUD meanwhile); a boss war ends by its host's messages (BossWarTest). Running out
/// of a timed level's time or a fall ends it with the points made; a death offers the revive page
/// first (PushUI).
/// </summary>
public class LevelModelManager : MonoBehaviour
{
	static LevelModelManager instance;

	public static LevelModelManager Instance
	{
		get { return instance; }
	}

	public LevelType type = LevelType.RunDistance;
	public int levelID = 1;
	/// <summary>How near the runner to catch counts as caught.</summary>
	public float catchDistance = 2f;
	[HideInInspector]
	public bool isLevelStart;
	[HideInInspector]
	public bool isComplete;

	private bool tutorial;
	private float targetValue;
	private int limitTime;
	private float point;
	private float startTime;

	void Awake()
	{
		instance = this;
	}

	public void Initialize()
	{
		if (ModelLevelManager.instance != null)
		{
			ModelLevelMessage message = ModelLevelManager.instance.getModelLevelMessage();
			levelID = message.levelID;
			type = (LevelType)message.levelType;
			targetValue = message.targetValue;
			limitTime = message.completeType == 1 ? message.limitTime : 0;
		}
		// The red envelope race (the all-star race) is an endless race (play mode 1, its results not
		// saved); a level entered on the map is a challenge (3).
		GameDataManager.setVal(G_DataType.Level_CurrentModelLevelGameType, GameDataManager.getVali(G_DataType.ENDLESS_GAME) == (int)EndlessType.RedpaperEndless ? 1 : 3);
		GameDataManager.setVal(G_DataType.CUR_MODELLEVELTYPE, (int)EModelLevelType.PZDZ);
		isLevelStart = false;
		isComplete = false;
		point = 0f;
	}

	public void InitLevelModelUI()
	{
		isLevelStart = true;
		startTime = DynamicData.RunTime;
		point = 0f;
		if (type == LevelType.CatchNPC && CharacterManager.Instance != null)
			CharacterManager.Instance.characterStartRun();
		if (ModelLevelManager.instance != null)
			ModelLevelManager.instance.UpdateGameUI(point);
	}

	void Update()
	{
		// The new player's level: its goal and HUD, which GameControl skips during the tutorial,
		// start once the tutorial is done.
		if (TutorialManager.instance != null && TutorialManager.instance.isTutorial)
			tutorial = true;
		else if (tutorial && Master.GameState == GameState.Running)
		{
			tutorial = false;
			InitLevelModelUI();
			UI_ModelLevelGamePanel.Show();
		}
		if (!isLevelStart || isComplete || Master.GameState != GameState.Running)
			return;
		point = CurrentPoint();
		if (type == LevelType.CatchNPC && Caught())
		{
			point = DynamicData.RunTime - startTime;
			Complete();
			return;
		}
		if (ModelLevelManager.instance != null)
			ModelLevelManager.instance.UpdateGameUI(point);
		if (limitTime > 0 && DynamicData.RunTime >= limitTime)
			OnLevelFail();
		else if (type != LevelType.CatchNPC && type != LevelType.BossWar && targetValue > 0f && point >= targetValue)
			Complete();
	}

	private float CurrentPoint()
	{
		switch (type)
		{
			case LevelType.RunTime:
				return DynamicData.RunTime - startTime;
			case LevelType.GetCoin:
				return GameDataManager.getVali(G_DataType.G_ENCRYPT_COINS_ROUND);
			case LevelType.GetPickup:
			case LevelType.GetProp:
			case LevelType.GetObstacle:
				return GameDataManager.getVali(G_DataType.COLLECTION);
			case LevelType.KillBoss:
				return BossManager.instance.beaten;
			case LevelType.CatchNPC:
				return 0f;
			case LevelType.BossWar:
				return BossWarTest.instance != null ? BossWarTest.instance.playerHealth : 0f;
			default:
				return DynamicData.RunDistance;
		}
	}

	/// <summary>The player took one of what a level of that kind collects: one more of the run's collectibles.</summary>
	public static void Collect(LevelType kind)
	{
		if (instance != null && instance.type == kind)
			GameDataManager.addVal(G_DataType.COLLECTION, 1);
	}

	/// <summary>The runner to catch (the scene's first NPC) shown with its distance on the HUD; true once the player is on it.</summary>
	private bool Caught()
	{
		if (CharacterManager.Instance == null || CharacterManager.Instance.npcs.Length == 0 || PlayerControl.Instance == null)
			return false;
		Vector3 target = CharacterManager.Instance.npcs[0].trans.position;
		float distance = Vector3.Distance(target, PlayerControl.Instance.trans.position);
		LTUIInterface.instance.SetEnemyPosition(target, (int)distance);
		return distance <= catchDistance;
	}

	/// <summary>The level's goal is reached: it ends with the points made (the result panel).</summary>
	public void Complete()
	{
		isComplete = true;
		Master.GameState = GameState.LevelComplete;
		if (ModelLevelManager.instance != null && UI_ModelLevelGamePanel.instance != null)
			ModelLevelManager.instance.GameFinish(point);
	}

	/// <summary>Fell off the road, the time ran out or the boss war is lost: the level ends with the points made.</summary>
	public void OnLevelFail()
	{
		Master.GameState = GameState.Pause;
		End();
	}

	/// <summary>
	/// Died with no revival left: the revive page, as in an endless run; the level's points are
	/// kept for a refusal, which ends the level as failed (PushUI).
	/// </summary>
	public void OnPlayerDie()
	{
		point = CurrentPoint();
		if (ModelLevelManager.instance != null && UI_ModelLevelGamePanel.instance != null)
			ModelLevelManager.instance.GameDead(point);
		GameDataManager.setVal(G_DataType.ModelLevelPoint, (int)point);
		PushUI.Show(PushPageType.Resurrect, PushType.OpenPanel, -1);
	}

	private void End()
	{
		isLevelStart = false;
		point = CurrentPoint();
		if (ModelLevelManager.instance != null && UI_ModelLevelGamePanel.instance != null)
			ModelLevelManager.instance.GameTimeOver(point);
	}
}
