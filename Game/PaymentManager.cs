/*
 * Routes in-game purchases between game code, an optional confirmation dialog and the attached
 * PaymentSDK, and keeps a saved log of payment results. Two config files, loaded through FileUtil
 * with a reload hook, fill the lookup tables: charge items by id, by charge type and by tag, and
 * charge configs with price and dialog text per charge id. A purchase request picks a ChargeItem
 * and one of its content rows into curItem/curInfo. It may then stop at a confirmation dialog that
 * OnConfirm or OnCancel resumes, and otherwise calls paymentSdk.startPayment. The platform result
 * comes back through JavaInterface into OnPayHandleResult, which reads that same pending state,
 * updates all-time, daily and per-game counters, grants items and notifies listeners, so a request
 * started before a result arrives overwrites what that result will read.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// Awake fetches the PaymentSDK with GetComponent, and this attribute makes Unity add one to the
/// GameObject when this component is added.
/// </summary>
[RequireComponent(typeof(PaymentSDK))]
public class PaymentManager : MonoBehaviour, OnConfirmPaymentListener
{
	/// <summary>
	/// Replaced in Awake by MD5Code.Encode of itself, so LoadPayLog in Start, OnPayHandleResult and
	/// OnDestroy all read and write the pay log under the encoded name.
	/// </summary>
	private string FILE_NAME = "_PAY_FILE";
	/// <summary>
	/// The three maps index by chargeId the same PayItem objects held in mPayInfo's lists, so
	/// counters bumped through a map also change the lists that get saved.
	/// </summary>
	Dictionary<int, PayItem> mPayItems = new Dictionary<int, PayItem>();
	Dictionary<int, PayItem> mPayCurDayItems = new Dictionary<int, PayItem>();
	Dictionary<int, PayItem> mPayCurGameItems = new Dictionary<int, PayItem>();
 
    /// <summary>
    /// Each list in chargeTypeToChageIdMap keeps item ids in load order, and the extra
    /// ChargeType.ALL key collects every id; the tag map keeps the first item seen for each tag.
    /// </summary>
    Dictionary<int, ChargeItem> chargeIdToInfoMap = new Dictionary<int, ChargeItem>();
    Dictionary<int, List<int>> chargeTypeToChageIdMap = new Dictionary<int, List<int>>();
    Dictionary<string, ChargeItem> tagsToChargeIdMap = new Dictionary<string, ChargeItem>();
	/// <summary>
	/// Price (money) and confirmation texts per charge id; OnPayHandleResult reads money for every
	/// tracked payment.
	/// </summary>
	Dictionary<int, chargeConfig> configs = new Dictionary<int, chargeConfig>();
	public PaymentSDK paymentSdk;

	/// <summary>
	/// Assigned in Awake, so when several instances exist the last one to wake is the one stored
	/// here.
	/// </summary>
	public static PaymentManager instance;

	public PublicData publicData;



	/// <summary>
	/// Raised by OnPayHandleResult and OnCancel with request code, result code, charge id and
	/// whether this class granted items.
	/// </summary>
	event OnPayResult payResultHandler;
	PayInfo mPayInfo;

	/// <summary>
	/// Holds the request that is waiting on the confirmation dialog so OnConfirm can replay it with
	/// the same arguments.
	/// </summary>
	LastPaymentRecord mLastRecord = new LastPaymentRecord();

	string chargesFileName = "chargeItems";
	public string chargesForItemFileName = "item_charge";
	 	
	/// <summary>
	/// Invoked at the end of LoadPayLog, once the pay log is ready to query.
	/// </summary>
	public static OnLoadResult onResult;

	/// <summary>
	/// Raised with true when a payment starts without force and with false when the platform result
	/// arrives.
	/// </summary>
	public static OnPayEvent OnPayEvent;

	/// <summary>
	/// Confirmation UI; while null, StartPayment skips the dialog and goes straight to the SDK.
	/// </summary>
	OnPaymentCallBack mPaymentCallBack;
	/// <summary>
	/// One-shot reply for the current purchase; each Start overload overwrites it, with null for
	/// overloads that take no callback, and it is cleared once invoked or on cancel.
	/// </summary>
	CallBack_Void_BII payCallback;

	/// <summary>
	/// Stored just before the SDK call and echoed back to listeners by OnPayHandleResult.
	/// </summary>
	int requestCode;
	/// <summary>
	/// Pending selection. A null curItem means a raw charge-id payment, for which the result path
	/// records no statistics and grants nothing.
	/// </summary>
	ChargeItem curItem;
	ChargeItemContent curInfo;
	int currentRequestCode;
	/// <summary>
	/// Per-day counter kept in PlayerPrefs by addSusuivalCount and reloaded by checkIsSusuivalFree.
	/// </summary>
	int susuivalCount = 0;


	public event OnPayResult onPayResult
    {
        add
        {
            payResultHandler += value;
        }
        remove
        {
            payResultHandler -= value;
        }
    }


    /// <summary>
    /// Loads both tables; each one can also be reloaded later through OnCfgUpgrade when FileUtil
    /// reports an update.
    /// </summary>
    public void Initialize()
    { 
		ChargesForItemsConfigLoadResult ();
		ChagesConfigLoadResult (); 
	}

	/// <summary>
	/// Runs before Start, so the encoded FILE_NAME and the SDK are ready when Start loads the pay
	/// log; the step logs 4 and 5 bracket this setup.
	/// </summary>
	void Awake()
	{
		if(DevieceLogManager.instance != null) DevieceLogManager.instance.sendStepLog(4);
		instance = this;
		FILE_NAME = MD5Code.Encode(FILE_NAME);
		paymentSdk = GetComponent<PaymentSDK>();
		if(paymentSdk != null)
		{
			paymentSdk.initPaymentSDK();
		}
		else
		{
			Debug.LogError("paymentSDK Empty");
		}
		if(DevieceLogManager.instance != null) DevieceLogManager.instance.sendStepLog(5);
	}

    /// <summary>
    /// Only one confirmation handler is kept; a later registration replaces the earlier one.
    /// </summary>
    public void RegisterCallBack(OnPaymentCallBack OnConfirmPaymentCallBack)
    {
        mPaymentCallBack = OnConfirmPaymentCallBack;
    }

	// Use this for initialization
	void Start ()
	{
		// Paired with the removal in OnDestroy. Initialize runs before LoadPayLog, so both tables
		// exist by the time onResult fires.
		JavaInterface.self.onPayResultHandle += OnPayHandleResult;

	   Initialize ();
		LoadPayLog();
	}

	void OnDestroy()
	{
		JavaInterface.self.onPayResultHandle -= OnPayHandleResult;

		// Writes the pay log once more on teardown, this time through LTool to the path from
		// PathConfig.
		LTool.SerializeInfo<PayInfo>(mPayInfo, PathConfig.getFilePath(ConfigType.CONFIG_PATH, FILE_NAME, true), false);
	}

	/// <summary>
	/// Rebuilds the item maps and the config map from one ChargeData bundle. tagsToChargeIdMap is
	/// not cleared here, so a tag already present keeps its earlier ChargeItem.
	/// </summary>
	public void OnLoadResResult(ChargeData ret, bool isNewVerResDirty = false)
	{
		if (ret != null && ret.chargeItems!=null) 
		{
			int count = ret.chargeItems.Count;
				chargeIdToInfoMap.Clear();
				chargeTypeToChageIdMap.Clear();
            for (int i = 0; i < count; i++) {
                ChargeItem item = ret.chargeItems[i];
                if (item != null) {
                    if (!chargeTypeToChageIdMap.ContainsKey(item.type)) {
                        chargeTypeToChageIdMap.Add(item.type, new List<int>());
                    }
                    // The ALL list only comes into being once an item is loaded, so with no items
                    // findNearestChargeItem finds no ALL key and returns null.
                    if (!chargeTypeToChageIdMap.ContainsKey((int)ChargeType.ALL)) {
                        chargeTypeToChageIdMap.Add((int)ChargeType.ALL, new List<int>());
                    }
					if(!tagsToChargeIdMap.ContainsKey(item.tag))
					{
						tagsToChargeIdMap.Add( item.tag, item );
					}
                    // Dictionary.Add throws on a repeated item id, which stops the rebuild with
                    // the maps only partly filled.
                    chargeIdToInfoMap.Add(item.id, item);
                    chargeTypeToChageIdMap[item.type].Add(item.id);
                    chargeTypeToChageIdMap[(int)ChargeType.ALL].Add(item.id);
                }
            }
			// Configs are replaced only when the bundle carries a chargeItems list.
			configs.Clear ();
			int size = ret.configs.Count;
			for (int i = 0; i < size; i++)
            {
				chargeConfig config = ret.configs[i];
				configs.Add (config.chargeId, config);
			}
		}
	}

	/// <summary>
	/// Loads the chargeConfig list and registers OnCfgUpgrade as the reload hook. A null or empty
	/// result logs an error and leaves the current configs in place.
	/// </summary>
	void ChagesConfigLoadResult()
	{
		List<chargeConfig> ret = new List<chargeConfig>();
		FileUtil.loadConfig<List<chargeConfig>>(chargesFileName, ref ret, OnCfgUpgrade, false);
		if (ret != null && ret.Count>0) {
			configs.Clear ();
			int size = ret.Count;
			for (int i = 0; i < size; i++)
            {
				chargeConfig config = ret[i];
				configs.Add (config.chargeId, config);
			}
		} else {
			Debug.LogError("加载 "+chargesFileName+"__出错，请修正");
		}
	}

	/// <summary>
	/// Sends a reloaded file to the loader for its name; any other name is ignored.
	/// </summary>
	void OnCfgUpgrade(string cfgName)
	{
		if (cfgName == chargesFileName) {
			ChagesConfigLoadResult ();
		} else if (cfgName == chargesForItemFileName){
			ChargesForItemsConfigLoadResult();
		}
	}

	/// <summary>
	/// Converts each ChargeItemTmp with Parse and rebuilds all three item maps, tags included. An
	/// empty or failed load logs an error and keeps the previous tables.
	/// </summary>
	public void ChargesForItemsConfigLoadResult()
	{
		List<ChargeItemTmp> ret = new List<ChargeItemTmp>();
		FileUtil.loadConfig<List<ChargeItemTmp>>(chargesForItemFileName, ref ret, OnCfgUpgrade, false);

		if(  ret != null && ret.Count > 0 )
		{
			int count = ret.Count;
			chargeIdToInfoMap.Clear();
			chargeTypeToChageIdMap.Clear();
			tagsToChargeIdMap.Clear();
			for (int i = 0; i < count; i++) {
				ChargeItemTmp item = ret[i];
				if (item != null) {
					ChargeItem newItem = item.Parse();
					if (!chargeTypeToChageIdMap.ContainsKey(newItem.type)) {
						chargeTypeToChageIdMap.Add(newItem.type, new List<int>());
					}
					if (!chargeTypeToChageIdMap.ContainsKey((int)ChargeType.ALL)) {
						chargeTypeToChageIdMap.Add((int)ChargeType.ALL, new List<int>());
					}
					if(!tagsToChargeIdMap.ContainsKey(newItem.tag))
					{
						tagsToChargeIdMap.Add( newItem.tag, newItem );
					}
					chargeIdToInfoMap.Add(newItem.id, newItem);
					chargeTypeToChageIdMap[newItem.type].Add(newItem.id);
					chargeTypeToChageIdMap[(int)ChargeType.ALL].Add(newItem.id);
				}
			}
		}
		else
		{
			Debug.LogError("加载 "+chargesForItemFileName+"__出错，请修正");
		}
	}

	/// <summary>
	/// Returns true even when StartPay finds no matching charge point.
	/// </summary>
	public bool StartBuyItem(int requestCode, ItemID itemId, int nums = 1) {
		this.StartBuyItem(requestCode, (int)itemId, nums, null);
		return true;
	}

	public bool StartUpgrade(int requestCode, int toLv, int id) {
        return StartUpgrade(requestCode, toLv, id, null);
	}

	/// <summary>
	/// toLv is passed as nums, so the chosen row is the first whose itemId equals id and whose nums
	/// is at least toLv; for example, rows (itemId 100, nums 3) and (101, 3) with id 101 and toLv 3
	/// select the second row.
	/// </summary>
	public bool StartUpgrade(int requestCode, int toLv, int id, CallBack_Void_BII callback)
	{
		this.payCallback = callback;

		return StartPay(requestCode,(ItemID)id, toLv, ChargeType.UPGRADE);
	}

	/// <summary>
	/// Starts to upgrade one item which already exist.
	/// it's equal to StartOneUpgrade(requestCode, itemId,null)
	/// </summary>
	/// <returns><c>true</c>, if one upgrade was started, <c>false</c> otherwise.</returns>
	/// <param name="requestCode">Request code.</param>
	/// <param name="itemId">Item identifier.</param>
	public bool StartOneUpgrade(int requestCode, int itemId) {
		return this.StartOneUpgrade(requestCode, itemId, null);
	}

	/// <summary>
	/// Starts to upgrade one item which already exist.
	/// </summary>
	/// <returns><c>true</c>, if one upgrade was started, <c>false</c> otherwise.</returns>
	/// <param name="requestCode">Request code.</param>
	/// <param name="itemId">Item identifier.</param>
	/// <param name="callback">Callback.</param>
	public bool StartOneUpgrade(int requestCode, int itemId, CallBack_Void_BII callback)
	{
		// The callback is stored before the lookup, so a failed lookup still replaces any earlier
		// callback.
		this.payCallback = callback;
		
		// The count is fixed at 1, so any row with this itemId and nums of 1 or more qualifies.
		return StartPay(requestCode, (ItemID)itemId, 1, ChargeType.ONEKEY_UPGRADE);
	}

	public bool StartPayByTag(int requestCode, string tag,int nums) { 
		return StartPayByTag(requestCode,tag,nums,null);
	}

	/// <summary>
	/// The loop does not break, so it keeps the last row whose nums is at least nums; with rows 20,
	/// 70 and 180 and nums 50 it picks 180. If no row qualifies, the first row stays selected, and
	/// an item with no rows throws on content[0].
	/// </summary>
	public bool StartPayByTag(int requestCode,string tag,int nums , CallBack_Void_BII callback)
	{
		this.payCallback = callback;
		
		ChargeItem item = FindChargeItemByTag(tag);
		if( item == null )
		{
			return false;
		}
		
		int count = item.content.Count;
		curInfo = item.content[0];
		
		for( int i = 0 ; i < count ; i++ )
		{
			if( item.content[i].nums >= nums )
			{
				curInfo = item.content[i];
			}
		}
		
		curItem = item;

		// flag true keeps curItem/curInfo, so the result path records statistics and grants the
		// rows.
		StartPayment( curInfo.chargeId , requestCode ,false , true);
		
		return true;

	}
	
	/// <summary>
	/// Clears the pending selection first, so a failed lookup cannot leave an earlier curInfo in
	/// place.
	/// </summary>
	public bool StartPay(int requestCode, ItemID itemId,int nums ,ChargeType type)
	{
		curItem = null;
		curInfo = null;

		ChargeItem item = findNearestChargeItem ((int)itemId, nums, type);
		if (item == null) {
			return false;
		}
		curItem = item;
		if (curInfo != null) {
			// The configs indexer throws if the selected chargeId has no config.
			UnityEngine.Debug.Log ("StartPay : "+itemId+"__"+nums + "_花费_"+configs[curInfo.chargeId].money+"_元_");
		} else {
			UnityEngine.Debug.Log ("StartPay : "+type);
			return false;
		}
		StartPayment( curInfo.chargeId , requestCode ,false , true);
		return true;
	}

	public void StartBuyItem(int request , int itemId , int nums , CallBack_Void_BII callback)
	{
		this.payCallback = callback;
		
		// StartPay's result is discarded, so callers of this overload get no failure signal.
		this.StartPay(request, (ItemID)itemId, nums , ChargeType.ITEM);
	}

	public ChargeItem getNearChargeItem()
	{
		return curItem;
	}

	public ChargeItemContent getNearChargeItemContent()
	{
		return curInfo;
	}


	/// <summary>
	/// Picks an item by type and, as a side effect, sets curInfo to the chosen row. If no row
	/// qualifies, curInfo is left as it was.
	/// </summary>
	ChargeItem findNearestChargeItem( int itemId , int nums , ChargeType type)
	{
        List<int> chargeIds = null;
        chargeTypeToChageIdMap.TryGetValue((int)type, out chargeIds);
		ChargeItem item = null;
		int chargeId = -1;
		int count = 0;

		if( chargeIds == null || chargeIds.Count <= 0 )
		{
            return null;
		}

		// MULTIPLE takes the first item of that type and its first row, with no itemId or nums
		// check.
		if( type == ChargeType.MULTIPLE )
		{
			item = chargeIdToInfoMap[ chargeTypeToChageIdMap[(int)type][0] ];
			curInfo = item.content[0];
			return item;
		}else if( type == ChargeType.ONEKEY_UPGRADE)
		{
			item = chargeIdToInfoMap[ chargeTypeToChageIdMap[(int)type][0] ];
			// Writes the requested itemId into the cached ChargeItem itself, so the change lasts
			// in the table after this call.
			item.itemId = itemId;
		}
		else if( type == ChargeType.UPGRADE )
		{
			item = chargeIdToInfoMap[ chargeTypeToChageIdMap[(int)type][0] ];
			item.itemId = itemId;
		}
        else
        {
            // Looks for the item whose itemId matches. When none matches, the loop ends on the
            // last item scanned and that item is used.
            count = chargeIds.Count;
            if (count > 1)
            {
                for (int i = 0; i < count; i++)
                {
                    chargeId = chargeIds[i];
                    item = chargeIdToInfoMap[chargeId];
                    if (item.itemId == itemId)
                    {
                        break;
                    }
                }
            }
            else
            {
                chargeId = chargeIds[0];
                item = chargeIdToInfoMap[chargeId];
            }
        }

		count = item.content.Count;
		ChargeItemContent content;
		for( int i = 0 ;  i < count ; i ++)
		{
			content = item.content[i];
			// ITEM rows are matched on nums alone and the first row in stored order with enough
			// nums wins; rows 10000, 30000 and 60000 with nums 20000 select 30000. Other types
			// also require the row's itemId to match.
			if( type == ChargeType.ITEM ){
				if( content.nums >= nums )
				{
					curInfo = content;
					break;
				}
			}
			else{
				if( content.itemId == itemId && content.nums >= nums )
				{
					curInfo = content;
					break;
				}
			}
		}

		return item;
	}

	public ChargeItem FindChargeItemByTag(string tag)
	{
		if( tagsToChargeIdMap.ContainsKey( tag ) )
		{
			return tagsToChargeIdMap[tag];
		}
		
		return null;
	}
	
	public void ClearRecord()
	{
	}

	/// <summary>
	/// force is true only when OnConfirm replays a request, which skips both OnPayEvent(true) and
	/// the dialog. flag true keeps the caller's curItem/curInfo; flag false swaps in a bare row
	/// holding just the charge id.
	/// </summary>
	void StartPayment(int chargeId, int requestCode, bool force,bool flag=false)
	{
		Debug.LogError("StartPayment__"+force);
		if(!force)
		{
			if(OnPayEvent!=null)
			{
				OnPayEvent(true);
			}
		}
       
        if(mPaymentCallBack==null)
        {
            Debug.LogError("请检查你的代码，计费SDK需要调用PaymentManager.instance.RegisterCallBack(OnPaymentCallBack OnConfirmPaymentCallBack)用来执行二次确认功能");
        }
		bool isNeedCheckOut = false;
		// The PAY_CONFIRM setting chooses the mode: No never asks, All always asks, and Virtual
		// asks only when the pending item's itemId is 1 or 2.
		int i=GameDataManager.getVali(G_DataType.PAY_CONFIRM, false);
		switch ((PayConfirmType)i)
		{
		case PayConfirmType.No: 
			isNeedCheckOut=false;
			break;
		case PayConfirmType.All: 
			isNeedCheckOut=true;
			break;
		case PayConfirmType.Virtual: 
			// A raw charge-id payment has curItem null, so Virtual mode sends it without a dialog.
			if (curItem!=null && (curItem.itemId == 2 || curItem.itemId == 1))
			{
				isNeedCheckOut = true;
			}
			break;
		}
        if (isNeedCheckOut)
        {
            if (!force && mPaymentCallBack != null)
            {
                string tempStr;
                if (configs.ContainsKey(chargeId))
                {
                    chargeConfig item = configs[chargeId];
                    // The price-bearing text is used only when ShowPriceInfoInPayConfirm is true
                    // and that text is non-empty; a charge id with no config shows an empty
                    // string.
                    if (ShowPriceInfoInPayConfirm() && !string.IsNullOrEmpty(item.longDescInUICMMM))
                    {
                        tempStr = item.longDescInUICMMM;
                    }
                    else
                    {
                        tempStr = item.longDescInUI;
                    }
                }
                else
                {
                    tempStr = "";
                }

				// The SDK call waits for OnConfirm, which replays from this record; the return
				// below leaves curItem/curInfo as selected.
				mLastRecord.requestCode = requestCode;
				mLastRecord.chargeId = chargeId;
				mLastRecord.flag = flag;
                mPaymentCallBack.ShowConfirm(requestCode, chargeId, this, tempStr);
                return;
            }
        }
		if(!flag)
		{
		curItem = null;
		curInfo = new ChargeItemContent();
		curInfo.chargeId = chargeId;
		}
		this.requestCode = requestCode;
		paymentSdk.startPayment(chargeId);
	}

	/// <summary>
	/// Returns true only when the stored THRID_TYPE string equals one of the fixed codes listed
	/// here.
	/// </summary>
	bool ShowPriceInfoInPayConfirm()
	{
		string thridType=GameDataManager.getValstr(G_DataType.THRID_TYPE, false);
		if(thridType=="0001582"||thridType=="0000700"||thridType=="0002150"||thridType=="4000000"||thridType=="0002351"||thridType=="0002160"||thridType=="0001214")
		{
			return true;
		}
		return false;
	}

	public void StartPayment(int chargeId, int requestCode)
	{
		this.StartPayment(chargeId,requestCode,null);
	}

	/// <summary>
	/// Raw charge-id entry point: clears the selection and uses flag false, so the result skips
	/// statistics and item grants.
	/// </summary>
	public void StartPayment(int chargeId,int requestCode , CallBack_Void_BII callback)
	{
		this.payCallback = callback;

		curInfo = null;
		curItem = null;

		StartPayment(chargeId,requestCode,false,false);
	}

	/// <summary>
	/// 根据传入的参数 返回一个付费点
	/// </summary>
	/// <returns>The charge item info.</returns>
	/// <param name="itemId">Item identifier.</param>
	/// <param name="nums">Nums.</param>
	public ChargeItem  getChargeItemInfo( int itemId , int nums )
	{
		// findNearestChargeItem sets curInfo, which a pending payment's result reads.
		ChargeItemContent pendingInfo = curInfo;
		// With ChargeType.ALL the scan covers every loaded item, and when none has this itemId the
		// last one scanned is returned.
		ChargeItem item = findNearestChargeItem (itemId, nums, ChargeType.ALL);
		curInfo = pendingInfo;
		return item;
	}

	/// <summary>
	/// Gets the charge config.
	/// </summary>
	/// <returns>The charge config.</returns>
	/// <param name="type">Type.</param>
	/// <param name="itemId">Item identifier.</param>
	/// <param name="nums">Nums.</param>
	public chargeConfig getChargeConfig( ChargeType type, int itemId, int nums)
	{
		List<int> chargeIds = null;
		chargeTypeToChageIdMap.TryGetValue((int)type, out chargeIds);
		ChargeItem item = null;
		int chargeId = -1;
		int count = 0;
		
		if( chargeIds == null || chargeIds.Count <= 0 )
		{
			return null;
		}
		
		
		 if( type == ChargeType.ONEKEY_UPGRADE)
		{
			item = chargeIdToInfoMap[ chargeTypeToChageIdMap[(int)type][0] ];
			item.itemId = itemId;
		}
		else if( type == ChargeType.UPGRADE )
		{
			item = chargeIdToInfoMap[ chargeTypeToChageIdMap[(int)type][0] ];
			item.itemId = itemId;
		}
		else if( type == ChargeType.ITEM )
		{

			count = chargeIds.Count;
			if (count > 1) {
				for (int i = 0; i < count; i++) {
					chargeId = chargeIds [i];
					item = chargeIdToInfoMap [chargeId];
					if (item.itemId == itemId) {
						break;
					}
				}
			} else {
				chargeId = chargeIds [0];
				item = chargeIdToInfoMap [chargeId];
			}
		}

		ChargeItemContent resultContent = null;
		chargeConfig result = null;
		if (item != null && item.content != null) {
			count = item.content.Count;
			ChargeItemContent content;
			for (int i = 0; i < count; i++) {
				content = item.content [i];
				if (type == ChargeType.ITEM) { 
					if (content.nums >= nums) {
						resultContent = content;
						break;
					}
				} else {
					if (content.itemId == itemId && content.nums >= nums) {
						resultContent = content;
						break;
					}
				}
			}
			if (resultContent != null) {
				if (configs != null && configs.ContainsKey (resultContent.chargeId)) {
					return configs [resultContent.chargeId];
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Stores "day_count" under one PlayerPrefs key, using the day of the month only.
	/// </summary>
	void addSusuivalCount() {
		
		susuivalCount++;
		
		PlayerPrefs.SetString("susuivalCount", MD5Code.Encode(DateTime.Now.Day + "_" + susuivalCount));
	}
	
	/// <summary>
	/// The default "-1_0" never matches a day, so the count starts at 0. A stored day that differs
	/// from today resets it, otherwise the saved count is resumed. The result is true from 15
	/// onward: "12_15" read on day 12 gives true, and read on day 13 gives false.
	/// </summary>
	bool checkIsSusuivalFree()
	{
		string st = MD5Code.Decode(PlayerPrefs.GetString("susuivalCount", MD5Code.Encode("-1_0")));
		string[] str = st.Split('_');
		
		if (int.Parse(str[0]) !=DateTime.Now.Day )
			susuivalCount = 0;
		else
			susuivalCount = int.Parse(str[1]);
		
		Debug.Log(str[0] + "," + susuivalCount);
		
		if (susuivalCount < 15)
			return false;
		else
			return true;
	}

	
	/// <summary>
	/// Editor context-menu action that writes a fixed sample list under "chargeItems", the name
	/// ChagesConfigLoadResult loads by default.
	/// </summary>
	[ContextMenu("创建计费点配置文件模板")]
	/// <summary>
	/// 创建计费点配置文件模板
	/// 注意,这个创建仅用于示例,项目正式版本请修正这个函数为正确的计费点设置
	/// </summary>
	public static void CreateDefaultChargeItemsCfg()
	{
		List<chargeConfig> list = new List<chargeConfig>();
        //金币1
		chargeConfig item = new chargeConfig();
		item.chargeId = 1;
		item.count = 10000;
		item.desc = "购买" + item.count + "金币";
		item.money = 5;
		item.longDescInUI = string.Format("是否购买{0}金币", item.count);
        item.longDescInUICMMM = string.Format("是否花费{0}元购买{1}金币", item.money, item.count);
        list.Add(item);
		//金币2
		item = new chargeConfig();
		item.chargeId = 2;
		item.count = 30000;
		item.desc = "购买" + item.count + "金币";
		item.money = 10;
		item.longDescInUI = string.Format("是否购买{0}金币", item.count);
        item.longDescInUICMMM = string.Format("是否花费{0}元购买{1}金币", item.money, item.count);
        list.Add(item);
		//金币3
		item = new chargeConfig();
		item.chargeId = 3;
		item.count = 60000;
		item.desc = "购买" + item.count + "金币";
		item.money = 15;
		item.longDescInUI = string.Format("是否购买{0}金币", item.count);
        item.longDescInUICMMM = string.Format("是否花费{0}元购买{1}金币", item.money, item.count);
        list.Add(item);
		//钻石1
		item = new chargeConfig();
		item.chargeId = 4;
		item.count = 20;
		item.desc = "购买" + item.count + "钻石";
		item.money = 5;
		item.longDescInUI = string.Format("是否购买{0}钻石", item.count);
        item.longDescInUICMMM = string.Format("是否花费{0}元购买{1}钻石", item.money, item.count);
        list.Add(item);
		//钻石2
		item = new chargeConfig();
		item.chargeId = 5;
		item.count = 70;
		item.desc = "购买" + item.count + "钻石";
		item.money = 8;
        item.longDescInUI = string.Format("是否购买{0}钻石", item.count);
        item.longDescInUICMMM = string.Format("是否花费{0}元购买{1}钻石", item.money, item.count);
        list.Add(item);
		//钻石3
		item = new chargeConfig();
		item.chargeId = 6;
		item.count = 180;
		item.desc = "购买" + item.count + "钻石";
		item.money = 15;
		item.longDescInUI = string.Format("是否购买{0}钻石", item.count);
        item.longDescInUICMMM = string.Format("是否花费{0}元购买{1}钻石", item.money, item.count);
        list.Add(item);
		//钻石4
		item = new chargeConfig();
		item.chargeId = 7;
		item.count = 600;
		item.desc = "购买" + item.count + "钻石";
		item.money = 30;
		item.longDescInUI = string.Format("是否购买{0}钻石", item.count);
        item.longDescInUICMMM = string.Format("是否花费{0}元购买{1}钻石", item.money, item.count);
        list.Add(item);

        //解锁人物1
        item = new chargeConfig();
		item.chargeId = 8;
		item.count = 1;
		item.desc = "解锁人物1";
		item.money = 8;
		item.longDescInUI = string.Format("是否购买解锁人物1");
        item.longDescInUICMMM = string.Format("是否花费{0}元解锁人物1", item.money);
        list.Add(item);
		//人物升级
		item = new chargeConfig();
		item.chargeId = 9;
		item.count = 1;
		item.desc = "升级人物到3级";
		item.money = 2;
		item.longDescInUI = string.Format("是否购买升级人物到3级");
        item.longDescInUICMMM = string.Format("是否花费{0}元升级人物到3级", item.money);
        list.Add(item);
		//人物一键满级
		item = new chargeConfig();
		item.chargeId = 10;
		item.count = 1;
		item.desc = "人物一键满级";
		item.money = 10;
		item.longDescInUI = string.Format("是否将人物一键满级");
        item.longDescInUICMMM = string.Format("是否花费{0}元将人物一键满级", item.money);
        list.Add(item);
		//人物大礼包
		item = new chargeConfig();
		item.chargeId = 11;
		item.count = 1;
		item.desc = "人物大礼包";
		item.money = 35;
		item.longDescInUI = string.Format("是否购买人物大礼包");
        item.longDescInUICMMM = string.Format("是否花费{0}元购买人物大礼包", item.money);
        list.Add(item);

        FileUtil.writeConfigToFile<List<chargeConfig>>("chargeItems",list,false);
	}

	

	/// <summary>
	/// Editor context-menu action that writes sample charge items under "item_charge", the default
	/// of chargesForItemFileName, with each content string left for ChargeItemTmp.Parse.
	/// </summary>
	[ContextMenu("创建物品计费配置文件模板")]
	/// <summary>
	/// 创建物品配置文件模板
	/// </summary>
	public static void CreateDefaultItemChargeCfg()
	{
		List<ChargeItemTmp> list = new List<ChargeItemTmp>();

		ChargeItemTmp item = new ChargeItemTmp();
		item.id = 1;
		item.itemId = (int)ItemID.COIN;
		item.tag = "coin";
		item.type = (int)ChargeType.ITEM;
		item.content = "-1_10000_1,-1_30000_2,_1_60000_3";
		list.Add (item);

		item = new ChargeItemTmp();
		item.id = 2;
		item.itemId = (int)ItemID.DIAMOND;
		item.tag = "diamond";
		item.type = (int)ChargeType.ITEM;
		item.content = "-1_20_4,-1_70_5,_1_180_6,_1_600_7";
		list.Add (item);

		item = new ChargeItemTmp();
		item.id = 3;
		item.itemId =100;
		item.tag = "unlock_role1";
		item.type = (int)ChargeType.ITEM;
		item.content = "-1_1_8";
		list.Add (item);
		
		item = new ChargeItemTmp();
		item.id = 4;
		item.itemId = 0;
		item.tag = "upgrade";
		item.type = (int)ChargeType.UPGRADE;
		item.content = "100_3_9,101_3_9";
		list.Add (item);
		
		item = new ChargeItemTmp();
		item.id = 5;
		item.itemId = 0;
		item.tag = "quickupgrade";
		item.type = (int)ChargeType.ONEKEY_UPGRADE;
		item.content = "100_1_10,101_1_10,102_1_10";
		list.Add (item);

		item = new ChargeItemTmp();
		item.id = 6;
		item.itemId = 0;
		item.tag = "rolegift";
		item.type = (int)ChargeType.MULTIPLE;
		item.content = "100_1_11,101_1_11,102_1_11";
		list.Add (item);

		FileUtil.writeConfigToFile<List<ChargeItemTmp>> ("item_charge", list, false);
	}

	/// <summary>
	/// Sums the float price counters and then truncates the total: 5, 10 and 2.5 give 17.5,
	/// returned as 17. The daily list is not rolled over here, so it reflects the day last checked
	/// by checkCurDay.
	/// </summary>
	public int getChargePriceCountForToday()
	{
		float count = 0;
		PayItem item;
		int size = mPayInfo.curDayItems.Count;
		for (int i = 0; i < size; i++)
        {
			item = mPayInfo.curDayItems[i];
			count += item.priceCount;
		}
		return (int)count;
	}

	/// <summary>
	/// curGameItems is emptied by LoadPayLog, so this total covers the current launch only.
	/// </summary>
	public int getChargeCountForGame()
	{
		float count = 0;
		PayItem item;
		int size = mPayInfo.curGameItems.Count;
		for (int i = 0; i < size; i++)
        {
			item = mPayInfo.curGameItems[i];
			count += item.priceCount;
		}
		return (int)count;
	}

	public int getChargeCount()
	{
		return (int) mPayInfo.priceCount;
	}

	/// <summary>
	/// Determine Whether it has Charge Infomation For a tag.
	/// </summary>
	/// <returns><c>true</c>, if has Charge Infomation was hased, <c>false</c> otherwise.</returns>
	/// <param name="tag">Tag.</param>
	public bool HasChargeForTag( string tag )
	{
		return tagsToChargeIdMap.ContainsKey(tag);
	}


	/// <summary>
	/// Determine Whether it has Charge Infomation With Special ItemId and count 
	/// </summary>
	/// <returns><c>true</c>, if charge is had, <c>false</c> otherwise.</returns>
	/// <param name="type">Type.</param>
	/// <param name="itemId">Item identifier.</param>
	/// <param name="count">Count.</param>
	public bool HasChargeInfo(ChargeType type, ItemID itemId,int count)
	{
		ChargeItem item = null;
		ChargeItemContent pendingInfo = curInfo;
		item = findNearestChargeItem ((int)itemId, count, type);
		curInfo = pendingInfo;

		if (item != null) {
			ChargeItemContent content;
			switch( type )
			{
			case ChargeType.ITEM:
			{
				if( item.itemId == (int)itemId )
				{
					int size = item.content.Count;
					
					for( int i = 0 ;  i < size ; i ++)
					{
						content = item.content[i];
						if(content.nums == count)
						{
							return true;
						}
					}
				}
			}
			break;
			case ChargeType.ONEKEY_UPGRADE:
			case ChargeType.UPGRADE:
			{
				int size = item.content.Count;
				
				for( int i = 0 ;  i < size ; i ++)
				{
					content = item.content[i];
					if( content.itemId == (int)itemId && content.nums == count )
					{
						return true;
					}
				}
			}
			break;
			}
		}
		return false;
	}


	/// <summary>
	/// 根据计费id返回当前计费点信息，主要用于获取金额，文案等对应关系 
	/// </summary>
	/// <returns>The charge item.</returns>
	/// <param name="chargeId">Charge identifier.</param>
	public chargeConfig getChargeItem(int chargeId)
	{
		if( configs.ContainsKey( chargeId ) )
		{
			return configs[chargeId];
		}

		return null;
	}

	/// <summary>
	/// Only MULTIPLE can produce a result, taken from the first row of the item with this tag; the
	/// other cases fall through to null.
	/// </summary>
	chargeConfig FindChargeConfig(ChargeType type,int itemId,int nums,string tag="")
	{
		ChargeItemContent content = null;
		
		switch(type)
		{
		case ChargeType.ITEM:
			break;
		case ChargeType.MULTIPLE:
			if( tagsToChargeIdMap.ContainsKey(tag) )
			{
				content = tagsToChargeIdMap[tag].content[0];
			}
			break;
		case ChargeType.ONEKEY_UPGRADE:
			break;
		case ChargeType.UPGRADE:
			break;
		}
		
		if( content != null )
		{
			if( configs.ContainsKey(content.chargeId) )
			{
				return configs[content.chargeId];
			}
		}
		
		return null;
	}

	/// <summary>
	/// 获取计费信息
	/// </summary>
	/// <returns>The charge info.</returns>
	public PayInfo getChargeInfo()
	{
		return mPayInfo;
	}

	/// <summary>
	/// Must run once per instance, because the maps are not cleared and a second call, or repeated
	/// chargeIds in the saved lists, makes Add throw. A failed load or missing items list starts a
	/// fresh PayInfo and saves it at once.
	/// </summary>
	public void LoadPayLog()
	{
		bool flag = FileUtil.loadConfig<PayInfo>(FILE_NAME, ref mPayInfo, null, false);
		Debug.Log("onLoadPayLogResult");
		if( !flag || mPayInfo == null || mPayInfo.items == null )
		{	
			mPayInfo = new PayInfo();
			
			FileUtil.writeConfigToFile<PayInfo>(FILE_NAME,mPayInfo, true);
		}

		PayItem item;
		int size = mPayInfo.items.Count;
		for (int i = 0; i < size; i++)
        {	
			item = mPayInfo.items[i];
			mPayItems.Add(item.chargeId, item);	
		}
		
		// Runs before the daily map is built, so a saved log from an earlier day starts with an
		// empty daily list.
		checkCurDay();
		
		size = mPayInfo.curDayItems.Count;
		for (int i = 0; i < size; i++)
        {
			item = mPayInfo.curDayItems[i];
			mPayCurDayItems.Add(item.chargeId, item);
		}
		mPayInfo.curGameItems.Clear();

		if(onResult!=null)
		{	
			onResult();
		}
	}
	
	//App 回调
	public void OnPayHandleResult(int resultCode , int cid1 , int _price)
	{	
		if(OnPayEvent!=null)
		{	
			OnPayEvent(false);
		}
		
		// Raw charge-id payments end here: listeners get the charge id, or -1 when there is no
		// row, with granted false, and no statistics are kept.
		if(curItem==null)
		{
			if(payResultHandler!=null)
			{
				payResultHandler(requestCode,resultCode, curInfo == null ? -1 : curInfo.chargeId,false);
			}
			
			if(payCallback!=null)
			{
				if(curInfo == null)
				{
					payCallback(resultCode == 1, -1, -1);
				}else
				{
					payCallback(resultCode == 1, curInfo.chargeId,curInfo.nums);
				}
				payCallback = null;
			}
			
			return;
		}
		int chargeId = curInfo.chargeId;
		// This price lookup sits outside the try, so a chargeId missing from configs throws before
		// any listener is notified.
		float price = configs [curInfo.chargeId].money;
		bool flag = false;
		
		//付费记录统计,分日，分局
		try{
			PayItem item = null,item2=null,item3=null;
			
			if (!mPayItems.ContainsKey(chargeId)) {
				item = new PayItem ();
				item.chargeId = chargeId;
				mPayInfo.items.Add (item);
				mPayItems.Add (item.chargeId, item);
			} else {
				item = mPayItems [chargeId];
			}
			
			// Rolls the daily scope over before the daily item is looked up, so the first payment
			// of a new day opens a fresh daily counter.
			checkCurDay ();
			if (!mPayCurDayItems.ContainsKey (chargeId)) {
				item2 = new PayItem ();
				item2.chargeId = chargeId;
				mPayCurDayItems.Add (item2.chargeId, item2);
				mPayInfo.curDayItems.Add (item2);
			} else {
				item2 = mPayCurDayItems [chargeId];
			}
			
			if (!mPayCurGameItems.ContainsKey (chargeId)) {
				item3 = new PayItem ();
				item3.chargeId = chargeId;
				mPayCurGameItems.Add (item3.chargeId, item3);
				mPayInfo.curGameItems.Add (item3);
			} else {
				item3 = mPayCurGameItems [chargeId];
			}
			
			// Counts every tracked result, successful or not.
			mPayInfo.chargeCount++;
			
			if (resultCode == 1) {
				item.successCount++;
				item.priceCount += price;
				item2.successCount++;
				item2.priceCount += price;
				item3.successCount++;
				item3.priceCount += price;
				mPayInfo.priceCount += price;
				
				// ITEM grants curInfo.nums of the item's itemId; a row with nums 30000 priced 10
				// adds 30000 and raises all three price counters and the total by 10. MULTIPLE
				// grants every row. Upgrade types leave the granted flag false, so listeners apply
				// the upgrade themselves.
				if (curItem.type == (int)ChargeType.ITEM) {
					ItemManager.instance.AddItem (curItem.itemId, curInfo.nums);
					flag = true;
				} else if (curItem.type == (int)ChargeType.MULTIPLE) {
					List<ChargeItemContent> contents = curItem.content;
					int size = contents.Count;
					for (int i = 0; i < size; i++) {
						ItemManager.instance.AddItem (curItem.content [i].itemId, curItem.content [i].nums);
					}
					flag = true;
				}
			} else {
				item.failedCount++;
				item2.failedCount++;
				item3.failedCount++;
				mPayInfo.failedCount++;
			}
			
			// Saved after each result so the counters persist even if the app stops before
			// OnDestroy.
			FileUtil.writeConfigToFile<PayInfo>(FILE_NAME,mPayInfo, true);
			
		}catch{ }
		finally{
			// The finally block notifies listeners even when bookkeeping or granting throws.
			if(payResultHandler!=null)
			{	
				payResultHandler(requestCode,resultCode,curInfo.chargeId,flag);
			}
			
			if(payCallback!=null)
			{
				// The callback is cleared before it runs, so a callback that starts another
				// purchase can install its own without it being wiped afterward.
				CallBack_Void_BII callback = payCallback;
				
				payCallback = null;
				
				if(curInfo == null)
				{
					callback(resultCode == 1, -1, -1);
				}else
				{
					callback(resultCode == 1, curInfo.chargeId,curInfo.nums);
				}
			}
		}
		
	}

	/// <summary>
	/// Keys the day as year_month_day from the local clock. A different non-empty stored key clears
	/// the daily list and map; the stored key is then set to today. Returns true on the same day or
	/// when no key is stored yet.
	/// </summary>
	bool checkCurDay() {
		bool flag = false;
		DateTime date = DateTime.Now;
		string dateStr = date.Year + "_" + date.Month + "_" + date.Day;
		flag = "".Equals (mPayInfo.curDateStr) || dateStr.Equals (mPayInfo.curDateStr);
		if (!flag) {
			mPayInfo.curDayItems.Clear ();
			mPayCurDayItems.Clear ();
		}
		mPayInfo.curDateStr = dateStr;
		return flag;
	}
	//请求支付时，用户取消的回调
	public void OnCancel()
	{
		Debug.Log ("cancel payment");
		if (payResultHandler != null) {
			payResultHandler (mLastRecord.requestCode, -1, mLastRecord.chargeId, false);
		}
		payCallback = null;
	}
	//请求支付时，用户确定的回调
	public void OnConfirm()
	{
		StartPayment (mLastRecord.chargeId, mLastRecord.requestCode, true,mLastRecord.flag);
	}
}
