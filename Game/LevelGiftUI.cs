/*
 * Shows the star-reward tiers of one chapter and lets the player claim every tier that the
 * chapter's stars have reached. ShowPage binds the chapter's reward list to the prebuilt item
 * views, sets the title and fills the progress bar from CalLevelStars. GetReward then relies on
 * the curLevel and getStars values that ShowPage left behind, so ShowPage must run first. Claimed
 * tiers are stored per chapter in PlayerUtils as a single count, so tiers are treated as claimed
 * in index order.
 */
using UnityEngine;
using System.Collections.Generic;
public class LevelGiftUI : MonoBehaviour {

	const string Name = "LevelGift";
	private static LevelGiftUI instance;

	private int curLevel;
	//当前章节星星数量
	private int getStars;
	/// <summary>
	/// The chapter's maximum star count is ten levels at three stars each, so it is always 30.
	/// </summary>
	private int starsCount;
	public UILabel labTitle;		//标题
	public List<LevelGiftUIItem> uiItems;	//实例化的子项内容
	
	public UIProgressBar spProgress;
	private List<LevelGiftItem> rewards = null;
	private void Awake()
	{
		instance = this;
	}
	
	public static void Show(int level,int depth = -1)
	{
		UIManager.instance.ShowPanel(Name,3500);
		instance.ShowPage( level);
	}
	//显示界面
	private void ShowPage(int level)
	{
		curLevel = level;
		rewards = LevelGiftManager.getRewardItems (level);
		int all = uiItems.Count;
		LevelGiftItem rd;
		LevelGiftUIItem rc;
		// Expects rewards to hold at least as many entries as uiItems.
		for(int i=0;i<all;i++){
			rd = rewards[i];
			rc = uiItems[i];
			rc.Bind(rd);
		}
		switch(level)
		{
		case 1:
			labTitle.text = "第一章";
			break;
		case 2:
			labTitle.text = "第二章";
			break;
		case 3:
			labTitle.text = "第三章";
			break;
		}

		CalLevelStars (level);
		if (getStars > 0) {
			spProgress.foregroundWidget.gameObject.SetActive (true);
			// For example, 12 of 30 stars gives a bar value of 0.4.
			spProgress.value = getStars * 1.0f / starsCount;
		} else {
			spProgress.foregroundWidget.gameObject.SetActive(false);
			spProgress.value = 0;
		}

	}

	//计算本章节内容
	private void CalLevelStars(int level)
	{
		getStars = 0;
		starsCount = 0;
		// Chapter 2 starts at 10 and reads level ids 11 to 20.
		int start = (level - 1) * 10;
		for(int i=0;i<10;i++){
			ModelLevelMessage mgm = ModelLevelManager.instance.getModelLevelMessage(start+i+1);
			getStars += mgm.star;
			starsCount += 3;
		}
	}

	//领取奖励
	public void GetReward()
	{
		int all  = 0;//可领取的个数
		//计算有多少可以领取
		for (int i =0; i< rewards.Count; i++) {
			// Counts the tiers whose star requirement is met. The first all entries are then
			// treated as earned, which assumes requirements rise with the index.
			if(rewards[i].count <= getStars)
			{
				all ++;
			}
		}

		string str = "";
		for (int i = 0; i < all; i++) {
			//还没有领取
			if(!IsProgressHasCollected(curLevel,i+1))
			{
				LevelGiftItem rd = rewards[i];
				str += "获得 "+rd.showName+" x "+rd.rewardCount+"\n";
				//实际处理
				ItemManager.instance.AddItem(rd.rewardItemId,rd.rewardCount);

				// Stores i+1 as the chapter's progress, so IsProgressHasCollected treats every
				// tier up to it as claimed.
				SetCollectRewardProgress(curLevel,i+1);
			}
		}

		if(!string.IsNullOrEmpty(str))
		{
			UIManager.instance.showAlertTip(str);
		}else{
			// Shown both when nothing is earned and when every earned tier was already claimed.
			UIManager.instance.showAlertTip("暂时没有可领取的奖励！");
		}
	}

	#region 领取记录处理
	//获得当前礼包领取进度
	private int GetCollectRewardProgress(int level)
	{
		var coll = PlayerUtils.GetInt("get_level_gift_reward_"+level+"__",0);
		return coll;
	}
	private void SetCollectRewardProgress(int level,int progress)
	{
		PlayerUtils.Save("get_level_gift_reward_"+level+"__",progress);
	}
	/// <summary>
	/// 是否在领取记录中
	/// </summary>
	/// <returns><c>true</c> if this instance is in the record of collected the specified progress; otherwise, <c>false</c>.</returns>
	/// <param name="progress">Progress.</param>
	private bool IsProgressHasCollected(int level,int progress)
	{
		var has =  GetCollectRewardProgress(level);
		return has >= progress;
	}
	#endregion

	//关闭界面
	public void OnClose()
	{
		UIManager.instance.HidePanel(Name,false);
	}
}
