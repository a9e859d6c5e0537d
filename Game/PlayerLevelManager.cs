/*
 * Lazily created singleton that keeps the player's level and experience in PlayerUtils storage and
 * turns a per-level experience table from config into level-ups. The constructor reads the saved
 * values, writes them straight back, then parses the config; the config load is also given
 * OnCfgUpgradeResult, which parses again when a config of the same name is reported. Level and Exp
 * save on every set. ExpUp adds experience and raises at most one level per call, dispatching a
 * PlayerLevelUpEvent and telling the caller whether a level was gained.
 */
using UnityEngine;
using System;

public class PlayerLevelManager
{
    private string PlayerLevelExperience = "playerLevelExperienceCfg";

    private PlayerAttribute mAttribute;
    private static PlayerLevelManager instance;
    /// <summary>
    /// One event object is reused for every level-up; only curLevel is updated before each
    /// dispatch.
    /// </summary>
    private PlayerLevelUpEvent mEvent = new PlayerLevelUpEvent(-1);

    private PlayerLevelManager() {
        if (mAttribute == null) { 
            mAttribute = new PlayerAttribute();
            mAttribute.level = PlayerUtils.GetInt("player_level____", 0);
            mAttribute.experience = PlayerUtils.GetInt("player_experence____", 0);
            Save();
        }

        LoadCfg();
    }

    public static PlayerLevelManager Instance { 
        get {
            if (instance == null) { 
                instance = new PlayerLevelManager();
            }
            return instance;
        }
    }


    private void LoadCfg() { 
        PlayerLevelExpsCfg cfg = new PlayerLevelExpsCfg();
        FileUtil.loadConfig(PlayerLevelExperience, ref cfg, OnCfgUpgradeResult, false);

        if (cfg != null && !string.IsNullOrEmpty(cfg.exps)) {
            mAttribute.levelExps.Clear();
            mAttribute.maxLevel = cfg.maxLevel;
            string exps = cfg.exps;
            // Underscore-separated costs indexed by level, e.g. "100_250_400" gives levelExps
            // [100, 250, 400], so level 1 needs 250; int.Parse throws on an entry that is not a
            // number.
            string[] expStrs = exps.Split('_');
            int size = expStrs.Length;
            for (int i = 0; i < size; i++) { 
                string strExp = expStrs[i];
                int exp = int.Parse(strExp);
                mAttribute.levelExps.Add(exp);
            }
        }
    }

    private void OnCfgUpgradeResult(string cfgName)
    {
        if (cfgName == PlayerLevelExperience) { 
            LoadCfg();
        }
    }

    public int Level { 
        get { return mAttribute.level; }
        set { mAttribute.level = value; Save();}
    }

    public bool isMaxLevel
    {
        get { return Level >= mAttribute.maxLevel; }
    }

    public int Exp { 
        get { return mAttribute.experience; } 
        set { mAttribute.experience = value;  Save();}
    }

    private void Save() { 
        PlayerUtils.Save("player_level____", mAttribute.level);
        PlayerUtils.Save("player_experence____", mAttribute.experience);
    }

    public float ExpProgress {
        get {
            // Fraction toward the next level, e.g. Exp 50 at a level costing 100 gives 0.5.
            return Exp * 1.0f / getLevelExp(Level);
        }
    }

    public void ExpUp(int value, CallBack_Void_B onLevelUp)
    {
        Exp += value;

        int curLevel = Level;
        int curExp = getLevelExp(curLevel);
        // Only one level per call: with cost 100 and Exp 250, the level rises by one and 150
        // carries over even if that already covers the next level.
        if (Exp >= curExp) { 
            Level += 1;
            // Uses the cost captured before Level was raised, so the cost of the level just left
            // is subtracted.
            Exp = Exp - curExp;
            mEvent.curLevel = mAttribute.level;

            GameEventDispatcher.dispatcherEvent(null, mEvent);
            Save();

            if (onLevelUp != null) { 
                onLevelUp(true);
            }
        }
        else
        {
            if (onLevelUp != null)
            {
                onLevelUp(false);
            }
        }
    }

    public int getLevelExp(int level)
    {
        // Levels past the end of the table reuse its last cost, e.g. level 7 with three entries
        // costs the third entry.
        if (level >= mAttribute.levelExps.Count)
        {
            return mAttribute.levelExps[mAttribute.levelExps.Count-1];
        }
        else
        {
            return mAttribute.levelExps[level];
        }
    }

}
