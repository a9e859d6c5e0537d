/*
 * Sets up a persistent manager that starts the SDK and log sender. Awake stores the singleton and
 * subscribes to PaymentManager.onResult, so initialization runs whenever a payment result fires,
 * with an empty UI interface as fallback.
 */
using LitJson;

using UnityEngine;

[RequireComponent(typeof(AldeniaSDK),typeof(LogSender))]
public class AldeniaManager : MonoBehaviour {
	public AldeniaSDK aldeniaSDK;
	
	public static AldeniaManager instance;
    public LogSender logSender;

    public UIInf mUIInf;

	void Awake(){
		instance = this;
        PaymentManager.onResult += loadPayLoadResult;
	}
	private void loadPayLoadResult(){
		InitAldeniaManager (new EmptyGameDataInf ());
	}

    public void InitAldeniaManager(UIInf inf)
    {

        // An interface already registered through RegisterUIInf, or by an earlier run, is kept in
        // place of the one passed in.
        if (mUIInf == null)
        {
            mUIInf = inf;
        }

		DontDestroyOnLoad (gameObject);

        logSender = GetComponent<LogSender>();

		aldeniaSDK = GetComponent<AldeniaSDK> ();
		aldeniaSDK.initSDK ();

        logSender.Initialize();
    }

    public void RegisterUIInf(UIInf inf)
    {
        this.mUIInf = inf;
    }

}
