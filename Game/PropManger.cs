/*
 * Static registry of in-game prop buttons: each PropItem is stored by type for UseProp lookups and
 * in an ordered list for passes such as DestroyShield and Reset. Each PropItem tracks its own
 * cooldown, spends privilege counts before inventory, and falls back to a diamond or payment
 * purchase when none are held. Clear must run before the same types are added again, since
 * Dictionary.Add throws on a duplicate key.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropManger
{
	private static Dictionary<PropType,PropItem> propItems  = new Dictionary<PropType, PropItem>();
	public static List<PropItem> items = new List<PropItem>(); //顺序重要
	
	public static void Clear()
	{
		propItems.Clear();
		items.Clear();
	}
	//加入游戏UI
	public static void AddPropItem( PropItem item)
	{
		// A second item with the same type throws here, before the list add, so the list stays
		// unchanged.
		propItems.Add( item.type, item );
		items.Add( item );
	}
	
	public static void UseProp( PropType type )
	{
		if(  propItems.ContainsKey( type ) )
			propItems[ type ].Use();
	}
	
	public static void DestroyShield()
	{
		for( int i = 0; i < items.Count; i++ )
		{
			if( items[ i ].itemId == ItemID.shield )
			{
				//物理护盾解除
				items[ i ].timeRemain = 0;
			}
		}
	}
	
	public static void Reset()
	{
		for( int i = 0, count = items.Count; i < count; i++ )
		{
			items[i].Reset();
		}
	}
}

public class PropItem
{
	public bool isCDing;
	public float cdTime;
	public float timeRemain;

	public PropType type;
	public ItemID itemId;
	public UISprite spLogo;
	public UILabel labPropNum;

	public void Update( float timeDelay )
	{
		timeRemain -= timeDelay;
		if( timeRemain <= 0 ) isCDing = false;
		// Fill is the remaining share of cdTime, e.g. 3 s left of 10 s gives 0.3.
		spLogo.fillAmount = timeRemain /cdTime;
	}

	public void Use()
	{
		//道具能否使用检测，如果警告则 return
		if( !LTUIInterface.instance.IsGameRunState() )
			return;

		if (GameDataManager.getVali(G_DataType.I_PositionFC, false) == 1)
		{
			UIManager.instance.showAlertTip("道具暂时不可用");
			return;
		}

		if( isCDing )
		{
			UIManager.instance.showAlertTip("道具正在恢复中！");
			return;
		}
		// Privilege counts and inventory both allow use; when both exist, the privilege count is
		// spent first.
		int num = GameRunUI.instance.getPrivilegePropNumber((int)itemId);
		if (ItemManager.instance.GetItem(itemId).Count > 0 || num > 0)
		{
			// The game side decides whether the prop may be used and can set cdTime by ref; false
			// means the per-round limit was hit.
			if( LTUIInterface.instance.mInf.UseProp( type, ref cdTime ) )
			{
				if (num > 0)
				{
					GameRunUI.instance.setPrivilegePropNumber((int) itemId, num - 1);
				} else ItemManager.instance.UseItem((int)type, 1);

				GameDataManager.addCostItem(itemId, 1);

				// A cooldown starts only in the IsCM branch, using 10 s when the game gave no
				// positive cdTime.
				if ( AldeniaManager.instance.aldeniaSDK.IsCM() )
				{
					if(cdTime <= 0)
						cdTime = 10;
					timeRemain = cdTime;
					isCDing = true;
					spLogo.gameObject.SetActive( true );
				}
				else
				{
					isCDing = false;
				}
				Refresh();
			}
			else
			{
				UIManager.instance.showAlertTip("此道具已达单局使用上限！");
			}
		}
		else
		{
			LogSender.SaveIntentPayInfo((PayReason)Reason.Pay_CommonConsume, (int)itemId, -1, 14, PayPos.SpecUI_Prop, "");
			if(AldeniaManager.instance.aldeniaSDK.IsCM())
			{
				Item propItem = ItemManager.instance.GetItem(itemId);
				PayConfigItem propPayConfig = PayConfigManager.getPayConfig(propItem.price);
				
				if(ItemManager.instance.GetItem(ItemID.diamond).Count >= propPayConfig.priceInDiamond)
				{
					string itemName = propItem.name; //show name
					int itemNum = 5; //item num
					
					switch(itemId)
					{
					case ItemID.shield:
						itemNum = 5;
						break;
					case ItemID.moss:
						itemNum = 5;
						break;
					case ItemID.magnet:
						itemNum = 3;
						break;
					}
					
					// The game stays paused while the diamond prompt is open; NoticeBuyPropResult
					// restores it through ReverseGameState.
					LTUIInterface.instance.SaveGameStateAndPause();
					LTUIInterface.instance.PauseGame();
					
					NoticeUI.Show("是否确定花费"+propPayConfig.priceInDiamond+"钻石购买"+itemNum+"个"+itemName+"?", 
					              NoticeBuyPropResult, -1, 0);
					return;
				}
			}
			LTUIInterface.instance.PayBuyProp(type);
		}
	}

	private void NoticeBuyPropResult(bool result)
	{
		LTUIInterface.instance.ReverseGameState();
		if(result)
		{
			Item propItem = ItemManager.instance.GetItem(itemId);
			PayConfigItem propPayConfig = PayConfigManager.getPayConfig(propItem.price);
			ItemManager.instance.UseItem(ItemID.diamond, propPayConfig.priceInDiamond);
			
			switch(itemId)
			{
			case ItemID.shield:
				ItemManager.instance.AddItem(ItemID.shield, 5);
				break;
			case ItemID.moss:
				ItemManager.instance.AddItem(ItemID.moss, 5);
				break;
			case ItemID.magnet:
				ItemManager.instance.AddItem(ItemID.magnet, 3);
				break;
			}
			
			// After a confirmed purchase the items are granted and Use runs again, now taking the
			// inventory path.
			Use();//try again
		}
	}
	
	public void Refresh()
	{
		// Shown count is inventory plus privilege count.
		labPropNum.text = (ItemManager.instance.GetItem(itemId).Count + GameRunUI.instance.getPrivilegePropNumber((int)itemId)).ToString();
	}
	
	public void Reset()
	{
		spLogo.fillAmount = 0;
		isCDing = false;
		timeRemain = 0;
		Refresh();
	}
}
