using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 这是转盘的界面 (panel "UIBigWheelMainPanel"), shown after UIBigWheelManager.init has chosen the
/// competition version and the tier (bigWheelCfgId; a tier not in that version falls back to the
/// version's first).
/// <para>
/// A tier's results are the wheel's segments, "itemId_count" each; use_itemids/use_itemnums are the
/// prices of a spin, the first the player can pay is taken. A free item of the competition
/// (freeitemidList, freeitemuseNumList) pays a spin before any price. With neither, the shop opens
/// for the first price's item (OpenShop).
/// </para>
/// <para>
/// The segment is drawn by the weights (chances, one per segment) of the chance row that chancesid
/// names for the tier's current star: the spins since the tier's reward item was last won, saved
/// under "BigWheelManager.&lt;tier id&gt;" (the last row serves every later star). The prize is
/// granted when the wheel stops and shown in RewardInfo; the reward item shows the big win panel
/// and starts the stars again.
/// </para>
/// </summary>
public class UIBigWheelMainPanel : UIBigWheelInf {

	public const string Name = "UIBigWheelMainPanel";
	public static UIBigWheelMainPanel instance;

	public Wheel[] m_Wheels;//转盘上的格子，和档次的results一一对应
	public GameObject m_WheelObj;//转动的转盘
	public UISprite[] m_Lights;//转盘四周的灯
	public CostInfo m_CostInfo;//转一次需要花费的道具
	public TopInfo m_TopInfo;//钻石和花费道具的个数
	public RewardInfo m_RewardInfo;//这一次转到的奖励
	public BigWinPanel m_BigWinPanel;//转到大奖的面板
	public BroadCastPanel m_BroadCastPanel;//广播
	public float WheelTime = 3;//转一次的时间
	public int WheelTurns = 5;//转一次转过的圈数
	[HideInInspector]
	public BigWheelState wheelState;

	private UIBigWheelManager m_Mgr;
	private BigWheelConfig m_Config;
	private List<Item> m_Results;//格子的奖励
	private List<int> m_UseIds;
	private List<int> m_UseNums;
	private int m_Result;//转到的格子
	private float m_WheelTime;
	private float m_BroadCastDaoJiShi;

	void OnEnable()
	{
		instance = this;
		m_Mgr = UIBigWheelManager.SharedUIBigWheelManager();
		m_Config = m_Mgr.curcompetition_version_bigwheelconfigList.Find(c => c.id == m_Mgr.bigWheelCfgId);
		if(m_Config == null)
			m_Config = m_Mgr.curcompetition_version_bigwheelconfigList[0];
		m_Results = ModelLevelUtil.ChangeStringToItems(m_Config.results);
		m_UseIds = ModelLevelUtil.ChangeStringToIntList(m_Config.use_itemids);
		m_UseNums = ModelLevelUtil.ChangeStringToIntList(m_Config.use_itemnums);
		for(int i = 0;i < m_Wheels.Length && i < m_Results.Count;i++)
		{
			m_Wheels[i].starsprite.spriteName = m_Results[i].spriteName;
		}
		wheelState = BigWheelState.Wheelstart;
		m_RewardInfo.RewardItem.SetActive(false);
		m_BigWinPanel.BigWinPanelObj.SetActive(false);
		m_BroadCastPanel.BroadCastPanelObj.SetActive(false);
		m_BroadCastDaoJiShi = Random.Range(0,m_Mgr.BroadCast_MaxTime);
		RefreshInfo();
	}

	//根据已有道具刷新顶部和花费的显示
	private void RefreshInfo()
	{
		m_TopInfo.daibiInfo_1.daibi_sprite.spriteName = ItemManager.instance.GetItem(ItemID.Diamond).spriteName;
		m_TopInfo.daibiInfo_1.daibi_num.text = ""+ItemManager.instance.GetItem(ItemID.Diamond).Count;
		m_TopInfo.daibiInfo_2.daibi_sprite.spriteName = ItemManager.instance.GetItem(m_UseIds[0]).spriteName;
		m_TopInfo.daibiInfo_2.daibi_num.text = ""+ItemManager.instance.GetItem(m_UseIds[0]).Count;
		int free = FreeIndex();
		int itemid = free >= 0 ? m_Mgr.freeitemidList[free] : m_UseIds[Mathf.Max(0,UseIndex())];
		int num = free >= 0 ? m_Mgr.freeitemuseNumList[free] : m_UseNums[Mathf.Max(0,UseIndex())];
		m_CostInfo.daibi_sprite.spriteName = ItemManager.instance.GetItem(itemid).spriteName;
		m_CostInfo.daibi_num.text = ""+num;
	}

	//有足够数量的免费道具的序号，没有则-1
	private int FreeIndex()
	{
		for(int i = 0;i < m_Mgr.freeitemidList.Count;i++)
		{
			if(ItemManager.instance.GetItem(m_Mgr.freeitemidList[i]).Count >= m_Mgr.freeitemuseNumList[i])
				return i;
		}
		return -1;
	}

	//付得起的第一种花费的序号，没有则-1
	private int UseIndex()
	{
		for(int i = 0;i < m_UseIds.Count;i++)
		{
			if(ItemManager.instance.GetItem(m_UseIds[i]).Count >= m_UseNums[i])
				return i;
		}
		return -1;
	}

	private string StarKey()
	{
		return "BigWheelManager." + m_Config.id;
	}

	//开始转的按钮
	public void OnWheelClick()
	{
		if(wheelState == BigWheelState.Wheeling)
			return;
		int free = FreeIndex();
		int use = UseIndex();
		if(free >= 0)
		{
			ItemManager.instance.UseItem(m_Mgr.freeitemidList[free],m_Mgr.freeitemuseNumList[free]);
		}
		else if(use >= 0)
		{
			ItemManager.instance.UseItem(m_UseIds[use],m_UseNums[use]);
		}
		else
		{
			m_Mgr.mInf.OpenShop(m_UseIds[0]);//道具不够，打开商店
			return;
		}
		m_Result = DrawResult();
		m_RewardInfo.RewardItem.SetActive(false);
		m_WheelTime = 0;
		wheelState = BigWheelState.Wheeling;
		RefreshInfo();
	}

	//按当前星级的概率抽出格子
	private int DrawResult()
	{
		List<int> chanceIds = ModelLevelUtil.ChangeStringToIntList(m_Config.chancesid);
		int star = Mathf.Min(PlayerUtils.GetInt(StarKey(),0),chanceIds.Count - 1);
		BigWheelChanceConfig chance = m_Mgr.bigWheelChanceConfigList.Find(c => c.id == chanceIds[star]);
		List<int> weights = ModelLevelUtil.ChangeStringToIntList(chance.chances);
		int all = 0;
		foreach(int w in weights)
			all += w;
		int rnd = Random.Range(0,all);
		for(int i = 0;i < weights.Count;i++)
		{
			rnd -= weights[i];
			if(rnd < 0)
				return i;
		}
		return weights.Count - 1;
	}

	void Update()
	{
		DoBroadCast();
		if(wheelState != BigWheelState.Wheeling)
			return;
		m_WheelTime += Time.unscaledDeltaTime;
		// Turns WheelTurns times and a bit more, slowing down, to stop on the drawn segment.
		float t = Mathf.Min(m_WheelTime / WheelTime,1);
		float angle = (WheelTurns * 360f + 360f * m_Result / m_Results.Count) * (1 - (1 - t) * (1 - t));
		m_WheelObj.transform.localEulerAngles = new Vector3(0,0,-angle);
		int colorcount = m_Mgr.bwdColorsConfigList.Count;
		for(int i = 0;i < m_Lights.Length;i++)
		{
			BigWheelDengColorsConfig c = m_Mgr.bwdColorsConfigList[(i + (int)(m_WheelTime * 10)) % colorcount];
			m_Lights[i].color = new Color(c.r/255f,c.g/255f,c.b/255f,c.a/255f);
		}
		if(t >= 1)
			EndWheel();
	}

	//转盘停下，发放并显示奖励
	private void EndWheel()
	{
		wheelState = BigWheelState.Wheelend;
		Item reward = m_Results[m_Result];
		Item item = ItemManager.instance.AddItem(reward.itemId,reward.Count);
		m_RewardInfo.RewardItem.SetActive(true);
		m_RewardInfo.RewardName.text = item.name;
		m_RewardInfo.NumLabel.text = "x"+reward.Count;
		if(reward.itemId == m_Config.rewarditem_id)
		{
			PlayerUtils.Save(StarKey(),0);
			m_BigWinPanel.rewardItemSprite.spriteName = item.spriteName;
			m_BigWinPanel.rewardItemName.text = item.name;
			m_BigWinPanel.HintLabel.text = "x"+reward.Count;
			m_BigWinPanel.BigWinPanelObj.SetActive(true);
		}
		else
		{
			PlayerUtils.Save(StarKey(),PlayerUtils.GetInt(StarKey(),0) + 1);
		}
		RefreshInfo();
	}

	public void OnBigWinOKClick()
	{
		m_BigWinPanel.BigWinPanelObj.SetActive(false);
	}

	public void OnCloseClick()
	{
		if(wheelState == BigWheelState.Wheeling)
			return;
		UIManager.instance.HidePanel(Name,false);
	}

	//商店：StoreUI的面板，和StoreUI.Show一样在5000层打开
	public override void OpenShop(int itemId)
	{
		UIManager.instance.ShowPanel("StorePanel",5000);
	}

	//广播：这个赛事版本的广播按概率抽一条
	private void DoBroadCast()
	{
		if(!m_Mgr.isUseBroadCast)
			return;
		m_BroadCastDaoJiShi -= Time.deltaTime;
		if(m_BroadCastDaoJiShi > 0)
			return;
		m_BroadCastDaoJiShi = Random.Range(0,m_Mgr.BroadCast_MaxTime);
		float rnd = Random.Range(0f,m_Mgr.allBroadCastchance);
		foreach(BigWheelBroadCastConfig config in m_Mgr.bwBroadCastConfigList)
		{
			if(config.competition_version != m_Mgr.curCompetition_version)
				continue;
			rnd -= config.chance;
			if(rnd < 0)
			{
				m_BroadCastPanel.showInfo.text = "玩家:*******" + Random.Range(1000,9999) + config.desc + config.itemname + "x" + config.itemnum;
				m_BroadCastPanel.BroadCastPanelObj.SetActive(true);
				return;
			}
		}
	}
}
