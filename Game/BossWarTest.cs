using UnityEngine;

/// <summary>
/// The host of the boss war. The runner's GameControl starts a boss-war level through Init once its
/// scene is loaded; the host builds the BossInitVo from the player's role, skin and model, the
/// level the player entered (GameDataManager's ModelLevel: the wave table played) and the sound
/// setting (the SDK's), and hands it to GameManager.Init. GameManager calls the callback when play
/// begins and sends this object the game's messages (hurt, death, level complete, hide the
/// loading screen); the death and the level's completion end the boss war level with the health
/// left (LevelModelManager).
/// </summary>
public class BossWarTest : MonoBehaviour
{
    public static BossWarTest instance;

    public int playerLife = 100;
    public float bulletAddition = 0f;

    /// <summary>What the game has told its host so far.</summary>
    public int playerHealth;
    public bool isPlayerDead = false;
    public bool isLastBossDead = false;
    public bool isLevelComplete = false;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public void Init(GameManager.OnPlayerInitCallback callback)
    {
        BossInitVo initVO = new BossInitVo();
        initVO._callback = callback;
        initVO.messageTarget = gameObject;
        initVO.playerId = GameDataManager.getCurrentRoleIndex();
        initVO.skinId = GameDataManager.getVali(G_DataType.ROLE_SKIN);
        initVO.roleModel = Instantiate(Resources.Load<GameObject>("Boss/Role" + initVO.playerId)) as GameObject;
        initVO._levelSelect = GameDataManager.getVali(G_DataType.ModelLevel);
        initVO.playerlife = playerLife;
        initVO.musicSound = PaymentManager.instance.paymentSdk.isMusic();
        initVO._bulletAddition = bulletAddition;
        playerHealth = playerLife;
        GameManager.instence.Init(initVO);
    }

    void onPlayerHurt(int health)
    {
        playerHealth = health;
    }

    void onPlayerDeadth()
    {
        isPlayerDead = true;
        if (LevelModelManager.Instance != null)
            LevelModelManager.Instance.OnLevelFail();
    }

    void onLevelCompletePrev()
    {
        isLastBossDead = true;
    }

    void onLevelCompete()
    {
        isLevelComplete = true;
        if (LevelModelManager.Instance != null)
            LevelModelManager.Instance.Complete();
    }

    /// <summary>The runner keeps its loading panel up for a boss war until the game is ready.</summary>
    void hideLoadUI()
    {
        if (UIManager.instance != null)
            UIManager.instance.HidePanel("LoadGameScenePanel", false);
    }
}
