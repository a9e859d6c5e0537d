/*
 * Runs the in-game rider skill button. Reset(petId) loads the rider, its skill and skill item, and
 * hides the button for ids below 930 outside guide mode or for unusable riders. Reset(bool, int)
 * counts guide runs and sets isSkillUseable; in guide mode UseSkill then resumes normal time and
 * plays the button intro, or freezes time and offers a purchase. OnBuySkill tries fragments, then
 * coins or diamonds, then real-money payment, and on success grants the rider and re-runs the
 * guide. Update counts down the cooldown fill.
 */
using UnityEngine;

public class UISkillManager
{
	private Item skill;
	private int skillId;
	private Rider rider;
	
	public bool isCDing = false;
	public float cdRemain;
	private float cdTime;
	
	public  UISprite         spLogo;
	private UISprite	     spCDLogo;
	private GameObject       rlLock;
	private bool             isSkillUseable = false;
	
	public   UIButton        button;
	
	private LTAnimation skillAnima;
	
	public UISprite          spFinger;
	
	private bool isGuid = false;
	private bool isFristGuid = false;

	public void Init(UIButton btnSkill, UISprite spLogo, UISprite spCDLogo, UISprite spFinger, GameObject rlLock)
	{
		this.spLogo     = spLogo;
		this.spCDLogo   = spCDLogo;
		this.rlLock     = rlLock;
		this.button     = btnSkill;
		this.spFinger   = spFinger;
		this.spFinger.gameObject.SetActive(false);
		
		Reset( -1 );
		this.button.gameObject.SetActive(false);
	}
	
	public void ShowButton(bool visiable)
	{
		Debug.LogError("ShowButton==="+visiable);
		// With a negative current rider id nothing is looked up and the button stays hidden.
		if(GameDataManager.getCurrentRiderId() < 0)
		{
			button.gameObject.SetActive(false);
			return;
		}
		Rider rider = RiderManager.instance.getRider(GameDataManager.getCurrentRiderId());
		if(rider.useable == 1 && visiable)
		{
			skillId = rider.skillId;
			SkillV2 skillRider = SkillConfigManager.getSkill(skillId);
			skill = ItemManager.instance.GetItem(skillRider.itemID);
			spLogo.spriteName = skill.spriteName;
			spLogo.MakePixelPerfect();
			
			button.gameObject.SetActive(true);
		}
		else
		{
			// While its LTAnimation is in Intro status the button stays active even when it would
			// otherwise hide.
			var btnAni = button.GetComponent<LTAnimation>();
			if(btnAni != null && btnAni.mStatus == LTAnimation.AnimaStatus.Intro)
			{
				button.gameObject.SetActive(true);
			}
			else
			{
				button.gameObject.SetActive(false);
			}
		}
	}
	
	public void SetPet(int petId)
	{
		Reset(petId);
	}

	public void InitIsGuid()
	{
		isGuid = false;
	}
	public void Reset(bool isGuid, int petId)
	{
		this.isGuid = isGuid;
		isFristGuid = false;
		if(isGuid)
		{
			// From the second guide run on, the skill is usable only if the current rider item is
			// held: num 0 gives true, num 1 with count 0 gives false.
			int num = PlayerUtils.GetInt("guid_rider_times", 0);
			PlayerUtils.Save("guid_rider_times", num+1);
			if(isGuid)
			{
				isFristGuid = true;
				GameRunUI.instance.mUISkillManager.button.transform.localPosition = new Vector3(-350, 830, 0);
			}
			if(num >= 1 && ItemManager.instance.GetItem(GameDataManager.getCurrentRiderId()).Count <= 0)
				isSkillUseable = false;
			else isSkillUseable = true;
			ShowButton(true);
		}
		spFinger.gameObject.SetActive(isGuid);
		Reset(petId);
		if(isGuid)
		{
			spFinger.gameObject.SetActive(true);	
		}
	}

	public void Reset( int petId = -1 )
	{
		Debug.LogError("Ret Pet Skill +++" + petId + "__" + isGuid);

		bool isForce = false;
		if(petId < 0)
		{
			petId = GameDataManager.getCurrentRiderId(); 
		}
		else isForce = true;


		// Outside guide mode, ids below 930 get no button; in guide mode any id goes on to the
		// rider lookup.
		if(petId < 930 && !isGuid)
		{
			button.gameObject.SetActive(false);
			return;
		}

		rider = RiderManager.instance.getRider( petId );
		skillId = rider.skillId;
		SkillV2 skillRider = SkillConfigManager.getSkill( skillId );
		skill = ItemManager.instance.GetItem( skillRider.itemID );
		
		if(rider.useable <= 0)
		{
			button.gameObject.SetActive(false);
			return;
		}
		spLogo.spriteName = skill.spriteName;
		if(isGuid)
		{
			GameRunUI.instance.mGuidUI.spLogo.spriteName = skill.spriteName;
			GameRunUI.instance.mGuidUI.spLogo.MakePixelPerfect();
		}
		// Only the remaining time is cleared here; isCDing and the CD fill are left as they were.
		cdRemain = 0;
	}
	
	public void Update(float deltaTime) 
	{
		if( isCDing )
		{
			cdRemain -= deltaTime;
			if( cdRemain > 0 )
			{
				// Example: 2 s left of 8 s gives a fill of 0.25; at or below zero the fill and
				// isCDing are cleared.
				spCDLogo.fillAmount = cdRemain / cdTime;
			}
			else
			{
				cdRemain = 0;
				spCDLogo.fillAmount = 0;
				isCDing = false;
			}
		}
	}
	
	public void StartAnima()
	{
	}
	
	public void StopAnima()
	{
		button.transform.localEulerAngles = Vector3.zero;
	}

	public void UseSkill()
	{
		DebugLog.SendButtonLog(ButtonID.运行界面坐骑图标按钮, "");
		int riderId = GameDataManager.getCurrentRiderId();
		if(rider == null)
		{
			rider = RiderManager.instance.getRider(riderId);
			skillId = rider.skillId;
			SkillV2 skillRid = SkillConfigManager.getSkill(skillId);
			skill = ItemManager.instance.GetItem(skillRid.itemID);
		}
		if( !LTUIInterface.instance.IsGameRunState() ) return;
		
		if (GameDataManager.getVali(G_DataType.I_PositionFC, false) == 1)
		{
			UIManager.instance.showAlertTip("坐骑暂时不可用");
			return;
		}
		
		
		if( isGuid )
		{
			// Holding the rider item or having isSkillUseable lets the guide finish: normal speed,
			// finger and guide hidden, intro played.
			if( (riderId > 0 && ItemManager.instance.GetItem( riderId ).Count > 0) || isSkillUseable )
			{
				Time.timeScale = 1;
				GameRunUI.instance.mGuidUI.isTimeSlow = false;
				spFinger.gameObject.SetActive(false);
				GameRunUI.instance.mGuidUI.Show(false);
				if(isGuid)
				{
					PlaySkillButtonAni();
				}
			}
			else
			{
				// Otherwise time stays frozen: a held rider item is equipped and guide mode ends,
				// or else a purchase prompt opens and its answer goes to OnBuySkill.
				Time.timeScale = 0;
				if(ItemManager.instance.GetItem(riderId).Count > 0)
				{
					GameDataManager.setVal(G_DataType.I_RiderId, riderId);
					isSkillUseable = true;
					isGuid = false;
				}
				else
				{
					NoticeUI.Show("当前未携带坐骑，是否立即购买?", OnBuySkill, -1, 0);
				}
				return;
			}
		}
		
		if(isCDing)
		{
			UIManager.instance.showAlertTip("坐骑正在冷却中！");
		}
	}

	private void PlaySkillButtonAni()
	{
		var aniButton = button.GetComponent<LTAnimation>();
		if(aniButton != null && aniButton.mStatus == LTAnimation.AnimaStatus.Outro)
		{
			aniButton.startIntro(false);
			isFristGuid = false;
		}

	}

	/// <summary>
	/// force true lets a real-money price count as paid without starting a payment.
	/// </summary>
	public void OnBuySkillResult(bool result)
	{
		OnBuySkill(result, true);
	}

	public void OnBuySkill(bool result)
	{
		OnBuySkill(result, false);
	}
	
	public void OnBuySkill(bool result, bool force)
	{
		bool bBuyOK = false;
		Rider curRider = RiderManager.instance.getRider(GameDataManager.getCurrentRiderId());
		PayConfigItem riderPayConfig = PayConfigManager.getPayConfig(curRider.unlockPayItemId);

		if(result)
		{
			LogSender.SaveIntentPayInfo((PayReason)Reason.Pay_CommonConsume, skill.itemId, 1, -1, PayPos.SpecUI_Prop, "");
			
			// Fragments are tried first when the config has both a fragment id and price; coin
			// then diamond follow, with ItemID.bullet meaning neither price is set.
			if(riderPayConfig.buyInFragmentId >0 && riderPayConfig.priceInFragment >0)
			{
				MusicManager.instance.PlayBGM();
				if(ItemManager.instance.UseItem(riderPayConfig.buyInFragmentId, riderPayConfig.priceInFragment))
				{
					bBuyOK = true;
				}
			}

			if(!bBuyOK)
			{
				ItemID itemType = ItemID.bullet;
				int itemNum = 0;
				if(riderPayConfig.priceInCoin>0)
				{
					itemType = ItemID.coin_gold;
					itemNum = riderPayConfig.priceInCoin;
				}
				else if(riderPayConfig.priceInDiamond>0)
				{
					itemType = ItemID.diamond;
					itemNum = riderPayConfig.priceInDiamond;
				}
				if(itemType>ItemID.bullet)
				{
					if(ItemManager.instance.UseItem(itemType, itemNum))
					{
						bBuyOK = true;
					}
				}
				
				if(!bBuyOK)
				{
					if(riderPayConfig.priceInMoney>0)	
					{
						if(force)
						{
							bBuyOK = true;
						}
						else
						{
							PaymentManager.instance.StartBuyItem(150, (ItemID)skill.itemId, 1);
						}
					}
					else
					{
						// With no money price, the payment request passes itemType, which may
						// still be bullet, and priceInLess as the count.
						PaymentManager.instance.StartBuyItem(150, itemType, riderPayConfig.priceInLess);
					}
				}
			}

			if(bBuyOK)
			{
				MusicManager.instance.PlayBGM();
				LTUIInterface.instance.ReverseGameState();
				// On success the rider and its skill item are granted, the guide restarts for that
				// rider and the skill is tried again.
				ItemManager.instance.AddItem( curRider.itemId, 1 );
				ItemManager.instance.AddItem( skill.itemId, 1 );
				Reset(true, curRider.itemId);
				UseSkill();
			}
		}
		else
		{
			// Declining restores normal speed and resumes the game, replaying the button intro in
			// guide mode.
			Time.timeScale = 1;
			GameRunUI.instance.mGuidUI.isTimeSlow = false;
			LTUIInterface.instance.mInf.ResumeGame();
			if(isGuid)
			{
				PlaySkillButtonAni();
			}
		}
	}
}
