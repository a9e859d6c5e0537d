/*
 * Shows the online reward offer for the current claim and handles both the normal and the double
 * claim. Show binds the panel to an Online_Reward_Mananger, enables Update and calls
 * RefreshRewards. RefreshRewards picks the tier at today's claim count, fills the reward slots and
 * keeps the shown lists for granting. Update copies the manager's countdown text and hides the
 * countdown once it is blank, and that is what OnClickNormalRewards checks before accepting a
 * claim. A normal claim advances the count and refreshes the offer. A double claim is free the
 * first time ever; after that it costs the tier's cost item, which is bought through
 * PaymentManager when the player has too few.
 */
using UnityEngine;
using System.Collections.Generic;

public class Online_Reward_Panel : MonoBehaviour {

	private const string Name = "Online_Reward_Panel";
	public List<LevelDropItemUI> normalRewards;
	public List<LevelDropItemUI> doubleRewards;
	public UILabel remainTime;
	public GameObject not_get;
	public GameObject yet_get;
	public UILabel m_labelTips;


	public GameObject m_objectFirstTime;
	public GameObject m_objectNotFirst;
	public UILabel m_labelDiomandNumber;
	public UISprite m_spriteCostKind;
	// The groups the panel shows for the next claim (each entry picks one of its groups at random).
	private List<Item> shownRewards;
	private List<Item> shownDoubleRewards;
	private int c_costNumber{
		// This is the same index RefreshRewards uses: today's claim count, clamped to the last
		// tier.
		get{
			int tryTime = PlayerUtils.GetInt(Online_Reward_Mananger.GetTime(),0) + 1;
			if(tryTime > manager.rewardDatas.Count)
				tryTime = manager.rewardDatas.Count;

			return manager.rewardDatas[tryTime - 1].costNumber;
		}
	}

	private int c_costKind{
		get{
			int tryTime = PlayerUtils.GetInt(Online_Reward_Mananger.GetTime(),0) + 1;
			if(tryTime > manager.rewardDatas.Count)
				tryTime = manager.rewardDatas.Count;

			return manager.rewardDatas[tryTime - 1].costItemID;
			
		}
	}
	public void OnClickClose(){
		OnClose ();
	}
	private void OnClose()
	{
		isUpdate = false;
		// Writes the pay-position marker back before hiding.
		GameDataManager.setVal (G_DataType.SAVE_PAY_POS, -3);
		UIManager.instance.HidePanel(Name,false);

	}

	public static void Show(Online_Reward_Mananger manager, int depth = -1)
	{
		if(depth < 0)
		{
			// Without a depth, the panel is placed 100 above the current top panel's z distance.
			depth = (int)Mathf.Abs(UIManager.instance.GetTopPanel().transform.localPosition.z)+100;
		}
		UIManager.instance.ShowPanel(Name,depth);
		_instance.manager = manager;
		// Set after ShowPanel, so any OnEnable reset raised while the panel is shown does not
		// clear it.
		_instance.isUpdate = true;
		_instance.RefreshRewards ();
	}
	public void OnClickDoubleRewards(){
		if (m_isFirst) {
			// The first-time flag is global rather than per day, so only the very first double
			// claim is free.
			m_isFirst = false;
			manager.TryeGetDoubleReward ();
			List<Item> rewards = shownDoubleRewards;
			GetRewards (rewards);
			RefreshDoubleGet ();
		} else
			dealGetDoubleReward ();
	}

	public void OnClickNormalRewards(){
		if (remainTime.gameObject.activeSelf){
			UIManager.instance.showAlertTip ("时间未到，不可领取");
			return;
		}
		// The rewards granted are the group shown for the claim just made.
		manager.TrueGetNormalReward ();
		List<Item> rewards = shownRewards;
		GetRewards (rewards);
		RefreshRewards ();
	}

	private void dealGetDoubleReward(){
		LogSender.SaveIntentPayInfo(PayReason.Because_Free, (int)PayCode.OnlineReward, -1,-1,(PayPos.Online_Reward_Panel),"");
		// Each property call rereads PlayerUtils, and both resolve to the current tier.
		if(ItemManager.instance.UseItem(c_costKind,c_costNumber)){
			// A double claim only sets the flag for the current index; it neither advances the
			// count nor restarts the timer.
			manager.TryeGetDoubleReward ();
			List<Item> rewards = shownDoubleRewards;
			GetRewards (rewards);
			RefreshDoubleGet ();
		} else {
			// On a successful purchase, dealPayBuyResult re-enters here and tries to spend the
			// cost again.
			PaymentManager.instance.StartBuyItem(100,c_costKind,70,dealPayBuyResult);	
		}
	}

	public void dealPayBuyResult(bool isOk,  int param2, int param3){
		if (isOk) {
			dealGetDoubleReward ();
		}
	}

	private void GetRewards(List<Item> rewards){
		string tips = string.Empty;
		foreach(Item item in rewards){
			ItemManager.instance.AddItem(item.itemId,item.Count);
			tips = tips + "获得" + item.name + " " + item.Count + "个！\n";
		}
		UIManager.instance.showAlertTip(tips);
	}

	private void RefreshRewards(){
		// The count is used as a 0-based index, so the first claim of a day shows tier 0; beyond
		// the end of the list, the last tier repeats.
		int tryTime = PlayerUtils.GetInt(Online_Reward_Mananger.GetTime(),0);
		if(tryTime >= manager.rewardDatas.Count)
			tryTime = manager.rewardDatas.Count - 1;
		List<Item> rewards = shownRewards = manager.rewardDatas[tryTime].getRewards ();

		for(int i = 0 ; i < normalRewards.Count;i++){
			if(rewards.Count > i){
				normalRewards[i].rlContent.SetActive(true);
				normalRewards[i].spLogo.spriteName =  ModelLevelUIController.ModelLevelImpl.getSpriteName(rewards[i].itemId);
				normalRewards[i].labNums.text = "X " + rewards[i].Count;
			}else {
				normalRewards[i].rlContent.SetActive(false);
			}
		}

		rewards = shownDoubleRewards = manager.rewardDatas[tryTime].getDoubleRewards ();
		for (int i = 0; i < doubleRewards.Count; i++) {
			if(rewards.Count > i){
				doubleRewards[i].rlContent.SetActive(true);
				doubleRewards[i].spLogo.spriteName =  ModelLevelUIController.ModelLevelImpl.getSpriteName(rewards[i].itemId);
				doubleRewards[i].labNums.text = "X " + rewards[i].Count;
			}else {
				doubleRewards[i].rlContent.SetActive(false);
			}
		}

		RefreshDoubleGet ();
	}

	private void refreshFirstTime(){
		m_objectFirstTime.SetActive( m_isFirst);
		m_objectNotFirst.SetActive( !m_isFirst);
	}

	private bool m_isFirst{
		get{
			// A stored 0 means the free double claim is still available; the setter writes 1 once
			// it is used.
			return PlayerUtils.GetInt("online_first_time",0)==0;
		}
		set{
			PlayerUtils.Save("online_first_time",value? 0:1);
		}
	}

	private void RefreshDoubleGet(){
		refreshFirstTime ();
		m_labelDiomandNumber.text = "X" + c_costNumber;
		m_spriteCostKind.spriteName = ItemManager.instance.GetItem (c_costKind).spriteName;
	}

	void Update(){
		if(isUpdate){
			string sayTime = manager.remainTime.text;
			// A blank manager label means the wait is over, so the tips replace the countdown.
			if (sayTime != "") {
				remainTime.gameObject.SetActive(true);
				remainTime.text = sayTime;
				m_labelTips.gameObject.SetActive(false);
			}else {
				remainTime.gameObject.SetActive(false);
				m_labelTips.gameObject.SetActive(true);
			}
		}
	}

	private static Online_Reward_Panel _instance;
	private bool isUpdate;
	private Online_Reward_Mananger manager;
	void Awake() {
		_instance = this;
	}

	void OnEnable() {
		// Stops Update until Show supplies a manager.
		isUpdate = false;
	}
	public static Online_Reward_Panel instance{
		get{ return _instance;}
	}
	
}
