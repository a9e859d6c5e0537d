/*
 * Shows the level-up panel. It animates the experience bar from the old fraction past a full bar
 * to the new one. It then picks one offer at random and fills the description, logo and buttons
 * for it: a role, rider or skin to buy or upgrade, a pet, role or rider gift bundle, or nothing.
 * Show opens the panel, ShowPage resets state and subscribes to item events, RefreshPage stores
 * the chosen offer in showType and message, and OnBuy later starts the matching payment. The panel
 * closes through OnClose: from the Random offer, after a successful gift payment, or when an item
 * event matches the offered item.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerLevelUPUI : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; the static Show goes through it, so only the most recently awakened panel is
	/// reachable.
	/// </summary>
	public static PlayerLevelUPUI instance;
    /// <summary>
    /// curProgress counts how far the bar has moved in this animation and progressTotal is the
    /// distance it must cover; RefreshPage sets both and Update advances them.
    /// </summary>
    float curProgress = 0;
	float progressTotal = 0;
	
	const string Name = "PlayerLevelUPUI";
	
	public LevelUpUIInfo         mUI;
	
	/// <summary>
	/// Holds the offered item's id for the chosen type; the Refresh and Deal methods and both item
	/// event handlers read or compare against it.
	/// </summary>
	PushMessage					message;
	/// <summary>
	/// Offer type chosen in RefreshPage; OnBuy switches on it, so it must be set before the buy
	/// button can act.
	/// </summary>
	PushType						showType;
	
	/// <summary>
	/// Invoked at the end of OnClose when not null.
	/// </summary>
	CallBack_Void				onCloseCallback;
	
	float							fromProgress;
	float							toProgress;
	
	/// <summary>
	/// Gates the bar animation in Update; ShowPage clears it, RefreshPage sets it, and Update
	/// clears it when the target is reached.
	/// </summary>
	bool							startProgress;
	
	void Awake ()
	{
		instance = this;
	}
	
	/// <summary>
	/// Opens the panel at the given depth and fills it; a negative depth places it 500 above
	/// UIManager's current top panel value. instance is assigned in Awake, so the panel object must
	/// have awakened by the time ShowPanel returns.
	/// </summary>
	public static void Show( float fromProgress, float toProgress, CallBack_Void onCloseCallback, int depth = -1 ){
		
		if( depth < 0 ){
			depth = UIManager.instance.GetTopPanelZ()+500; 
		}
		UIManager.instance.ShowPanel( Name, depth );
	
		instance.ShowPage( fromProgress, toProgress, onCloseCallback );
	}
	
	/// <summary>
	/// Resets the animation flag, hides the effect and schedules ShowEffect after timeForEffect
	/// seconds, then subscribes to item events so a purchase can close the panel. RefreshPage
	/// recomputes toProgress from PlayerLevelManager, so the bar ends on that value rather than on
	/// the toProgress argument.
	/// </summary>
	void ShowPage( float fromProgress, float toProgress, CallBack_Void onCloseCallback  ){
       	startProgress = false;
        this.fromProgress = fromProgress;
        this.toProgress = toProgress;
		mUI.rlEffect.SetActive( false );
        Invoke( "ShowEffect", mUI.timeForEffect );
       this.onCloseCallback = onCloseCallback;

        // Each Show adds these listeners and OnClose removes them, so every opening is expected to
        // end in OnClose.
        GameEventDispatcher.addListener( "ItemCountChangeEvent", new OnGameEvent(OnItemCountAddEvent) );
		GameEventDispatcher.addListener( "ItemUpgradeEvent", new OnGameEvent(OnItemUpgraded) );
  		RefreshPage();
	}

    /// <summary>
    /// Moves the bar 0.01 per frame, not per second, so the animation length depends on frame rate.
    /// Example: progressTotal 0.45 is reached after about 45 frames, and the bar is then set
    /// exactly to toProgress.
    /// </summary>
    void Update()
    {
        if (startProgress)
        {
            mUI.proExp.value += 0.01f;
            curProgress+=0.01f;
            if (curProgress >= progressTotal)
            {
                startProgress = false;
                mUI.proExp.value = toProgress;
            }
        }
    }
	
	public void ShowEffect(){
		// The delayed call may arrive after the panel was hidden; this check keeps the effect off
		// in that case.
		if( gameObject.activeSelf ){
			mUI.rlEffect.SetActive( true );
		}
	}

	/// <summary>
	/// The offer is chosen first because getRandomPushMessage also rebuilds message, which the
	/// Refresh methods below read.
	/// </summary>
	void RefreshPage(){
		PushType actionType = getRandomPushMessage();
		showType = actionType;
		
		PlayerLevelManager levelMgr = PlayerLevelManager.Instance;
		
		mUI.labLevel.text = levelMgr.Level.ToString();
		
		// At max level the bar ends full.
		if( levelMgr.isMaxLevel ){
			toProgress = 1.0f;
		}else{
		
			// Fraction of the current level's requirement already earned; the 1.0f factor forces
			// float division, so 30 of 120 gives 0.25 rather than 0.
			toProgress = levelMgr.Exp*1.0f/levelMgr.getLevelExp( levelMgr.Level );
		}
		curProgress = 0;
		// The bar runs from fromProgress up to full and then on to toProgress, so the distance is
		// the rest of the old level plus the new fraction: from 0.8 to 0.25 gives 0.2 + 0.25 =
		// 0.45.
		progressTotal = 1-fromProgress + toProgress;
		mUI.proExp.value = fromProgress;
		startProgress = true;
		mUI.rlDesc.SetActive( true );

		// Gift, role, rider and skin offers show both buttons; Random keeps only Continue.
		switch( actionType ){
			case PushType.Pet: RefreshAsPet( false ); break;
			case PushType.PetGift: RefreshAsPet( true ); break;
			case PushType.Rider: RefreshAsRider( false ); break;
			case PushType.RiderGift: RefreshAsRider( true ); break;
			case PushType.Role: RefreshAsRole( false ); break;
			case PushType.RoleGift: RefreshAsRole( true ); break;
			case PushType.Skin: RefreshAsSkin();	break;
			case PushType.Prop:	RefreshAsSkin();	break;
			case PushType.Random: mUI.rlDesc.SetActive( true );
				setButton( 1 ); break;
		}	
	}
	
	/// <summary>
	/// A gift shows a fixed logo and text. Otherwise the logo comes from the pet's config, and the
	/// text invites the player to upgrade the pet if it is owned or to start using it if not.
	/// </summary>
	void RefreshAsPet( bool isGift ){
		if( isGift ){
			mUI.spLogo.spriteName = "pet_gift";
			mUI.labDesc.text = "升级啦！来获得更多的宠物吧！";
		}else{
			
		Item petItem = ItemManager.instance.GetItem( message.petId );
		PetAttribute petAttri = PetManager.SharedPetManager().GetPetAttribute( petItem.itemId );
		
		mUI.spLogo.spriteName = petAttri.m_Config.smallLogo;
		
			if( petItem.Count > 0 ){
				mUI.labDesc.text = "升级啦！来升级您的宠物吧!";
			}else{
				mUI.labDesc.text = "升级啦！来使用新的宠物吧!";
			}
		}
		setButton( 2 );
	}
	/// <summary>
	/// Role version of the RefreshAsPet pattern; the logo is the small logo of the role's first
	/// skin, skinIds[0], so the role needs at least one skin.
	/// </summary>
	void RefreshAsRole( bool isGift ){

		if( isGift ){
			mUI.spLogo.spriteName = "pet_gift";
			mUI.labDesc.text = "升级啦！来获得更多的角色吧！";
		}else{
			Item roleItem = ItemManager.instance.GetItem( message.roleId );
			RoleAttr roleAttri = RoleManager.instance.getRoleAttr( roleItem.itemId );
			Skin defaultSkin = RoleManager.instance.getSkin( roleAttri.skinIds[0] );
			
			mUI.spLogo.spriteName = defaultSkin.smallLogo;
			
			if( roleItem.Count > 0 ){
				mUI.labDesc.text = "升级啦！来升级您的角色吧！";
			}else{
				mUI.labDesc.text = "升级啦！来使用新的角色吧!";
			}
		}
		setButton( 2 );
	}
	
	/// <summary>
	/// Fixed logo and text, with both buttons shown.
	/// </summary>
	void RefreshAsProp(){
		mUI.spLogo.spriteName = "pet_gift";
		mUI.labDesc.text = "升级啦！获取更多的道具吧！";
		
		setButton( 2 );
	}
	
	/// <summary>
	/// The text depends on whether the role that owns the skin is owned: if so the skin is offered
	/// as an outfit, otherwise as a way to get that role. findSkinOwner returns the owner's item id
	/// and fills ownerSkinIndex, which DealAsSkin uses as an index into the owner's skinIds.
	/// </summary>
	void RefreshAsSkin(){
		Item skinItem = ItemManager.instance.GetItem( message.skinId ); 
		Skin	skinAttri = RoleManager.instance.getSkin( skinItem.itemId );
		int	ownerItemId = 0;
		int ownerSkinIndex = 0;
		
		ownerItemId = RoleManager.instance.findSkinOwner( skinItem.itemId, ref ownerSkinIndex );	
		Item ownerItem = ItemManager.instance.GetItem( ownerItemId );
		
		mUI.spLogo.spriteName = skinAttri.smallLogo;
		
		if( ownerItem.Count > 0 ){
			mUI.labDesc.text = "升级啦！来使用更炫酷的装扮吧!";
		}else{
			mUI.labDesc.text = "升级啦！来使用更炫酷的角色吧!";
		}
		setButton( 2 );
	}
	/// <summary>
	/// Rider version of the same pattern, with the logo taken from the rider's data.
	/// </summary>
	void RefreshAsRider( bool isGift ){
		if( isGift ){
			mUI.spLogo.spriteName = "pet_gift";
			mUI.labDesc.text = "升级啦！来获得更多的坐骑吧！";
		}else{
		
			Item riderItem = ItemManager.instance.GetItem( message.riderId );
			Rider riderAttri = RiderManager.instance.getRider( riderItem.itemId );
		
			mUI.spLogo.spriteName = riderAttri.smallLogo;
			
			if( riderItem.Count > 0 ){
				mUI.labDesc.text = "升级啦！来升级您的坐骑吧!";
			}else{
				mUI.labDesc.text = "升级啦！来使用新的坐骑吧!";
			}
		}
		
		setButton( 2 );
	}

	/// <summary>
	/// A count of 1 hides OK and centres Continue. Any other value shows both, with OK at posRight
	/// and Continue mirrored; with the default (160, 0, 0) they sit at x 160 and x -160.
	/// </summary>
	void setButton( int count ){
		if( count == 1 ){
			mUI.btnOK.gameObject.SetActive(false);
			mUI.btnContinue.gameObject.transform.localPosition = Vector3.zero;
		}else{
			mUI.btnOK.gameObject.SetActive(true);
			mUI.btnOK.gameObject.transform.localPosition = mUI.posRight;
			mUI.btnContinue.gameObject.transform.localPosition = mUI.posRight*-1;
		}
	}
	
	/// <summary>
	/// A gift starts a tagged payment whose result goes to DealAsPetGiftResult. Otherwise an owned
	/// pet is upgraded to the next level, priced from that level's config, and an unowned pet is
	/// unlocked with its unlock pay config. Each path first records the purchase intent with
	/// LogSender.
	/// </summary>
	void DealAsPet( bool isGift ){
		if( isGift ){
			LogSender.SaveIntentPayInfo( PayReason.BuyStep, -31, -1, -1, PayPos.LevelUpGuide, "" );
			PaymentManager.instance.StartPayByTag( -1, "petgift", 1, DealAsPetGiftResult );
		}else{
			Item petItem = ItemManager.instance.GetItem( message.petId );
			PetAttribute petAttri = PetManager.SharedPetManager().GetPetAttribute( petItem.itemId );
		
			if( petItem.Count > 0 ){
				LogSender.SaveIntentPayInfo( PayReason.Upgrade, petItem.itemId, petItem.Level+1, -1, PayPos.LevelUpGuide, "" );
				
				PetLevelConfig newLevCfg = PetManager.SharedPetManager().GetPetLevelConfig( petItem.itemId, petItem.Level+1 );
				PayConfigItem	payCfg = PayConfigManager.getPayConfig( newLevCfg.upgradePayConfigId );
				
				PetUpgradeManager.dealPay( payCfg, (ItemID)petItem.itemId, petItem.Level+1, DealPetReason.Upgrade, false );
			}else{
				LogSender.SaveIntentPayInfo( PayReason.BuyStep, petItem.itemId, 1, -1, PayPos.LevelUpGuide, "" );
				
				PayConfigItem	payCfg = PayConfigManager.getPayConfig( petAttri.m_Config.unlockPayConfigId );
				PetUpgradeManager.dealPay( payCfg, (ItemID)petItem.itemId, 5, DealPetReason.Unlock, false );
			}
		}
	}

	/// <summary>
	/// Runs after the pet gift payment; on failure nothing changes and the panel stays open. On
	/// success every pet id from 31 upward is granted if not owned and raised to its initial level
	/// if below it. Pet 31 is put on the boat when none is, and the panel closes.
	/// </summary>
	void DealAsPetGiftResult( bool result, int param1, int param2 ){
		if( result ){
			int petTotalCount = PetManager.SharedPetManager().PetCount;
			PetAttribute petAttri;
			for( int i=0;i<petTotalCount;++i ){
				petAttri = PetManager.SharedPetManager().GetPetAttribute( (31+i)  );
				Item petItem = ItemManager.instance.GetItem( (ItemID)(31+i) );
				if( petItem.Count <= 0 ){
					ItemManager.instance.AddItem( (ItemID)(31+i), 1 );
				}
				if( ItemManager.instance.GetItem( (ItemID)(31+i) ).Level < petAttri.m_Config.m_InitLevel ){
					ItemManager.instance.UpgradeItemTo( (ItemID)(31+i), petAttri.m_Config.m_InitLevel );
				}
			}
			if( PetManager.SharedPetManager().m_OnBoatPetId < 0 ){
				PetManager.SharedPetManager().m_OnBoatPetId = 31;
			}
			OnClose();
		}
	}

	/// <summary>
	/// Role counterpart of DealAsPet: a gift pays by tag into DealRoleGiftResult, an owned role
	/// upgrades to Level + 1, and an unowned one is unlocked.
	/// </summary>
	void DealAsRole( bool isGift ){
		if( isGift ){
			LogSender.SaveIntentPayInfo( PayReason.BuyStep, -100, -1, -1, PayPos.LevelUpGuide, "" );
			PaymentManager.instance.StartPayByTag( -1, "rolegift", 1, DealRoleGiftResult );
		}else{
			Item roleItem = ItemManager.instance.GetItem( message.roleId );
			RoleAttr roleAttri = RoleManager.instance.getRoleAttr( roleItem.itemId );
		
			if( roleItem.Count > 0 ){
				LogSender.SaveIntentPayInfo( PayReason.Upgrade, roleItem.itemId, roleItem.Level+1, -1, PayPos.LevelUpGuide, "" );
				
				RoleLevelAttr newLevCfg = RoleManager.instance.getRoleLevelAttr( roleItem.itemId, roleItem.Level+1);
				PayConfigItem	payCfg = PayConfigManager.getPayConfig( newLevCfg.upgradePayConfigId );
				
				RoleUpgradeManager.dealPay( payCfg, (ItemID)roleItem.itemId, roleItem.Level+1, DealRoleReason.Upgrade, false );
			}else{
				LogSender.SaveIntentPayInfo( PayReason.BuyStep, roleItem.itemId, 1, -1, PayPos.LevelUpGuide, "" );
				
				PayConfigItem	payCfg = PayConfigManager.getPayConfig( roleAttri.unlockPayConfigId );
				RoleUpgradeManager.dealPay( payCfg, (ItemID)roleItem.itemId, 5, DealRoleReason.Unlock, false );
			}
		}
	}

	
	/// <summary>
	/// On success grants every role id from 100 upward, lifts each one below minLevel up to it, and
	/// closes; a failed payment changes nothing.
	/// </summary>
	void DealRoleGiftResult( bool result, int param1, int param2 ){
		if( result ){
			int roleTotalCount = RoleManager.instance.getRoleCount();
			RoleAttr roleAttri;
			for( int i=0;i<roleTotalCount;++i ){
				roleAttri = RoleManager.instance.getRoleAttr( (100+i)  );
				Item roleItem = ItemManager.instance.GetItem( (ItemID)(100+i) );
				if( roleItem.Count <= 0 ){
					ItemManager.instance.AddItem( (ItemID)(100+i), 1 );
				}
				if( ItemManager.instance.GetItem( (ItemID)(100+i) ).Level < roleAttri.minLevel ){
					ItemManager.instance.UpgradeItemTo( (ItemID)(100+i), roleAttri.minLevel );
				}
			}
			OnClose();
		}
	}
	
	void DealAsProp(){
		LogSender.SaveIntentPayInfo( PayReason.BuyStep, -99, -1, -1, PayPos.LevelUpGuide, "" );
		PaymentManager.instance.StartPayByTag( -1, "propgift", 1, DealPropGiftResult );
	}
	
	void  DealPropGiftResult( bool result, int param1, int param2 ){
		
	}

	/// <summary>
	/// If the owning role is owned, the skin is unlocked through SkinUpgradeManager with the skin's
	/// own pay config. If not, a bundle is bought under a tag built from the skin's item id minus
	/// 900, so skin item 905 pays under skingift_5. No callback is passed, so only the item event
	/// listeners can react to that purchase.
	/// </summary>
	void DealAsSkin(){
		Item skinItem = ItemManager.instance.GetItem( message.skinId ); 
		Skin	skinAttri = RoleManager.instance.getSkin( skinItem.itemId );
		int	ownerItemId = 0;
		int ownerSkinIndex = 0;
		
		ownerItemId = RoleManager.instance.findSkinOwner( skinItem.itemId, ref ownerSkinIndex );
		Item ownerItem = ItemManager.instance.GetItem( ownerItemId );
		if( ownerItem.Count > 0 ){
			LogSender.SaveIntentPayInfo( PayReason.BuyStep, skinItem.itemId, 1, -1, PayPos.LevelUpGuide, "" );
			
			RoleAttr	ownerAttri = RoleManager.instance.getRoleAttr( ownerItemId );
			int skinId = ownerAttri.skinIds[ownerSkinIndex];
			
			PayConfigItem	payCfg = PayConfigManager.getPayConfig( skinAttri.unlockPayItemId );
			SkinUpgradeManager.dealPay( payCfg, (ItemID)skinItem.itemId, 1, DealSkinReason.Unlock, false );
		}else
		{
			LogSender.SaveIntentPayInfo( PayReason.BuyStep, skinItem.itemId, 1, -2, PayPos.LevelUpGuide, "" );
			PaymentManager.instance.StartPayByTag( -1, "skingift_"+(skinItem.itemId-900), 1, null );
		}	
	}
	

	/// <summary>
	/// Rider counterpart: a gift pays into DealRiderGiftResult, an owned rider upgrades to Level +
	/// 1, and an unowned one unlocks at level 1.
	/// </summary>
	void DealAsRider( bool isGift ){
		if( isGift ){
			LogSender.SaveIntentPayInfo( PayReason.BuyStep, -930, -1, -1, PayPos.LevelUpGuide, "" );

			PaymentManager.instance.StartPayByTag( -1, "ridergift", 1, DealRiderGiftResult );
		}else{
			Item riderItem = ItemManager.instance.GetItem( message.riderId );
			Rider riderAttri = RiderManager.instance.getRider( riderItem.itemId );
		
			if( riderItem.Count > 0 ){
				LogSender.SaveIntentPayInfo( PayReason.Upgrade, riderItem.itemId, riderItem.Level+1, -1, PayPos.LevelUpGuide, "" );
				
				RiderLevelConfig	newLevelCfg = RiderManager.instance.getRiderLevelCfg( riderItem.itemId, riderItem.Level+1 );
				PayConfigItem	payCfg = PayConfigManager.getPayConfig( newLevelCfg.upgradePayConfigId );
				RiderUpgradeManager.dealPay( payCfg, (ItemID)riderItem.itemId, riderItem.Level+1, DealRiderReason.Upgrade, false );
			}else{
				LogSender.SaveIntentPayInfo( PayReason.BuyStep, riderItem.itemId, 1, -1, PayPos.LevelUpGuide, "" );
				
				PayConfigItem	payCfg = PayConfigManager.getPayConfig( riderAttri.unlockPayItemId );
				RiderUpgradeManager.dealPay( payCfg, (ItemID)riderItem.itemId, 1, DealRiderReason.Unlock, false );
			}		
	
		}
	}

	/// <summary>
	/// On success grants every rider from the 930 range, using the item id from each rider's data,
	/// and lifts each to its minLevel. It equips rider 930 if no rider is current, then closes.
	/// </summary>
	void DealRiderGiftResult( bool result, int param1, int parma2 ){
		if( result ){
			int riderTotalCount = RiderManager.instance.RiderCount;
			Rider riderAttri;
			for( int i=0;i<riderTotalCount;++i ){
				riderAttri = RiderManager.instance.getRider( (930+i)  );
				Item riderItem = ItemManager.instance.GetItem( riderAttri.itemId );
				if( riderItem.Count <= 0 ){
					ItemManager.instance.AddItem( riderAttri.itemId, 1 );
				}
				if( ItemManager.instance.GetItem( riderAttri.itemId ).Level < riderAttri.minLevel ){
					ItemManager.instance.UpgradeItemTo( riderAttri.itemId, riderAttri.minLevel );
				}
			}
			if( RiderManager.instance.curRiderId < 0 ){
				RiderManager.instance.curRiderId = 930;
			}
			OnClose();
		}
	}

	/// <summary>
	/// Acts on the offer picked by the last RefreshPage; the Random offer has nothing to buy and
	/// just closes.
	/// </summary>
	public void OnBuy(){
		switch( showType ){
			case PushType.Pet: DealAsPet( false ); break;
			case PushType.PetGift: DealAsPet( true ); break;
			case PushType.Rider: DealAsRider( false ); break;
			case PushType.RiderGift: DealAsRider( true ); break;
			case PushType.Role: DealAsRole( false ); break;
			case PushType.RoleGift: DealAsRole( true ); break;
			case PushType.Skin: DealAsSkin();	break;
			case PushType.Prop:	DealAsProp();	break;
			case PushType.Random: OnClose(); break;
		}
	}
	
	public void onClickUpgradeAll(){
		UpgradeAllUI.Show( 0 );
	}
	/// <summary>
	/// Collects the offers that still apply. A pet, role or rider gift bundle qualifies while any
	/// item in its id range is unowned. A specific role, skin or rider qualifies when the id from
	/// the getValidate methods is positive and not owned. With no candidates the result is Random.
	/// </summary>
	public PushType getRandomPushMessage(){
		
		List<PushType>		pushTypeCandidates = new List<PushType>();
		
		int		validRoleId = getValidateRoleId();
		int		validRiderId = getValidateRiderId();
		int		validSkinId = getValidateSkinId();
		
		bool	isRoleFull = true;
		bool	isPetFull = true;
		bool	isRiderFull = true;
		
		int		riderCount = RiderManager.instance.RiderCount;
		// The range counts as full only when every id from 930 to 930 + RiderCount - 1 has a
		// positive count; the loop stops at the first unowned one.
		for( int i=0;i<riderCount;++i ){
			if( !( ItemManager.instance.GetItem( (ItemID)(930+i) ).Count > 0 ) ){
				isRiderFull = false;
				break;
			}
		}
		if( !isRiderFull ){
			pushTypeCandidates.Add( PushType.RiderGift );
		}
		
		int		petCount = PetManager.SharedPetManager().PetCount;
		for( int i=0;i<petCount;++i ){
			if( !( ItemManager.instance.GetItem( (ItemID)(31+i) ).Count > 0 ) ){
				isPetFull = false;
				break;
			}
		}
		if( !isPetFull ){
			pushTypeCandidates.Add( PushType.PetGift );
		}
		
		int		roleCount = RoleManager.instance.getRoleCount();
		for( int i=0;i<roleCount;++i ){
			if( !( ItemManager.instance.GetItem( (ItemID)(100+i) ).Count > 0 ) ){
				isRoleFull = false;
				break;
			}
		}
		if( !isRoleFull ){
			pushTypeCandidates.Add( PushType.RoleGift );
		}
		
		if( validRoleId > 0 && !( ItemManager.instance.GetItem( validRoleId ).Count > 0 ) ){
			pushTypeCandidates.Add( PushType.Role );
		}
		if( validSkinId > 0 && !( ItemManager.instance.GetItem( validSkinId ).Count > 0 ) ){
			pushTypeCandidates.Add( PushType.Skin );
		}
		if( validRiderId > 0 && !( ItemManager.instance.GetItem( validRiderId ).Count > 0 ) ){
			pushTypeCandidates.Add( PushType.Rider );
		}
		
		PushType		retType;
		
		if( pushTypeCandidates.Count == 0 ){
			retType = PushType.Random;
		}else{
			// Skin is forced in 30 of 100 rolls (values 70 to 99) and can still win the uniform
			// pick otherwise; with three candidates including Skin, its chance is 0.3 + 0.7 / 3,
			// about 53%.
			if( pushTypeCandidates.Contains( PushType.Skin ) ){
				if( UnityEngine.Random.Range(0, 100 ) >= 70 ){
					retType = PushType.Skin;
				}else{
					retType = pushTypeCandidates[UnityEngine.Random.Range(0, pushTypeCandidates.Count)];
				}
			}else{
				retType = pushTypeCandidates[UnityEngine.Random.Range(0, pushTypeCandidates.Count)];
			}	
		}
		
		// message is rebuilt on every call and only the chosen type's id is filled; gift and
		// Random choices leave it at its defaults.
		message = new PushMessage();
		switch( retType ){
			case PushType.Role:
			case PushType.Pet:
				message.roleId = validRoleId;
				break;
			case PushType.Rider:
				message.riderId = validRiderId;
				break;
			case PushType.Skin:
				message.skinId = validSkinId;
				break;
		}
		
		return retType;
	}

	/// <summary>
	/// Keeps the current role while it is below its maxLevel. Once it is maxed, picks at random
	/// among roles in the 100 range still below maxLevel, or falls back to the current role if all
	/// are maxed.
	/// </summary>
	int getValidateRoleId(){
		
		int		curRoleId = RoleManager.instance.curRoleID;
		RoleAttr	roleAttr_cur = RoleManager.instance.getRoleAttr( curRoleId );
		if( ItemManager.instance.GetItem( curRoleId ).Level >= roleAttr_cur.maxLevel ){
		
			List<int>	candidates = new List<int>();
		
			int		roleCount = RoleManager.instance.getRoleCount();
			for( int i=0;i<roleCount;++i ){
				RoleAttr	roleAttr = RoleManager.instance.getRoleAttr( (100+i) );
			
				if( ItemManager.instance.GetItem( (100+i) ).Level < roleAttr.maxLevel ){
					candidates.Add( (100+i) );
				}
			}
		
			if( candidates.Count == 0 ){
				return curRoleId;	
			}else{
				return candidates[UnityEngine.Random.Range(0, candidates.Count)];
			}
		}else{
			return curRoleId;
		}
	}
	
	/// <summary>
	/// Returns a random unowned pet id from the range starting at 31, or any pet id once all are
	/// owned; picking an index requires PetCount above zero.
	/// </summary>
	int getValidatePetId(){
		
		int		curPetId = GameDataManager.getCurrentPetId();

		List<int>	candidates = new List<int>();
		
		int		petCount = PetManager.SharedPetManager().PetCount;
		for( int i=0;i<petCount;++i ){
			if( !(ItemManager.instance.GetItem( (31+i) ).Count>0) ){
				candidates.Add( (31+i) );
			}
		}
		
		if( candidates.Count == 0 ){
			for( int i=0;i<petCount;++i ){
				candidates.Add( (31+i) );
			}	
		}
		
		return candidates[UnityEngine.Random.Range(0, candidates.Count)];
	}
	
	/// <summary>
	/// Searches for an unowned skin in three steps: the current role's skins, then the other roles
	/// in order until one yields an id, then a random pick from every skin of every role, owned or
	/// not. Skin item ids are 900 plus the entry in a role's skinIds.
	/// </summary>
	int getValidateSkinId(){
		int retSkinId = -1;
		int roleId = RoleManager.instance.curRoleID;

		//first see cur role
		retSkinId = FindRoleValidateSkin( roleId );
		
		int roleTotalCount = RoleManager.instance.getRoleCount();
		if( retSkinId < 0 ){
			//see other role
			for( int i=0;i<roleTotalCount;++i ){
				if( (100+i) != roleId ){
					retSkinId = FindRoleValidateSkin( (100+i) );
					if( retSkinId > 0 ){
						break;
					}
				}
			}
		}
		
		if( retSkinId < 0 ){
			//see other role/skin
			List<int>	candidates = new List<int>();
			for( int i=0;i<roleTotalCount;++i ){
				RoleAttr attr = RoleManager.instance.getRoleAttr( (100+i) );
				
				int skinCount = attr.skinIds.Count;

				for( int j=0;j<skinCount;++j ){
					candidates.Add( 900+attr.skinIds[j] );	
				}
			}
			
			retSkinId = candidates[UnityEngine.Random.Range(0, candidates.Count)];
		}
		return retSkinId;
	}
	
	/// <summary>
	/// Returns a random unowned skin item id of the role, or -1 when the role owns all its skins or
	/// has none.
	/// </summary>
	int				FindRoleValidateSkin( int roleId ){
		
		RoleAttr attr = RoleManager.instance.getRoleAttr( roleId );
		List<int> candidates = new List<int>();
		int skinCount = attr.skinIds.Count;

		for( int j=0;j<skinCount;++j ){
		if( !( ItemManager.instance.GetItem( 900+attr.skinIds[j] ).Count > 0 ) ){
				candidates.Add( 900+attr.skinIds[j] );	
			}
		}
		
		if( candidates.Count == 0 ){
			return -1;
		}else{
			return candidates[UnityEngine.Random.Range(0, candidates.Count)];
		}

	}
	
	/// <summary>
	/// Keeps the current rider while its id is above 930 and its level is below maxLevel. Otherwise
	/// picks a random unowned rider from the 930 range, or any rider when all are owned.
	/// </summary>
	int getValidateRiderId(){
		
		int		curRiderId = GameDataManager.getCurrentRiderId();
		Rider	rider = RiderManager.instance.getRider( curRiderId );
		
		if( curRiderId > 930 && ItemManager.instance.GetItem( curRiderId ).Level < rider.maxLevel ){
			return curRiderId;
		}else{
			List<int>	candidates = new List<int>();
		
			int		riderCount = RiderManager.instance.RiderCount;
			for( int i=0;i<riderCount;++i ){
				
				if( !( ItemManager.instance.GetItem( (930+i) ).Count > 0 ) ){
					candidates.Add( (930+i) );
				}
			}
			
			if( candidates.Count == 0 ){
				for( int i=0;i<riderCount;++i ){
				candidates.Add( (930+i) );
				}
			}
			
			return candidates[UnityEngine.Random.Range(0, candidates.Count)];
		}	
	}
	
	/// <summary>
	/// Switches back to menu music, unsubscribes the listeners added in ShowPage, hides the panel,
	/// and only then runs the close callback.
	/// </summary>
	public void OnClose()
	{
		MusicManager.instance.StopBGM();
		MusicManager.instance.PlayMenuBGM();
		GameEventDispatcher.removeListener( "ItemCountChangeEvent", new OnGameEvent(OnItemCountAddEvent) );
		GameEventDispatcher.removeListener( "ItemUpgradeEvent", new OnGameEvent(OnItemUpgraded) );
		UIManager.instance.HidePanel( Name );
		if( onCloseCallback != null ){
			onCloseCallback( );
		}
	}
	/// <summary>
	/// Acts only while the panel is active and the changed item matches both the tag and the
	/// offered id in message; a match shows a tip and closes. A matched pet or rider is also made
	/// current when none is, and a matched skin becomes the selected skin of its owner role.
	/// </summary>
	void OnItemCountAddEvent( object sender, GameEvent evt ){
		ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
		Item		targetItem = ItemManager.instance.GetItem( e.itemId );
		
		bool handled = false;
		
		if( gameObject.activeSelf )
		{
			if( targetItem.tag == "role" && targetItem.itemId == message.roleId )
			{
				handled = true;
			}else if( targetItem.tag == "pet" && targetItem.itemId == message.petId )
			{
				if( PetManager.SharedPetManager().m_OnBoatPetId < 0 ){
					PetManager.SharedPetManager().m_OnBoatPetId = message.petId;
				}
		
				handled = true;
			}else if( targetItem.tag == "rider" && targetItem.itemId == message.riderId )
			{
				if( RiderManager.instance.curRiderId < 0 ){
					RiderManager.instance.curRiderId = message.riderId;
				}
				handled = true;
			}else if( targetItem.tag == "skin" && targetItem.itemId == message.skinId )
			{
				int ownerItemId = -1;
				int ownerSkinIndex = -1;
				
				ownerItemId = RoleManager.instance.findSkinOwner( message.skinId, ref ownerSkinIndex );
				Item ownerItem = ItemManager.instance.GetItem( ownerItemId );
				RoleAttr	ownerAttri = RoleManager.instance.getRoleAttr( ownerItem.itemId );
				
				if( ownerAttri != null && ownerSkinIndex >= 0 ){
					ownerAttri.SelectedSkin = ownerSkinIndex;
				}
				
				handled = true;
			}
		}
		
		if( handled )
		{
			UIManager.instance.showAlertTip( "获得 " + targetItem.name + " x 1" );
			OnClose();
		}
	}
	
	/// <summary>
	/// Uses the same matching as OnItemCountAddEvent, for upgrades of the offered role, pet or
	/// rider; a match shows a success tip and closes the panel.
	/// </summary>
	void OnItemUpgraded( object sender, GameEvent evt ){
		ItemUpgradeEvent e = (ItemUpgradeEvent)evt;
		Item		targetItem = ItemManager.instance.GetItem( e.itemId );
	
		bool handled = false;
		bool isFullLevel = false;
		
		if( gameObject.activeSelf )
		{
			if( targetItem.tag == "role" && targetItem.itemId == message.roleId )
			{
				RoleAttr roleAttri = RoleManager.instance.getRoleAttr( targetItem.itemId  );
				if( targetItem.Level >= roleAttri.maxLevel ){
					isFullLevel = true;	
				}
				handled = true;
			}else if( targetItem.tag == "pet" && targetItem.itemId == message.petId )
			{
				PetAttribute petAttri = PetManager.SharedPetManager().GetPetAttribute( targetItem.itemId );
				if( targetItem.Level >= petAttri.m_Config.maxLevel ){
					isFullLevel = true;	
				}
				handled = true;
			}else if( targetItem.tag == "rider" && targetItem.itemId == message.riderId )
			{
				Rider riderAttri = RiderManager.instance.getRider( targetItem.itemId );
				if( targetItem.Level >= riderAttri.maxLevel ){
					isFullLevel = true;	
				}
				handled = true;
			}
		}
		
		if( handled )
		{
			UIManager.instance.showAlertTip( "成功升级 " + targetItem.name );
			OnClose();
		}
	}
}
