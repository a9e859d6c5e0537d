/*
 * Manages the level list and the current level. LoadConfig reads ModelLevelMessage entries, parses
 * each one with analyzeData and sorts them by levelID. Most other methods then read entry
 * curLevelID - 1, treating curLevelID as a 1-based level number. Entry checks compare the
 * open-level and physical item counts through ItemManager. gameOverAndGetReward turns a score into
 * stars, grants rewards and reports the result to ModelLevelCompleteManager. Physical points come
 * from PhysicalSystem, and in-game display calls are forwarded to UI_ModelLevelGamePanel.
 * Initialize or LoadConfig must run before any method that reads levelMessages.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 关卡管理器。
/// </summary>
public class ModelLevelManager : MonoBehaviour
{
    /// <summary>
    /// The config name is also compared in OnCfgUpdateResult, so only updates to this file trigger
    /// a reload.
    /// </summary>
    private const string FILE_NAME = "ModelLevelData";

    /// <summary>
    /// Once the Test context menu sets this, CheckCanGame returns Success without checking or
    /// spending anything.
    /// </summary>
    private bool isDebug = false;

    private List<ModelLevelMessage> levelMessages;

    /// <summary>
    /// This is a 1-based level number. Methods read levelMessages[curLevelID - 1], so it must lie
    /// between 1 and the level count before they run.
    /// </summary>
    private int curLevelID;

    private float m_point;

    public int CurBearStandAt;

    /// <summary>
    /// This is how many levels past NextChallengeLevel getAllLevelMessage lists. ShowAllLevel
    /// raises it to the full count.
    /// </summary>
    int OPEN_MORE_LEVEL = 3;

    /// <summary>
    /// CheckCanGame both requires and deducts this many physical points.
    /// </summary>
    public int costPhyForLevel = 8;
    /// <summary>
    /// 测试。
    /// </summary>
    [ContextMenu("测试")]
    public void Test()
    {
        isDebug = true;
    }

    /// <summary>
    /// 测试。
    /// </summary>
    [ContextMenu("显示全部关卡")]
    public void ShowAllLevel()
    {
        OPEN_MORE_LEVEL = levelMessages.Count;
    }

    public float getPoint()
    {
        return m_point; 
    }
    public void UpdateGameUI( float point)
    {
        // The point is stored and forwarded only while the game panel exists, so otherwise
        // getPoint keeps returning the previous value.
        if (UI_ModelLevelGamePanel.instance != null)
        {
            m_point = point;
            UI_ModelLevelGamePanel.instance.changeUIShow(point);
        }
    }

    public void GameDead(float point)
    {
        // The int cast truncates toward zero, so 12.9 is passed as 12. GameTimeOver and GameFinish
        // do the same.
        UI_ModelLevelGamePanel.instance.GameDead((int)point);
    }

    public void GameTimeOver(float point)
    {
        UI_ModelLevelGamePanel.instance.GameTimeOver((int)point);
    }

    public void HideUIElements()
    {
        if (UI_ModelLevelGamePanel.instance != null)
        {
            UI_ModelLevelGamePanel.instance.HideProgress();
        }
    }

    public void GameFinish(float time)
    {
        UI_ModelLevelGamePanel.instance.GameFinish((int)time);
    }

    /// <summary>
    /// 获得关卡数目
    /// </summary>
    public int getLevelNumber()
    {
        return levelMessages.Count;
    }
    /// <summary>
    /// 获得当前关卡信息。
    /// </summary>
    public ModelLevelMessage getModelLevelMessage()
    {
        return levelMessages[curLevelID - 1];
    }

    /// <summary>
    /// 获得指定关卡信息
    /// </summary>
    public ModelLevelMessage getModelLevelMessage(int level)
    {
        return levelMessages[level - 1];
    }
    /// <summary>
    /// 获得关卡简信息：关卡ID，关卡名称。
    /// </summary>
    public List<ModelLevelSimpleMessage> getAllLevelMessage()
    {
        List<ModelLevelSimpleMessage> messages = new List<ModelLevelSimpleMessage>();
        // The list stops at index max - 1. With NextChallengeLevel returning 4 and OPEN_MORE_LEVEL
        // at 3, max is 7, so levels 1 to 7 are listed.
        int max = ModelLevelCompleteManager.instance.NextChallengeLevel() + OPEN_MORE_LEVEL;
        for (int i = 0; i < levelMessages.Count; i++)
        {
            if (i >= max) break;
            // Star lookups use the 1-based level number, i + 1.
            messages.Add(new ModelLevelSimpleMessage(levelMessages[i], getLevelStarNumer(i + 1)));
        }

        return messages;
    }
    /// <summary>
    /// 获得单个关卡展示信息。
    /// </summary>
    public ModelLevelShowMessage getLevelShowMessage()
    {
        return new ModelLevelShowMessage(levelMessages[curLevelID - 1], getLevelStarNumer(curLevelID), getPlayerVipLevel());
    }

    /// <summary>
    /// 获得关卡描述的信息：竞技目标，时间限制，星级要求，奖励描述，
    /// </summary>
    public ModelLevelGameMessage getModelLevelGameMessage()
    {
        return new ModelLevelGameMessage(levelMessages[curLevelID - 1]);
    }
    /// <summary>
    /// 检测是否可以进入游戏。
    /// </summary>
    public EnterGameResult CheckCanGame(bool usePhysic)
    {
        if (isDebug)
        {
            // Debug mode records curLevelID as CUR_COMPLETE_LEVEL and succeeds without any cost.
            GameDataManager.setVal(G_DataType.CUR_COMPLETE_LEVEL, curLevelID);
            return EnterGameResult.Success;
        }
        // The open-level count must be at least curLevelID - 1; for example, entering level 5
        // needs a count of 4 or more.
        if (ItemManager.instance.GetItem(ItemID.CUR_OPEN_LEVEL_ID).Count < curLevelID - 1)
        {
            return EnterGameResult.Last_Level_Not_Complete;
        }
        // The balance is checked even when usePhysic is false, so a low balance blocks entry
        // either way. Nothing is deducted unless usePhysic is true.
        if (ItemManager.instance.GetItem(ItemID.PHYSICAL).Count < costPhyForLevel)
        {
            return EnterGameResult.Lock_Physical;
        }
        if (usePhysic)
        {
            // UseItem can still refuse the deduction after the balance check, and that refusal is
            // also reported as Lock_Physical.
            if (!ItemManager.instance.UseItem(ItemID.PHYSICAL, costPhyForLevel))
            {
                return EnterGameResult.Lock_Physical;
            }
        }
        return EnterGameResult.Success;
    }

    public int getNextChanllegeLevel()
    {
        return ModelLevelCompleteManager.instance.NextChallengeLevel();
    }

    /// <summary>
    /// 获得失败奖励描述
    /// </summary>
    public ChallengeFailedResultMessage challengeFailed(int resultNum)
    {
        return new ChallengeFailedResultMessage(levelMessages[curLevelID - 1], resultNum);
    }

    public bool isChallegeFail(int resultNum)
    {
        // This returns true only when the score earns as many stars as there are thresholds; with
        // 3 thresholds, only a 3-star result qualifies.
        int starNum = levelMessages[curLevelID - 1].getResultStarNum(resultNum);

        return starNum == levelMessages[curLevelID - 1].getStarCondition().Length;
    }

    /// <summary>
    /// 关卡结束，获得奖励。
    /// </summary>
    public GameOverMessage gameOverAndGetReward(int resultNum,bool isNormal, bool isSuccess = true)
    {
        ModelLevelMessage message = levelMessages[curLevelID - 1];
        //这是此次获得的星级。
        int starNum = message.getResultStarNum(resultNum);

        // The last argument is the level's star record as read before the
        // ModelLevelCompleteManager.UpdateMessage call further down.
        GameOverMessage gameOverMessage = new GameOverMessage(message, starNum, getPlayerVipLevel(),getLevelStarNumer(curLevelID));

        if (starNum == 0)
        {
            // A zero-star result replaces the reward list with an empty one, so nothing is granted
            // and the result shows no items.
            gameOverMessage.rewardItems = new List<Item>();
        }
        else
        {
            getRewardByItems(gameOverMessage.rewardItems);

            //第一次获得金币星
            if (getLevelStarNumer(curLevelID) == 0)
            {
                // The gift package is granted only while the stored star count for this level is
                // still 0.
                getRewardByItems(levelMessages[curLevelID - 1].getGiftPackageReward());
            }
            //第一次获得星级奖励。
            for (int i = getLevelStarNumer(curLevelID); i < starNum; i++)
            {
                // Only stars beyond the stored record pay out. With 1 star stored and 3 earned
                // now, getStarReward()[1] and [2] are granted.
                getRewardByItems(levelMessages[curLevelID - 1].getStarReward()[i]);
            }

            
        }

        //是否为低于分数模式的关卡
        bool isLowStart = message.getStarCondition()[0] > message.getStarCondition()[1];

        //胜利并且此关不是最后一关，且总星数满足下一关要求
        bool isCanOpenNextLevel = starNum > 0 && curLevelID < getLevelNumber() &&
            !(getAllStarNumbers() < levelMessages[curLevelID].open_need_starNum);
        // Rewards above are granted whatever these flags are; only the completion record depends
        // on both of them being true.
        if (isNormal && isSuccess)
        {
            ModelLevelCompleteManager.instance.UpdateMessage(resultNum, starNum,isLowStart , isCanOpenNextLevel);
        }
        return gameOverMessage;
    }


    /// <summary>
    /// 获得VIP奖励。
    /// </summary>
    public void getVIPModelLevelReward()
    {
        // A VIP level of 0 or below grants nothing. getVIPRewardByVIPLevel clamps levels above the
        // last tier down to that tier.
        if (getPlayerVipLevel() > 0)
        {
            getRewardByItems(levelMessages[curLevelID - 1].getVIPRewardByVIPLevel(getPlayerVipLevel()));
        }
    }

    public void UpdateVIPFromResultPanle()
    {
        UI_ModelLevelResultPanel.instance.UpdateVIPPanel();
    }

    public int getAllStarNumbers()
    {
        int allStarNumber = ModelLevelCompleteManager.instance.GetAllStarNumber();
        return allStarNumber;
    }

    /// <summary>
    /// 获得体力数量。
    /// </summary>
    public int getPhysicalNumber()
    {
        return PhysicalSystem.instance.getPhysicalPoint();
    }

    /// <summary>
    /// 获取最大体力数量。
    /// </summary>
    public int getMaxPhysicalNumber()
    {
        return PhysicalSystem.instance.getPhysicalLimit();
    }

    /// <summary>
    /// 获得体力的恢复时间。
    /// </summary>
    public string getRemainTimeForRecoverPhysicalString()
    {
        // The remaining seconds are shown as minutes:seconds, so 125 becomes "2:05".
        return (PhysicalSystem.instance.getPhysicalRecoverRemainTime() / 60).ToString("D1") + ":" + (PhysicalSystem.instance.getPhysicalRecoverRemainTime() % 60).ToString("D2");
    }
    /// <summary>
    /// 获得体力的恢复时间。
    /// </summary>
    public int getRemainTimeForRecoverPhysicalInt()
    {
        return PhysicalSystem.instance.getPhysicalRecoverRemainTime();
    }


    /// <summary>
    /// buyPhysical buy by money
    /// </summary>
    /// <returns>true buy success.</returns>
    public bool buyPhysical(int point)
    {
        return PhysicalSystem.instance.buyPhysicalByPoint(point);
    }

    public bool buyPermanent()
    {
        return PhysicalSystem.instance.buyPermanent();
    }

    public bool isPermanent()
    {
        return PhysicalSystem.instance.isPermanent();
    }


    /// <summary>
    /// 实例化数据。
    /// </summary>
    private static ModelLevelManager _instance;

    /// <summary>
    /// 构造方法私有化。
    /// </summary>
    ModelLevelManager()
    { }
    /// <summary>
    /// 获得实例。
    /// </summary>
    public static ModelLevelManager instance
    {
        get
        {
            // The first ModelLevelManager found in the scene is cached, and null is returned if
            // there is none. Unity's overloaded == treats a destroyed component as null, which
            // triggers a new search.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(ModelLevelManager)) as ModelLevelManager;
            }
            return _instance;
        }
    }

    /// <summary>
    /// 初始化方法。
    /// </summary>
    public void Initialize()
    {
        LoadConfig();
    }

    /// <summary>
    /// 读取配置文件。
    /// </summary>
    public void LoadConfig()
    {
        ModelLevelConfig.getInstance();//读取备用值
        List<ModelLevelMessage> messages = new List<ModelLevelMessage>();
        // messages is passed by ref and may be replaced by the loader. OnCfgUpdateResult is
        // registered so a later config update reloads the list.
        bool result = FileUtil.loadConfig<List<ModelLevelMessage>>(FILE_NAME, ref messages, OnCfgUpdateResult, false);
        // An empty or null result leaves levelMessages as it was before, including null on the
        // first load.
        if (messages != null && messages.Count > 0)
        {
            levelMessages = new List<ModelLevelMessage>();
            foreach (ModelLevelMessage message in messages)
            {
                // analyzeData has to run before any getter on the message reads its parsed arrays.
                message.analyzeData();
                levelMessages.Add(message);
            }
            // Sort uses CompareTo on levelID, so index i holds the (i+1)th lowest levelID. The
            // 1-based lookups rely on this order.
            levelMessages.Sort();

            //初始化所有关卡状态
            ModelLevelCompleteManager.instance.Init();
        }
    }

    void OnCfgUpdateResult(string cfgName)
    {
        if (cfgName == FILE_NAME)
        {
            // A reload rebuilds the list from scratch and calls ModelLevelCompleteManager.Init
            // again.
            LoadConfig();
        }
    }

    public void PlayGameEndAni()
    {
        if (UI_ModelLevelGamePanel.instance != null)
        {
            UI_ModelLevelGamePanel.instance.PlayGameEndAni();
        }
    }

    /// <summary>
    /// 获得关卡完成星级。
    /// </summary>
    int getLevelStarNumer(int level)
    {
        // The level number is 1-based, matching curLevelID.
        int number = ModelLevelCompleteManager.instance.GetStarNum(level);
        return number;
    }

    public void getRewardByItems(List<Item> items)
    {
        foreach (Item item in items)
        {
            Debug.Log("获得物品：" + item.spriteName + "\t" + item.Count + "个。");
            // Each entry is added with its own ID and count, so duplicate items in the list are
            // added more than once.
            ItemManager.instance.AddItem(item.itemId, item.Count);

        }
        // The reward sound plays once per call, even for an empty list.
        ModelLevelUIController.ModelLevelImpl.PlayMusic(PlayMusicID.获得奖励);
    }

    public int getPlayerVipLevel()
    {
        return VIPManager.getVipLevel();
    }

    public int CurLevelID
    {
        get
        {
            return curLevelID;
        }

        set
        {
            curLevelID = value;
        }
    }

    void OnDisable()
    {
    }

    public int getLevelCount()
    {
        return levelMessages.Count;
    }
}
