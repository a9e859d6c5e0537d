/*
 * Starts a game scene. It caches manager singletons, prepares level mode, and then chains
 * callbacks: asset loading calls OnRoadLoaded, spawn setup calls OnSpawnLoaded, and player or boss
 * war creation calls OnPlayerCreated, which runs the start CG or StartGame. StartGame sets the
 * Running state and initializes per-run managers. ShowGameUI picks the panels and schedules the
 * passive skill. ResetGame places the player back at the current ground's end point for a
 * resurrection.
 */
using UnityEngine;

public class GameControl : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so the most recently awakened instance wins.
    /// </summary>
    public static GameControl instance;
    // Rowing
    // -----------------------
    // 具体的划船逻辑划船，交互，乌龟游动等等逻辑在这里
    public RowingBoatControl rowingBoatControl;
    //------------------------

    public GroundManager groundManger;
    public PlayerFlags playerFlags;
    public BossManager bossManager;
    public AssetManager assetManager;
    public PowerupManager powerUpManager;
    public TutorialManager tutorialManager;
    public SpawnManager spawnManager;
    public SkillManager skillManager;
    public StartCGCtrl startCGCtrl;
    public PlayerControl playerControl;
    public ShipsControl shipsControl;
    public CGAnimation cgAnimation;

    public bool isLevelMode;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Start runs after the Awake of the scene's objects, which is when these singletons are
        // assumed to exist.
        tutorialManager = TutorialManager.instance;
        groundManger = GroundManager.instance;
        bossManager = BossManager.instance;
        powerUpManager = PowerupManager.instance;
        spawnManager = SpawnManager.Instance;
        assetManager = AssetManager.instance;
        skillManager = SkillManager.Instance;
        if (isLevelMode)
        {
            LevelModelManager.Instance.Initialize();
            // With a ModelLevelManager present, the level id comes from LevelModelManager;
            // otherwise the ground manager uses its own levelID.
            if (ModelLevelManager.instance != null)
            {
                if (groundManger != null)
                    groundManger.InitLevelModel(LevelModelManager.Instance.levelID);
            }
            else
            {
                if (groundManger != null)
                    groundManger.InitLevelModel(groundManger.levelID);
            }

            tutorialManager.Init();
        }

        if (UIManager.instance != null)
        {
            UIManager.instance.ShowPanel("TutorialPanel", 0);
        }

        // Begins the asynchronous chain. Nothing past this point waits for loading to finish.
        assetManager.LoadAsset(OnRoadLoaded);
        GameEventDispatcher.addListener("MODEL_LEVEL_COMPLETE_EVT", new OnGameEvent(OnModelLevelComplete));

        playerControl = PlayerControl.Instance;
        if (playerControl != null) playerControl.characterData.onStartGame();
        Master.GameState = GameState.Start;

		// Each new scene starts with no speed multiplier and with zeroed run time, distance and
		// score.
		CharacterState.speedMultiplier = 0f;
		// So are the run's measures.
		DynamicData.RunTime = DynamicData.RunDistance = DynamicData.RunScore = 0f;
    }


    void OnRoadLoaded()
    {
        spawnManager.Init(OnSpawnLoaded);
    }

    void OnSpawnLoaded()
    {
        Debug.Log("OnSpawnLoaded");

        if (groundManger != null)
            groundManger.Initialize(tutorialManager.IsTutorial);

        if (PlayerControl.Instance != null)
        {
            // When there is a player, its ships are set up. When there is no player but a boss war
            // test is present, that path is used instead.
            PlayerControl.Instance.shipsContrl.Init(OnPlayerCreated);
        }
        else if (BossWarTest.instance != null)
        {
            // The boss war's scene has no GroundManager, whose Awake clears a run's counters.
            GameDataManager.ResetInGame();
            BossWarTest.instance.Init(OnPlayerCreated);
        }
    }

    void OnPlayerCreated()
    {
        Debug.Log("onPlayerCreateCallback.");
        StartCG();
    }

    void onShipInit()
    {
        Debug.Log("onShipInit");
    }

    void StartCG()
    {
        // Without a start CG controller, the game starts at once.
        if (startCGCtrl != null)
            startCGCtrl.StartCG();
        else
            StartGame();

        if (MusicManager.instance != null)
        {
            MusicManager.instance.PlayBGM1();
        }

        // The loading panel is hidden here, except in the boss war scene.
        if (UIManager.instance != null && BossWarTest.instance == null)
        {   
            UIManager.instance.HidePanel("LoadGameScenePanel",false);
        }

        DevieceLogManager.instance.SendStartGameStep();
    }

    public void StartGame()
    {
        Debug.Log("GameContrl__StartGame");
        Master.GameState = GameState.Running;

        //使用道具奖励
        if (playerFlags != null) playerFlags.Init();

        // The play count and random missions only advance outside the tutorial.
        if (tutorialManager != null && !tutorialManager.isTutorial)
        {
            if (playerFlags != null) playerFlags.PlayGameNum += 1;
            if (RandomMissionManager.instance != null) RandomMissionManager.instance.Initialize();
        }
        if (bossManager != null) bossManager.Init();
        if (skillManager != null) skillManager.Initialize();
        ItemDropMgr.LevelInit();

        // The boss war scene shows its game UI directly from here.
        if (BossWarTest.instance != null)
        {
            ShowGameUI();
        }

        TaskManager.instance.onGameStart();

        if (LevelModelManager.Instance == null)
            onTaskProgress(TaskType.palyGameTime);
    }

    public void ResetGame()
    {
        // The ground is reset first, because the player is then placed at the new current ground's
        // EndPoint.
        groundManger.Reset();
        //复活时候lastEndPoint 这个值 上一个地形没有结束位置了。只能根据当前地形的位置来复活了。
        playerControl.trans.position = groundManger.curGround.EndPoint.position;
        playerControl.trans.rotation = groundManger.curGround.EndPoint.rotation;
        
        // The player returns to track 0, and the health object is reactivated before Resurrection
        // is called.
        playerControl.character.trackId = 0;
        playerControl.character.healthy.gameObject.SetActive(true);
        playerControl.character.healthy.Resurrection();
        Master.GameState = GameState.Running;
        if (LevelModelManager.Instance != null)
            LevelModelManager.Instance.Initialize();

        if (PlayerControl.Instance != null)
            GameEventDispatcher.dispatcherEvent(PlayerControl.Instance, new AnimatorEvent(AnimatorEventType.Run));

		spawnManager.ClearMusicItem();
    }

    public void onTaskProgress(TaskType  type, int param = 0)
    {
        // The third argument is 2 in level mode and 1 otherwise.
        TaskManager.instance.onTaskProgress(type, param, isLevelMode == true ? 2 : 1);

    }


    public void ShowGameUI()
    {
        if (UIManager.instance != null)
        {
            UIManager.instance.HidePanel("SkipCGPanel", false);

            if (tutorialManager.isTutorial)
            {
                UIManager.instance.ShowPanel("TutorialPanel", 0);
            }
            UIManager.instance.ShowPanel("BearGameRunPanel", 0);
            if (isLevelMode && !tutorialManager.isTutorial)
            {
                if (LevelModelManager.Instance != null)
                {
                    LevelModelManager.Instance.InitLevelModelUI();
                }
                UI_ModelLevelGamePanel.Show();
            }
            // Props are hidden in the boss war scene and in BuffPropMatch levels.
            if (LTUIInterface.instance != null && (BossWarTest.instance != null || (LevelModelManager.Instance && LevelModelManager.Instance.type == LevelType.BuffPropMatch)))
            {
                LTUIInterface.instance.HidePropInGameRun();
            }

            if (LTUIInterface.instance != null)
            {
                LTUIInterface.instance.UsePrivilege();
            }

            // Level mode delays the passive skill by 2.5 seconds unless the level is
            // BuffPropMatch. If there is no level manager, the skill runs immediately.
            if (isLevelMode && (LevelModelManager.Instance && LevelModelManager.Instance.type != LevelType.BuffPropMatch))
            {
                Invoke("PassiveSkill", 2.5f);
            }
            else
                PassiveSkill();
        }

    }

    void OnDisable()
    {
        // Cancels a pending delayed PassiveSkill call.
        CancelInvoke("PassiveSkill");
    }

    private void PassiveSkill()
    {
        int skillId = GameRunUI.getPassiveSkillID();
        // An id of 0 or less means no passive skill is used.
        if (skillId > 0)
        {
            playerControl.skillControl.UseRolePassiveSkill(skillId);
        }
    }

    public void OnModelLevelComplete(object obj, GameEvent evt)
    {

    }
}
