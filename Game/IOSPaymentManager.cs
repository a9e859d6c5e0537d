/*
 * Wraps StoreKitBinding in one persistent MonoBehaviour that sells the products listed in
 * productIdentifiers. On Awake it requests product data for every non-empty identifier. Callers
 * then start a purchase by 1-based index or by identifier, and StoreKit's success or failure comes
 * back to onStoreKitPaySuccess or onStoreKitPayFailed. The isRestoreTransaction flag, cleared by
 * each purchase and set by each restore, decides whether those two hand results to the purchase
 * callbacks or the restore callback. In the editor, purchases and restores report success without
 * calling StoreKit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IOSPaymentManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake.
	/// </summary>
	public static IOSPaymentManager instance;
	
	/// <summary>
	/// 是否是测试计费
	/// </summary>
	private bool isTest = false;
	/// <summary>
	/// 支付遮罩界面
	/// </summary>
	public GameObject payLoadingUI = null;
	/// <summary>
	/// 计费点ID
	/// </summary>
	public string[] productIdentifiers = new String[] {
		"com.aldenia.xdkptw.goods1",
		"com.aldenia.xdkptw.goods2",
		"com.aldenia.xdkptw.goods3",
		"com.aldenia.xdkptw.goods4",
		"com.aldenia.xdkptw.goods5",
		"com.aldenia.xdkptw.goods6"
	};
	
	private List<StoreKitProduct> _products;
	
	private string requestData = "";
	
	
	/// <summary>
	/// Overwritten by each new purchase request, so only the latest request's callbacks receive
	/// results.
	/// </summary>
	private Action<String> onFailCallback;
	private OnIOSPaySuccess onSuccessCallback;
	/// <summary>
	/// Called by onStoreKitPayFailed and onStoreKitPaySuccess only while isRestoreTransaction is
	/// true.
	/// </summary>
	private OnIOSPaySuccess mRestoreCallback;
	
	//成功的产品订单
	private string successIOSProductIdentifier = "";
	
	void Awake(){

		// Any later copy destroys its whole GameObject, so only the first manager stays alive
		// across scene loads.
		if(instance!=null){
			DestroyObject(this.gameObject);
			return;
		}
	
		DontDestroyOnLoad(gameObject);
		instance = this;
		
		// Test mode is turned on only in the editor, so purchaseProduct simulates success there.
		if(Application.isEditor){
			isTest = true;
		}
		
		initPaySDK(productIdentifiers);
		
		
	}
	
	private void initPaySDK(string[] productIdentifier){
		List<string> productList = new List<string> ();
		// Null and empty entries are skipped, so {"a","","b"} is sent as "a,b".
		foreach (string temp in productIdentifier) {
			if(temp!=null && !temp.Equals("")){
			productList.Add(temp);
			}
		}
		
		if (productList != null) {
			StoreKitBinding.requestProductData (String.Join(",",productList.ToArray()));
		}
	}
	
	public bool canMakePayment(){
		return StoreKitBinding.canMakePayments ();
	}
	
	public void purchaseProduct(string id, OnStoreKitPurchaseProductSuccessCallback successCallback, OnStoreKitPurchaseProductFailedCallback failedCallback){
		// In test mode the success callback gets the id, an empty receipt and quantity 1; the
		// failure callback is never called.
		if(isTest){
			//模拟支付成功
			if(successCallback!=null){
				successCallback(id,"",1);
			}
			if(payLoadingUI!=null)payLoadingUI.gameObject.SetActive(false);
			
		}else
			StoreKitBinding.purchaseProduct (id,1,successCallback,failedCallback);
	}
	
	
	/// <summary>
	/// 通过计费点ID开始支付请求
	/// </summary>
	/// <param name="purchaseId"> 计费点ID </param>
	public void startPurchaseByStoreKit(int purchaseId, Action<String> onFail, OnIOSPaySuccess onSuccess){
		// The index is 1-based: 1 selects productIdentifiers[0]. Both 0 and Length+1 are rejected
		// through onFail, and the overlay is never shown.
		if(purchaseId<1 || purchaseId>productIdentifiers.Length){
			if(onFail!=null)onFail("计费点ID索引越界");
			return;
		}
		
		string productId = productIdentifiers[purchaseId-1];
		startPurchaseByStoreKit(productId,onFail,onSuccess);
	}
	
	/// <summary>
	/// 根据产品ID开始购买
	/// </summary>
	/// <param name="purchaseId">产品ID.</param>
	public void startPurchaseByStoreKit(string purchaseId, Action<String> onFail, OnIOSPaySuccess onSuccess){
		
		if(payLoadingUI!=null)payLoadingUI.gameObject.SetActive(true);
		// Clears restore mode so that results go to this request's callbacks.
		this.isRestoreTransaction = false;
		this.onFailCallback = onFail;
		this.onSuccessCallback = onSuccess;
		
		Debug.Log("startPurchaseByStoreKit:__purchaseId:"+purchaseId);
		//支付处理
		purchaseProduct(purchaseId,new OnStoreKitPurchaseProductSuccessCallback(onStoreKitPaySuccess),new OnStoreKitPurchaseProductFailedCallback(onStoreKitPayFailed));
	}
	
	/// <summary>
	/// 支付失败回调
	/// </summary>
	/// <param name="error">Error.</param>
	public void onStoreKitPayFailed(string error){
		if(payLoadingUI!=null)payLoadingUI.gameObject.SetActive(false);
		
		Debug.Log("PayFailed:"+error + " , "+ isRestoreTransaction+ " , "+onFailCallback + " , "+onSuccessCallback);
		// The same failure path serves purchases and editor-free restores, chosen by the flag.
		if(this.isRestoreTransaction){
			if(this.mRestoreCallback!=null){
				this.mRestoreCallback(false,-1,error);
			}
		}else{
			if(this.onFailCallback!=null){
				this.onFailCallback(error);
			}
		}
	}

	public string LastSuccessProductIdentifier{
		get{ return successIOSProductIdentifier;}
	}
	
	/// <summary>
	/// 支付成功回调
	/// </summary>
	public void onStoreKitPaySuccess(string productIdentifier,string receipt,int quantity){
		if(payLoadingUI!=null)payLoadingUI.gameObject.SetActive(false);
		Debug.Log("hideShotLoading");
		Debug.Log("onStoreKitPaySuccess__productIdentifier:"+productIdentifier);
		
		// Stored before the lookup, so an unknown identifier is still recorded even though no
		// callback fires.
		this.successIOSProductIdentifier = productIdentifier;
		
		int purchaseId = getPurchaseIdByProduct(productIdentifier);
		
		Debug.Log("purchaseId:"+purchaseId);
		// An identifier not in productIdentifiers stops here without notifying any callback.
		if(purchaseId==-1)return;
		
		if(this.isRestoreTransaction){
			if(this.mRestoreCallback!=null){
				Debug.Log("restore call game start");
				this.mRestoreCallback(true,purchaseId,productIdentifier);
				Debug.Log("restore call game end");
			}
		}else{
			if(this.onSuccessCallback!=null){
				Debug.Log("pay call game start");
				this.onSuccessCallback(true,purchaseId,productIdentifier);
				Debug.Log("pay call game end");
			}
		}
	}
	
	/// <summary>
	/// 通过产品ID获取商品ID
	/// </summary>
	/// <returns>The purchaseid by product.</returns>
	/// <param name="productIdentifier">Product identifier.</param>
	private int getPurchaseIdByProduct(string productIdentifier){
		for(int i=0;i< productIdentifiers.Length ;i++){
			// Null entries compare as empty strings. The first match wins, and its index plus one
			// matches the numbering used by startPurchaseByStoreKit(int).
			if((productIdentifiers[i] ?? "") == productIdentifier)
			{
				return i+1;
				
			}
		}
		return -1;
	}
	
	private bool isRestoreTransaction = false;
	/// <summary>
	/// 恢复交易
	/// </summary>
	public void restoreCompletedTransactions(OnIOSPaySuccess mResult){
		Debug.LogError("restoreCompletedTransactions:"+mResult);
		this.isRestoreTransaction = true;
		this.mRestoreCallback = mResult;
		// The editor reports every configured entry as restored, one call each with ids 1..Length,
		// without the overlay.
		if(Application.isEditor){
			for(int i=0;i< productIdentifiers.Length ;i++){
				if(mResult!=null){
					mResult(true,i+1,productIdentifiers[i]);
				}
			}
		}else{
			if(payLoadingUI!=null)payLoadingUI.gameObject.SetActive(true);
			// These delegates call mResult directly, so an unknown identifier is passed on with id
			// -1 rather than being dropped as in onStoreKitPaySuccess.
			StoreKitBinding.restoreCompletedTransactions(delegate(string productIdentifier, string receipt, int quantity) {
				if(payLoadingUI!=null)payLoadingUI.gameObject.SetActive(false);
				if(mResult!=null){
					mResult(true,getPurchaseIdByProduct(productIdentifier),productIdentifier);
				}
			}, 
			delegate(string error) {
				// A restore failure is reported as false, -1 and the error text.
				if(payLoadingUI!=null)payLoadingUI.gameObject.SetActive(false);
				if(mResult!=null){
					mResult(false,-1,error);
				}
			}
			);
		}
	}

}
