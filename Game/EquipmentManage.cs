/*
 * Loads the equipment and equipment-level config tables into maps keyed by ID and answers queries
 * that join that config with the player's items from ItemManager. Initialize fills both maps
 * before it initializes EquipmentModelManager, and the config update callback reloads the matching
 * table into the same map. Several queries treat 850 as the first equipment ID and 100 as the
 * first role ID, and derive offsets, bit positions and defaults from them. Upgrade counts are
 * stored through PlayerUtils under keys built from an item's current state.
 */
using System.Collections.Generic;

public class EquipmentManage
{
    private const string c_equipment_attrs_name = "equipmentattrs";
    private const string c_equipment_level_name = "equipmentlevelattrs";

    /// <summary>
    /// Keyed by equipmentID; most queries below also use the key as an item ID for ItemManager.
    /// </summary>
    private Dictionary<int, Equipment> equimentMap = new Dictionary<int, Equipment>();
    private Dictionary<int, EquipmentLevel> equipmentLevelMap = new Dictionary<int, EquipmentLevel>();
    private static EquipmentManage s_instance = null;

    public static EquipmentManage instance
    {
        get
        {
            if (s_instance == null)
                s_instance = new EquipmentManage();
            return s_instance;
        }
    }

    public void Initialize()
    {
        loadEquipmentAttrs();
        loadEquipmentLevelAttrs();
        EquipmentModelManager.instance.initialize();
    }

    private void loadEquipmentAttrs()
    {
        List<Equipment> equipmentAttrs = new List<Equipment>();
        // OnCfgUpdateResult may run a load again; an ID already in the map is replaced.
        FileUtil.loadConfig(c_equipment_attrs_name, ref equipmentAttrs, OnCfgUpdateResult, false);
        foreach (Equipment equipmentAttr in equipmentAttrs)
        {
            equipmentAttr.init();
            equimentMap[equipmentAttr.equipmentID] = equipmentAttr;
        }
    }

    private void loadEquipmentLevelAttrs()
    {
        List<EquipmentLevel> levelAttrs = new List<EquipmentLevel>();
        FileUtil.loadConfig(c_equipment_level_name, ref levelAttrs, OnCfgUpdateResult, false);
        foreach (EquipmentLevel levelAttr in levelAttrs)
        {
            levelAttr.init();
            equipmentLevelMap[levelAttr.levelID] = levelAttr;
        }
    }

    /// <summary>
    /// Called by FileUtil with the name of an updated table; a name matching neither table is
    /// ignored.
    /// </summary>
    private void OnCfgUpdateResult(string cfgName)   //更新本地
    {
        if (cfgName.Equals(c_equipment_attrs_name))
        {
            loadEquipmentAttrs();
        }
        else if (cfgName.Equals(c_equipment_level_name))
        {
            loadEquipmentLevelAttrs();
        }
    }

    /// <summary>
    /// Returns the highest equipment ID of at least 850 whose exclusive list contains roleID, or
    /// 850 if none does. The break leaves only the inner loop once a piece matches.
    /// </summary>
    public int getExclusiveEquipmentID(int roleID)
    {
        int id = 850;
        foreach (KeyValuePair<int, Equipment> pair in equimentMap)
        {
            foreach (int r in pair.Value.exclusive)
            {
                if (r == roleID && pair.Value.equipmentID >= id)
                {
                    id = pair.Value.equipmentID;
                    break;
                }
            }
        }

        return id;
    }

    /// <param name="roleID">角色id</param>
    public int getExclusiveEquipID(int roleID)
    {
        // Same search with -1 as floor and not-found result, so any matching ID wins.
        int id = -1;
        foreach (KeyValuePair<int, Equipment> pair in equimentMap)
        {
            foreach (int r in pair.Value.exclusive)
            {
                if (r == roleID && pair.Value.equipmentID >= id)
                {
                    id = pair.Value.equipmentID;
                    break;
                }
            }
        }
        return id;
    }

    public int FindEquipmentOwner(int equipId)
    {
        // Checks roles 100 through 100+count-1 in order and returns the first whose highest
        // exclusive equipment equals equipId. With 5 roles it checks 100 to 104.
        int first = 100;
        int count = RoleManager.instance.getRoleCount();
        for (int i = 0; i < count; ++i)
            if (getExclusiveEquipID(first + i) == equipId)
                return first + i;

        return -1;  //error
    }

    public bool isEquip(int roleID)
    {
        foreach (KeyValuePair<int, Equipment> pair in equimentMap)
        {
            foreach (int r in pair.Value.exclusive)
            {
                if (r == roleID)
                    return true;
            }
        }
        return false;
    }

    public int getEquipmentCount()
    {
        return equimentMap.Count;
    }

    public bool isAllEquip() {
        foreach (KeyValuePair<int, Equipment> pair in equimentMap)
        {
            Item item = ItemManager.instance.GetItem(pair.Value.equipmentID);
            // An empty map makes this true.
            if (item.Count <= 0)
                return false;
        }
        return true;
    }

    public bool isAllMaxLevel() {
        foreach (KeyValuePair<int, Equipment> pair in equimentMap)
        {
            Item item = ItemManager.instance.GetItem(pair.Value.equipmentID);
            // Level 5 counts as the maximum; an empty map returns true.
            if (item.Level < 5)
                return false;
        }
        return true;
    }

    public int getEquipmentOrder(int id)
    {
        // Offset from 850, so 852 gives 2; getEquipmentStream uses the same offset as a bit
        // position.
        return id - 850;
    }

    public Equipment getEquipment(int id)
    {
        // The map indexer throws KeyNotFoundException for an unknown ID.
        return equimentMap[id];
    }

    public EquipmentLevel getEquipmentLevel(int id, int level)
    {
        Equipment equipment = getEquipment(id);
        // level is 1-based, so level 1 reads levelInfoIds[0].
        return equipmentLevelMap[equipment.levelInfoIds[level - 1]];
    }

    public int getEquipmentStream(int role)
    {
        // Role numbers below 100 are shifted into the 100-based range, so 4 becomes 104.
        if (role < 100)
            role += 100;
        int o = 0;
        foreach (KeyValuePair<int, Equipment> pair in equimentMap)
        {
            Item item = ItemManager.instance.GetItem(pair.Key);
            if (item.Count == 0)
                continue;
            foreach (int r in pair.Value.exclusive)
            {
                if (r == role)
                {
                    // Sets one bit per owned exclusive piece: owning 850 and 852 for the role
                    // gives 1 + 4 = 5.
                    o += 1 << (pair.Key - 850);
                    break;
                }
            }
        }
        return o;
    }

    public int getEquipmentItemID(int role)
    {
        if (role < 100)
            role += 100;
        int r = -1;
        // Returns the skillInfoID of the first owned piece exclusive to the role, in dictionary
        // order, or -1.
        foreach (KeyValuePair<int, Equipment> pair in equimentMap)
        {
            Item item = ItemManager.instance.GetItem(pair.Key);
            if (item.Count == 0)
                continue;
            foreach (int r1 in pair.Value.exclusive)
            {
                if (r1 == role)
                {
                    r = pair.Value.skillInfoID;
                    return pair.Value.skillInfoID;
                }
            }
        }
        return r;
    }
    public int getEquipmentItemIDTeach(int role)//paotou 教学
    {
        if (role < 100)
            role += 100;
        int r =-1;
        // Same as getEquipmentItemID but ignores whether the item is owned.
        foreach (KeyValuePair<int, Equipment> pair in equimentMap)
        {
            foreach (int r1 in pair.Value.exclusive)
            {
                if (r1 == role)
                {
                    r = pair.Value.skillInfoID;
                    return pair.Value.skillInfoID;
                }
            }
        }

        return r;
    }

    public void initSkillV2()
    {
        foreach (KeyValuePair<int, Equipment> pair in equimentMap)
        {
            Item item = ItemManager.instance.GetItem(pair.Key);
            SkillV2 skill = SkillConfigManager.getSkill(pair.Value.skillInfoID);
            // The item's level picks the entry from each list, so level 1 uses index 0. This
            // writes into the SkillV2 object returned by SkillConfigManager.
            skill.duration = skill.durationList[item.Level-1];
            skill.cdTime = skill.cdTimeList[item.Level-1];
        }
    }

    public int getCurEquipment()
    {
        List<int> k1 = new List<int>();
        List<int> k2 = new List<int>();
        foreach (KeyValuePair<int, Equipment> pair in equimentMap)
        {
            Item item = ItemManager.instance.GetItem(pair.Key);
            if (item.Level < 5)
                k2.Add(pair.Key);
            if (item.Count <= 0)
                k1.Add(pair.Key);
        }
        // Prefers a random unowned piece, then a random piece below level 5, and falls back to
        // 850. Random.Range with ints excludes the upper bound.
        if (k1.Count > 0)
        {
            int i = UnityEngine.Random.Range(0, k1.Count);
            return k1[i];
        }
        else if (k2.Count > 0)
        {
            int i = UnityEngine.Random.Range(0, k2.Count);
            return k2[i];
        }
        
            return 850;
    }

    public int getEquipmentUpgradeCount(int EquipID)
    {
        Item item = ItemManager.instance.GetItem(EquipID);
        // ID, level and count are joined with no separators, so ID 851 at level 2 with count 1
        // gives "equipment_level_counts_85121". A new level or count reads a fresh value that
        // defaults to 1.
        return PlayerUtils.GetInt("equipment_level_counts_" + EquipID + item.Level + item.Count, 1);
    }

    public void setEquipmentUpgardeCount(int EquipID,int count)
    {
        Item item = ItemManager.instance.GetItem(EquipID);
        PlayerUtils.Save("equipment_level_counts_" + EquipID + item.Level + item.Count, count);
    }
}
