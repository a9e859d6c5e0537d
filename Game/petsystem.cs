/*
 * Holds pet data, pet panels and pet animation control for a Unity game. PetAttribute loads a
 * pet's boat flag, evolution level and experience from stored prefs under keys that end in the pet
 * id, and Save writes them back under the same keys. The serializable config classes keep most
 * tunable values as comma-separated strings, which callers parse. The MonoBehaviour panels are
 * shown and hidden through UIManager by their static Name. OpenEggUI picks a price config, charges
 * coin or diamond or starts a payment, and then grants items and opens the reward panel.
 * PetAnimsCtrl drives an Animator through two integer parameters and broadcasts most state changes
 * as events.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PetAttribute
{
	public PetConfig m_Config;
	public PetBuff m_PetBuff;
	public bool m_IsOnBoat;
	public int m_Age = 0;
	public int m_EvoLevel;
	public int m_Exp;
	public PetAttribute(PetConfig config)
	{
		m_Config = config;
		// Stored as 1 or 0 because prefs only hold ints here; a pet with no saved value starts off
		// the boat.
		m_IsOnBoat = PlayerUtils.GetInt("PetAttribute.m_IsOnBoat"+config.m_PetId, 0) == 1;
		// A pet with no saved value starts at evolution level 1, which is also where GetBuffBonus
		// adds no increment.
		m_EvoLevel = PlayerUtils.GetInt("PetAttribute.m_EvoLevel"+config.m_PetId, 1);
		m_Exp = PlayerUtils.GetInt("PetAttribute.m_Exp"+config.m_PetId, 0);
	}
	public float GetBuffBonus(int evoLevel)
	{
		// The bonus grows linearly from level 1: with the defaults 0.05 and 0.005, evoLevel 3
		// gives 0.05 + 2 * 0.005 = 0.06.
		return m_PetBuff.m_InitBonus + (evoLevel - 1) * m_PetBuff.m_BonusIncrement;
	}
	public string GetBuffDescription()
	{
		return m_PetBuff.m_Description;
	}
	
	public float GetSkillCD(int evoLevel)
	{
		return PetManager.SharedPetManager().mPetInf.GetSkillCDTime(m_Config.m_SkillId,evoLevel);
	}
	
	public string GetSkillDescription()
	{
		return PetManager.SharedPetManager().mPetInf.GetSkillName(m_Config.m_SkillId);
	}

	/// <summary>
	/// Levels 5 and above cost 0. Lower levels read entry evoleve - 1 of the comma list, so evoleve
	/// must be at least 1. For example, "5, 10, 15, 20, 25" with evoleve 2 yields " 10", which
	/// int.Parse accepts despite the leading space.
	/// </summary>
	public int GetEvoLevelPrice(int evoleve)
	{
		if (evoleve >= 5)
			return 0;
		string[] price = m_Config.m_StrEvolutionLevelPrice.Split(',');
		return int.Parse(price[evoleve - 1]);
	}
	/// <summary>
	/// Uses the same indexing and level cap as GetEvoLevelPrice, but reads m_StrEvolutionPrice.
	/// </summary>
	public int GetEvoPrice(int evoleve)
	{
		if (evoleve >= 5)
			return 0;
		string[] price = m_Config.m_StrEvolutionPrice.Split(',');
		return int.Parse(price[evoleve - 1]);
	}

	public void Save()
	{
		// These keys must match the ones read in the constructor, or the saved values would not
		// load back.
		PlayerUtils.Save("PetAttribute.m_IsOnBoat" + m_Config.m_PetId, m_IsOnBoat ? 1 : 0);
		PlayerUtils.Save("PetAttribute.m_EvoLevel" + m_Config.m_PetId, m_EvoLevel);
		PlayerUtils.Save("PetAttribute.m_Exp" + m_Config.m_PetId, m_Exp);
		// Flushes the prefs to disk right away, so the three values persist even if the game ends
		// before its next automatic save.
		PlayerPrefs.Save();
	}
}

/// <summary>
/// Editor context-menu helpers that run on the component in the inspector.
/// </summary>
public class PetConfigDebug : MonoBehaviour
{

	[ContextMenu("生成默认宠物配置文件")]
	public void CreateDeafultPetConfig()
	{
	}
	
	[ContextMenu("生成默认食物配置文件")]
	public void CreateDefaultPetFood()
	{
		// Writes the manager's current food array to a config file named tmp_pet_config.
		PetFood[] ret = PetManager.SharedPetManager().m_PetConfigs.m_PetFoodArr;
		FileUtil.writeConfigToFile<PetFood[]>("tmp_pet_config", ret);
	}
}

/// <summary>
/// Fills the child slots under petTr with the foods from the manager's config every time the panel
/// is enabled.
/// </summary>
public class PetFoodUI : MonoBehaviour
{
	public static string Name = "PetFoodPanel";
	public Transform petTr;
	void OnEnable()
	{
		UpdateFoods();
	}
	
	void UpdateFoods()
	{
		PetFood[] foodArr = PetManager.SharedPetManager().m_PetConfigs.m_PetFoodArr;
		// Slots past the end of the food array keep whatever they showed before, and foods past
		// the slot count are not shown.
		for (int i = 0; i < petTr.childCount; i++)
		{
			if (i < foodArr.Length)
				InitFood(petTr.GetChild(i), PetManager.SharedPetManager().GetPetFoodItem(foodArr[i]));
		}
	}
	
	public void OnClose()
	{
		UIManager.instance.HidePanel(Name);
	}
	
	void InitFood(Transform foodTr, Item foodItem)
	{
		// Each slot must have children named foodSprite and foodNum.
		UISprite foodSprite = foodTr.FindChild("foodSprite").GetComponent<UISprite>();
		foodSprite.spriteName = foodItem.spriteName;
		foodSprite.MakePixelPerfect();
		UILabel foodCountLabel = foodTr.FindChild("foodNum").GetComponent<UILabel>();
		foodCountLabel.text = "x" + foodItem.Count;
	}
	
	public void OnClickFood(GameObject obj)
	{
		int id = 0;
		// Reads the text after the fourth character of the clicked object's name as a 1-based
		// index. A suffix of "3" gives index 2. A non-numeric suffix does nothing.
		if (int.TryParse(obj.name.Substring(4),out id))
		{
			id --;
			// The buy panel is shown before it gets the message, so its Init receives the
			// zero-based food index.
			UIManager.instance.ShowPanel(BuyPetFoodUI.Name, 3000);
			UIManager.instance.GetPanel(BuyPetFoodUI.Name).SendMessage("Init", id);
		}
	}
}

/// <summary>
/// Confirmation dialog: it hides itself first, then asks the CheckPetUI panel to run ChangeShowPet.
/// </summary>
public class ConfirmChangeShowPetUI : MonoBehaviour
{
	public static string Name = "ConfirmChangeShowPetPanel";
	
	public void OnConfirm()
	{
		UIManager.instance.HidePanel(Name);
		UIManager.instance.GetPanel(CheckPetUI.Name).SendMessage("ChangeShowPet");
	}
	
	public void OnClose()
	{
		UIManager.instance.HidePanel(Name);
	}
}

/// <summary>
/// Progress panel for a pet asset download. Show goes through the static instance, so Awake must
/// have run on the panel before Show is called.
/// </summary>
public class LoadingPetAssetUI : MonoBehaviour
{

	private static string Name = "LoadingPetAssetPanel";

	private WWW petAssetWWW;
	
	public UIProgressBar pbBar;

	public SpriteRenderer spLogo;
	public Transform petContainer;
	private GameObject obj;
	private CallBack_Void_B onCloseCb;

	private static LoadingPetAssetUI instance;

	public Vector3 pos;
	public float size = 1f;
	public static void Show( int petId,int layer, CallBack_Void_B callback,  int depth)
	{
		// A negative depth places the panel 500 above the current top panel.
		if (depth < 0) {
			depth = UIManager.instance.GetTopPanelZ () + 500;	
		}
		UIManager.instance.ShowPanel(Name,depth);
		instance.RefreshPage(petId,callback,layer);
	}
	
	void Awake()
	{
		instance = this;
	}
	
	void Update()
	{
		// Polls the model manager's download each frame and closes the panel once progress reaches
		// 1.
		petAssetWWW = PetModelManager.SharedPetModelManager().m_PetAssetFromWWW;
		if (petAssetWWW != null)
		{
			pbBar.value = petAssetWWW.progress;
			if (petAssetWWW.progress >= 1f)
			{
				Close();
			}
		}
	}

	public void RefreshPage(int petId, CallBack_Void_B callback,int layer)
	{
		gameObject.layer = layer;
		onCloseCb = callback;
		// The image index is petId + 1 - 31, so petId 31 loads "petegg/pet_1".
		Texture2D t = (Texture2D)Resources.Load ("petegg/pet_"+(petId+1-31));
		Sprite s = Sprite.Create (t, new Rect (0, 0, t.width, t.height), new Vector2 (0.5f, 0.5f));
		spLogo.sprite = s;
	}
	
	public void OnClose()
	{
		// Closing needs confirmation first; OnCancelResult cancels the download and closes only
		// when the result is true.
		CancelLoadPetWarningUI.Show (OnCancelResult);
	}
	public void OnCancelResult( bool result){

		if (result) {
			PetModelManager.SharedPetModelManager().CancelDownLoadPetAsset();
			Close();
		}
	}

	/// <summary>
	/// The callback gets true both when the download finishes and when it is cancelled. The cancel
	/// warning panel is hidden as well, in case it is still open.
	/// </summary>
	void Close()
	{
		if (obj != null)
		{
			Destroy(obj);
		}
		if (onCloseCb != null)
		{
			onCloseCb.Invoke(true);
		}
		UIManager.instance.HidePanel(CancelLoadPetWarningUI.Name);
		UIManager.instance.HidePanel(Name,true);
	}
}

public class OpenEggUI : MonoBehaviour
{
	public static OpenEggUI instance;
	public static string Name = "OpenEggPanel";


	/// <summary>
	/// All four keys must be present and hold integers, because int.Parse throws otherwise.
	/// </summary>
	public void Init(Dictionary<string,string>  param){
		OpenEggFrom from = (OpenEggFrom)int.Parse(param["from"]);
		int itemId = int.Parse (param ["itemId"]);
		int reqId = int.Parse ( param["reqId"]);
		int reqNum = int.Parse (param ["reqNum"]);
		ShowPage (from, itemId, reqId, reqNum);
	}
	void Awake()
	{
		instance = this;
		// The listener keeps the coin and diamond labels current and is removed in OnDestroy.
		GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChanged);
	}
	
	void OnDestroy()
	{
		GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChanged);
	}
	
	public static void Show(OpenEggFrom from, int itemId = -1, int requireFragmentId = -1, int requireFragmentNum = -1, int depth = 0)
	{
		// Zero or negative depth falls back to 3000.
		if (depth <= 0)
			depth = 3000;
		UIManager.instance.ShowPanel(Name, depth);
		instance.ShowPage(from, itemId, requireFragmentId, requireFragmentNum);
	}
	
	public OpenEggFrom mOpenEggFrom;
	
	private int requireItemId;
	private int fragmentId;
	private int fragmentCout;
	private OpenEggFrom enterFrom;
	private PayConfigItem configNormal;
	private PayConfigItem configSuper;
	int logType = 0; 

	public NoteInfoInOpenGggUI mUIInfo;

	/// <summary>
	/// Stores the entry context that GetReward and CalcLogType use later. Whatever from is,
	/// mOpenEggFrom is set to Exchange_Pet, so prices and rewards use that source while from only
	/// picks the labels, the log code and the reward panel's source.
	/// </summary>
	void ShowPage(OpenEggFrom from, int itemId, int requireFragmentId, int requireFragmentNum)
	{
		PetDebugLog.SendPageLog (PetPageID.十连抽界面);
		enterFrom = from;
		requireItemId = itemId;
		fragmentId = requireFragmentId;
		fragmentCout = requireFragmentNum;
		mOpenEggFrom =  OpenEggFrom.Exchange_Pet;
		if (from == OpenEggFrom.Exchange_Pet)
		{
			mUIInfo.labDescNormal.text = "[ff0000]传说级坐骑、S级坐骑[-]";
			mUIInfo.labDescSuper.text = "[ff0000]传说级坐骑、S级坐骑[-]";
		}
		else
		{
			mUIInfo.labDescNormal.text = "[ff0000]任意道具、钻石、金币和神秘礼物[-]";
			mUIInfo.labDescSuper.text = "[ff0000]海量道具、钻石、金币和神秘礼物[-]";
		}
		mUIInfo.rlFinger.SetActive (PetManager.SharedPetManager().mPetInf.GetShowFinger());
		RefreshPrice();
	}

	//创建 logtype
	void CalcLogType(EggType eggType)
	{
		switch (enterFrom) {
		case OpenEggFrom.Exchange_Pet:
				logType = (eggType == EggType.Advanced) ? 2 : 1;
				break;
		case OpenEggFrom.Evolue_Pet:
				logType = (eggType == EggType.Advanced) ? 4 : 3;
				break;
		case OpenEggFrom.Lottery:
				logType = (eggType == EggType.Advanced) ? 6 : 5;
				break;
		case OpenEggFrom.LevelMap:
				logType = (eggType == EggType.Advanced) ? 8 : 7;
				break;
		default:
				break;
		}
	}

	/// <summary>
	/// Count of advanced opens, persisted in PlayerPrefs. While it is 0, the advanced button uses
	/// pay config 0 instead of its regular price.
	/// </summary>
	private int OpenTimes
	{
		get
		{
			return PlayerPrefs.GetInt("open_egg_ten__", 0);
		}
		set
		{
			PlayerPrefs.SetInt("open_egg_ten__", value);
		}
	}

	/// <summary>
	/// Once the first advanced open raises OpenTimes to 1, GetReward calls this again so the
	/// regular advanced price replaces config 0.
	/// </summary>
	void RefreshPrice()
	{
		int priceIdNormal = PetRewardManager.SharedPetRewardManager().GetEggPrice(mOpenEggFrom, EggType.Normal);
		int priceIdSuper = PetRewardManager.SharedPetRewardManager().GetEggPrice(mOpenEggFrom, EggType.Advanced);
		configNormal = PayConfigManager.getPayConfig(priceIdNormal);
		configSuper = PayConfigManager.getPayConfig(priceIdSuper);
		RefreshPay(configNormal, mUIInfo.rlPayNormal);
		if (OpenTimes <= 0)
		{
			configSuper = PayConfigManager.getPayConfig(0);
		}
		RefreshPay(configSuper, mUIInfo.rlPaySuper);
	}

	/// <summary>
	/// Checks coin, then diamond, then real money, and the first positive price decides the label.
	/// A config with no positive price shows no price row.
	/// </summary>
	void RefreshPay(PayConfigItem payItem, OpenEggPayButtonUI ui)
	{
		if (payItem.priceInCoin > 0)
		{
			ui.rlPrice.SetActive(true);
			ui.labPrice.text = "x" + payItem.priceInCoin;
			ui.spLogo.spriteName = ItemManager.instance.GetItem(ItemID.Coin).spriteName;
			ui.labNote.text = "幸运探险";
		}
		else if (payItem.priceInDiamond > 0)
		{
			ui.rlPrice.SetActive(true);
			ui.labPrice.text = "x" + payItem.priceInDiamond;
			ui.spLogo.spriteName = ItemManager.instance.GetItem(ItemID.Diamond).spriteName;
			ui.labNote.text = "幸运探险";
		}
		else if (payItem.priceInMoney > 0)
		{
			ui.rlPrice.SetActive(false);
			ui.labNote.text = "幸运探险";
		}
		else
		{
			ui.rlPrice.SetActive(false);
			ui.labNote.text = "免费挑战";
		}
	}
	
	EggType curEggType;
	
	void OnEnable()
	{
		RefreshCurrency();
	}
	
	public void OnClose()
	{
		UIManager.instance.HidePanel(Name);
	}
	
	public void OnNormalEgg()
	{
		PetDebugLog.SendButtonLog (PetButtonID.十连抽单次按钮);
		curEggType = EggType.Normal;
		OnGetEgg(EggType.Normal);
	}
	
	public void OnSuperEgg()
	{
		PetDebugLog.SendButtonLog (PetButtonID.十连抽十次按钮);
		curEggType = EggType.Advanced;
		OnGetEgg(EggType.Advanced);
	}
	
	public void Retry(bool force = false)
	{
		OnGetEgg(curEggType, force);
	}
	
	public Vector3 openEggCenter = Vector3.zero;
	
	/// <summary>
	/// Coin or diamond prices are charged through UseItem, and the reward is granted on success. A
	/// config with no coin, diamond or money price grants the reward at once. A money price starts
	/// a payment unless force is set. A failed coin or diamond charge with no money price starts a
	/// currency purchase and retries after it.
	/// </summary>
	void OnGetEgg(EggType eggType, bool force = false)
	{
		CalcLogType (eggType);
		// The log code must be computed before this call, because it is passed along with the
		// intent.
		LogSender.SaveIntentPayInfo (PayReason.Get_Prop,1160, logType, requireItemId, PayPos.十连抽, "");
		int price = 0;
		PayConfigItem config = null;
		if (EggType.Normal == eggType)
		{
			config = configNormal;
		}
		else
		{
			config = configSuper;
		}
		
		ItemID id = ItemID.None;
		if (config.priceInCoin > 0)
		{
			id = ItemID.Coin;
			price = config.priceInCoin;
		}
		else if (config.priceInDiamond > 0)
		{
			id = ItemID.Diamond;
			price = config.priceInDiamond;
		}
		else if (config.priceInMoney <= 0)
		{
			GetReward();
			return;
		}
		
		if (id > ItemID.None)
		{
			if (ItemManager.instance.UseItem(id, price))
			{
				GetReward();
				return;
			}
		}
		
		if (config.priceInMoney > 0)
		{
			if (force)
			{
				GetReward();
			}
			else
			{
				// The third argument is 1 for Normal, whose enum value is 0, and 2 for Advanced.
				PaymentManager.instance.StartBuyItem(-1, 1160, (int)eggType == 0 ? 1 : 2, OnBuyEggResult);
			}
			return;
		}
		// Reached only when a coin or diamond charge failed; the purchase uses the config's
		// priceInLess.
		PaymentManager.instance.StartBuyItem(-1, (int)id, config.priceInLess, OnBuyCurrencyResult);
	}

	/// <summary>
	/// After a successful purchase, one TenCieldEgg is consumed. The retry is forced, so a
	/// money-priced config grants the reward instead of starting another payment.
	/// </summary>
	void OnBuyEggResult(bool flag, int param1, int param2)
	{
		if (flag)
		{
			ItemManager.instance.UseItem(ItemID.TenCieldEgg, 1);
			Retry( true);
		}
	}

	void OnBuyCurrencyResult(bool flag, int param, int param2)
	{
		if (flag)
		{
			// The retry uses curEggType, which OnNormalEgg or OnSuperEgg set before the purchase
			// began.
			Retry( false);
		}
	}

	/// <summary>
	/// A Normal open grants one item; an Advanced open grants a whole package for requireItemId.
	/// Every item is added to the inventory and logged before the reward panel opens.
	/// </summary>
	void GetReward()
	{
		List<Item> decisiveItemLists = new List<Item>();
		if (curEggType == EggType.Normal)
		{
			decisiveItemLists.Add(PetRewardManager.SharedPetRewardManager().GetNormalItems(mOpenEggFrom));
		}
		else
		{
			++OpenTimes;
			// After the increment, a value of 1 means this was the first advanced open, so the
			// price shown changes from config 0 to the regular one.
			if(OpenTimes <= 1)
				RefreshPrice();
			decisiveItemLists = PetRewardManager.SharedPetRewardManager().getEggPackage(mOpenEggFrom, requireItemId).getItems(); 
		}
		int pos = decisiveItemLists.Count;
		for(int i=0;i<pos;i++){
			Item item = decisiveItemLists [i];
			ItemManager.instance.AddItem (item.itemId, item.Count);
		}
		AldeniaManager.instance.logSender.SendCollectInfo (decisiveItemLists, logType);

		// The required item and fragment details go to the reward panel only when the player holds
		// none of requireItemId; otherwise -1 is passed for all three.
		if (ItemManager.instance.GetItem (requireItemId).Count <= 0 )
		{
			EggRewardUI.Show(enterFrom, decisiveItemLists, requireItemId, fragmentId, fragmentCout, openEggCenter);
		}
		else
			EggRewardUI.Show(enterFrom, decisiveItemLists, -1, -1, -1,openEggCenter);
	}

	void RefreshCurrency()
	{
		mUIInfo.labDiamond.text = PetManager.SharedPetManager().GetItemById((int)ItemID.Diamond).Count.ToString();
		mUIInfo.labCoin.text = PetManager.SharedPetManager().GetItemById((int)ItemID.Coin).Count.ToString();
	}
	
	public void OnItemCountChanged(object sender, GameEvent evt)
	{
		ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
		// Only coin and diamond changes touch the labels here.
		if ((e.itemId == ItemID.Coin) || (e.itemId == ItemID.Diamond))
		{
			RefreshCurrency();
		}
	}

	public void OnAddDiamond()
	{
		PetManager.SharedPetManager().mPetInf.AddCoin();
	}
	public void OnAddCoin()
	{
		PetManager.SharedPetManager().mPetInf.AddDiamond();
	}
}

[System.Serializable]
public class NoteInfoInOpenGggUI
{
	public UILabel	labDiamond;
	public UILabel	labCoin;
	public UILabel	labDescNormal;
	public UILabel	labDescSuper;
	public GameObject	rlFinger;
	public OpenEggPayButtonUI rlPayNormal;
	public OpenEggPayButtonUI rlPaySuper;
}
[System.Serializable]
public class OpenEggPayButtonUI
{
	public GameObject rlContent;
	public GameObject rlPrice;
	public UILabel	labPrice;
	public UISprite spLogo;
	public UILabel	labNote;
}

/// <summary>
/// Event that carries a pet id under the fixed name PET_AGE_CHANGE_EVT.
/// </summary>
public class PetAgeChangeEvent : GameEvent
{
	public const string Name = "PET_AGE_CHANGE_EVT";
	public int petID;
	public PetAgeChangeEvent(int petID) : base(Name)
	{
		this.petID = petID;
	}
}

/// <summary>
/// Each Play method sets the target AnimatorState and a variant number, then pushes both to the
/// Animator as integers. Most of them also broadcast animState, but PlayBorn, OtherAnimaOver and
/// IdleOver only update the Animator.
/// </summary>
public class PetAnimsCtrl : MonoBehaviour
{
	const string m_StateName = "AnimaState";
	const string m_SerialName = "RandomAnim";
	public PetAnimState animState;
	public Animator petAnimator;
	public AnimatorState petAnimatorState;
	public int randomAnim;
	public bool HasDie= false;
	public float Idle_01Time = 2.0f;

	public void Init()
	{
		// Expects the Animator on the first child. Until this runs, ChangeAnimaState only logs a
		// message.
		petAnimator = this.transform.GetChild (0).GetComponent<Animator> ();

		if (petAnimator == null) {
			Debug.Log ("petanimator is null ");		
		}
	}
	public void DispatchEvent()
	{

		GameEventDispatcher.dispatcherEvent(gameObject,new PetUIAnimChangeEvent(animState));
	}

	public void  PlayTap()
	{
		// Random.Range with ints excludes the maximum, so this picks Tap_01 or the enum value
		// right after it.
		animState=PetAnimState.Tap_01 + Random.Range(0, 2);
		petAnimatorState = AnimatorState.Tap;
		randomAnim = Random.Range(0, 2);
		ChangeAnimaState();
		DispatchEvent();
	}
	
	public void ChangeAnimaState()
	{
		if (petAnimator != null)
		{
			petAnimator.SetInteger(m_StateName, (int)petAnimatorState);
			petAnimator.SetInteger(m_SerialName, randomAnim);
		}
		else
		{
			Debug.Log("petAnimator is null");
		}
	}

	public void PlayFeed ()
	{
		// Feed requests are ignored while already in the Feed state, so repeated feeding does not
		// restart the animation.
		if (petAnimatorState != AnimatorState.Feed) {
						animState = PetAnimState.Feed_01 + Random.Range(0, 2);
						petAnimatorState = AnimatorState.Feed;
						randomAnim = Random.Range(0, 2);
						ChangeAnimaState ();
						DispatchEvent();
				}

	}
	public void PlayOnBoat ()
	{
		animState = PetAnimState.OnBoat;
		petAnimatorState = AnimatorState.Boat;
		// Boarding and leaving share the Boat state; variant 0 is boarding and variant 1 is
		// leaving.
		randomAnim = 0;
		ChangeAnimaState();
		DispatchEvent();

	}
	public void PlayOutBoat ()
	{
		animState = PetAnimState.OutBoat;
		petAnimatorState = AnimatorState.Boat;
		randomAnim = 1;
		ChangeAnimaState();
		DispatchEvent();
		
	}
	public void PlayLevelUp ()
	{
		animState = PetAnimState.LevelUp;
		petAnimatorState = AnimatorState.Upgrade;
		randomAnim = 0;
		ChangeAnimaState();
		DispatchEvent();
		
	}

	public void PlayBorn ()
	{
		petAnimatorState = AnimatorState.Born;
		randomAnim = 0;
		ChangeAnimaState();
	}
	public void OtherAnimaOver()
	{
		petAnimatorState = AnimatorState.Idle;
		randomAnim = 0;
		ChangeAnimaState();
	}
	public void IdleOver()
	{
		petAnimatorState = AnimatorState.Idle;
		// Picks an idle variant from 1 to 3, since the maximum of 4 is excluded; OtherAnimaOver
		// uses variant 0 instead.
		randomAnim = Random.Range(1, 4);
		ChangeAnimaState();
	}
	
}

[System.Serializable]
public class PetConfigs
{
	public string ServerURL;

	[System.NonSerialized]
	public PetFood[] m_PetFoodArr;
	[System.NonSerialized]
	public PetConfig[] m_PetConfigArr;
	[System.NonSerialized]
	public PetBuff[] m_PetBuffArr;

	
	public int m_TotalPetCount
	{
		get
		{
			if (m_PetConfigArr != null)
				return m_PetConfigArr.Length;
			return 0;
		}
	}
}

public class OpenEggConfig
{
	public int normalTypePriceNormal;
	public int normalTypePriceSuper;
	public int petExchangePetPriceNormal;
	public int petExchagnePetPriceSuper;
}

[System.Serializable]
public class OpenEggInfo
{
	public List<Item> normalItems = new List<Item>();
	public Dictionary<int, List<EggRewardPack>> packages = new Dictionary<int, List<EggRewardPack>>();
}

[System.Serializable]
public class PetFood
{
	public int m_Exp = 100;
	
	public int m_FoodId
	{
		get
		{
			return m_ItemId - 71;
		}
	}
	public string m_priceLess = "10_12";
	public string m_priceMore = "50_13";
	
	public int m_ItemId = 71;
}

[System.Serializable]
public class PetBuff
{
	public int m_Id = 0;
	public string m_Description = "金币获取增加";
	public float m_InitBonus = 0.05f;		//初始加成值
	public float m_BonusIncrement = 0.005f;	//每阶增加的数值
}

[System.Serializable]
public class PetConfig
{
	public int m_PetId = 0;
	public int m_Version = 1;
	public int m_SkillId = 0;
	public int m_InitLevel = 1;
	
	public string m_StrExpByLevel = "100, 200, 300, 400, 500, 600, 700, 800, 900, 1000,\r\n\t\t" +
		"1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900, 2000,\r\n\t\t" +
		"2100, 2200, 2300, 2400, 2500, 2600, 2700, 2800, 2900, 3000"; 
	
	public string m_FoodPackByLevel = "72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5,\r\n        " +
		"72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5,\r\n        " +
		"72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5";
	public string m_EvolutionByLevel = "5_1, 10_1, 15_2, 20_2, 25_2";
	public string m_StrEvolutionLevelPrice = "5, 10, 15, 20, 25";
	public string m_StrEvolutionPrice = "5, 10, 15, 20, 25";
	public string m_DescriptionOnEvo = "进化后会发生变化$ 进化后会发生变化$ 进化后会发生变化$ 进化后会发生变化$ 进化后会发生变化";
	
	/// <summary>
	/// Stays 0 until m_ExpByLevel is filled from the exp string.
	/// </summary>
	public int m_MaxLevel
	{
		get
		{
			if (m_ExpByLevel != null)
				return m_ExpByLevel.Length;
			return 0;
		}
	}
	
	/// <summary>
	/// One more than the number of entries, so the five default entries give 6.
	/// </summary>
	public int m_MaxEvoLevel
	{
		get
		{
			if (m_EvolutionByLevel != null)
				return m_EvolutionByLevel.Split(',').Length + 1;
			return 0;
		}
	}
	
	[System.NonSerialized]
	public int[] m_ExpByLevel;

	public int upgradeFragmentId;
	public int unlockPayConfigId;
	public int quickPayItemId;
	public string levelStrs;		// level1,level2,level3
	public List<int> levelIds;
	public int maxLevel;
	public string gradeSpriteName = "grade_A";
	public string smallLogo = "pet_11";

	/// <summary>
	/// Appends every entry of levelStrs that parses as an int to levelIds, so "3,x,5" adds 3 and 5.
	/// levelIds must already exist, and calling this twice adds the ids again.
	/// </summary>
	public void Init()
	{
		if(!string.IsNullOrEmpty(levelStrs)){
			string [] arrs = levelStrs.Split(',');
			int length = arrs.Length;
			for (int i = 0; i < length; i++) {
				int levelId;
				if(int.TryParse(arrs[i],out levelId))
				{
					levelIds.Add(levelId);
				}
			}
		}
	}
}

[System.Serializable]
public class PetLevelConfig
{
	public int id = 0;
	public int upgradePayConfigId = 0;
	public string gradeSpriteName = "grade_A";
	public int additionId;
	public string desc;

	public void Init()
	{
	}
}

public class FoodPack
{
	public PetFood mFood = null;
	public int mCount = 0;
	
	public FoodPack(int foodItemId, int count)
	{
		mFood = PetManager.SharedPetManager().GetPetFoodByItemId(foodItemId);
		mCount = count;
	}
}

public class PetEvolutionData
{
	public int m_EvolutionLevel;
	public int m_RequiredLevel;
	public int m_RequiredCount;
	
	public PetEvolutionData(int evoLevel, int requiredLevel, int requiredCount)
	{
		m_EvolutionLevel = evoLevel;
		m_RequiredLevel = requiredLevel;
		m_RequiredCount = requiredCount;
	}
}
