using UnityEngine;

/// <summary>
/// The dialog shown when the diamonds fall short of a prop (LTUIInterface.PayBuyProp): it buys 20
/// diamonds, then the prop with them.
/// </summary>
public class BuyDiamondUI : MonoBehaviour
{
	public const string Name = "BuyDiamondUI";
	const int DIAMONDS = 20;
	static BuyDiamondUI instance;
	BuyDiamondType type;

	void Awake()
	{
		instance = this;
	}

	public static void Show(int depth, BuyDiamondType type)
	{
		if (depth < 0)
		{
			depth = UIManager.instance.GetTopPanelZ() + 500;
		}
		UIManager.instance.ShowPanel(Name, depth);
		instance.type = type;
	}

	public static void Hide()
	{
		if (instance != null && instance.gameObject.activeSelf)
		{
			UIManager.instance.HidePanel(Name, false);
		}
	}

	public void OnBuy()
	{
		PaymentManager.instance.StartBuyItem(-1, (int)ItemID.DIAMOND, DIAMONDS, OnBuyResult);
	}

	void OnBuyResult(bool result, int param1, int param2)
	{
		if (result)
		{
			Hide();
			LTUIInterface.instance.PayBuyProp(type == BuyDiamondType.Type_d20_magnet4 ? PropType.Magnet
				: type == BuyDiamondType.Type_d20_shield4 ? PropType.Shield : PropType.DoubleCoin);
		}
	}

	public void OnClose()
	{
		Hide();
	}
}
