/*
 * Shows a one-off drop reward panel of four kinds: coins, a random prop, a diamond pack or a pet
 * gift pack. Show opens the panel and calls ShowPage, which first rolls the reward in CalcReward
 * and then lays out the matching root objects in RefreshPage. GetReward, wired to the claim
 * button, grants coins and props at once. The diamond and pet packs go through PaymentManager and
 * close the panel only from a successful callback. The rolled amount, item and drop type are kept
 * in fields, so the claim grants exactly what was displayed.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropBoxUI : MonoBehaviour {
	const string Name = "DropBoxUI";
	/// <summary>
	/// Set in Awake; Show dereferences it, so the panel must have awoken before the first Show.
	/// </summary>
	public static DropBoxUI instance;

	public GameObject rlSingle;		//单奖励显示根节点
	public UISprite spSingleLogo;	//单奖励ICON
	public UILabel  labSingleNum;	//奖励数量
	public UILabel labDesc;			//描述文件

	public GameObject rlDiamondPay;	//钻石不足时显示内容
	public GameObject rlPetGift;	//宠物礼包标签

	private void Awake()
	{
		instance = this;
	}
	/// <summary>
	/// Only Coin and Prop drops set these; other drop types leave the previous roll in place.
	/// </summary>
	private int rewardCount;
	private ItemID itemId;
	private PayPos mPos;
	private DropType mType;
	public static void Show(DropType type,PayPos pos)
	{
		UIManager.instance.ShowPanel(Name,2000);
		instance.ShowPage(type, pos);
	}
	//显示界面
	private void ShowPage(DropType type,PayPos pos)
	{
		mType = type;
		mPos = pos;
		// Rolling must come before refreshing because RefreshPage reads rewardCount and itemId.
		CalcReward();
		RefreshPage();
	}
	//刷新界面
	private void RefreshPage()
	{
		switch(mType)
		{
		case DropType.Coin:
			rlSingle.SetActive(true);
			rlPetGift.SetActive(false);
			rlDiamondPay.SetActive (false);
			spSingleLogo.spriteName = ItemManager.instance.GetItem (ItemID.Coin).spriteName;
			labSingleNum.text = "x"+rewardCount;
			labDesc.text = "恭喜你，可以免费领取幸运大礼包！";
			break;
		case DropType.Prop:
			rlSingle.SetActive(true);
			rlPetGift.SetActive(false);
			rlDiamondPay.SetActive (false);
			spSingleLogo.spriteName = ItemManager.instance.GetItem(itemId).spriteName;
			labSingleNum.text = "x1";
			labDesc.text = "恭喜你，可以免费领取幸运大礼包！";
			break;
		case DropType.Diamond_Pay:
			rlSingle.SetActive (false);
			rlPetGift.SetActive (false);
			rlDiamondPay.SetActive (true);
			labDesc.text = "点击领取即可领取钻石礼包！";
			break;
		case DropType.PetGift:
			rlSingle.SetActive (false);
			rlPetGift.SetActive (true);
			rlDiamondPay.SetActive (false);
			labDesc.text = "点击领取即可领取宠物礼包！";
			break;
		}
	}

	//计算奖励物品类型和数量
	private void CalcReward()
	{
		switch(mType)
		{
		case DropType.Coin:
			// The int overload excludes the upper bound, so the coin count ranges from 90 to 110.
			rewardCount = Random.Range(90,111);
			break;
		case DropType.Prop:
			List<ItemID> ids = new List<ItemID>();
			ids.Add(ItemID.PETBOOK);
			ids.Add(ItemID.Skull);
			ids.Add(ItemID.doubleFireForce);
			ids.Add(ItemID.doubleCoin);
			ids.Add(ItemID.depthBomb);


			// Each of the five items has an equal one-in-five chance.
			itemId = ids[Random.Range(0,ids.Count)];
			break;
		}
	}

	//现在领取
	public void GetReward()
	{
		switch(mType)
		{
		case DropType.PetGift:
			LogSender.SaveIntentPayInfo(PayReason.Because_Free, (int)PayCode.PetGiftbag, -1,-1,mPos,"");
			// The panel stays open until OnGiftResult reports success; a failed payment leaves it
			// showing.
			PaymentManager.instance.StartPayByTag(-1,"petgift",1,OnGiftResult);
			break ;
		case DropType.Coin:
			ItemManager.instance.AddItem(ItemID.Coin,rewardCount);
			UIManager.instance.showAlertTip("获得"+rewardCount+"金币");
			// A separate item copy carrying the granted count is built just for the collection
			// log.
			Item c = ItemManager.instance.CloneItem((int)ItemID.Coin,rewardCount);
			AldeniaManager.instance.logSender.SendCollectInfo(c,PutModuleID.DropBox);
			OnClose();
			break;
		case DropType.Prop:
			ItemManager.instance.AddItem(itemId,1);
			UIManager.instance.showAlertTip("获得1个"+ItemManager.instance.GetItem(itemId).name);
			Item n = ItemManager.instance.CloneItem((int)itemId,1);
			AldeniaManager.instance.logSender.SendCollectInfo(n,PutModuleID.DropBox);
			OnClose();
			break;
		case DropType.Diamond_Pay:
			LogSender.SaveIntentPayInfo(PayReason.Because_Free, (int)PayCode.DiamondBag, -1,-1,mPos,"");
			// OnPayResult closes the panel only when the purchase succeeds.
			PaymentManager.instance.StartBuyItem(-1,(int)ItemID.Diamond,60,OnPayResult);
			break;
		}
	}
	private void OnGiftResult(bool result,int param1,int param2)
	{
		if (result) {
			int all = PetManager.SharedPetManager ().PetCount;
			PetAttribute pet;
			// Pet attribute ids and their item ids both start at 31, so a PetCount of 3 touches
			// 31, 32 and 33.
			for(int i=0;i<all;i++){
				pet = PetManager.SharedPetManager().GetPetAttribute (31+i);
				// Grants one copy of each pet not yet owned, then lifts any pet below its
				// configured starting level.
				if(ItemManager.instance.GetItem((ItemID)(31+i)).Count<=0){
					ItemManager.instance.AddItem((ItemID)(31+i),1);
				}
				if(ItemManager.instance.GetItem((ItemID)(31+i)).Level<pet.m_Config.m_InitLevel){
					ItemManager.instance.UpgradeItemTo((ItemID)(31+i),pet.m_Config.m_InitLevel);
				}
			}
			// A negative id means no pet is on board, so the first pet is placed there.
			if(PetManager.SharedPetManager().m_OnBoatPetId < 0){
				PetManager.SharedPetManager().m_OnBoatPetId = 31;
			}

			OnClose();
		}
	}
	private void OnPayResult(bool result,int param1,int parma2)
	{
		if (result) {
			OnClose();
		}
	}

	public void OnClose()
	{
		UIManager.instance.HidePanel(Name,false);
	}
}
