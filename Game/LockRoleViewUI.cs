/*
 * Show opens the panel and fills the singleton, set in Awake, with the role id and a result
 * callback. The callback gets false when the player closes the panel and true when an item-count
 * event for this role arrives while it is active. The unlock button logs the pay intent, hands
 * payment to RoleUpgradeManager and hides the panel. Listening is tied to OnEnable and OnDisable,
 * so events are seen only while the panel is shown.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 此界面只用于已购买了此明星，但本服务器心未解锁。
/// </summary>
public class LockRoleViewUI : MonoBehaviour 
{
	public const string Name = "LockRoleAlertView";
	public static LockRoleViewUI instance;
	public UISprite      spLogo;			//明星图标
	public GameObject    rlFinger;			//手势引导
	
	public List<GameObject> m_objectNormal;
	public List<GameObject> m_objectAllStar;

	private int roleId = -1;
	/// <summary>
	/// instance must already be set by Awake, since ShowPage is called on it right after ShowPanel.
	/// </summary>
	public static void Show(int roleId, CallBack_Void_B callback, bool isAllStar = false, int depth = 0)
	{
		UIManager.instance.ShowPanel(Name, depth);
		instance.ShowPage(roleId, callback, isAllStar);
	}

	private CallBack_Void_B callback;
	private void ShowPage(int roleId, CallBack_Void_B callback, bool isAllStar)
	{
		this.roleId   = roleId;
		this.callback    = callback;
		
		transform.localPosition = new Vector3(0, 0, -1000);
		rlFinger.SetActive( DataController.instance.GetShowFingerInButton(false ) );
		// Sprite names are offset from role ids: role 100 maps to herohead_1, 101 to herohead_2.
		spLogo.spriteName = "herohead_" + ( roleId - 100 + 1 );

		foreach(GameObject obj in m_objectNormal)
		{
			obj.SetActive(!isAllStar);//若是全收集界面，则反过来
		}
		foreach(GameObject obj in m_objectAllStar)
		{
			obj.SetActive(isAllStar);//若是全收集界面，正过来
		}
	}

	void Awake()
	{
		instance = this;
	}

	public void OnClose()
	{
		if( callback != null )
		{
			callback( false );
		}
		OnClose1();
	}

	public void OnClose1()
	{
		UIManager.instance.HidePanel( Name );
	}

	public void OnButtonClick()
	{
		LogSender.SaveIntentPayInfo((PayReason)Reason.Pay_CommonConsume, roleId, 1, (int)PayInvokePos.RoleLocked, PayPos.SpecUI_MainRole, "");

		RoleAttr roleAttr = RoleManager.instance.getRoleAttr( roleId );
		PayConfigItem roleUnlockPayConfig = PayConfigManager.getPayConfig( roleAttr.unlockPayConfigId );
		RoleUpgradeManager.dealPay(roleUnlockPayConfig, (ItemID)roleId, 1, DealRoleReason.Unlock, false);
		UIManager.instance.HidePanel( Name );
	}

	#region EventHandler
	private void OnItemCountEvent(object sender, GameEvent evt)
	{
		// While the buy-all-stars view is active, item changes are left to it and ignored here.
		if( UIBuyAllStar.instance != null && UIBuyAllStar.instance.gameObject.activeSelf )
		{
			return;
		}
		ItemCountChangeEvent itemEvent = ( ItemCountChangeEvent )evt;
		Item item = ItemManager.instance.GetItem( (int)itemEvent.itemId );
		if(gameObject.activeSelf && (int)itemEvent.itemId == roleId)//itemid == rolid
		{
			if( callback != null )
			{
				callback( true );
			}
			OnClose1();
		}
	}
	
	public void OnEnable()
	{
		GameEventDispatcher.addListener( typeof(ItemCountChangeEvent).Name, OnItemCountEvent );
	}
	
	public void OnDisable()
	{
		GameEventDispatcher.removeListener( typeof(ItemCountChangeEvent).Name, OnItemCountEvent );
	}
	
	#endregion
}
