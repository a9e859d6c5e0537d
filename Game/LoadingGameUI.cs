/*
 * Start logs the entry step and runs a coroutine that waits delay seconds, loads scene index 1
 * asynchronously, runs the post-load UI steps and destroys this object. The slider follows the
 * async progress each frame once loading has begun.
 */
using UnityEngine;
using System.Collections;

public class LoadingGameUI : MonoBehaviour
{
	public UISlider slider;
	public Transform particle;
	public UIPanel panel;

	AsyncOperation async;

	private void Awake()
	{
		Debug.Log("LoadingGameUI Awake");
	}
	
	void Start()
	{
		uptime = 0f;
		Debug.Log("dev--LoadingGameUI   start");
		DevieceLogManager.instance.SendEnterGameStep();
		StartCoroutine(loadScene());
	}

	public float delay = 1f;
	IEnumerator loadScene()
	{
		DevieceLogManager.instance.SendLoadingStart();
		yield return new WaitForSeconds(delay);
		async = Application.LoadLevelAsync(1);
		yield return async;
		OnGameLoaded();
		Destroy( gameObject );
	}

	void OnGameLoaded()
	{
		TaskNoticeUI.Show();

		DevieceLogManager.instance.SendLoadingFinish();
		
		SelectModelUI.Show();
		MusicManager.instance.PlaySlogen();
		if( ShowLoginDay() )
			UIManager.instance.ShowPanel( "SevenDayReward", 0 );
	}

	bool ShowLoginDay()
	{
		// The stored value is encoded text split on '_', defaulting to -1_0_0, whose day never
		// matches, so a first launch shows the reward.
		string str = MD5Code.Decode(PlayerPrefs.GetString( "loginDay", MD5Code.Encode("-1_0_0") ));
		string[] strs = str.Split ( new char[] { '_' } );
		int day = System.DateTime.Now.Day;
		// The reward shows when the stored day differs from today's day of month, or when it
		// matches and the third field is 0.
		if( int.Parse( strs[ 0 ] ) != day ) return true;
		else
		{
			int count = int.Parse( strs[ 2 ] );
			if( count == 0 ) return true;
		}
		return false;
	}
	
	private float uptime;
	// Update is called once per frame
	void Update ()
	{
		if( async == null ) return;
		uptime += Time.deltaTime * 0.1f;
		SetProgress( async.progress );
	}

	public void SetProgress( float p )
	{
		slider.value = p;
	}
}
