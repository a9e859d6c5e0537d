/*
 * Bridges the game to an Android payment SDK through a static Java class reached with Unity's
 * AndroidJavaClass, passing the current Unity activity where the SDK needs it. initPaymentSDK
 * creates that class and must run before calls that use mJavaClass without recreating it, such as
 * getLimitPrice, startPayment and getIsCMUser; onPause, exitGame and startMoreGame recreate it
 * themselves. startPayment looks up the charge price through PaymentManager and picks an SDK entry
 * point, while in the Windows editor it simulates success instead. Daily spending limits combine
 * the SDK's price limit, a free-version override and a persisted flag.
 */
using System;
using UnityEngine;
//支付结果
public class PaymentResultCode
{
	public const int PAYMENT_SUCCESS = 1;
	public const int PAYMENT_FAILED = 2;
	public const int PAYMENT_NORESULT = -1;
}

/// <summary>
/// SDK的有些特殊的接口
/// </summary>
public class PaymentSDK : MonoBehaviour
{
	private AndroidJavaClass mJavaClass = null;
	public bool isCM = false;
	public bool _isHaveInternet = false;

	public void getLimitPrice()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// Reads the limit from the SDK as a string; int.Parse throws if it is not a whole
				// number, and the free version then overrides it to 0.
				string result = mJavaClass.CallStatic<string>("getprice");
				limitPrice = int.Parse(result);
				if (isFreeVersion)
					limitPrice = 0;
			}
		}
	}

	//免费版本每天游戏的20元限制取消
	public int limitPrice = 30;

	//是否为免费版
	public bool isFreeVersion = false;
	public void getFreeVersion()
	{
		limitPrice = 0;
		isFreeVersion = true;
	}

	/// <summary>
	/// Returns true only once: the first time today's charged total reaches limitPrice while the
	/// persisted isLimit is 0, after which isLimit stays 1. With limitPrice 30 and 30 charged
	/// today, the first call returns true and later ones return false.
	/// </summary>
	bool checkLimit()
	{
		//增加教学过程中的手机厂商版的充值限制
		if (PaymentManager.instance.getChargePriceCountForToday() >= limitPrice)
		{
			if(isLimit==0)
			{
				isLimit = 1;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Stored through PlayerUtils under the key isLimit, so it survives restarts; it reads as 0
	/// when never saved.
	/// </summary>
	public int isLimit
	{
		set
		{
			PlayerUtils.Save("isLimit", value);
		}
		get
		{
			return PlayerUtils.GetInt("isLimit", 0);
		}
	}

	//初始化
	public void initPaymentSDK()
	{
		DontDestroyOnLoad(this.gameObject);
		// JAVA SDK 初始化

		if (Application.platform == RuntimePlatform.Android)
		{

			mJavaClass = new AndroidJavaClass("com.aldenia.PaymentSdkV2.PaymentJoy");

			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					mJavaClass.CallStatic("onCreate", jo);
				}
			}
		}

	}



	//检查是不是cm Card
	public void getIsCMUser()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			isCM = mJavaClass.CallStatic<bool>("isCMuser");
		}
	}

	public bool isHaveInternet
	{
		get
		{
			//开发阶段，xyAndroid 网络一直不连接，在WIN 平台总是显示没网络，
			//坑爹啊
			if (Application.platform == RuntimePlatform.WindowsEditor)
				return true;

			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					return mJavaClass.CallStatic<bool>("IsHaveInternet", jo);
				}
			}
		}
	}

	public void onPause()
	{
		mJavaClass = new AndroidJavaClass("com.aldenia.PaymentSdkV2.PaymentJoy");
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				mJavaClass.CallStatic("pause", jo);
			}
		}

	}

	//开始支付
	public void startPayment(int _chargeIndex)
	{
		Debug.LogError("startPayment__" + _chargeIndex);
		if (Application.platform == RuntimePlatform.Android)
		{
			float money = 10;

			chargeConfig cfg = PaymentManager.instance.getChargeItem(_chargeIndex);
			money = cfg.money;
			// Prices above 20 on that one channel go to a separate SDK entry with the activity and
			// the id as a string; a price of exactly 20 still goes to doCharge.
			if (money > 20 && GameDataManager.getCurrentChannel() == GameChannel.Yozi_Kingsoft)
			{
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						mJavaClass.CallStatic("pay_uuc_third", jo, _chargeIndex + "");
					}
				}
			}
			else {
				mJavaClass.CallStatic("doCharge", _chargeIndex);
			}
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			// In the editor no SDK runs; success is simulated for the charge id. Other platforms
			// do nothing.
			JavaInterface.self.testSuccess(_chargeIndex);
		}
	}

	//退出游戏的计行为
	public void exitGame()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			
			mJavaClass = new AndroidJavaClass("com.aldenia.PaymentSdkV2.PaymentJoy");
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					mJavaClass.CallStatic("exitGame", jo);
				}
			}
		}
		else {
			Application.Quit();
		}
	}



	public bool haveMoreGame()
	{
		try
		{
			if(mJavaClass==null)
				return false;
			return mJavaClass.CallStatic<bool>("haveMoreGame");
		}
		catch(Exception){
			return false;
		}
	}


	public void startMoreGame()
	{
		try
		{
			mJavaClass = new AndroidJavaClass("com.aldenia.PaymentSdkV2.PaymentJoy");
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					mJavaClass.CallStatic("startMoreGame", jo);
				}
			}
		}
		catch (Exception) { 
		}
	}
	//用户是否允许游戏振动和声音。 只有CM版本支持
	public bool isMusic()
	{

		// Without the Java class, sound and vibration are treated as allowed.
		if (mJavaClass == null)
		{
			return true;
		}

		return mJavaClass.CallStatic<bool>("isMusicon");

	}
	//获取关于信息
	public string getAbout()
	{

		if (RuntimePlatform.Android != Application.platform)
		{
			return "这里是关于信息文本";
		}

		if (mJavaClass == null)
		{
			return "";
		}

		return mJavaClass.CallStatic<string>("getaboutstr");

	}
	//获取帮助
	public string getHelp()
	{
		if (RuntimePlatform.Android != Application.platform)
		{
			return "这里是帮助信息文本";
		}

		if (mJavaClass == null)
		{
			return "";
		}

		return mJavaClass.CallStatic<string>("gethelpstr");

	}

	public bool isCTCard()
	{
		if (mJavaClass != null)
		{
			return mJavaClass.CallStatic<bool>("isCT");
		}
		return false;
	}

}
