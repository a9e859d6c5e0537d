/*
 * Describes one level. Most public fields come from the serialized config, and analyzeData parses
 * the reward and condition strings into non-serialized arrays and lists that the getters return.
 * Player progress (status, stars, success and failure counts) is not kept in fields. It is read
 * and written through PlayerUtils under keys built from levelID, so each levelID needs to be
 * unique. getResultStarNum maps a score to stars against _Star_Condition. That array can be
 * ascending, where higher is better, or descending, where lower is better, decided by comparing
 * its first two values. CompareTo orders levels by levelID.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 关卡系统主要信息类。
/// </summary>
[System.Serializable]
public class ModelLevelMessage : System.IComparable
{
    //配置文件
    public int levelID;
    /// <summary>
    /// 关卡类型
    /// </summary>
    public int levelType;

    /// <summary>
    /// 关卡目标控制类：决定关卡中，游戏规则。
    /// </summary>
    public int levelTargetID;

    public int UILevelType;
    /// <summary>
    /// 图标精灵名称。
    /// </summary>
    public string iconSpriteName;

    /// <summary>
    /// 目标行动描述。
    /// </summary>
    public string targetDescription;

    /// <summary>
    /// 要求体力消耗。
    /// </summary>
    public int physicalConsumption;//暂时没用

    /// <summary>
    /// 关卡信息。
    /// </summary>
    public string description;//暂时没用

    /// <summary>
    /// 关卡难度值。
    /// </summary>
    public int degree;//暂时没用

    /// <summary>
    /// 开启本关所需要总星数
    /// </summary>
    public int open_need_starNum;

    /// <summary>
    /// 获得单位描述
    /// </summary>
    public string Unit;

    public int UILevelTaskType;

    /// <summary>
    /// 星级要求
    /// </summary>
    public string Star_Condition_Str;

    /// <summary>
    /// 星级奖励
    /// </summary>
    public string Star_Reward_Str;

    /// <summary>
    /// 礼包奖励
    /// </summary>
    public string Gift_Package_Reward_Str;

    /// <summary>
    /// 关卡奖励
    /// </summary>
    public string level_reward_items_Str;

    /// <summary>
    /// 关卡奖励几率
    /// </summary>
    public string level_reward_probability_Str;

    /// <summary>
    /// VIP奖励。
    /// </summary>
    public string VIP_Reward_Str;

    /// <summary>
    /// 完成游戏的方式。
    /// </summary>
    public int completeType;

    /// <summary>
    /// 游戏时间 0：无限时。
    /// </summary>
    public int limitTime;

    /// <summary>
    /// 游戏有效值。
    /// </summary>
    public int minNumber;//可能没用
    /// <summary>
    /// 移动圈数
    /// </summary>
    public int completeCircle;
    /// <summary>
    /// 目标值
    /// </summary>
    public float targetValue;

    public string gameTweenIconSprite;

    /// <summary>
    /// 跳转目的地
    /// </summary>
    public int skipMapID;

    /// <summary>
    /// 星级奖励列表  有三个
    /// </summary>
    [System.NonSerialized]
    private List<Item>[] _Star_Reward;

    /// <summary>
    /// 礼包奖励列表，有一个
    /// </summary>
    [System.NonSerialized]
    private List<Item> _Gift_Package_Reward;

    /// <summary>
    /// VIP奖励
    /// </summary>
    [System.NonSerialized]
    private List<Item>[] _VIP_Reward;

    /// <summary>
    /// 星级要求分数
    /// </summary>
    [System.NonSerialized]
    private int[] _Star_Condition;

    /// <summary>
    /// 关卡奖励加上几率
    /// </summary>
    [System.NonSerialized]
    private Dictionary<Item, int> _Level_Reward;

    /// <summary>
    /// 为特殊模式需要记录的值
    /// </summary>
    [System.NonSerialized]
    private int numberOfCoundGameOver;   //关卡类型/5时候的数值

    //玩家数据
    /// <summary>
    /// 玩家此关的状态。
    /// </summary>
    public LevelStatue mStatue
    {
        get
        {
            // The key depends only on levelID, so two levels sharing an ID would share their saved
            // status.
            return (LevelStatue)PlayerUtils.GetInt("game_level_statue_" + levelID, 0);
        }
        set
        {
            PlayerUtils.Save("game_level_statue_" + levelID, (int)value);
        }
    }

    /// <summary>
    /// 获得几星
    /// </summary>
    public int star
    {
        get
        {
            // The stored star count defaults to 0 for a level that has never been played.
            return PlayerUtils.GetInt("game_level_start_" + levelID, 0);
        }
        set
        {
            PlayerUtils.Save("game_level_start_" + levelID, value);
        }
    }

    /// <summary>
    /// 成功次数
    /// </summary>
    public int successTimes
    {
        get
        {
            return PlayerUtils.GetInt("level_success_" + levelID, 0);
        }
        set
        {
            PlayerUtils.Save("level_success_" + levelID, value);
        }
    }

    /// <summary>
    /// 失败次数
    /// </summary>
    public int failedTimes
    {
        get
        {
            return PlayerUtils.GetInt("level_failed_" + levelID, 0);
        }
        set
        {
            PlayerUtils.Save("level_failed_" + levelID, value);
        }
    }

    /// <summary>
    /// 完成描述
    /// </summary>
    public string finishDescription = "";

    /// <summary>
    /// mapIcon
    /// </summary>
    public string mapIconSprite = "";

    /// <summary>
    /// 通关经验
    /// </summary>
    public int expSuccess = 100;

    /// <summary>
    /// 失败经验
    /// </summary>
    public int expFailed = 20;

    /// <summary>
    /// 重复经验
    /// </summary>
    public int expRepeat = 70;

    /// <summary>
    /// 分析所有数据
    /// </summary>
    public void analyzeData()
    {
        // Every non-serialized field stays null until this runs, and the getters return those
        // fields as they are.
        _Star_Reward = ModelLevelUtil.ChangeStringToItemListArray(Star_Reward_Str);
        _VIP_Reward = ModelLevelUtil.ChangeStringToItemListArray(VIP_Reward_Str);
        _Gift_Package_Reward = ModelLevelUtil.ChangeStringToItems(Gift_Package_Reward_Str);
        // "100#200#300" becomes [100, 200, 300]. int.Parse throws a FormatException on any piece
        // that is not a number.
        string[] _starConditionArray = Star_Condition_Str.Split('#');
        _Star_Condition = new int[_starConditionArray.Length];
        for (int i = 0; i < _Star_Condition.Length; i++)
        {
            _Star_Condition[i] = int.Parse(_starConditionArray[i]);
        }
        List<Item> items = ModelLevelUtil.ChangeStringToItems(level_reward_items_Str);
        List<int> ps = ModelLevelUtil.ChangeStringToIntList(level_reward_probability_Str);
        _Level_Reward = new Dictionary<Item, int>();
        // Items and probabilities are paired by position, so the probability list needs at least
        // as many entries as the item list.
        for (int i = 0; i < items.Count; i++)
        {
            _Level_Reward.Add(items[i], ps[i]);
        }
    }

    /// <summary>
    /// getResultStarNum sets this for positive scores only.
    /// </summary>
    public int number;//临时记录分数

    /// <summary>
    /// 获得结束关卡需要的
    /// </summary>
    public int getFinishGameNumber()
    {
        // Level type 10 finishes on circle count. Otherwise a descending set such as 60#45#30
        // returns 30, the third value, and an ascending set such as 100#200#300 returns 100, the
        // first.
        if (levelType == 10)
        {
            return completeCircle;
        }
        else
        {
            if (_Star_Condition[0] > _Star_Condition[1])
            {
                return _Star_Condition[2];
            }
            else
            {
                return _Star_Condition[0];
            }
        }
    }

    /// <summary>
    /// 获得某个星级条件分数。
    /// </summary>
    public int getStartCondition(int star)
    {
        // The star number is 1-based, so star 1 reads index 0.
        return _Star_Condition[star - 1];
    }
    /// <summary>
    /// 获得关卡时间限制。
    /// </summary>
    public int getLimitTime()
    {
        return limitTime;
    }


    /// <summary>
    /// 获得VIP奖励。
    /// </summary>
    public List<Item> getVIPRewardByVIPLevel(int level)
    {
        // With 3 tiers, level 5 is clamped to 3 and reads tier index 2. A level of 0 or below gets
        // a new empty list.
        level = level > _VIP_Reward.Length ? _VIP_Reward.Length : level;

        return level <= 0 ? new List<Item>() : _VIP_Reward[level - 1];
    }

    /// <summary>
    /// 获得单个条件描述
    /// </summary>
    public string getTargetDescription(int starNum)
    {
        // The index is clamped to the range 0 to Length - 1 and uses starNum directly. With 3
        // thresholds, starNum 1 reads index 1 and starNum 5 reads index 2.
        starNum = starNum <= 0 ? 0 : starNum >= _Star_Condition.Length ? _Star_Condition.Length - 1 : starNum;
        // Every "X" in the description is replaced with the chosen threshold.
        return targetDescription.Replace("X", _Star_Condition[starNum].ToString());
    }

    /// <summary>
    /// 获得完整的描述。
    /// </summary>
    public string[] getTargetsDescription()
    {
        string[] descriptionStrings = new string[_Star_Condition.Length];
        for (int i = 0; i < _Star_Condition.Length; i++)
        {
            // Each threshold is followed by the Unit text; 300 with Unit "pts" gives "300pts".
            descriptionStrings[i] = getTargetSimpleMode(_Star_Condition[i]);
        }
        return descriptionStrings;
    }
    /// <summary>
    /// 获得道具精灵名称
    /// </summary>
    public List<string> getLevelRewardSpriteNames()
    {
        List<string> names = new List<string>();
        foreach (var item in _Level_Reward)
        {
            names.Add(item.Key.spriteName);
        }
        return names;
    }

    /// <summary>
    /// 获得完成后星级。
    /// </summary>
    public int getResultStarNum(int score)
    {
        // Scores of zero or less give 0 stars and leave number untouched.
        if (score <= 0)
        {
            return 0;
        }
        number = score;

        // Comparing index 1 needs at least two thresholds. Descending 60#45#30 with score 40 fails
        // 40<=30 and passes 40<=45, giving 2 stars. Ascending 100#200#300 with score 250 fails
        // 250>=300 and passes 250>=200, also giving 2.
        bool _isLowStart = _Star_Condition[0] > _Star_Condition[1];

        if (_isLowStart)
        {
            for (int i = _Star_Condition.Length; i > 0; i--)
            {
                if (score <= _Star_Condition[i - 1])
                {
                    return i;
                }
            }
            return 0;
        }
        else
        {
            for (int i = _Star_Condition.Length; i > 0; i--)
            {
                if (score >= _Star_Condition[i - 1])
                    return i;
            }
            return 0;
        }
    }

    /// <summary>
    /// 获得关卡奖励。
    /// </summary>
    public List<Item> getLevelCompleteReward()
    {
        List<Item> rewards = new List<Item>();
        foreach (KeyValuePair<Item, int> item in _Level_Reward)
        {
            // Each item is rolled on its own, so any number of them, including none, can be
            // returned.
            if (ModelLevelUtil.Probability(item.Value))
            {
                rewards.Add(item.Key);
            }
        }

        return rewards;
    }

    /// <summary>
    /// 构造方法。
    /// </summary>
    public ModelLevelMessage()
    { }

    /// <summary>
    /// 获得单个条件描述
    /// </summary>
    private string getTargetSimpleMode(int target)
    {
        return target + Unit;
    }

    public int CompareTo(object obj)
    {
        ModelLevelMessage message = obj as ModelLevelMessage;
        // Both null and objects of another type throw here.
        if (message == null) throw new System.ArgumentException("obj is not a ModelLevelMessage");
        return this.levelID.CompareTo(message.levelID);
    }

    /// <summary>
    /// 获得星级奖励列表
    /// </summary>
    public List<Item>[] getStarReward()
    {
        // This returns the stored array itself, so changes made by the caller change this level's
        // data.
        return _Star_Reward;
    }

    /// <summary>
    /// 获得礼包奖励列表
    /// </summary>
    public List<Item> getGiftPackageReward()
    {
        return _Gift_Package_Reward;
    }

    public Dictionary<Item, int> getLevelReward()
    {
        return _Level_Reward;
    }

    public int[] getStarCondition()
    {
        return _Star_Condition;
    }

    public List<Item>[] getVIPReward()
    {
        return _VIP_Reward;
    }

}
