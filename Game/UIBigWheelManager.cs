/*
 * Keeps the prize wheel's configuration tables in a singleton that survives scene loads, and
 * derives per-version state from them. Awake loads five tables from files whose names match the
 * ones CreateXml and CreateCompetitionXml write. The init overloads then select a competition
 * version: they filter the tiers to that version, pick and save the current tier id, and sum that
 * version's broadcast chances; the forms taking a tier id also fill the free item lists. The wheel
 * view registers itself through RegisterInf from its own Awake, so this Awake must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


[Serializable]
public class CostInfo{
	public UILabel daibi_num;
	public UISprite daibi_sprite;
}
[Serializable]
public class RefreshLine{
	public UILabel refreshNum;
}

/// <summary>
/// 这是转盘的manager类，里面会保存转盘的一些静态数据
/// </summary>
public class UIBigWheelManager : MonoBehaviour {

	/// <summary>
	/// Set by RegisterInf and set back to null by the view's OnDestroy, so it is null while no view
	/// exists.
	/// </summary>
	public UIBigWheelInf mInf;
	public static UIBigWheelManager instance;
	public bool isMusicOn;//是否开始声音，指背景音乐


	[HideInInspector]
	public List<BigWheelConfig> bigWheelConfigList;
	[HideInInspector]
	public List<BigWheelDengColorsConfig> bwdColorsConfigList;//转盘灯颜色配置表
	[HideInInspector]
	public int curCompetition_version;
	/// <summary>
	/// Rebuilt on every init, in the order of bigWheelConfigList, so index 0 is the first matching
	/// row.
	/// </summary>
	[HideInInspector]
	public List<BigWheelConfig> curcompetition_version_bigwheelconfigList;//当前比赛版本中对应的转盘档次表



	/// <summary>
	/// Persisted per version under the key "BigWheelCompetitionVersion." plus the version, e.g.
	/// "BigWheelCompetitionVersion.2" for version 2.
	/// </summary>
	[HideInInspector]
	public int bigWheelCfgId;//当前正在使用的转盘id
	[HideInInspector]
	public List<BigWheelChanceConfig> bigWheelChanceConfigList;//不同星级对应的概率信息



	public bool isUseBroadCast;//是否使用广播功能
	public int BroadCast_MaxTime;//能发送广播的最长消息时长
	[HideInInspector]
	public List<BigWheelBroadCastConfig> bwBroadCastConfigList;
	/// <summary>
	/// Sum of chance over this version's broadcast rows; three rows at the default 100 give 300.
	/// </summary>
	[HideInInspector]
	public float allBroadCastchance;


	[HideInInspector]
	public List<CompetitionConfig> competitionConfigList;//赛事版本配置表
	
	/// <summary>
	/// Filled in the same order as freeitemuseNumList, but the two only line up when both source
	/// strings have the same number of pieces.
	/// </summary>
	[HideInInspector]
	public List<int> freeitemidList;

	[HideInInspector]
	public List<int> freeitemuseNumList;
	



	/// <summary>
	/// 这是生成转盘配置表的函数
	/// </summary>
	[ContextMenu("CreateXml")]
	public void CreateXml()
	{
		Debug.Log("转盘配置信息");
		// Each table is written with a single default-valued row, as a template to edit.
		List<BigWheelConfig> item = new List<BigWheelConfig>();
		BigWheelConfig bwc = new BigWheelConfig();
		item.Add(bwc);
		FileUtil.writeConfigToFile<List<BigWheelConfig>>("BigWheelConfigList", item, false);

		Debug.Log("转盘每颗星时不同的概率配置信息");
		List<BigWheelChanceConfig> chanceitem =new List<BigWheelChanceConfig>();
		BigWheelChanceConfig bwcc = new BigWheelChanceConfig();

		chanceitem.Add(bwcc);

		FileUtil.writeConfigToFile<List<BigWheelChanceConfig>>("BigWheelChanceConfigList", chanceitem, false);

		Debug.Log("转盘灯颜色配置信息");
		List<BigWheelDengColorsConfig> houseitem = new List<BigWheelDengColorsConfig>();
		BigWheelDengColorsConfig bwdc = new BigWheelDengColorsConfig();

		houseitem.Add(bwdc);

		FileUtil.writeConfigToFile<List<BigWheelDengColorsConfig>>("BigWheelDengColorsConfigList", houseitem, false);

		Debug.Log("转盘广播信息");
		List<BigWheelBroadCastConfig> bwbcitem = new List<BigWheelBroadCastConfig>();
		BigWheelBroadCastConfig bbcc = new BigWheelBroadCastConfig();
		
		bwbcitem.Add(bbcc);
		
		FileUtil.writeConfigToFile<List<BigWheelBroadCastConfig>>("BigWheelBroadCastConfigList", bwbcitem, false);
	}

	/// <summary>
	/// 这是生成赛事版本配置表的函数
	/// </summary>
	[ContextMenu("Create赛事版本信息Xml")]
	public void CreateCompetitionXml()
	{
		Debug.Log("赛事版本配置信息");
		List<CompetitionConfig> item = new List<CompetitionConfig>();
		CompetitionConfig bwc = new CompetitionConfig();
		item.Add(bwc);
		FileUtil.writeConfigToFile<List<CompetitionConfig>>("CompetitionConfigList", item, false);
	}

	void Awake()
	{
		// Assigned before anything else, because UIBigWheelInf.Awake calls instance.RegisterInf
		// and would fail on a null instance.
		instance = this;
		DontDestroyOnLoad (gameObject);

		LoadConfigXml ();

		isMusicOn = true;
	}
	void LoadConfigXml()
	{
		// The file names must stay identical to those used in CreateXml and CreateCompetitionXml.
		FileUtil.loadConfig<List<BigWheelConfig>>("BigWheelConfigList",ref bigWheelConfigList,false);
		FileUtil.loadConfig<List<BigWheelChanceConfig>>("BigWheelChanceConfigList",ref bigWheelChanceConfigList,false);
		FileUtil.loadConfig<List<BigWheelDengColorsConfig>>("BigWheelDengColorsConfigList",ref bwdColorsConfigList,false);
		FileUtil.loadConfig<List<BigWheelBroadCastConfig>>("BigWheelBroadCastConfigList",ref bwBroadCastConfigList,false);

		FileUtil.loadConfig<List<CompetitionConfig>>("CompetitionConfigList",ref competitionConfigList,false);
	}
	public static UIBigWheelManager SharedUIBigWheelManager(){
		return instance;
	}

	// Use this for initialization
	void Start () {
	
	}


	public void RegisterInf(UIBigWheelInf inf){
		mInf = inf;
	}



	/// <summary>
	/// 初始化数据
	/// </summary>
	public void init(int cv)
	{
		curCompetition_version = cv;
		//准备所有赛事版本对应的转盘档次表
		MakeCurCompetitionVersionBigWheelConfigList(curCompetition_version);

		//判断当前使用的转盘档次表中的转盘等级
		bigWheelCfgId = int.Parse(PlayerUtils.GetString("BigWheelCompetitionVersion." + curCompetition_version, "-1"));
		// -1 is the default returned when nothing has been saved yet for this version. A saved
		// value that is not a number makes int.Parse throw.
		if(bigWheelCfgId==-1)
		{
			//说明是第一次使用某个赛事版本的转盘
			bigWheelCfgId = curcompetition_version_bigwheelconfigList[0].id;
			PlayerUtils.Save("BigWheelCompetitionVersion." + curCompetition_version,""+bigWheelCfgId);
		}
		




		//加载广播信息
		if(isUseBroadCast)
		{
			// Reset first so that repeated init calls do not keep adding to the previous total.
			allBroadCastchance = 0;
			for(int i=0;i<bwBroadCastConfigList.Count;i++)
			{
				if(bwBroadCastConfigList[i].competition_version==cv)
					allBroadCastchance+=bwBroadCastConfigList[i].chance;
			}
		}
		
	}
	/// <summary>
	/// 这是刷新档次表的函数
	/// </summary>
	/// <param name="cv">Cv.</param>
	/// <param name="bwcondigId">Bwcondig identifier.</param>
	public void init(int cv,int bwcondigId)
	{
		curCompetition_version = cv;
		//准备所有赛事版本对应的转盘档次表
		MakeCurCompetitionVersionBigWheelConfigList(curCompetition_version);

			// Unlike init(cv), this overwrites the saved tier without checking what was stored
			// before.
			bigWheelCfgId = bwcondigId;
			PlayerUtils.Save("BigWheelCompetitionVersion." + curCompetition_version,""+bigWheelCfgId);
			
			//加载赛事配置信息
			int i = 0;
			// Both lists are rebuilt from cv's row, and stay empty when cv has none. A piece such as
			// the empty one in "1,,2" makes int.Parse throw. For example, "3,5" gives [3,5].
			freeitemidList = new List<int>();
			freeitemuseNumList = new List<int>();
			// If several rows match cv, the lists are recreated for each one, so the last matching
			// row wins.
			for(;i<competitionConfigList.Count;i++)
			{
				if(competitionConfigList[i].competition_id!=cv)
					continue;
				string str = competitionConfigList[i].freeitem_ids;
				string[] arr = str.Split(',');
				freeitemidList = new List<int>();
				for(int a=0;a<arr.Length;a++)
				{
					freeitemidList.Add(int.Parse(arr[a]));
				}
				
				string str1 =competitionConfigList[i].freeitem_needNums;
				string[] arr1 = str1.Split(',');
				freeitemuseNumList = new List<int>();
				for(int a=0;a<arr1.Length;a++)
				{
					freeitemuseNumList.Add(int.Parse(arr1[a]));
				}
			}
			
			//加载广播信息
			if(isUseBroadCast)
			{
				allBroadCastchance = 0;
				i = 0;
				for(;i<bwBroadCastConfigList.Count;i++)
				{
					if(bwBroadCastConfigList[i].competition_version==cv)
						allBroadCastchance+=bwBroadCastConfigList[i].chance;
				}
			}
			
		}
	
	/// <summary>
	/// The callers' form (AllStarUI, SelectModelUI, UICalls, GameOverUI, ModelLevelResultHelper):
	/// the version, a tier id and whether that tier replaces the saved one (false or 0 keeps the
	/// saved tier, or the version's first). Either way the free items are loaded as above.
	/// </summary>
	public void init(int cv,int bwcondigId,bool useTier)
	{
		init(cv,bwcondigId,useTier?1:0);
	}
	public void init(int cv,int bwcondigId,int useTier)
	{
		// With 0, init(cv) resolves the saved tier (or the version's first tier), and that id
		// replaces the one passed in before the full init runs. Any other value, such as the 1
		// passed for true, uses the given id directly.
		if(useTier==0)
		{
			init(cv);
			bwcondigId = bigWheelCfgId;
		}
		init(cv,bwcondigId);
	}

	void MakeCurCompetitionVersionBigWheelConfigList(int competition_version)
	{
		// A new list each time, so tiers from a previously selected version do not linger.
		curcompetition_version_bigwheelconfigList = new List<BigWheelConfig>();
		for(int i=0;i<bigWheelConfigList.Count;i++)
		{
			if(bigWheelConfigList[i].competition_version==competition_version)
			{
				curcompetition_version_bigwheelconfigList.Add(bigWheelConfigList[i]);
			}
		}
	}


}
