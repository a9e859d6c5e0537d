/*
 * Shows a pre-level offer panel picked by the player's level, or skips straight into the next run
 * when no offer applies. Show stages a config in nextConfig, and ShowPage copies it into
 * propConfig. ShowPage also registers event listeners and keeps or replaces the single offer
 * widget. It then has Init build that widget and lay out the exchange rows beneath it, and has
 * CheckButton place the start and buy buttons. Buying goes through DealBuyItem, whose payment
 * callbacks grant items, select the pet, rider, role or skin, and may wait on a model download
 * before EnterGame. camera2's depth drops to 1 while other UIs cover this panel and returns to 6
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class PropUI : MonoBehaviour
{
	
	const string Name = "PropUI";
	const string Prop_Config_File_Name = "exchangeProps";
	
	/// <summary>
	/// Set in Awake; static Show dereferences it right after UIManager.ShowPanel, so it must
	/// already be assigned by then.
	/// </summary>
	public static PropUI instance;

	/// <summary>
	/// Vertical spacing between exchange rows; CreateItems places row i at startY - i * itemHeight.
	/// </summary>
	public int itemHeight = 200;
	public int startY = 0;
	public AchievementList itemParent;
	public GameObject itemModel;
	public GameObject modelForPrefab;
	public GameObject modelForItems;
	public GameObject modelForGift;
	
	public GameObject rlClose;
	
	public Camera camera2;
	
	public PropUIInfo mUI;
	/// <summary>
	/// Rows built by CreateItems; LoadPropConfig destroys them and rebuilds them on every load.
	/// </summary>
	List<PropItemModel> items = new List<PropItemModel>();
	
	/// <summary>
	/// Filled from the exchangeProps config; Init loads it only while it is null or empty.
	/// </summary>
	List<ExchangePropInfo> props = new List<ExchangePropInfo>();
	
	private PropPageConfig propConfig;
	
	/// <summary>
	/// Staged by Show so that ShowPage can compare the incoming config with the previous propConfig
	/// before replacing it.
	/// </summary>
	private PropPageConfig nextConfig;
	
	/// <summary>
	/// The single offer widget, named "prop", "model" or "gift", under propContainer; it is reused
	/// while the config id stays the same.
	/// </summary>
	private GameObject sepicalObj;
	
	public UIButton btnStart;
	public UISprite spBtnStart;
	public UILabel labBtnStart;
	
	public UIButton btnOK;
	public UISprite spBtnOk;
	
	/// <summary>
	/// Button anchor; one button sits at pos and the other at -pos, and CheckButton may swap them.
	/// </summary>
	public Vector3 pos;
	
	/// <summary>
	/// True only while a role model download is pending; OnRoleModelDownloaded ignores events
	/// otherwise.
	/// </summary>
	bool waitStartGame = false ;
	
	private Vector3 camStartPos ;
	
	/// <summary>
	/// Skin bought via the skin gift, read back in OnSkinGiftResult; downRoleId and downSkinId let
	/// CheckRoleModel resume after a download.
	/// </summary>
	int skinId;
	int downRoleId;
	int downSkinId;
	
	void Awake()
	{
		instance = this;
		// Captured before any scrolling so Update can offset the camera from a fixed origin.
		camStartPos = camera2.transform.localPosition;
	}
	
	void ShowCloseBtn()
	{
		rlClose.SetActive(true);
	}
	void OnDestroy()
	{
		
	}
	void OnEnable()
	{
		// Depth 6 puts this panel's camera back on top; shop, notice and download flows lower it
		// to 1.
		camera2.depth = 6;
		waitStartGame = false ;
	}
	public static void Show(int depth = -1)
	{
		// Picks the offer by current level. With no offer, or isPush 2, no panel opens and the run
		// starts directly; level types other than normal and model do nothing here.
		PropPageConfig propC = PropPageManager.getRandomPropConfig(GameDataManager.getVali(G_DataType.LEVEL));
		
		if (propC == null || propC.isPush == 2)
		{
			if (GameDataManager.getVali(G_DataType.LAST_LEVEL_TYPE) == (int)RunMapType.normal)
			{
				LTUIInterface.instance.GotoGameScene();
			}
			else if (GameDataManager.getVali(G_DataType.LAST_LEVEL_TYPE) == (int)RunMapType.model)
			{
				ModelLevelUIController.ModelLevelImpl.EnterModelLevel();
			}
		}
		else
		{
			
			if (depth < 0)
			{
				// Default depth of 500 above the current top panel keeps this panel in front.
				depth = UIManager.instance.GetTopPanelZ() + 500;
			}
			UIManager.instance.ShowPanel(Name, depth);
			instance.nextConfig = propC;
			instance.ShowPage();
		}
		
	}
	
	void ShowPage()
	{
		DebugLog.SendPageLog(PageID.关前推送界面);
		// The item-count and role listeners are removed only in OnClose, while the pet and rider
		// listeners are removed in Hide.
		GameEventDispatcher.addListener(ItemCountChangeEvent.EVENT_TYPE, OnItemCountChanged);
		GameEventDispatcher.addListener(OnRoleModelDownloadedEvent.EVENT_TYPE, OnRoleModelDownloaded);
		
		PropPageConfig prev = propConfig;
		GameEventDispatcher.addListener(OnPetModelDownloadedEvent.EVENT_TYPE, OnPetDownloaded);
		GameEventDispatcher.addListener(OnRiderModelDownloadedEvent.EVENT_TYPE, OnRiderDownloaded);
		propConfig = nextConfig;
		
		// The old widget is destroyed only when a previous config existed and its id differs. On a
		// first show sepicalObj is already null, and a repeat of the same id keeps the built
		// widget.
		if ((prev != null) && (prev.id != propConfig.id))
		{
			if (sepicalObj != null)
			{
				Destroy(sepicalObj);
			}
			sepicalObj = null;
		}
		mUI.rlFinger.SetActive(DataController.instance.GetShowFingerInButton());
		
		RefreshPage();
		
		// dirty is true when no widget exists, so Init instantiates one; otherwise it looks up the
		// existing child by name.
		Init(sepicalObj == null);
		
		CheckButton();
	}
	
	void Init(bool dirty)
	{
		if (props == null || props.Count == 0)
		{
			LoadPropConfig();
		}
		
		
		// The widget's height pushes the rows down, startY sets their base offset, and fixY only
		// enlarges the scroll collider.
		float height = 0;
		float sY = 0;
		float fY = 0;
		
		if (propConfig != null)
		{
			
			
			// isPush 0 shows the offer with both buttons; isPush 1 centres the start button alone
			// and lays the rows out with no widget height.
			if (propConfig.isPush == 0)
			{
				btnOK.gameObject.SetActive(true);
				btnOK.transform.localPosition = pos;
				btnStart.transform.localPosition = pos * -1;
				labBtnStart.text = "强行挑战";
				
				if (propConfig.type == (int)PropConfigType.Normal)
				{
					// The lookup depends on the name "prop" assigned when the widget was created.
					Transform t = mUI.propContainer.Find("prop");
					ItemForProps script;
					if (dirty)
					{
						GameObject obj = (GameObject)Instantiate(modelForItems);
						obj.transform.parent = mUI.propContainer;
						obj.transform.localScale = Vector3.one;
						obj.transform.localEulerAngles = Vector3.zero;
						obj.name = "prop";
						
						script = obj.GetComponent<ItemForProps>();
						script.Bind(propConfig);
						
						obj.transform.localPosition = new Vector3(0, script.startY, 0);
						sepicalObj = obj;
					}
					else
					{
						script = t.GetComponent<ItemForProps>();
					}
					
					sY = script.startY;
					height = script.height;
					fY = script.fixY;
					
				}
				else if (propConfig.type == (int)PropConfigType.Model)
				{
					Transform t = mUI.propContainer.Find("model");
					ItemForModel script;
					if (dirty)
					{
						GameObject obj = (GameObject)Instantiate(modelForPrefab);
						obj.transform.parent = mUI.propContainer;
						obj.transform.localScale = Vector3.one;
						obj.transform.localEulerAngles = Vector3.zero;
						obj.name = "model";
						
						script = obj.GetComponent<ItemForModel>();
						script.Bind(propConfig);
						sepicalObj = obj;
						
						obj.transform.localPosition = new Vector3(0, script.startY, 0);
					}
					else
					{
						script = t.GetComponent<ItemForModel>();
						// Only the model widget is refreshed when reused; the other widget kinds
						// are reused unchanged.
						script.Refresh();
					}
					
					height = script.height;
					sY = script.startY;
					fY = script.fixY;
					
				}
				else if (propConfig.type == (int)PropConfigType.PropGift ||
						propConfig.type == (int)PropConfigType.RoleGift ||
						propConfig.type == (int)PropConfigType.PetGift ||
						propConfig.type == (int)PropConfigType.RiderGift)
				{
					Transform t = mUI.propContainer.Find("gift");
					ItemForGift script;
					if (dirty)
					{
						GameObject obj = (GameObject)Instantiate(modelForGift);
						obj.transform.parent = mUI.propContainer;
						obj.transform.localScale = Vector3.one;
						obj.transform.localEulerAngles = Vector3.zero;
						obj.name = "gift";
						
						script = obj.GetComponent<ItemForGift>();
						script.Bind(propConfig);
						
						obj.transform.localPosition = new Vector3(0, script.startY, 0);
						sepicalObj = obj;
					}
					else
					{
						script = t.GetComponent<ItemForGift>();
					}
					
					sY = script.startY;
					height = script.height;
					fY = script.fixY;
					
				}
			}
			else if (propConfig.isPush == 1)
			{
				btnOK.gameObject.SetActive(false);
				btnStart.transform.localPosition = Vector3.zero;
				labBtnStart.text = "开始游戏";
				
				// Rows fall back to the field startY with no widget above them.
				sY = startY;
				height = 0;
				fY = 0;
			}
			
		}
		else
		{
			sY = startY;
			height = 0;
			fY = 0;
		}
		RefreshItemPosition(height, sY, fY);
	}
	
	
	void ShowGift(string textureName)
	{
		
	}
	
	void Update()
	{
		// The camera moves half as far as the container, in the opposite direction: a container at
		// y = -200 puts the camera at camStartPos + (0, 100, 0).
		camera2.transform.localPosition = camStartPos - mUI.propContainer.localPosition * 0.5f;
	}
	/// <summary>
	/// Instantiates one row per exchange entry; with itemHeight 200 and startY 0, row 2 lands at y
	/// = -400. The scroll collider is sized to itemHeight times the row count.
	/// </summary>
	void CreateItems()
	{
		int count = props.Count;
		for (int i = 0; i < count; i++)
		{
			ExchangePropInfo checkpoint = props[i];
			
			
			GameObject obj = (GameObject)Instantiate(itemModel);
			obj.transform.parent = mUI.propContainer;
			obj.transform.localPosition = new Vector3(0, -i * itemHeight + startY, 0);
			obj.transform.localScale = Vector3.one;
			obj.transform.localEulerAngles = Vector3.zero;
			
			PropItemUI script = obj.GetComponent<PropItemUI>();
			script.BindItem(checkpoint);
			
			PropItemModel pim = new PropItemModel();
			pim.obj = obj;
			pim.script = script;
			
			items.Add(pim);
		}
		StartCoroutine( itemParent.generalCollider(itemHeight * items.Count));
	}
	/// <summary>
	/// The parameter startY shadows the field. Init passes the widget height, start and fix values.
	/// With startPos 300, startY 50 and itemHeight 200, row 1 goes to y = -300 - 200 + 50 = -450.
	/// </summary>
	void RefreshItemPosition(float startPos, float startY, float fixHeight)
	{
		int count = items.Count;
		for (int i = 0; i < count; i++)
		{
			PropItemModel pim = items[i];
			
			
			GameObject obj = pim.obj;
			obj.transform.parent = mUI.propContainer; 
			obj.transform.localPosition = new Vector3(0, -startPos-i * itemHeight + startY, 0);
			obj.transform.localScale = Vector3.one;
			obj.transform.localEulerAngles = Vector3.zero;
		}
		
		// Collider covers all rows plus the widget height plus fixHeight, e.g. 200 * 3 + 300 + 40
		// = 940.
		StartCoroutine(itemParent.generalCollider(itemHeight * items.Count + startPos + fixHeight));
		
		// Resets the scroll to the top, so each show starts at the top.
		itemParent.transform.localPosition = Vector3.zero;
		itemParent.targetPos = Vector3.zero;
	}
	void LoadPropConfig()
	{
		// props is filled by reference; OnConfigUpdated is the update callback and re-enters this
		// method, which rebuilds all rows again.
		FileUtil.loadConfig(Prop_Config_File_Name, ref props, OnConfigUpdated, false);
		
		int count = items.Count;
		for (int i = 0; i < count; i++)
		{
			
			PropItemModel pim = items[i];
			Destroy(pim.obj);
		}
		items.Clear();
		
		CreateItems();
		
	}
	
	public void OnConfigUpdated(string fileName)
	{
		// Ignores updates for any other config file.
		if (fileName == Prop_Config_File_Name)
		{
			LoadPropConfig();
		}
	}
	
	void RefreshPage()
	{
		RefreshCurrency();
	}
	
	void Hide(bool destroy = false)
	{
		if (instance != null)
		{
			GameEventDispatcher.removeListener(OnPetModelDownloadedEvent.EVENT_TYPE, OnPetDownloaded);
			GameEventDispatcher.removeListener(OnRiderModelDownloadedEvent.EVENT_TYPE, OnRiderDownloaded);
			// Cancels a pending delayed ShowCloseBtn so the close button cannot appear after
			// hiding.
			CancelInvoke("ShowCloseBtn");
		}
		UIManager.instance.HidePanel(Name, destroy);
	}
	
	
	void RefreshCurrency()
	{
		mUI.labCoin.text = ItemManager.instance.GetItem(ItemID.COIN).Count.ToString();
		mUI.labDiamond.text = ItemManager.instance.GetItem(ItemID.DIAMOND).Count.ToString();
	}
	
	
	/// <summary>
	/// Persisted through PlayerUtils; each StartGame adds one, while BuyItem and the button swap in
	/// CheckButton reset it to 0.
	/// </summary>
	int ClickChanllageTimes
	{
		set
		{
			PlayerUtils.Save("ClickChanllageTimes", value);
		}
		
		get
		{
			return PlayerUtils.GetInt("ClickChanllageTimes", 0);
		}
	}
	
	void CheckButton()
	{
		// When DataController enables it, the counter has reached its threshold and isPush is 0,
		// the buttons trade places and sprites and the counter restarts. Otherwise the normal
		// layout is used. Expects propConfig to be set.
		if (DataController.instance.ChangeButtonPosition() && 
			ClickChanllageTimes >= DataController.instance.ChangeButtonAfterTimes() && propConfig.isPush==0) {
			btnOK.gameObject.SetActive(true);
			UIUtil.SetButtonSprite(btnOK,spBtnOk,"renwuxuanze_21");
			UIUtil.SetButtonSprite(btnStart,spBtnStart,"tongyong_huangseanniu");
			btnOK.transform.localPosition = pos * -1;
			btnStart.transform.localPosition = pos;
			ClickChanllageTimes = 0;
		}
		else {
			if (propConfig.isPush == 1)
			{
				btnOK.gameObject.SetActive(false);
				btnStart.transform.localPosition = Vector3.zero;
				labBtnStart.text = "开始游戏";
			}
			else
			{
				btnOK.gameObject.SetActive(true);
				UIUtil.SetButtonSprite(btnOK,spBtnOk,"tongyong_huangseanniu");
				btnOK.transform.localPosition = pos;
				btnStart.transform.localPosition = pos * -1;
			}
			
			UIUtil.SetButtonSprite(btnStart,spBtnStart,"renwuxuanze_21");
		}
	}
	
	public void ShowShop()
	{
		// Lowers this camera so the store draws above it; BackFromShop restores depth 6.
		camera2.depth = 1;
		StoreUI.Show(BackFromShop);
	}
	
	public void StartGame()
	{
		EnterGame(true);
	}
	
	/// <summary>
	/// Only direct starts from the button count toward the swap threshold; purchase and download
	/// paths call this with direct false.
	/// </summary>
	void EnterGame(bool direct = false)
	{
		if (direct)
		{
			ClickChanllageTimes++;
		}
		
		Hide();
		UIMapManager.instance.Hide(false);
		
		// The run type is read from the last level type, as in Show, so the panel leads back into
		// the same kind of level.
		if (GameDataManager.getVali(G_DataType.LAST_LEVEL_TYPE) == (int)RunMapType.normal)
		{
			LTUIInterface.instance.GotoGameScene();
		}
		else if (GameDataManager.getVali(G_DataType.LAST_LEVEL_TYPE) == (int)RunMapType.model)
		{
			ModelLevelUIController.ModelLevelImpl.EnterModelLevel();
		}
	}
	
	public void BuyItem()
	{
		ClickChanllageTimes = 0;
		DebugLog.SendButtonLog(ButtonID.关前推送购买按钮,"");
		LogSender.SaveIntentPayInfo(PayReason.快捷兑换, -1, propConfig.id, propConfig.type, PayPos.关前兑换物品, "");
		DealBuyItem(false);
	}
	
	/// <summary>
	/// Resolves a pay config id. Normal offers use the configured price or the first item that
	/// yields a positive unlock id, and Model offers use payConfigItem. Gift types start a tagged
	/// payment and return here.
	/// </summary>
	void DealBuyItem(bool force)
	{
		int payId = -1;
		int itemTag = 0;
		if (propConfig.type == (int)PropConfigType.Normal)
		{
			if (propConfig.useConfigPrice > 0)
			{
				payId = propConfig.payConfigItem;
				LogSender.SaveIntentPayInfo(PayReason.快捷兑换, -124, propConfig.id, propConfig.type, PayPos.关前兑换物品, "");
			}
			else
			{
				// payId carries over between iterations, so the loop stops at the first item whose
				// tag produced a positive id; items with other tags leave it untouched.
				int count = propConfig.items.Count;
				for (int i = 0; i < count; i++)
				{
					Item item = propConfig.items[i];
					
					if (item.tag == "role")
					{
						RoleAttr ra = RoleManager.instance.getRoleAttr(item.itemId);
						payId = ra.unlockPayConfigId;
						itemTag = item.itemId;
					}
					else if (item.tag == "pet")
					{
						PetAttribute ra = PetManager.SharedPetManager().GetPetAttribute(item.itemId);
						payId = ra.m_Config.unlockPayConfigId;
						itemTag = item.itemId;
					}
					else if (item.tag == "rider")
					{
						Rider ra = (Rider)RiderManager.instance.getRider(item.itemId);
						payId = ra.unlockPayItemId;
						itemTag = item.itemId;
					}
					else if (item.tag == "skin")
					{
						//判断玩家有没有人物，如没有，则购买皮肤礼包，皮肤礼包的配置id为：skingift_[id]，举例：skingift_0；有则直接购买皮肤，配置和正常商品一样
						Skin skin = RoleManager.instance.getSkin(item.itemId);
						int si = -1;
						int roleId = RoleManager.instance.findSkinOwner(item.itemId, ref si);
						// When the channel is not UC and the player owns none of the skin's role,
						// a skin gift is bought instead, e.g. item 905 gives tag "skingift_5".
						// Control returns here and continues in OnSkinGiftResult.
						if (GameDataManager.getCurrentChannel() != GameChannel.UC && ItemManager.instance.GetItem(roleId).Count <= 0)
						{
							
							skinId = item.itemId;
							//购买皮肤礼包
							LogSender.SaveIntentPayInfo(PayReason.快捷兑换, skinId, 1, -1, PayPos.关前兑换物品, "");
							PaymentManager.instance.StartPayByTag(-1, "skingift_" + (item.itemId - 900), 1, OnSkinGiftResult);
							return;
						}

						payId = skin.unlockPayItemId;
						itemTag = item.itemId;
					}
					
					if (payId > 0)
					{
						LogSender.SaveIntentPayInfo(PayReason.快捷兑换, item.itemId, propConfig.id, propConfig.type, PayPos.关前兑换物品, "");
						break;
					}
				}
			}
		}
		else if (propConfig.type == (int)(PropConfigType.Model))
		{
			
			payId = propConfig.payConfigItem;
			LogSender.SaveIntentPayInfo(PayReason.快捷兑换, -122, propConfig.id, propConfig.type, PayPos.关前兑换物品, "");
		}
		else
		{
			payId = -1;
			//直接购买礼包
			switch ((PropConfigType)propConfig.type)
			{
			case PropConfigType.PropGift:
				LogSender.SaveIntentPayInfo(PayReason.快捷兑换, -99, propConfig.id, propConfig.type, PayPos.关前兑换物品, "");
				PaymentManager.instance.StartPayByTag(-1, "propgift", 1, OnGiftResult);
				break;
			case PropConfigType.RiderGift:
				LogSender.SaveIntentPayInfo(PayReason.快捷兑换, -930, propConfig.id, propConfig.type, PayPos.关前兑换物品, "");
				PaymentManager.instance.StartPayByTag(-1, "ridergift", 1, OnGiftResult);
				break;
			case PropConfigType.RoleGift:
				LogSender.SaveIntentPayInfo(PayReason.快捷兑换, -100, propConfig.id, propConfig.type, PayPos.关前兑换物品, "");
				PaymentManager.instance.StartPayByTag(-1, "rolegift", 1, OnGiftResult);
				break;
			case PropConfigType.PetGift:
				LogSender.SaveIntentPayInfo(PayReason.快捷兑换, -31, propConfig.id, propConfig.type, PayPos.关前兑换物品, "");
				PaymentManager.instance.StartPayByTag(-1, "petgift", 1, OnGiftResult);
				break;
			}
			
			return;
		}
		PayConfigItem config = PayConfigManager.getPayConfig(payId);
		
		// Fragments are tried first; if UseItem fails, pricing falls through to coin or diamond.
		if (config.buyInFragmentId > 0 && config.priceInFragment > 0)
		{
			if (ItemManager.instance.UseItem(config.buyInFragmentId, config.priceInFragment))
			{
				OnBuyResult(true, -1, -1);
				return;
			}
		}
		
		// Coin takes priority over diamond when both prices are set.
		ItemID _id = ItemID.None;
		int _c = 0;
		if (config.priceInCoin > 0)
		{
			_id = ItemID.COIN;
			_c = config.priceInCoin;
		}
		else if (config.priceInDiamond > 0)
		{
			_id = ItemID.DIAMOND;
			_c = config.priceInDiamond;
		}
		
		// If the currency is spent the purchase succeeds. Otherwise real money applies: force
		// grants without paying, and the normal path pays by itemTag into OnPayResult. Failing
		// both, StartBuyItem is asked for the missing currency amount priceInLess.
		if (_id != ItemID.None && ItemManager.instance.UseItem(_id, _c))
		{
			OnBuyResult(true, -1, -1);
		}
		else if (config.priceInMoney > 0)
		{
			if (force)
			{
				OnBuyResult(true, -1, -1);
			}
			else
			{
				PaymentManager.instance.StartBuyItem(-1,itemTag,1,this.OnPayResult);
			}
		}
		else
		{
			PaymentManager.instance.StartBuyItem(-1,(int) _id,config.priceInLess,this.OnBuyResult);
		}
	}
	
	/// <summary>
	/// Failures are dropped, so the panel stays open for another try.
	/// </summary>
	void OnBuyResult(bool result, int param, int param2)
	{
		if (result)
		{
			OnPayResult(true, param, param2);
		}
	}
	
	/// <summary>
	/// Selects the bought skin on its owning role, then lets CheckRoleModel start the run or ask
	/// for a download.
	/// </summary>
	void OnSkinGiftResult(bool result, int parma1, int param2)
	{
		if (result)
		{
			Skin skin = RoleManager.instance.getSkin(skinId);
			int si = -1;
			int roleId = RoleManager.instance.findSkinOwner(skinId, ref si);
			RoleAttr ra = RoleManager.instance.getRoleAttr(roleId);
			ra.SelectedSkin = si;
			Debug.LogError("OnSkinGiftResult__" + si + "___" + roleId);
			CheckRoleModel(roleId, si);
		}
	}
	
	/// <summary>
	/// A missing model records the ids, marks waitStartGame and asks the player. With the model
	/// present, the role, the skin (only when skinIndex &gt;= 0) and the blood from the role's
	/// current level are set before entering.
	/// </summary>
	void CheckRoleModel(int roleId, int skinIndex)
	{
		//2--人物资源判断------------------------------------------------------
		if (!RoleModelManager.Instance.HasRoleModel(roleId))
		{
			Debug.LogError("提示下载人物");
			
			downRoleId = roleId;
			waitStartGame = true;
			downRoleId = roleId;
			downSkinId = skinIndex;
			camera2.depth = 1;
			Item item = ItemManager.instance.GetItem(roleId);
			NoticeUI.Show(item.name + "还未到场，是否通知" + item.name + "参加?",OnConfirmRoleModelDownResult , -1 , 0);
		}
		else
		{
			GameDataManager.setVal(G_DataType.ROLE, roleId);
			if (skinIndex >= 0)
			{
				GameDataManager.setVal(G_DataType.ROLE_SKIN, skinIndex);
			}
			
			Item item = ItemManager.instance.GetItem(roleId);
			RoleLevelAttr ra = RoleManager.instance.getRoleLevelAttr(item.itemId, item.Level);
			
			
			GameDataManager.setVal(G_DataType.BLOOD, ra.blood);
			
			EnterGame();
		}
	}
	
	/// <summary>
	/// Serves as the callback for both NoticeUI and DownloadRole. Declining restores the camera and
	/// enters with the role selection unchanged; starting after a download goes through
	/// OnRoleModelDownloaded.
	/// </summary>
	void OnConfirmRoleModelDownResult(bool result)
	{
		if(result)
		{
			camera2.depth = 1;
			waitStartGame = true;
			DownRoleModelUI.DownloadRole(downRoleId, OnConfirmRoleModelDownResult,-1);
		}
		else
		{
			camera2.depth = 6;
			waitStartGame = false;
			EnterGame();
		}
	}
	
	/// <summary>
	/// Gift purchases unlock a whole category. If no rider or pet is selected (id &lt; 0), fixed
	/// ids 930 or 31 are chosen before entering.
	/// </summary>
	void OnGiftResult(bool result, int param, int param2)
	{
		if (result)
		{
			switch ((PropConfigType)propConfig.type)
			{
			case PropConfigType.PropGift:
				break;
			case PropConfigType.RiderGift:
				RiderManager.instance.UnLockAllRider();
				if (RiderManager.instance.curRiderId < 0)
				{
					GameDataManager.setVal(G_DataType.RIDER , 930);
					RiderManager.instance.curRiderId = 930;
				}
				break;
			case PropConfigType.RoleGift:
				RoleManager.instance.UnlockAllRole();
				break;
			case PropConfigType.PetGift:
				PetManager.SharedPetManager().UnlockAllPet();
				if (PetManager.SharedPetManager().m_OnBoatPetId < 0)
				{
					GameDataManager.setVal(G_DataType.PET , 31);
					PetManager.SharedPetManager().m_OnBoatPetId = 31;
				}
				break;
			}
			EnterGame();
		}
	}
	
	/// <summary>
	/// Grants every config item through AddItem. flag stays true unless a download or
	/// CheckRoleModel takes over starting the run; without internet a missing pet or rider is
	/// skipped and the run starts anyway.
	/// </summary>
	void OnPayResult(bool result, int param, int param2)
	{
		if (result)
		{
			bool flag = true;
			int count = propConfig.items.Count;
			for (int i = 0; i < count; i++)
			{
				Item item = propConfig.items[i];
				
				if (item.tag == "pet")
				{
					if (!PetModelManager.SharedPetModelManager().HasPetModel(item.itemId))
					{
						if (PaymentManager.instance.paymentSdk.isHaveInternet)
						{
							// Started by name, with the item id as its single argument.
							StartCoroutine("DownloadPet" , item.itemId);
							flag = false;
						}
					}
					else
					{
						GameDataManager.setVal(G_DataType.PET, item.itemId);
						PetManager.SharedPetManager().m_OnBoatPetId = item.itemId;
					}
				}
				else if (item.tag == "role")
				{
					flag = false;
					CheckRoleModel(item.itemId, -1);
				}
				else if (item.tag == "rider")
				{
					if (!RiderModelManager.Instance.HasRiderModel(item.itemId))
					{
						//3下载3D资源
						if (PaymentManager.instance.paymentSdk.isHaveInternet)
						{
							camera2.depth = 1;
							DownRiderModelUI.DownloadRider(item.itemId, LayerMask.NameToLayer("UI"),OnBackFromDownload, 4000);
							flag = false;
						}
					}
					else
					{
						GameDataManager.setVal(G_DataType.RIDER, item.itemId);
						RiderManager.instance.curRiderId = item.itemId;
					}
				}
				else if (item.tag == "skin")
				{
					int si = -1;
					int roleId = RoleManager.instance.findSkinOwner(item.itemId, ref si);
					// ROLE_SKIN is written only when the skin belongs to the current role, but the
					// owner's selected skin is always updated.
					if (RoleManager.instance.curRoleID == roleId)
					{
						GameDataManager.setVal(G_DataType.ROLE_SKIN, si);
					}
					
					RoleAttr ra = RoleManager.instance.getRoleAttr(roleId);
					ra.SelectedSkin = si;
				}
				
				ItemManager.instance.AddItem(item.itemId, item.Count);
				
			}
			
			if (flag)
			{
				EnterGame();
			}
		}
	}
	
	/// <summary>
	/// Shows the loading UI, then waits on the manager's LoadPetAsset coroutine; the run itself
	/// starts from OnPetDownloaded.
	/// </summary>
	IEnumerator DownloadPet(int petId)
	{
		camera2.depth = 1;
		LoadingPetAssetUI.Show(petId , LayerMask.NameToLayer("UI") , OnBackFromDownload , 4500);
		yield return PetModelManager.SharedPetModelManager().StartCoroutine("LoadPetAsset",petId);
	}
	
	/// <summary>
	/// Restores the depth only on success; a failed download leaves the camera at depth 1.
	/// </summary>
	void OnBackFromDownload(bool result)
	{
		if(result)
		{
			camera2.depth = 6;
		}
	}
	
	/// <summary>
	/// Leaves without starting a run and returns to the map.
	/// </summary>
	public void OnClose()
	{
		Hide();
		GameEventDispatcher.removeListener(ItemCountChangeEvent.EVENT_TYPE, OnItemCountChanged);
		GameEventDispatcher.removeListener(OnRoleModelDownloadedEvent.EVENT_TYPE, OnRoleModelDownloaded);
		UIMapManager.instance.ShowMap();
	}
	
	void BackFromShop()
	{
		camera2.depth = 6;
	}
	
	public void OnItemCountChanged(object sender, GameEvent evt)
	{
		ItemCountChangeEvent tmp = (ItemCountChangeEvent)evt;
		
		Item item = ItemManager.instance.GetItem(tmp.itemId);
		// Item changes tagged "prop" are ignored; of the rest, only coin and diamond changes
		// refresh the labels.
		if (item.tag == "prop")
		{
		}
		else
		{
			if (tmp.itemId == ItemID.COIN || tmp.itemId == ItemID.DIAMOND)
			{
				RefreshCurrency();
			}
		}
	}
	
	public void OnPetDownloaded(object sender, GameEvent evt)
	{
		int petId = ((OnPetModelDownloadedEvent)evt).petId;
		// Ids below 31 are shifted up by 31, e.g. 5 becomes 36, and the result is saved and
		// selected before entering the run.
		if (petId < 31)
		{
			PetManager.SharedPetManager().m_OnBoatPetId = petId + 31;
			GameDataManager.setVal(G_DataType.PET, petId + 31);
			PetManager.SharedPetManager().m_OnBoatPetId = petId + 31;
		}
		else
		{
			PetManager.SharedPetManager().m_OnBoatPetId = petId;
			GameDataManager.setVal(G_DataType.PET, petId);
			PetManager.SharedPetManager().m_OnBoatPetId = petId;
		}
		
		EnterGame();
	}
	
	public void OnRiderDownloaded(object sender, GameEvent evt)
	{
		int riderId = ((OnRiderModelDownloadedEvent)evt).riderId;
		// Same shift with 930: a rider id of 12 becomes 942, while 930 and above are used as they
		// are.
		if (riderId < 930)
		{
			RiderManager.instance.curRiderId = riderId + 930;
			GameDataManager.setVal(G_DataType.RIDER , riderId + 930);
			RiderManager.instance.curRiderId = riderId + 930;
		}
		else
		{
			RiderManager.instance.curRiderId = riderId;
			GameDataManager.setVal(G_DataType.RIDER , riderId);
			RiderManager.instance.curRiderId = riderId;
		}
		
		EnterGame();
	}
	
	public void OnRoleModelDownloaded(object sender, GameEvent evt)
	{
		OnRoleModelDownloadedEvent tmp = (OnRoleModelDownloadedEvent)evt;
		
		// Acts only for the role this panel asked to download, and only while that start is still
		// pending.
		if (tmp.roleId == downRoleId && waitStartGame)
		{
			CheckRoleModel(downRoleId, downSkinId);
		}
	}
	
}

/// <summary>
/// Inspector-assigned references for the labels, the finger hint and the container that holds the
/// rows and the offer widget.
/// </summary>
[Serializable]
public class PropUIInfo{
	
	public UILabel labCoin;
	public UILabel labDiamond;
	public UILabel labTitle;
	
	
	public GameObject rlFinger;
	
	public Transform propContainer;
}

/// <summary>
/// Pairs a row's GameObject with its PropItemUI so LoadPropConfig can destroy and
/// RefreshItemPosition can move each row.
/// </summary>
public class PropItemModel
{
	public GameObject obj;
	
	public PropItemUI script;
	
}


/// <summary>
/// One exchange row as read from the exchangeProps config and handed to PropItemUI.BindItem.
/// </summary>
[Serializable]
public class ExchangePropInfo
{
	public int id = 0;
	public int payItemId = 0;
	public int itemId = 0;
	public int count;
}

[Serializable]
public class ItemLogoInfo{
	public GameObject rlContent;
	
	public UISprite spLogo;
	
	public UILabel labNum;
}
