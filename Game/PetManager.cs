/*
 * Manages the player's pets: it loads pet, food, buff and level tables into m_PetConfigs and a
 * matching array of PetAttribute, maps pet indexes to inventory item ids, and runs feeding,
 * level-up and evolution against ItemManager. Initialize must run first, because LoadData fills
 * the config and attribute arrays that every lookup searches. Pet progress is split between two
 * places. The item's Level holds the pet level, while PetAttribute holds experience and evolution
 * level and is saved after each change. The carried pet id is stored in PlayerUtils under
 * "showPetId", and changing it raises "OnPetEquipChangeEvent".
 */
using System;
using UnityEngine;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 至尊宠物管理类
/// </summary>
public class PetManager : MonoBehaviour {

    private const string PET_LEVEL_CONFIG_FILE_NAME = "petLevelCfg";
    /// <summary>
    /// Pet index n maps to item id n + 31, and ids of 31 or more are treated as already being item
    /// ids. PET_ITEM_ID_END is only used as the exclusive upper bound in TryConvertToPetId.
    /// </summary>
    private const int PET_ITEM_ID_BASE = 31;
    private const int PET_ITEM_ID_END = 49;

    public PetConfigs m_PetConfigs;//宠物配置

    public PetAttribute[] m_PetAttributeArr;//宠物属性
    private int m_SelectedPetId;//标识当前选中的宠物id
    /// <summary>
    /// Has no backing field: the value lives in PlayerUtils, and the getter parses it on each read.
    /// The setter saves and dispatches the event only when the new id differs from the stored one,
    /// so assigning the same id again does nothing.
    /// </summary>
    public int m_OnBoatPetId
    {
        set
        {
            if (m_OnBoatPetId != value)
            {
                // The same mEquipChangeEvent instance is refilled and sent each time, so a
                // listener that keeps the object will see it change on the next switch.
                mEquipChangeEvent.curPetId = value;
                mEquipChangeEvent.prePetId = m_OnBoatPetId;
                PlayerUtils.Save("showPetId", value.ToString());
                GameEventDispatcher.dispatcherEvent("OnPetEquipChangeEvent", mEquipChangeEvent);
            }
        }
        get
        {
            // Returns -1 when no pet has been saved; a stored value that is not a number makes
            // int.Parse throw.
            return int.Parse(PlayerUtils.GetString("showPetId", "-1"));
        }
    }

    private Dictionary<int, PetLevelConfig> levelConfigMap = new Dictionary<int, PetLevelConfig>();
    private OnPetEquipChangeEvent mEquipChangeEvent = new OnPetEquipChangeEvent(-1, -1);

    public PetInf mPetInf;

    void Awake()
    {
        // Backs SharedPetManager(), which other methods here call even on this same instance, so
        // only the most recently awakened PetManager is reachable.
        m_Instance = this;
    }


    public void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 已选中的宠物id
    /// </summary>
    public int GetSelectedPetId()
    {
        return m_SelectedPetId;
    }

    public int GetPetItemId(PetAttribute petAttr)
    {
        return GetPetItemId(petAttr.m_Config.m_PetId);
    }

    /// <summary>
    /// Normalizes either form to an item id. For example, 5 becomes 36, while 36 stays 36.
    /// </summary>
    public int GetPetItemId(int petID)
    {
        if (petID >= PET_ITEM_ID_BASE)
        {
            return petID;
        }
        return petID + PET_ITEM_ID_BASE;
    }

    public Item GetPetItem(PetAttribute petAttr)
    {
        return GetPetItem(petAttr.m_Config.m_PetId);
    }

    public Item GetPetItem(int petId)
    {
        return ItemManager.instance.GetItem(GetPetItemId(petId));
    }

    /// <summary>
    /// The inverse mapping for item ids 31 to 48: 31 gives 0 and 48 gives 17. Any other id,
    /// including 49, gives -1.
    /// </summary>
    public int TryConvertToPetId(int itemId)
    {
        if (itemId >= PET_ITEM_ID_BASE && itemId < PET_ITEM_ID_END)
        {
            return itemId - PET_ITEM_ID_BASE;
        }
        return -1;
    }

    #region pet food process

    // 获取宠物食物
    public PetFood GetPetFoodByFoodId(int foodId)
    {
        // Linear search where the first food with a matching id wins; returns null when none
        // matches.
        foreach (PetFood food in m_PetConfigs.m_PetFoodArr)
        {
            if (food.m_FoodId == foodId) return food;
        }
        return null;
    }

    public PetFood GetPetFoodByItemId(int foodItemId)
    {
        foreach (PetFood food in m_PetConfigs.m_PetFoodArr)
        {
            if (food.m_ItemId == foodItemId) return food;
        }
        return null;
    }


    public Item GetPetFoodItem(PetFood food)
    {
        return GetPetFoodItem(food.m_FoodId);
    }

    public Item GetPetFoodItem(int foodId)
    {
        return ItemManager.instance.GetItem(GetPetFoodByFoodId(foodId).m_ItemId);
    }

    /// <summary>
    /// m_FoodPackByLevel is a comma list of "foodId_count" entries, one per level, starting at
    /// level 1. For example, "1_2,1_5,2_3" with level 2 selects "1_5", giving FoodPack(1, 5). With
    /// level 4 it logs a warning and falls back to the last entry, "2_3". The guard checks only
    /// that the food table is non-empty.
    /// </summary>
    public FoodPack GetPetFoodPack(int petId, int level)
    {
        if (m_PetConfigs.m_PetFoodArr.Length > 0)
        {
            PetConfig config = GetPetConfig(petId);
            string[] foodPackArr = config.m_FoodPackByLevel.Split(',');
            string foodPack = null;
            if (level > foodPackArr.Length)
            {
                Debug.LogWarning("[PetManager.GetFoodPackByLevel]: level does not match foodPackByLevel pet ID: " + petId);
                foodPack = foodPackArr[foodPackArr.Length - 1];
            }
            else
            {
                foodPack = foodPackArr[level - 1];
            }

            string[] foodPackData = foodPack.Split('_');
            int foodId = Convert.ToInt32(foodPackData[0]);
            int count = Convert.ToInt32(foodPackData[1]);
            return new FoodPack(foodId, count);
        }
        Debug.LogError("[PetManager.GetFoodByLevel]: No pet food in pet food list");
        return null;
    }

    #endregion

    #region feed pet

    // 喂养当前宠物
    public FeedResult FeedCurrentPet()
    {
        return FeedPet(m_SelectedPetId);
    }

    /// <summary>
    /// The pet is normalized to its item id first, because the attribute, config and evolution
    /// lookups all compare against item ids.
    /// </summary>
    public FeedResult FeedPet(int petId)
    {
        petId = GetPetItemId(petId);
        Item item = SharedPetManager().GetPetItem(petId);
        PetAttribute petAttr = GetPetAttribute(petId);

        // When a next evolution exists, its required level is a cap: a pet already at that level
        // must evolve before it can be fed again.
        PetEvolutionData data = SharedPetManager().GetNextPetEvoData(petId, petAttr.m_EvoLevel);
        // 已经进阶
        if (data != null && item.Level == data.m_RequiredLevel)
        {
            return FeedResult.EvoLimited;
        }
        //已经满级
        if ((item.Level == petAttr.m_Config.m_MaxLevel && petAttr.m_Exp == petAttr.m_Config.m_ExpByLevel[item.Level - 1]))
        {
            // A pet is full only when it is at max level and its experience equals that level's
            // threshold. This is the state the clamp further down leaves it in.
            return FeedResult.ReachToMaxLevel;
        }

        // The food and amount depend on the current level. Experience is added only after UseItem
        // has actually consumed the whole pack.
        FoodPack foodPack = GetPetFoodPack(petId, item.Level);
        if (UseItem(foodPack.mFood.m_ItemId, foodPack.mCount))
        {
            petAttr.m_Exp += foodPack.mFood.m_Exp * foodPack.mCount;
            // Turns surplus experience into levels. item.Level is read again on each pass, so each
            // threshold is the one for the level just reached. For example, at level 3 with
            // thresholds 100 and then 150, current experience 80 and a pack worth 20 x 5,
            // experience becomes 180. The loop moves to level 4 with 80 left over and stops, since
            // 80 < 150.
            while (petAttr.m_Exp >= petAttr.m_Config.m_ExpByLevel[item.Level - 1])
            {
                petAttr.m_Exp -= petAttr.m_Config.m_ExpByLevel[item.Level - 1];
                if (petAttr.m_Exp >= 0)
                {
                    ItemManager.instance.UpgradeItem(item.itemId, 1);
                }
                else
                {
                    petAttr.m_Exp += petAttr.m_Config.m_ExpByLevel[item.Level - 1];
                }

                // Reaching the evolution cap pins the level to the cap and discards all remaining
                // experience.
                if (data != null)
                {                  
                    if (item.Level >= data.m_RequiredLevel)
                    {
                        ItemManager.instance.UpgradeItemTo(item.itemId, data.m_RequiredLevel);
                        petAttr.m_Exp = 0;
                        break;
                    }
                }

                // Going past max level pins the level to the maximum and fills experience to that
                // level's threshold, which the max-level check above then detects.
                if (item.Level > petAttr.m_Config.m_MaxLevel)
                {
                    ItemManager.instance.UpgradeItemTo(item.itemId, petAttr.m_Config.m_MaxLevel);
                    petAttr.m_Exp = petAttr.m_Config.m_ExpByLevel[item.Level - 1];
                    break;
                }
            }
            petAttr.Save();
        }
        else
        {
            return FeedResult.InsufficientFood;
        }
        return FeedResult.Success;
    }

    #endregion

    #region pet level up

    public int CurPetLevelUpTo(int level)
    {
        return PetLevelUpTo(GetSelectedPetId(), level);
    }

    /// <summary>
    /// Only raises the level, never lowers it, and clamps the target to m_MaxLevel. For example,
    /// with a max of 10, a request for 15 sets level 10. Any level change resets experience to 0.
    /// The return value is the item's level after the change.
    /// </summary>
    public int PetLevelUpTo(int petId, int level)
    {
        petId = GetPetItemId(petId);
        Item _item = SharedPetManager().GetPetItem(petId);
        PetAttribute _petAttr = GetPetAttribute(petId);
        if (_item.Level < level)
        {
            if (level > _petAttr.m_Config.m_MaxLevel)
            {
                ItemManager.instance.UpgradeItemTo(_item.itemId, _petAttr.m_Config.m_MaxLevel);
            }
            else
            {
                ItemManager.instance.UpgradeItemTo(_item.itemId, level);
            }
            _petAttr.m_Exp = 0;
            _petAttr.Save();
        }
        return _item.Level;
    }

    #endregion

    #region pet evolution

    // 获取宠物下一个进阶数据
    public PetEvolutionData GetNextPetEvoData(int petId, int curEvoLevel)
    {
        // m_EvolutionByLevel is a comma list of "requiredLevel_requiredCount" entries, where entry
        // curEvoLevel - 1 describes the step to curEvoLevel + 1. For example, "10_2,20_4" with
        // curEvoLevel 1 gives PetEvolutionData(2, 10, 2). Returns null once the pet is at
        // m_MaxEvoLevel.
        petId = GetPetItemId(petId);
        PetConfig config = GetPetConfig(petId);
        if (curEvoLevel < config.m_MaxEvoLevel)
        {
            string[] evolutionArr = config.m_EvolutionByLevel.Split(',');
            string evolution = evolutionArr[curEvoLevel - 1];
            string[] evolutionData = evolution.Split('_');
            int requireLevel = Convert.ToInt32(evolutionData[0]);
            int requireCount = Convert.ToInt32(evolutionData[1]);
            return new PetEvolutionData(curEvoLevel + 1, requireLevel, requireCount);
        }
        return null;
    }

    /// <summary>
    /// 判断宠物是否可进阶
    /// </summary>
    public bool IsPetEvolvable(int petId)
    {
        // Parses the same entry as GetNextPetEvoData but checks only the level requirement, not
        // the fragment count.
        petId = GetPetItemId(petId);
        Item item = SharedPetManager().GetPetItem(petId);
        PetAttribute petAttr = GetPetAttribute(petId);
        if (petAttr.m_EvoLevel < petAttr.m_Config.m_MaxEvoLevel)
        {
            string[] evolutionArr = petAttr.m_Config.m_EvolutionByLevel.Split(',');
            string evolution = evolutionArr[petAttr.m_EvoLevel - 1];
            string[] evolutionData = evolution.Split('_');
            int requireLevel = Convert.ToInt32(evolutionData[0]);
            return (item.Level >= requireLevel);
        }
        return false;
    }

    // 宠物进阶
    public EvoResult PetEvolve(int petId, EvoMode mode)
    {
        // Checks eligibility first, so data below is non-null whenever it is used.
        petId = GetPetItemId(petId);
        if (!IsPetEvolvable(petId))
        {
            return EvoResult.NonQualified;
        }

        PetAttribute petAttr = GetPetAttribute(petId);
        PetEvolutionData data = GetNextPetEvoData(petId, petAttr.m_EvoLevel);
        // Advanced mode raises the evolution level without spending any fragments.
        if (EvoMode.Advanced == mode)
        {
            petAttr.m_EvoLevel++;
            petAttr.Save();

            // 进阶成功刷新结算面板信息
            if (UIManager.instance.GetPanel("LevelModelResultTipPanel") != null)
            {
                UIManager.instance.GetPanel("LevelModelResultTipPanel").SendMessage("RefreshAfterEvolve", SendMessageOptions.DontRequireReceiver);
            }
            return EvoResult.Success;
        }
        // The normal path spends the pet's upgradeFragmentId item. The count is checked before
        // UseItem, so the result of UseItem is not needed.
        Item item = ItemManager.instance.GetItem((ItemID)GetPetAttribute(petId).m_Config.upgradeFragmentId);

        if (item.Count >= data.m_RequiredCount)
        {
            UseItem(item.itemId, data.m_RequiredCount);
            petAttr.m_EvoLevel++;
            petAttr.Save();

            // 进阶成功刷新结算面板信息
            if (UIManager.instance.GetPanel("LevelModelResultTipPanel") != null)
            {
                UIManager.instance.GetPanel("LevelModelResultTipPanel").SendMessage("RefreshAfterEvolve", SendMessageOptions.DontRequireReceiver);
            }
            return EvoResult.Success;
        }
        return EvoResult.InsufficientPet;
    }

    // 宠物升级到最大进阶
    public EvoResult PetEvolveToMax(int petId)
    {
        // Converts to a pet index, which the lookups below turn back into the same item id.
        if (petId >= PET_ITEM_ID_BASE)
            petId -= PET_ITEM_ID_BASE;

        Item _item = SharedPetManager().GetPetItem(petId);
        PetAttribute _petAttr = GetPetAttribute(petId);
        _petAttr.m_EvoLevel = _petAttr.m_Config.m_MaxEvoLevel;

        ItemManager.instance.UpgradeItemTo(_item.itemId, _petAttr.m_Config.m_MaxLevel);
        // Experience is set to the last ExpByLevel entry, which marks the pet as full according to
        // the check in FeedPet.
        _petAttr.m_Exp = _petAttr.m_Config.m_ExpByLevel[_petAttr.m_Config.m_ExpByLevel.Length - 1];
        _petAttr.Save();

        return EvoResult.Success;
    }

    #endregion

    public void UpdatePetAge(PetAttribute petAttr)
    {
        // Always writes 1, whatever the previous age was.
        petAttr.m_Age = 1;
        petAttr.Save();
    }

    /// <summary>
    /// 获取宠物进阶特技描述
    /// </summary>
    /// <param name="petId"></param>
    /// <param name="evoLevel"></param>
    /// <returns></returns>
    public string GetPetEvoDescription(int petId, int evoLevel)
    {
        // Descriptions are separated by '$', and the first one belongs to evolution level 2. For
        // example, with "a$b", level 2 gives "a" and level 3 gives "b", while levels 1 and 4 give
        // an empty string.
        string[] descriptionArr = GetPetConfig(petId).m_DescriptionOnEvo.Split('$');
        if (evoLevel > 1 && evoLevel <= descriptionArr.Length + 1)
        {
            return descriptionArr[evoLevel - 2].Trim();
        }
        return string.Empty;
    }

    /// <summary>
    /// 初始化并加载宠物数据
    /// </summary>
    /// <param name="inf">特殊操作的实现接口</param>
    public void Initialize(PetInf inf)
    {
        // A missing interface is logged but not fatal, because a default implementation is used
        // instead.
        if (inf == null)
        {
            Debug.LogError("需要提供一个实现接口(PetInf)来完成必要的特殊操作");
            mPetInf = new DefaultPetInfImpl();
        }
        else
        {
            mPetInf = inf;
        }
        // The coroutine runs synchronously up to its only yield, which is after all loading, so
        // the data is ready when Initialize returns.
        StartCoroutine("LoadData");
    }

    public IEnumerator LoadData()
    {
        Debug.Log("LoadPetData");
        int loadPetAtlas = -1;
        // Only a stored "1" counts as loaded, which matches the "1"/"0" values written by
        // IsPetAtlasLoad.
        int.TryParse(PlayerUtils.GetString("lyfisloadpet", "-1"), out loadPetAtlas);
        isPetAtlasLoaded = (loadPetAtlas == 1);
        XmlSerializer serializer = new XmlSerializer(typeof(PetConfigs));
        TextAsset text = Resources.Load("data/petUrlConfig", typeof(TextAsset)) as TextAsset;
        MemoryStream mem = new MemoryStream(text.bytes);
        XmlTextReader reader = new XmlTextReader(mem);
        // With a null resolver, external resources referenced by the XML are not fetched.
        reader.XmlResolver = null;
        m_PetConfigs = (PetConfigs)serializer.Deserialize(reader);
        // These loaders replace the config, food and buff arrays inside the just-deserialized
        // m_PetConfigs, so they must run after the deserialization. The model and reward managers
        // are initialized last, once the tables exist.
        LoadPetConfigList();
        loadPetFootList();
        LoadPetBuffList();
        loadLevelConfig();
        PetModelManager.SharedPetModelManager().Initialize();
        PetRewardManager.SharedPetRewardManager().Initialize();
        yield return 0;
    }

    private void loadLevelConfig()
    {
        List<PetLevelConfig> configList = new List<PetLevelConfig>();
        // OnCfgUpgradeResult is passed as the callback, so the map is rebuilt whenever this config
        // name is reported as updated.
        FileUtil.loadConfig<List<PetLevelConfig>>(PET_LEVEL_CONFIG_FILE_NAME, ref configList, OnCfgUpgradeResult);
        if(configList != null && configList.Count > 0) {
            levelConfigMap.Clear();
            PetLevelConfig cfg;
            int length = configList.Count;
            for(int i = 0; i < length; ++i) {
                cfg = configList[i];
                cfg.Init();
                // The map is cleared and rebuilt only when the new list is non-empty, so an empty
                // load keeps the previous entries. A duplicate id makes Dictionary.Add throw.
                levelConfigMap.Add(cfg.id, cfg);
            }
        }
    }

    public void OnCfgUpgradeResult(string cfgName) {
        if (cfgName == PET_LEVEL_CONFIG_FILE_NAME) {
            loadLevelConfig();
        }
    }

    /// <summary>
    /// 返回唯一PetManager实例
    /// </summary>
    public static PetManager SharedPetManager()
    {
        return m_Instance;
    }
    /// <summary>
    /// Assigned in Awake and read through SharedPetManager(); it stays null until a PetManager has
    /// awakened.
    /// </summary>
    protected static PetManager m_Instance = null;
    private bool isPetAtlasLoaded = false;
    public bool IsPetAtlasLoad
    {
        set
        {
            isPetAtlasLoaded = value;
            // Persists the flag so that LoadData can restore it in a later session.
            PlayerUtils.Save("lyfisloadpet", value ? "1" : "0");
        }
        get
        {
            return isPetAtlasLoaded;
        }
    }

    public bool IsAllPetGot()
    {
        // Assumes the pets occupy consecutive item ids starting at 31. With zero pets it returns
        // true.
        int count = PetCount;
        for (int i = 0; i < count; i++)
        {
            if (ItemManager.instance.GetItem((ItemID)(PET_ITEM_ID_BASE + i)).Count <= 0)
            {
                return false;
            }
        }
        return true;
    }

    public void UnlockAllPet()
    {
        int count = PetCount;
        for (int i = 0; i < count; i++)
        {
            Item item = ItemManager.instance.GetItem((ItemID)(PET_ITEM_ID_BASE + i));
            if (item.Count <= 0)
            {
                // Grants one copy of each unowned pet and raises any pet below its configured
                // starting level up to that level.
                ItemManager.instance.AddItem(item.itemId, 1);
            }
            PetAttribute attr = GetPetAttribute(item.itemId);
            if (item.Level < attr.m_Config.m_InitLevel)
            {
                ItemManager.instance.UpgradeItemTo(item.itemId, attr.m_Config.m_InitLevel);
            }
        }
    }

    public bool isAllMaxGrade()
    {
        // Returns true only when every pet's item is at least at its max level. Like IsAllPetGot,
        // it returns true when there are zero pets.
        for (int i = 0; i < PetCount; i++)
        {
            Item item = ItemManager.instance.GetItem((ItemID)(PET_ITEM_ID_BASE + i));
            PetAttribute attr = GetPetAttribute(item.itemId);
            if (item.Level < attr.m_Config.m_MaxLevel)
            {
                return false;
            }
        }
        return true;
    }

    public PetConfig GetPetConfig(int petId)
    {
        // The argument is normalized before comparing, so a config matches only if its m_PetId is
        // stored as an item id (31 and up). Returns null when no config matches.
        petId = GetPetItemId(petId);
        foreach (PetConfig config in m_PetConfigs.m_PetConfigArr)
        {
            if (config.m_PetId == petId)
            {
                return config;
            }
        }
        return null;
    }

    public PetLevelConfig GetPetLevelConfig(int petId, int petLevel = -1) {
        petId = GetPetItemId(petId);
        // A negative or omitted level means the pet's current item level. levelIds is indexed from
        // level 1, so level 1 reads levelIds[0].
        if(petLevel < 0) {
            petLevel = ItemManager.instance.GetItem(petId).Level;
        }
        PetConfig config = GetPetConfig(petId);
        return GetPetLevelConfig(config.levelIds[petLevel - 1]);
    }

    /// <summary>
    /// A call with a single int argument resolves to this overload, not to the pet overload above,
    /// so it treats the value as a level id. Returns null for an unknown id.
    /// </summary>
    public PetLevelConfig GetPetLevelConfig(int levelId) {
        if (levelConfigMap.ContainsKey(levelId)) {
            return levelConfigMap[levelId];
        }
        return null;
    }

    public PetAttribute GetPetAttribute(int id)
    {
        // Matches on the attribute's config id, so index and item-id forms both find the same
        // attribute.
        id = GetPetItemId(id);
        foreach (PetAttribute attr in m_PetAttributeArr)
        {
            if (attr.m_Config.m_PetId == id)
            {
                return attr;
            }
        }
        return null;
    }

    private void loadPetFootList()
    {
        List<PetFood> fooDataList = new List<PetFood>();
        bool res = FileUtil.loadConfig<List<PetFood>>("petFoodList", ref fooDataList, null);
        Debug.Log("petFood list count " + fooDataList.Count);

        // The food table from this list replaces any food entries that came from the XML.
        m_PetConfigs.m_PetFoodArr = new PetFood[fooDataList.Count];
        for (int i = 0; i < fooDataList.Count; ++i)
        {
            m_PetConfigs.m_PetFoodArr[i] = fooDataList[i];
        }

    }
    void LoadPetConfigList()
    {
        List<PetConfig> petConfigList = new List<PetConfig>();
        bool res = FileUtil.loadConfig<List<PetConfig>>("petConfigList", ref petConfigList, null);

        // The attribute array is built in parallel with the config array, so index i of each
        // describes the same pet.
        m_PetConfigs.m_PetConfigArr = new PetConfig[petConfigList.Count];
        m_PetAttributeArr = new PetAttribute[petConfigList.Count];

        for (int i = 0; i < petConfigList.Count; ++i)
        {
            PetConfig config = petConfigList[i];
            m_PetConfigs.m_PetConfigArr[i] = config;
            config.Init();
            string expByLevel = m_PetConfigs.m_PetConfigArr[i].m_StrExpByLevel;
            // For example, "100,150,200" becomes [100, 150, 200], where ExpByLevel[level - 1] is
            // the experience needed to leave that level. An entry that is not a number makes
            // Convert.ToInt32 throw.
            string[] expArr = expByLevel.Split(',');
            m_PetConfigs.m_PetConfigArr[i].m_ExpByLevel = new int[expArr.Length];
            for (int j = 0; j < expArr.Length; j++)
            {
                m_PetConfigs.m_PetConfigArr[i].m_ExpByLevel[j] = Convert.ToInt32(expArr[j]);
            }
            // Each attribute holds the config object stored at index i of the config array.
            m_PetAttributeArr[i] = new PetAttribute(m_PetConfigs.m_PetConfigArr[i]);
        }
    }

    void LoadPetBuffList()
    {
        List<PetBuff> outputBuffList = new List<PetBuff>();
        bool res = FileUtil.loadConfig<List<PetBuff>>("petBuffList", ref outputBuffList, null);
        Debug.Log("petBuff list count " + outputBuffList.Count);

        m_PetConfigs.m_PetBuffArr = new PetBuff[outputBuffList.Count];
        for (int i = 0; i < outputBuffList.Count; ++i)
        {
            m_PetConfigs.m_PetBuffArr[i] = outputBuffList[i];
        }

    }

    /// <summary>
    /// serializer petconfigs to xml
    /// for read config file only
    /// </summary>
    void SerializerPetConfigs()
    {
        // Writes the current m_PetConfigs as XML to petConfig.xml under the streaming assets path.
        XmlSerializer serializer = new XmlSerializer(typeof(PetConfigs));
        TextWriter textWriter = new StreamWriter(Application.streamingAssetsPath + @"/petConfig.xml");
        serializer.Serialize(textWriter, m_PetConfigs);
        textWriter.Close();

    }

    /// <summary>
    /// 通过id获取道具的方法
    /// </summary>
    public Item GetItemById(ItemID itemId)
    {
        // These item helpers forward directly to ItemManager.instance without touching any pet
        // state.
        return GetItemById((int)itemId);
    }

    public Item GetItemById(int itemId)
    {
        return ItemManager.instance.GetItem(itemId);
    }

    public void AddItem(Item item, int num = 1)
    {
        ItemManager.instance.AddItem(item.itemId, num);
    }

    public void AddItem(int itemId, int num = 1)
    {
        ItemManager.instance.AddItem(itemId, num);
    }

    public void AddItem(ItemID itemId, int num = 1)
    {
        ItemManager.instance.AddItem(itemId, num);
    }

    /// <summary>
    /// 使用道具的方法
    /// </summary>
    public bool UseItem(Item item, int num = 1)
    {
        return ItemManager.instance.UseItem(item.itemId, num);
    }

    public bool UseItem(ItemID itemId, int num = 1)
    {
        return ItemManager.instance.UseItem((int)itemId, num);
    }

    /// <summary>
    /// 使用道具的方法
    /// </summary>
    public bool UseItem(int itemId, int num = 1)
    {
        return ItemManager.instance.UseItem(itemId, num);
    }

    /// <summary>
    /// 克隆一个新道具
    /// </summary>
    public Item CloneItem(int itemId, int num = 0)
    {
        return ItemManager.instance.CloneItem(itemId, num);
    }

    public int PetCount
    {
        get
        {
            // The count comes from the deserialized config, not from the length of the loaded
            // config list, and the all-pets loops rely on it.
            return m_PetConfigs.m_TotalPetCount;
        }
    }

    /// <summary>
    /// 使用校验的宠物，当扮演的宠物已经消耗或者模型文件丢失时调用校验
    /// </summary>
    public void UseValidatePet()
    {
        int count = PetCount;
        int petId;
        int newPetId = -1;
        for (int i = 0; i < count; i++)
        {
            // newPetId is an item id, as every other writer of m_OnBoatPetId stores. It stays -1 if
            // no owned pet has a model.
            petId = i + PET_ITEM_ID_BASE;
            // Pets are tried in item-id order, and the first one that both has a model and is
            // owned is chosen.
            if (PetModelManager.SharedPetModelManager().HasPetModel(petId) && ItemManager.instance.GetItem(petId).Count > 0)
            {
                newPetId = petId;
                break;
            }
        }
        m_OnBoatPetId = newPetId;
        Debug.LogError("宠物模型丢失，更改携带宠物为：" + newPetId);
    }
}
