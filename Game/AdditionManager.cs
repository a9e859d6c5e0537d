/*
 * Singleton that loads bonus records into a map keyed by id and applies the active bonuses to game
 * values such as score, coins, rewards, prop time and CD, drop chance, boss damage and skill
 * timing. CalcCount gathers the records that currently apply: the current role's level entry, the
 * current rider when included, and the VIP entry. CalcAdditions then folds them through ParseItem
 * into one AdditionCount of rate sums and flat sums. Most Calc methods return value * (1 + rate) +
 * flat, and the CD methods subtract instead. The config reloads whenever FileUtil reports an
 * upgrade under the same name.
 */
using UnityEngine;
using System.Collections.Generic;
public class AdditionManager
{
	/// <summary>
	/// The same name is used for the initial load and to match the upgrade callback in
	/// OnCfgUpgradeResult.
	/// </summary>
	const string CFG_NAME ="additionCfg";
	private static AdditionManager _instance;
	/// <summary>
	/// Created on first access, and the private constructor loads the config at that point.
	/// </summary>
	public static AdditionManager instance{
		get{
			if(_instance == null){
				_instance = new AdditionManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Returns only the player drop bonus from RoleManager and does not include any AdditionItem
	/// totals.
	/// </summary>
	public float ItemDropAddition(){
		float ret = 0;
		ret += RoleManager.instance.PlayerItemDropAdd();
		return ret;
	}

	private Dictionary<int ,AdditionItem> itemMap = new Dictionary<int, AdditionItem>();
	/// <summary>
	/// GetAddition returns this record for any id not in itemMap, and it is the same instance every
	/// time.
	/// </summary>
	private AdditionItem EmptyItem = new AdditionItem(){
		id = -1,
		propTimeType = AdditionType.NONE,
		propCDTimeType = AdditionType.NONE,
		coinAddType = AdditionType.NONE,
		scoreAddType = AdditionType.NONE,
	};

	/// <summary>
	/// Filled by Reset and AddAdition, and read only by the parameterless CalcAdditions overload.
	/// </summary>
	private List<int> additions = new List<int>();

	private AdditionManager(){
		loadCfg();
	}

	/// <summary>
	/// itemMap is cleared only when the new list is non-empty, so an empty or failed load keeps the
	/// previous records. Dictionary.Add throws if two records share an id.
	/// </summary>
	public void loadCfg(){
		List<AdditionItem> cfgs = new List<AdditionItem>();
		FileUtil.loadConfig(CFG_NAME,ref cfgs,OnCfgUpgradeResult);
		if(cfgs != null && cfgs.Count > 0){
			itemMap.Clear();
			int len = cfgs.Count;
			for(int i=0;i<len;i++){
				AdditionItem one = cfgs[i];
				one.Init();
				itemMap.Add(one.id,one);
			}
		}
	}

	private void OnCfgUpgradeResult(string cfgName){
		if(CFG_NAME == cfgName){
			loadCfg();
		}
	}

	public AdditionItem GetAddition(int additionId){
		if(itemMap.ContainsKey(additionId)){
			return itemMap[additionId];
		}else
			return EmptyItem;
	}

	public void Reset(List<int> ids = null){
		additions.Clear();
		if(ids != null){
			additions.AddRange(ids);
		}
	}
	public void AddAdition(int id){
		additions.Add(id);
	}
	//boss伤害加成
	public float GetBossHurtAddionResult(float value){
		// The rate applies before the flat bonus. For 100 with a 20% total and a flat 5, the
		// result is 100 * 1.2 + 5 = 125.
		float ret = value;
		AdditionCount count= CalcCount(true,true);
		ret *= (1 + count.bossHurtRateValue);
		ret += count.bossHurtNumicValue;
		return ret;
	}

	//分数加成
	public float CalcScoreResult(float score){
		float ret = score;
		AdditionCount count= CalcCount(true,true);
		ret *= (1 + count.scoreAddRateValue);
		ret += count.scoreAddNumicValue;

		Item item = ItemManager.instance.GetItem(171);
		// When this item's level is positive, the boosted score is multiplied by (1 + Level), and
		// the total gain over the input is then capped at 5. For a score of 10 with a 50% total at
		// level 1: 15, then 30, and the gain of 20 is cut to 5, giving 15.
		if(item.Level>0){
			ret *= (1 + item.Level);
			ret = Mathf.Min(5f,ret-score) + score;
		}
		return ret;
	}
	//奖励加成
	public float CalcRewardResult(float reward){
		float ret = reward;
		AdditionCount count= CalcCount(true,true);
		ret *= (1 + count.rewardRateValue);
		ret += count.rewardNumicValue;
		return ret;
	}

	/// <summary>
	/// Returns the raw flat reward total with no input value applied.
	/// </summary>
	public float CalcRewardNumicResult(){
		AdditionCount count= CalcCount(true,true);
		return count.rewardNumicValue;
	}

	/// <summary>
	/// Returns the summed reward rate as a fraction, for example 0.2 for "20%".
	/// </summary>
	public float CalcRewardRateResulet(){
		AdditionCount count= CalcCount(true,true);
		return count.rewardRateValue;
	}

	//金币加成
	public float CalcCoinResult(float value){
		float ret = value;
		AdditionCount count= CalcCount(true,true);
		ret *= (1 + count.coinAddRateValue);
		ret += count.coinAddNumicValue;

		Item item = ItemManager.instance.GetItem(170);
		// Same rule as the score bonus: multiply by (1 + Level), then cap the whole gain over the
		// input coin value at 5.
		if(item.Level>0){
			ret *= (1 + item.Level);
			ret = Mathf.Min(5f,ret-value) + value;
		}

		Debug.LogError("金币加成---["+value+"--"+ret+"]__"+ count.coinAddRateValue+"__"+count.coinAddNumicValue);
		return ret;
	}
	private float getCoinMultiple(float coin){
		RoleAttr roleAttr = RoleManager.instance.getRoleAttr(RoleManager.instance.curRoleID);
		Item role = ItemManager.instance.GetItem(roleAttr.ID);
		AdditionItem add = null;
		if(roleAttr.propertyInfos.Count>role.Level - 1){	
			add = instance.GetAddition(roleAttr.propertyInfos[role.Level - 1]);
			if(add.coinAddValue != 0){
				return add.coinAddValue*coin;
			}
		}
		if(roleAttr.propertyInfos.Count>(role.Level+5-1)){	
			add = instance.GetAddition(roleAttr.propertyInfos[role.Level+5-1]);
			if(add.coinAddValue != 0){
				return add.coinAddValue*coin;
			}
		}
		return coin;
	}

	//道具持续时间
	public float CalcPropTimeResult(float value){
		float ret = value;
		AdditionCount count= CalcCount(true,true);
		ret *= (1 + count.propTimeRateValue);
		ret += count.propTimeNumicValue;
		Debug.Log("道具持续时间由 "+value+" 加成到 " +ret);
		return ret;
	}

	/// <summary>
	/// Returns only the flat lettery sum; the rate part is ignored here.
	/// </summary>
	public float CalcLettryFreeResult(){
		AdditionCount count= CalcCount(true,true);
		return count.letteryNumicValue;
	}

	//道具cd时间
	public float CalcPropCDTimeResult(float value){
		float ret = value;
		AdditionCount count= CalcCount(true,true);
		// The rate and flat values shorten the CD and the result is clamped at 0. For 10s with 20%
		// and a flat 1: 10 * 0.8 - 1 = 7. Rate totals of 100% or more give 0.
		ret *= (1 - count.cdTimeRateValue);
		ret -= count.cdTimeNumicValue;
		Debug.Log("道具CD时间由 "+value+" 加成到 " +ret);
		return Mathf.Max(0,ret);
	}

	//宝箱概率加成
	public float CalcDropAddResult(float value){
		float ret = value;
		AdditionCount count= CalcCount(true,true);
		ret *= (1 + count.dropAddRateValue);
		ret += count.dropAddNumicValue;
		Debug.Log("宝箱掉落概率由 "+value+" 加成到 " +ret);
		return ret;
	}

	/// <summary>
	/// Returns only the flat privilege sum.
	/// </summary>
	public float CalcPrivilegeResult(){
		AdditionCount count= CalcCount(true,true);
		return count.privilegeNumicValue;
	}
	
	public SkillV2 CalcSKillAddition(int skillId,OwnerType type){
		SkillV2 skillV2 = SkillConfigManager.getSkill(skillId);
		// Changes below are made on the result of Clone, not on the object getSkill returned.
		SkillV2 ret = skillV2.Clone();
		AdditionCount count = null;
		// Pet excludes the rider's bonus (rider = false); Rider and every other owner type include
		// it.
		switch(type){
		case OwnerType.Pet:
			count= CalcCount(true,false);
			break;
		case OwnerType.Rider:
			count= CalcCount(false,true);
			break;
		default:
			count= CalcCount(true,true);
			break;
		}
		// CD is reduced and clamped at 0. Duration is only increased, so it has no clamp.
		ret.cdTime *=(1 - count.skillCDTimeRateValue);
		ret.cdTime -= count.skillCDTimeNumicValue;
		ret.cdTime = Mathf.Max(0,ret.cdTime);

		ret.duration *= (1 + count.skillDurationTimeRateValue);
		ret.duration += count.skillDurationTimeNumicValue;		
		Debug.Log("技能__"+skillId + "__CD时间由 "+skillV2.cdTime+" 加成到 " +ret.cdTime);
		Debug.Log("技能__"+skillId + "__持续时间由 "+skillV2.duration+" 加成到 " +ret.duration);

		return ret;
	}


	/// <summary>
	/// Builds a list of at most three records. The role record is picked at index Level - 1 of
	/// gamePropertyInfos, so level 1 uses index 0. The role record is skipped when the list is not
	/// longer than that index.
	/// </summary>
	private AdditionCount CalcCount(bool pet,bool rider){
		List<AdditionItem> ret = new List<AdditionItem>();		
		int roleId = RoleManager.instance.curRoleID;
		Item role = ItemManager.instance.GetItem(roleId);

		RoleLevelAttr attr = RoleManager.instance.getRoleLevelAttr(role.itemId,role.Level);

		RoleAttr roleAttr = RoleManager.instance.getRoleAttr(roleId);
		
		Item item = ItemManager.instance.GetItem(roleAttr.ID);
		AdditionItem add = null;
		if(roleAttr.gamePropertyInfos.Count>item.Level - 1){	
			add = GetAddition(roleAttr.gamePropertyInfos[item.Level - 1]);
			ret.Add(add);
		}
		//坐骑
		int riderId = GameDataManager.getCurrentRiderId();
		// The rider record is added only when the caller asks for it and a rider id above 0 is
		// set.
		if(rider && riderId > 0){
			Item riderItem = ItemManager.instance.GetItem(riderId);
			RiderLevelConfig riderCfg = RiderManager.instance.getRiderLevelCfg(riderItem.itemId,riderItem.Level);
			AdditionItem riderAdd = GetAddition(riderCfg.additionId);
			ret.Add(riderAdd);
		}
		// VIP records come from getMessage(-1), and a null message adds nothing.
		if(VIPManager.HasVip()){
			VipMessage vipMsg = VIPManager.getMessage(-1);
			if(vipMsg != null){
				AdditionItem vipAdd = GetAddition(vipMsg.additionId);
				ret.Add(vipAdd);
			}
		}
		return CalcAdditions(ret);
	}

	/// <summary>
	/// Sums an explicit list, as built by CalcCount.
	/// </summary>
	private AdditionCount CalcAdditions(List<AdditionItem> items){
		AdditionCount ret = new AdditionCount();
		int length = items.Count;
		for(int i=0;i<length;i++){
			AdditionItem item = items[i];
			ParseItem(item,ref ret);
		}
		return ret;
	}

	/// <summary>
	/// Sums the ids in additions; unknown ids resolve to EmptyItem.
	/// </summary>
	private AdditionCount CalcAdditions(){
		AdditionCount ret = new AdditionCount();
		int length = additions.Count;
		for(int i=0;i<length;i++){
			AdditionItem item = GetAddition(additions[i]);
			ParseItem(item,ref ret);
		}
		return ret;
	}
	
	/// <summary>
	/// For each bonus, NUMBIC adds the raw value to the flat sum and Rate adds value/100 to the
	/// rate sum. Any other type adds nothing. Rates add rather than compound, so two 10% records
	/// give 0.2.
	/// </summary>
	private void ParseItem(AdditionItem item,ref AdditionCount ret){
		switch(item.propTimeType){
		case AdditionType.NUMBIC:
			ret.propTimeNumicValue += item.propTimeValue;
			break;
		case AdditionType.Rate:
			ret.propTimeRateValue += (item.propTimeValue/100f);
			break;
		}
		switch(item.propCDTimeType){
		case AdditionType.NUMBIC:
			ret.cdTimeNumicValue += item.propCDTimeValue;
			break;
		case AdditionType.Rate:
			ret.cdTimeRateValue += (item.propCDTimeValue/100f);
			break;
		}
		
		switch(item.scoreAddType){
		case AdditionType.NUMBIC:
			ret.scoreAddNumicValue += item.scoreAddValue;
			break;
		case AdditionType.Rate:
			ret.scoreAddRateValue += (item.scoreAddValue/100f);
			break;
		}
		
		switch(item.coinAddType){
		case AdditionType.NUMBIC:
			ret.coinAddNumicValue += item.coinAddValue;
			break;
		case AdditionType.Rate:
			ret.coinAddRateValue += (item.coinAddValue/100f);
			break;
		}
		
		switch(item.skillCDTimeType){
		case AdditionType.NUMBIC:
			ret.skillCDTimeNumicValue += item.skillCDTimeValue;
			break;
		case AdditionType.Rate:
			ret.skillCDTimeRateValue += (item.skillCDTimeValue/100f);
			break;
		}
		
		switch(item.skillDurationType){
		case AdditionType.NUMBIC:
			ret.skillDurationTimeNumicValue += item.skillDurationValue;
			break;
		case AdditionType.Rate:
			ret.skillDurationTimeRateValue += (item.skillDurationValue/100f);
			break;
		}
		
		switch(item.dropAddType){
		case AdditionType.NUMBIC:
			ret.dropAddNumicValue += item.dropAddValue;
			break;
		case AdditionType.Rate:
			ret.dropAddRateValue += (item.dropAddValue/100f);
			break;
		}
		
		switch(item.bossHurtAddType){
		case AdditionType.NUMBIC:
			ret.bossHurtNumicValue += item.bossHurtAddValue;
			break;
		case AdditionType.Rate:
			ret.bossHurtRateValue += (item.bossHurtAddValue/100f);
			break;
		}
		
		switch(item.rewardAddType){
		case AdditionType.NUMBIC:
			ret.rewardNumicValue += item.rewardAddValue;
			break;
		case AdditionType.Rate:
			ret.rewardRateValue += (item.rewardAddValue/100f);
			break;
		}
		
		switch(item.noteAddType){
		case AdditionType.NUMBIC:
			ret.noteNumicValue += item.noteAddValue;
			break;
		case AdditionType.Rate:
			ret.noteRateValue += (item.noteAddValue/100f);
			break;
		}
		
		switch(item.letteryAddType){
		case AdditionType.NUMBIC:
			ret.letteryNumicValue += item.letteryAddValue;
			break;
		case AdditionType.Rate:
			ret.letteryRateValue += (item.letteryAddValue/100f);
			break;
		}
		
		switch(item.doubleAddType){
		case AdditionType.NUMBIC:
			ret.doubleNumicValue += item.doubleAddValue;
			break;
		case AdditionType.Rate:
			ret.letteryRateValue += (item.doubleAddValue/100f);
			break;
		}

		switch(item.privilegeAddType){
		case AdditionType.NUMBIC:
			ret.privilegeNumicValue += item.privilegeAddValue;
			break;
		case AdditionType.Rate:
			ret.privilegeRateValue += (item.privilegeAddValue/100f);
			break;
		}

		switch(item.resurrectionAddType){
		case AdditionType.NUMBIC:
			ret.resurrectionNumicValue += item.resurrectionAddValue;
			break;
		case AdditionType.Rate:
			ret.resurrectionRateValue += (item.resurrectionAddValue/100f);
			break;
		}
	}
}
