/// <summary>
/// The player's level progress. Stars and states are kept per level (ModelLevelMessage's saved
/// values); how far the player has got is the count of levels opened past level 1, held in the four
/// items the screens read it from (item_level, LevelUnlock, CUR_OPEN_LEVEL_ID, CHAPTER), which
/// only this class writes and keeps equal.
/// </summary>
public class ModelLevelCompleteManager
{
    private static ModelLevelCompleteManager s_instance;

    public static ModelLevelCompleteManager instance
    {
        get
        {
            if (s_instance == null) s_instance = new ModelLevelCompleteManager();
            return s_instance;
        }
    }

    private static readonly ItemID[] PROGRESS_ITEMS = { ItemID.item_level, ItemID.LevelUnlock, ItemID.CUR_OPEN_LEVEL_ID, ItemID.CHAPTER };

    /// <summary>
    /// Brings the four progress items in step (at the furthest of them), opens the next level and
    /// puts the player on the map at it.
    /// </summary>
    public void Init()
    {
        int progress = 0;
        foreach (ItemID id in PROGRESS_ITEMS)
        {
            progress = UnityEngine.Mathf.Max(progress, ItemManager.instance.GetItem(id).Count);
        }
        SetProgress(progress);
        ModelLevelManager.instance.CurBearStandAt = progress;
    }

    private int Progress
    {
        get { return ItemManager.instance.GetItem(ItemID.item_level).Count; }
    }

    private void SetProgress(int progress)
    {
        progress = UnityEngine.Mathf.Min(progress, ModelLevelManager.instance.getLevelNumber() - 1);
        foreach (ItemID id in PROGRESS_ITEMS)
        {
            Item item = ItemManager.instance.GetItem(id);
            ItemManager.instance.AddItem(id, progress - item.Count);
        }
        ModelLevelMessage next = ModelLevelManager.instance.getModelLevelMessage(progress + 1);
        if (next.mStatue == LevelStatue.Lock)
        {
            next.mStatue = LevelStatue.Open;
        }
    }

    public int GetStarNum(int level)
    {
        return ModelLevelManager.instance.getModelLevelMessage(level).star;
    }

    /// <summary>The node art of a level on the map (its table's map icon, else its goal icon).</summary>
    public string getMapIcon(int level)
    {
        ModelLevelMessage message = ModelLevelManager.instance.getModelLevelMessage(level);
        return string.IsNullOrEmpty(message.mapIconSprite) ? message.iconSpriteName : message.mapIconSprite;
    }

    /// <summary>The first level not yet opened past: the one the player plays next.</summary>
    public int NextChallengeLevel()
    {
        return Progress + 1;
    }

    public int GetAllStarNumber()
    {
        int stars = 0;
        for (int level = 1; level <= ModelLevelManager.instance.getLevelNumber(); level++)
        {
            stars += GetStarNum(level);
        }
        return stars;
    }

    /// <summary>
    /// Saves a won run of the current level (one with stars): its best stars and, when it opens the
    /// next level, the progress up to it. The result and isLowStart (lower results are better) need
    /// nothing here, as stars rank results; the result panel counts successes and failures.
    /// </summary>
    public void UpdateMessage(int result, int starNum, bool isLowStart, bool isOpenNext)
    {
        int level = ModelLevelManager.instance.CurLevelID;
        ModelLevelMessage message = ModelLevelManager.instance.getModelLevelMessage(level);
        if (starNum <= 0)
        {
            return;
        }
        if (starNum > message.star)
        {
            message.star = starNum;
        }
        message.mStatue = LevelStatue.Complete;
        if (isOpenNext && level > Progress)
        {
            SetProgress(level);
        }
    }
}
