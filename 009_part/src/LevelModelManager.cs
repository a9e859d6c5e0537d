using UnityEngine;

/// <summary>
/// The level being played on a level scene: its id and kind (from ModelLevelManager's current
/// level), its progress once its UI is up (the run's distance, time or coins, as its kind counts),
/// shown on the level HUD (ModelLevelManager.UpdateGameUI). Reaching the level's target wins it
/// (GameState.LevelComplete, the result panel); a death or a fall ends it with the points made.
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
	[HideInInspector]
	public bool isLevelStart;
	[HideInInspector]
	public bool isComplete;

	private float targetValue;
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
		}
		isLevelStart = false;
		isComplete = false;
		point = 0f;
	}

	public void InitLevelModelUI()
	{
		isLevelStart = true;
		startTime = DynamicData.RunTime;
		point = 0f;
		if (ModelLevelManager.instance != null)
			ModelLevelManager.instance.UpdateGameUI(point);
	}

	void Update()
	{
		if (!isLevelStart || isComplete || Master.GameState != GameState.Running)
			return;
		point = CurrentPoint();
		if (ModelLevelManager.instance != null)
			ModelLevelManager.instance.UpdateGameUI(point);
		if (targetValue > 0f && point >= targetValue)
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
			default:
				return DynamicData.RunDistance;
		}
	}

	private void Complete()
	{
		isComplete = true;
		Master.GameState = GameState.LevelComplete;
		if (ModelLevelManager.instance != null && UI_ModelLevelGamePanel.instance != null)
			ModelLevelManager.instance.GameFinish(point);
	}

	/// <summary>Fell off the road: the level ends with the points made.</summary>
	public void OnLevelFail()
	{
		Master.GameState = GameState.Pause;
		End();
	}

	/// <summary>Died with no revival left: the level ends with the points made.</summary>
	public void OnPlayerDie()
	{
		if (ModelLevelManager.instance != null && UI_ModelLevelGamePanel.instance != null)
			ModelLevelManager.instance.GameDead(point);
		End();
	}

	private void End()
	{
		isLevelStart = false;
		if (ModelLevelManager.instance != null && UI_ModelLevelGamePanel.instance != null)
			ModelLevelManager.instance.GameTimeOver(point);
	}
}
