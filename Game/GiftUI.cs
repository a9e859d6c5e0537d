using UnityEngine;

/// <summary>
/// The gift pack dialog: the pack's picture and words and a buy button. Each pack is bought by its
/// charge tag, which grants its items: the ZXJ package (item 123, shown by its item: the role, rider
/// and equipment that CallsManager.isZXJPackage checks) by zxjgift, all the roles or pets by rolegift,
/// petgift; the callback hears whether it was bought (false when closed).
/// </summary>
public class GiftUI : MonoBehaviour
{
	public const string Name = "GiftUI";
	static GiftUI instance;

	public UISprite spLogo;
	public UITexture texLogo;
	public UILabel labName;
	public UILabel labDesc;
	public LTAnimation anima;

	GiftType type;
	CallBack_Void_B callback;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// playAnima false shows the dialog without its intro (the screen has played its own treasure
	/// animation).
	/// </summary>
	public static void Show(GiftType type, CallBack_Void_B callback = null, bool playAnima = true)
	{
		UIManager.instance.ShowPanel(Name, UIManager.instance.GetTopPanelZ() + 500);
		instance.ShowPage(type, callback, playAnima);
	}

	void ShowPage(GiftType type, CallBack_Void_B callback, bool playAnima)
	{
		this.type = type;
		this.callback = callback;
		bool isPackage = type == GiftType.ZJGift;
		spLogo.gameObject.SetActive(isPackage);
		texLogo.gameObject.SetActive(!isPackage);
		if (isPackage)
		{
			Item item = ItemManager.instance.GetItem(MethodHelper.c_itemIDZXJPackage);
			spLogo.spriteName = item.spriteName;
			labName.text = item.name;
			labDesc.text = item.description;
		}
		else
		{
			texLogo.mainTexture = Resources.Load("petegg/" + GetTag()) as Texture;
			ChargeItem charge = PaymentManager.instance.FindChargeItemByTag(GetTag());
			labName.text = charge != null ? charge.desciption : "";
			labDesc.text = "";
		}
		if (anima != null && playAnima)
		{
			anima.startIntro();
		}
	}

	string GetTag()
	{
		switch (type)
		{
			case GiftType.ZJGift:
				return "zxjgift";
			case GiftType.Role:
				return "rolegift";
			default:
				return "petgift";
		}
	}

	public void OnBuy()
	{
		PaymentManager.instance.StartPayByTag(-1, GetTag(), 1, OnBuyResult);
	}

	void OnBuyResult(bool result, int param1, int param2)
	{
		if (result)
		{
			Close(true);
		}
	}

	public void OnClose()
	{
		Close(false);
	}

	void Close(bool result)
	{
		UIManager.instance.HidePanel(Name, false);
		if (callback != null)
		{
			CallBack_Void_B cb = callback;
			callback = null;
			cb(result);
		}
	}
}
