/*
 * Static helpers for button visuals and labels: one gives a button the same sprite in every state,
 * and the others choose label text based on whether the SDK's IsCMMM check succeeds.
 */
using UnityEngine;

public class UIUtil
{
	public static void SetButtonSprite(UIButton button, UISprite sprite, string spriteName)
	{
		// All four states get one name, so the button does not change look when hovered, pressed
		// or disabled.
		button.normalSprite = spriteName;
		button.disabledSprite = spriteName;
		button.hoverSprite = spriteName;
		button.pressedSprite = spriteName;
		sprite.spriteName = spriteName;
	}


	//升级页面
	public static string getPushBuyBtnText()
	{
		if (AldeniaManager.instance.aldeniaSDK.IsCMMM())
		{
			return "立即购买";
		}
		else
		{
			return "立即拥有";
		}
	}
	public static string getUnlockBtnText()
	{
		if (AldeniaManager.instance.aldeniaSDK.IsCMMM())
		{
			return "解 锁";
		}
		else
		{
			return "解 锁";
		}
	}
	public static string getBuyBtnText()
	{
		// When IsCMMM is false, this returns the same text as getUnlockBtnText.
		if (AldeniaManager.instance.aldeniaSDK.IsCMMM())
		{
			return "购 买";
		}
		else
		{
			return "解 锁";
		}
	}
	
}
