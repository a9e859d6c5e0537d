/*
 * Picks the price and currency for a pay config id, checking coin, then diamond, then money. If
 * none is positive, it sets m_isOnlyUseFlagMent instead.
 */
using UnityEngine;

public class ButtonPayInfo : MonoBehaviour {
	public UISprite  m_spritePay;
	public UILabel m_labelPay;
	public UISprite m_spriteBuy;
	public UISprite m_spriteUpgrede;
	PayConfigItem m_payItem;

	ItemID m_payID;

	int m_price = 0;
	bool m_isOnlyUseFlagMent = false;
	public void UpdateInfo(int item)
	{
		m_payItem = PayConfigManager.getPayConfig(item);

		// The first positive price wins, so an item priced in both coin and diamond is shown in
		// coin.
		if(m_payItem.priceInCoin > 0)
		{
			m_price = m_payItem.priceInCoin;
			m_payID = ItemID.COIN;
		}
		else if(m_payItem.priceInDiamond > 0)
		{
			m_price = m_payItem.priceInDiamond;
			m_payID = ItemID.MONEY;
		}else if(m_payItem.priceInMoney > 0)
		{
			m_price = m_payItem.priceInMoney;
			m_payID = ItemID.BUY_GIFT_BAG;
		}
		else
		{
			m_isOnlyUseFlagMent = true;
		}
	}
}
