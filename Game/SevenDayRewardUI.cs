/*
 * Shows a seven-day login reward panel and grants each day's reward. getLoginDay decodes a
 * PlayerPrefs record shaped "day_count_flag", advances the count when the stored day of month
 * differs from today, and caps it at 7. Show then lights arrows and fills rows from coinNum, but
 * only while today's reward is unclaimed. OnSure writes the record back with flag 1 before
 * granting coinNum[loginDay - 1].
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SevenDayRewardUI :MonoBehaviour {

	public static SevenDayRewardUI self;
	public GameObject[] items;

	// 填充数据
	public List<sevenItemData> m_listSevenItemData;

	void Awake(){
		self = this;
	}

    void OnEnable() {
        Show();
    }

	public void Show(){

		getLoginDay ();
		if(isGet){
			
		}else {

			for(int i=0; i<items.Length;i++){

				// Rows whose index is below loginDay get an arrow, so loginDay 3 lights rows 0, 1
				// and 2.
				if(loginDay > i){
					items[i].transform.FindChild("arrow").gameObject.SetActive(true);
				}else{
					items[i].transform.FindChild("arrow").gameObject.SetActive(false);
				}

			}
			refreshData();

		}

	}
	public void refreshData(){
		for (int i=0;i< m_listSevenItemData.Count;i++){
			m_listSevenItemData[i].labelNumber.text = coinNum[i][1].ToString();
			m_listSevenItemData[i].spriteNumber.spriteName = ItemManager.instance.GetItem(coinNum[i][0]).spriteName;
		}
	}

	//每一天对应的奖励
	private int[][] coinNum =
            new int[][] {
						new int[]{ 2 , 500 },
						new int[]{ 3 , 3 },
						new int[]{ 2 , 1000 },
						new int[]{ 4 , 3 },
						new int[]{ 2 , 2000 },
						new int[]{ 20 , 3 },
						new int[]{ 2 , 5000 },
						};

	private int loginDay = 1;
	private bool isGet = true;



	private void OnSure(){
		//一周内登陆的天数
		if(loginDay < 7){
			
		}else{
			loginDay = 7;
		}
		PlayerPrefs.SetString ("loginDay", MD5Code.Encode (DateTime.Now.Day + "_" + loginDay + "_1"));
		PlayerPrefs.Save ();


		UIManager.instance.HidePanel("SevenDayReward", false);

		// loginDay is 1 to 7 here, so loginDay - 1 picks the row. Element 0 is the item ID and
		// element 1 is the amount.
		ItemManager.instance.AddItem (coinNum [loginDay - 1][0], coinNum [loginDay - 1][1]);

		UIManager.instance.showAlertTip ( "获得" + coinNum [loginDay - 1][1] + ItemManager.instance.GetItem (coinNum [loginDay - 1][0]).name );

		MusicManager.instance.PlayGetReward ();

	}

	private void getLoginDay(){

		
		// The default "-1_0_0" stores day -1, which never matches a real day of month, so a first
		// run gives loginDay 1 and an unclaimed reward.
		string str = MD5Code.Decode(PlayerPrefs.GetString("loginDay", MD5Code.Encode("-1_0_0")));

		string[] datas = str.Split("_"[0]);

		loginDay = int.Parse (datas [1]);
		isGet = true;

		//这个判断是为了跨日的判断，day不等
		if(int.Parse (datas [0]) != DateTime.Now.Day){
			isGet = false;
			// Example: the record "14_3_1" read on the 15th gives loginDay 4 with isGet false.
			loginDay ++;
		}else{
			//当天！！！
			if(int.Parse (datas [2]) == 0)
				isGet = false;
		}

		if(loginDay < 7){
			
		}else{
			loginDay = 7;
		}

	}

	public void onGotNextModel(string id, GameObject obj){
		Destroy(obj);
	}
}

[System.Serializable]
public class sevenItemData:System.Object{
	public UILabel labelNumber;
    public UISprite spriteNumber;
}
