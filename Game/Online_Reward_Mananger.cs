/*
 * Runs a daily online-reward timer. It loads reward tiers from a config file, counts how many
 * rewards were claimed today, and writes the countdown to the next one into remainTime every
 * frame. All counters live in PlayerUtils under keys that embed a string built from today's year,
 * month and day, so they start over each day. Online_Reward_Panel reads remainTime's text to
 * decide whether a claim is allowed, and it calls TrueGetNormalReward and TryeGetDoubleReward to
 * record claims.
 */
using UnityEngine;
using System.Collections.Generic;

public class Online_Reward_Mananger : MonoBehaviour {
	public const string File_Name = "Online_Reward_Config";

	public static string Online_Prefix = "OnlineReward" ;
	public static string Online_Last_Get_Time = "Last_Get_Time";
	public static string Online_Get_Time = "Get_Time";
	public static string Online_Double_Reward = "Get_Double_Reward";

	public UILabel remainTime;
	public GameObject effect;
	public List<OnlineRewardData> rewardDatas;
	public TweenScale m_tweenScale;
	void Awake(){
		rewardDatas = new List<OnlineRewardData> ();

		LoadConfig ();
	}

	public void LoadConfig(){
		List<OnlineRewardData> onlineRewards = new List<OnlineRewardData> ();
		// Each loaded entry is parsed with anaylseData before it is appended to rewardDatas.
		bool ok = FileUtil.loadConfig (File_Name, ref onlineRewards,null);
		foreach(var tmpData in onlineRewards){
			tmpData.anaylseData();
			rewardDatas.Add(tmpData);
		}
	}

	void Update(){
		RefreshTime ();
	}

	public void OnGetReward(){
		var it = ItemManager.instance.GetItem (ItemID.PassCard);
		if (it.Count >= 3) {
			// With three or more PassCards a balloon package is offered first. The reward panel
			// opens only when that offer is not shown or its callback reports false.
			if (!ModelLevelUIController.ModelLevelImpl.ShowBallonPackage (onGetReward2))
				OnGetReward1();
		} else {
			OnGetReward1();
		}
	}

	public void onGetReward2(bool bl){
		if(!bl)
			OnGetReward1 ();
	}

	public void OnGetReward1(){
		GameDataManager.setVal (G_DataType.SAVE_PAY_POS, -18);
		Online_Reward_Panel.Show (this, -1);
	}

	public void TrueGetNormalReward(){
		// Increments today's claim count and restarts the wait from now.
		int tryTime = PlayerUtils.GetInt(Online_Reward_Mananger.GetTime(),0) + 1;
		PlayerUtils.Save (GetTime (), tryTime);
		PlayerUtils.Save (LastGetTime (), System.DateTime.Now.Ticks.ToString ());
	}
	public void TryeGetDoubleReward(){
		
		int tryTime = PlayerUtils.GetInt(Online_Reward_Mananger.GetTime(),0) + 1;
		// Marks the double reward for the next claim index, which is the same key isGetDouble
		// reads.
		PlayerUtils.Save (GetDouble(tryTime), 1);
	}

	public bool isGetDouble(){
		int tryTime = PlayerUtils.GetInt(Online_Reward_Mananger.GetTime(),0) + 1;
		int isGetDouble = PlayerUtils.GetInt (GetDouble(tryTime), 0);//0、没有领取过、1、领取过
		return isGetDouble == 0 ? false : true;
	}

	public void RefreshTime(){
		int tryTime = PlayerUtils.GetInt(Online_Reward_Mananger.GetTime(),0) + 1;
		// tryTime is 1-based; past the last tier, the last tier's wait applies.
		int waitTime = tryTime < rewardDatas.Count ?(rewardDatas[tryTime - 1].time ) : (rewardDatas[rewardDatas.Count - 1].time);
		string lastTime = PlayerUtils.GetString (LastGetTime (),"");
		System.DateTime date;
		if (lastTime != "") {
			date = new System.DateTime(long.Parse(lastTime));
		} else {
			// On the first refresh of a day, the timer starts from now.
			PlayerUtils.Save (LastGetTime (), System.DateTime.Now.Ticks.ToString ());
			date = System.DateTime.Now;
		}
		// The wait is in minutes. A 5-minute wait with 130 seconds elapsed leaves 170 seconds,
		// shown as "02:50". At zero or below, the label is blank and the effect plays.
		int time = waitTime * 60 - (int)(System.DateTime.Now - date).TotalSeconds; 
		remainTime.text = time > 0 ? ((time / 60).ToString ("D2") + ":" + (time % 60).ToString ("D2")) : "";
		if (time <= 0) {
			effect.SetActive(true);
			this.m_tweenScale.enabled = true;
		} else {
			effect.SetActive(false);
			this.m_tweenScale.enabled = false;
		}
	}
	public static string getToday(){
		return System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString() + System.DateTime.Now.Day.ToString();
	}
	public static string LastGetTime(){
		return Online_Prefix + getToday () + Online_Last_Get_Time;
	}
	public static string GetTime(){
		return Online_Prefix + getToday () + Online_Get_Time;
	}
	public static string GetDouble(int number){
		return Online_Prefix + getToday () + Online_Double_Reward + number;
	}
}
