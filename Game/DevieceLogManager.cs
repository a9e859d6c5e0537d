/*
 * Forwards numbered progress steps to an Android Java log SDK together with the current activity
 * and appId, and on other platforms does nothing. Awake must run first, because it sets the
 * instance and creates the Java class handle. Before each send, NeedSendStep reads two values
 * through PlayerUtils. The "appLog" value selects a key of the form "appLog_<flag>". After
 * SendStartGameStep writes "1" under that key, every later step for the same flag is skipped.
 */
using UnityEngine;

public class DevieceLogManager : MonoBehaviour {

	private static DevieceLogManager _instance = null;

    public int appId = 226;
    /// <summary>
    /// Stays -1 when "appLog" is empty. int.TryParse sets it to 0 when the stored text is not a
    /// number.
    /// </summary>
    private int curFlag  = -1;

    public static DevieceLogManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new DevieceLogManager();
			}
			return _instance;
		}
	}

	private AndroidJavaClass mCls;
	
	void Awake()
	{
        _instance = this;
		Debug.Log ("DeviceLogManager Awake");
		DontDestroyOnLoad (this.gameObject);
		if (Application.platform == RuntimePlatform.Android) 
		{
			mCls = new AndroidJavaClass("com.quatanex.logsdk.LogSDK");
            Debug.LogError("mCls === " + mCls);
		}
	}

	public void sendStepLog(int step)
    {
        try
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                return;
            }
            if (!NeedSendStep()) {
                Debug.LogError("Dont' send log");
                return;
            }
            Debug.LogError("Need send log");
            if (mCls == null)
            {
                // Reached when Awake did not run on Android, so the Java class handle was never
                // created.
                Debug.LogError("日志SDK初始化失败 : " + step);
                return;
            }
            Debug.Log("sendStepLog:" + step + "|" + SystemInfo.deviceUniqueIdentifier.ToString() + "|" + SystemInfo.deviceModel + "|" + SystemInfo.systemMemorySize + "M");
            // The using blocks release the Java references to UnityPlayer and the current activity
            // after each call.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    Debug.Log("DevieceLogManager start--V2");
                    mCls.CallStatic(
                        "sendLog",
                        jo,
                        step,
                        appId
                        );

                    Debug.Log("DevieceLogManager Successed-V2");
                }
            }
        }
        catch
        {
            Debug.LogError("发送日志失败");
        }
    }

    /// <summary>
    /// Returns true unless the flag-specific key holds a positive number. For example, with
    /// appLog="3" it reads "appLog_3": a stored "1" gives false, while a missing value, "0" or text
    /// that is not a number gives true.
    /// </summary>
    public bool NeedSendStep() {
        string mCurFlagStr = PlayerUtils.GetString("appLog", "");
        Debug.LogError("NeedSendStep11---" + mCurFlagStr);
        if (!string.IsNullOrEmpty(mCurFlagStr))
        {
            int.TryParse(mCurFlagStr,out curFlag);
        }
        int logFlag = -1;
        string logFlagStr = PlayerUtils.GetString("appLog_" + curFlag, "");
        Debug.LogError("NeedSendStep Flag ---" + logFlagStr);
        if (!string.IsNullOrEmpty(logFlagStr))
        {
            int.TryParse(logFlagStr, out logFlag);
            return logFlag <= 0;
        }
        else
            return true;
    }

    public void SendEnterGameStep()
    {
        sendStepLog(1);
    }

    public void SendLoadingStart()
    {
        sendStepLog(2);
    }

    public void SendLoadingFinish()
    {
        sendStepLog(3);
    }

    public void SendFinish()
    {
        sendStepLog(13);
    }

    public void SendLoadingGameStep()
    {
        sendStepLog(14);
    }

    public void SendStartGameStep()
    {
        sendStepLog(15);
        // Runs after the send, so step 15 itself is still sent. It uses the curFlag left by
        // NeedSendStep, which stays -1 off Android.
        PlayerUtils.Save("appLog_" + curFlag, "1");
    }
}
