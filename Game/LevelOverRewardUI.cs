/*
 * Shows the end-of-level rewards in a row and grants them on collect. Each amount is scaled by a
 * multiplier and an addend passed to Show. ShowPage uses the formula for display and OnCollect
 * uses the same formula for granting. Item views are pooled in a static list and reused across
 * shows, with any extras hidden. Closing runs through the LTAnimation outro, whose finish event
 * hides the panel and invokes the close callback given to Show.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelOverRewardUI : MonoBehaviour {
	public const string Name = "LevelOverRewardUI";
	public static LevelOverRewardUI instnce;
	public GameObject objRewardModel;	//奖励模板
	/// <summary>
	/// Static, so pooled views outlive a single panel show; views beyond the current count are
	/// deactivated rather than destroyed.
	/// </summary>
	static List<LevelRewardItemUI> scripts = new List<LevelRewardItemUI>();//脚本实例
	public LTAnimation anima;
	public Transform tranRwardContainer;
	public GameObject vipSprite;
	private CallBack_Void onCloseEvt;
	private bool showWord;
	private List<Item> rewards = new List<Item>();		//标记奖励物品列表
	private bool isFinal;
	public UIButton btnVIP;
	public UIButton btnGet;
	public BoxCollider colliderFull;

	public Vector3 posRight;
	private float itemWidth = 160;
	private float m_rate;
	private float m_number;
	private float lastTime;

	private void Awake()
	{
		instnce = this;
		anima.callback += onAnimaEvent;
	}
	//创建一个奖励ui实例
	//type == 来自何处 0 wave 1 jike
	public static void Show(List<Item> drops,CallBack_Void evt, bool final,float rat,float num,int type = 0,bool showWord = true)
	{
		UIManager.instance.ShowPanel(Name, UIManager.instance.GetTopPanelZ()+500);
		instnce.ShowPage (drops,evt, final,rat,num);
		// Assigned after ShowPage, which does not read it; OnCollect is the reader.
		instnce.showWord = showWord;

	}

	//显示界面
	//rat 乘算系数
	//num 加算系数
	public void ShowPage(List<Item> drops, CallBack_Void evt,bool final,float rat,float num)
	{
		
		this.onCloseEvt = evt;
		this.isFinal = final;
		this.m_rate = rat;
		this.m_number = num;
		CheckButtons();
		lastTime = 0;
		//保存
		rewards = drops;
		//启动逐项显示动画
		if (anima != null) {
			anima.startIntro ();
		}
		//隐藏其他无用的项保存重复利用
		int all = rewards.Count;
		LevelRewardItemUI script;
		Item item;
		for(int i=0;i<all;i++){
			Item currentItem = rewards[i];
			item = ItemManager.instance.GetItem(currentItem.itemId);
			GameObject go;
			if(scripts.Count > i)
			{
				script = scripts[i];
			}else{
				go = GameObject.Instantiate(objRewardModel) as GameObject;
				go.transform.parent = tranRwardContainer;
				go.transform.localScale = Vector2.one;
				script = go.GetComponent<LevelRewardItemUI>();

				scripts.Add(script);
			}
			string sprite = item.spriteName;
			
			// The amount is Count*rate+num, truncated: a count of 10 with rate 1.5 and num 2 shows
			// 17. The row is centred on zero, so three items sit at -160, 0 and 160.
			script.Show(sprite,(int)(currentItem.Count*m_rate+m_number), new Vector3((i-(all-1)/2.0f)*itemWidth,0,0));
		}
		
		for(int i=all;i<scripts.Count;i++){
			scripts[i].gameObject.SetActive(false);
		}
	}

	//检查按钮
	private void CheckButtons()
	{
		// Re-enables the full-screen collider, hides the VIP button and centres the Get button.
		colliderFull.enabled = true;
		{
			btnVIP.gameObject.SetActive(false);
			btnGet.gameObject.transform.localPosition = Vector3.zero;
		}
	}

	public void OnClose()
	{

	}

	public void OnVIP()
	{
		VIPUI.Show(-1,-1);
	}

	//点击领取物品
	public void OnCollect()
	{
		Item item;
		string str = "";
		int count = rewards.Count;
		for(int i=0;i<count;i++){
			item = ItemManager.instance.GetItem(rewards[i].itemId);
			int add = (int)(rewards[i].Count * m_rate + m_number);
			ItemManager.instance.AddItem(item.itemId,add);
			str += "获得"+item.name+" x "+add+"\n";
		}
		if(!string.IsNullOrEmpty(str) && showWord) {
					UIManager.instance.showAlertTip(str);
				}

		if(anima != null)
		{
			anima.startOutro();
		}else{
			UIManager.instance.HidePanel(Name,false);
		}
	}
	public void onAnimaEvent(LTAnimation target, bool intro,bool finish)
	{
		// Only the finish of the outro (intro false) closes the panel and fires the callback.
		if(finish){
			if(!intro)
			{
				UIManager.instance.HidePanel(Name,false);
				
				if(null!=onCloseEvt)
					onCloseEvt();
			}			
		}
	}

}
