using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The offers of the page before a level (table "propPageCfg", PropPageConfig rows), loaded by
/// Init (DataController at start).
/// </summary>
public class PropPageManager
{
	const string PROP_PAGE_TABLE = "propPageCfg";

	static readonly List<PropPageConfig> configs = new List<PropPageConfig>();

	public static void Init()
	{
		List<PropPageConfig> rows = new List<PropPageConfig>();
		if (FileUtil.loadConfig(PROP_PAGE_TABLE, ref rows, OnCfgUpdateResult, false))
		{
			configs.Clear();
			foreach (PropPageConfig cfg in rows)
			{
				cfg.Init();
				configs.Add(cfg);
			}
		}
	}

	static void OnCfgUpdateResult(string cfgName)
	{
		Init();
	}

	/// <summary>One of the level's offers, picked by weight; null when it has none.</summary>
	public static PropPageConfig getRandomPropConfig(int level)
	{
		List<PropPageConfig> offered = new List<PropPageConfig>();
		int total = 0;
		foreach (PropPageConfig cfg in configs)
		{
			if (cfg.rate > 0 && cfg.IsOfferedOn(level))
			{
				offered.Add(cfg);
				total += cfg.rate;
			}
		}
		if (total <= 0)
			return null;
		int pick = Random.Range(0, total);
		foreach (PropPageConfig cfg in offered)
		{
			pick -= cfg.rate;
			if (pick < 0)
				return cfg;
		}
		return offered[offered.Count - 1];
	}
}
