/*
 * Keeps one UIGuessManager alive across scenes and holds the guessing game's configuration. Awake
 * loads the guess, marquee-colour and broadcast lists from config files, and Start then totals the
 * broadcast weights. init must run after loading and before guessCfgId or the per-version list are
 * read: it filters the guess configs by competition version and restores or saves the chosen
 * config id through PlayerUtils. The small serializable classes only group scene references or
 * config fields for the inspector.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Each of these holder classes only bundles inspector-assigned widget references; they contain no
/// logic.
/// </summary>
[System.Serializable]
public class RewardInfo
{
    public GameObject RewardItem;
    public UILabel RewardName;
    public UILabel NumLabel;
    public GameObject Effects;
}

[System.Serializable]
public class TopInfo
{
    public DaiBiInfo daibiInfo_1;
    public DaiBiInfo daibiInfo_2;
}

[System.Serializable]
public class DaiBiInfo
{
    public UILabel daibi_num;
    public UISprite daibi_sprite;
}

[System.Serializable]
public class PlayerInfo
{
    public GameObject PlayInfoObj;
    public UILabel playerId;
}

[System.Serializable]
public class BigWinPanel
{
    public GameObject BigWinPanelObj;
    public UISprite rewardItemSprite;
    public UILabel rewardItemName;
    public UILabel HintLabel;
}

[System.Serializable]
public class BroadCastPanel
{
    public GameObject BroadCastPanelObj;
    public UILabel showInfo;
}

[System.Serializable]
public class Wheel
{
    public UISprite starsprite;
    public UISprite signsprite;
    public UISprite numsprite;
}
[System.Serializable]
public class BigWheelChanceConfig
{
    public int id;
    public string chances = "";
}
[System.Serializable]
public class BigWheelDengColorsConfig
{
    public int colorid;
    public int r;
    public int g;
    public int b;
    public int a;
}
[System.Serializable]
public class BigWheelBroadCastConfig
{
    public int id;
    public string desc = "";
    public int itemnum;
    public string itemname = "";
    public int chance;
    public int competition_version;
}
public class UIGuessManager : MonoBehaviour {
    public UIGuessInf mInf;
    public static  UIGuessManager instance;
    public bool isMusicOn;
    [HideInInspector]
    public List<GuessConfig> guessConfigList;
    [HideInInspector]
    public List<PaoMaDengColorsConfig> pmdColorsConfigList;
    [HideInInspector]
    public int curCompetition_version;
    [HideInInspector]
    public List<GuessConfig> curcompetition_version_guessconfigList;
    [HideInInspector]
    public int guessCfgId;
    public bool isUseBroadCast;
    public int BroadCast_MaxTime;
    [HideInInspector]
    public List<GuessBroadCastConfig> gBroadCastConfigList;
    /// <summary>
    /// Total of all broadcast chance weights; for example, two entries with chance 20 each give 40.
    /// It is only filled when isUseBroadCast is set.
    /// </summary>
    [HideInInspector]
    public float allchance;
    /// <summary>
    /// Unity runs Awake before Start on the same object, so gBroadCastConfigList is already loaded
    /// when it is summed here.
    /// </summary>
    void Start () {
        if (isUseBroadCast)
        {
            allchance = 0;
            for(int i = 0;i < gBroadCastConfigList.Count;i ++)
            {
                allchance += gBroadCastConfigList[i].chance;
            }
        }
    }

    /// <summary>
    /// Writes one default-valued entry into each file that LoadConfigXml reads, giving editable
    /// templates. It is run from the component's inspector context menu.
    /// </summary>
    [ContextMenu("CreateXml")]
    public void CreateXml()
    {
        Debug.Log("猜大小配置信息");
        List<GuessConfig> temlist = new List<GuessConfig>();
        GuessConfig temcfg = new GuessConfig();
        temlist.Add(temcfg);
        FileUtil.writeConfigToFile<List<GuessConfig>>("GuessConfigList", temlist, false);
        Debug.Log("跑马灯颜色配置信息");
        List<PaoMaDengColorsConfig> temcolorlist = new List<PaoMaDengColorsConfig>();
        PaoMaDengColorsConfig temcolorcfg = new PaoMaDengColorsConfig();
        temcolorlist.Add(temcolorcfg);
        FileUtil.writeConfigToFile<List<PaoMaDengColorsConfig>>("PaoMaDengColorsConfigList", temcolorlist, false);
        Debug.Log("广播信息");
        List<GuessBroadCastConfig> tembroadcastlist = new List<GuessBroadCastConfig>();
        GuessBroadCastConfig temcast = new GuessBroadCastConfig();
        tembroadcastlist.Add(temcast);
        FileUtil.writeConfigToFile<List<GuessBroadCastConfig>>("GuessBroadCastConfigList", tembroadcastlist, false);
    }
    void Awake()
    {
        instance = this;
        // Survives scene loads, so the loaded lists and the selected config id persist between
        // scenes.
        DontDestroyOnLoad(gameObject);
        LoadConfigXml();
        this.isMusicOn = true;
    }
    /// <summary>
    /// The file names must match the ones CreateXml writes.
    /// </summary>
    private void LoadConfigXml()
    {
        FileUtil.loadConfig<List<GuessConfig>>("GuessConfigList", ref guessConfigList, false);
        FileUtil.loadConfig<List<PaoMaDengColorsConfig>>("PaoMaDengColorsConfigList", ref pmdColorsConfigList, false);
        FileUtil.loadConfig<List<GuessBroadCastConfig>>("GuessBroadCastConfigList", ref gBroadCastConfigList, false);
    }

    /// <summary>
    /// Example: with cv = 1 the key is "GuessCompetitionVersion.1". If nothing is stored, the "-1"
    /// default parses to -1, so the first matching config's id is chosen and saved. If no config
    /// matches cv, indexing [0] throws ArgumentOutOfRangeException. A stored non-numeric value
    /// makes int.Parse throw.
    /// </summary>
    public void init(int cv)
    {
        curCompetition_version = cv;
        MakeCurCompetitionVersionGuessConfigList(curCompetition_version);
        guessCfgId = int.Parse(PlayerUtils.GetString("GuessCompetitionVersion." + curCompetition_version,"-1"));
        if(guessCfgId == -1)
        {
            guessCfgId = curcompetition_version_guessconfigList[0].id;
            PlayerUtils.Save("GuessCompetitionVersion." + curCompetition_version, guessCfgId + "");
        }
    }

    /// <summary>
    /// Replaces the previous list on every call and keeps the matching entries in file order.
    /// </summary>
    void MakeCurCompetitionVersionGuessConfigList(int competition_version)
    {
        curcompetition_version_guessconfigList = new List<GuessConfig>();
        for (int i = 0; i < guessConfigList.Count; i++)
        {
            if (guessConfigList[i].competition_version == competition_version)
            {
                curcompetition_version_guessconfigList.Add(guessConfigList[i]);
            }
        }
    }

    public void RegisterInf(UIGuessInf inf)
    {
        mInf = inf;

    }

    /// <summary>
    /// Returns null until some UIGuessManager has run Awake.
    /// </summary>
    public static  UIGuessManager SharedUIGuessManager()
    {
        return instance;
    }

}
