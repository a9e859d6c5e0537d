/*
 * Lazily loaded singleton for the "model_level_config" file, plus pay and physic constants.
 * getInstance loads the file on first use and falls back to a default-valued object if loading
 * yields nothing. Later update notifications for that name reload it.
 */
using UnityEngine;
using System;

[Serializable]
public class ModelLevelConfig
{
    public const int endLessPayConfigId = 31;
    public const int physicPayConfigId = 30;
    public const int physicAdd = 10;

    public static ModelLevelConfig instance;
    private static void Init()
    {
        LoadModelLevelCfg();
    }

    private static void LoadModelLevelCfg()
    {
        ModelLevelConfig cfg = new ModelLevelConfig();
        FileUtil.loadConfig<ModelLevelConfig>("model_level_config", ref cfg , OnCfgUpgradeResult, false);
        // A null load keeps the current instance, and getInstance's fallback covers that case on
        // first load.
        if (cfg != null)
        {
            instance = cfg;
        }
    }

    static void OnCfgUpgradeResult(string cfgName)
    {
        if (cfgName == "model_level_config")
        {
            LoadModelLevelCfg();
        }
    }

    public static ModelLevelConfig getInstance()
    {
      
            if (instance == null)
            {
                Init();

                if (instance == null)
                    instance = new ModelLevelConfig();
            }
      
        return instance;
    }

    /// <summary>
    /// Writes a default-valued config under the same name the loader reads.
    /// </summary>
    public static void CreateDefaultConfig()
    {
        ModelLevelConfig cfg = new ModelLevelConfig();
        FileUtil.writeConfigToFile("model_level_config", cfg, false);
    }

}
