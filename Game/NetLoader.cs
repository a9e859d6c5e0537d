/*
 * Posts one progress step as a form to msgSendURL from a coroutine, then destroys its own
 * GameObject. Each instance therefore sends a single log. getLoadPecent reports the progress of
 * that request while it runs, and DontDestroyOnLoad keeps the object alive across scene changes
 * until the send ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NetLoader : MonoBehaviour
{
    private string msgSendURL = "http://applog.example:8100/game/addAppLog";

    private string petModelPath = "http://center.example/u3d";
    private WWW www;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    public float getLoadPecent()
    {
        if (null != www)
        {
            if (null != www.error)
                return 0.0f;
            return www.progress;
        }
        else
            return 0.0f;
    }

    public void startSendLog(int step) {
        // Because the coroutine is started by its name, StopCoroutine with the same string can
        // stop it.
        StartCoroutine("doSendStepLogMsg", step);
    }

    private IEnumerator doSendStepLogMsg(int step)
    {
        WWWForm price_form1 = new WWWForm();
        price_form1.AddField("type", step);
        price_form1.AddField("imei", SystemInfo.deviceUniqueIdentifier.ToString());
        price_form1.AddField("name", SystemInfo.deviceModel.ToString());
        // This app id is the fixed string "225", separate from DevieceLogManager's default appId
        // of 226.
        price_form1.AddField("app_id", "225");
        if (Application.platform == RuntimePlatform.Android)
        {
            //  获取android java class对象:UnityPlayer     
            AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            //通过UnityPlayer的java类获取当前activity，引用赋于jo     
            AndroidJavaObject jm = jo.GetStatic<AndroidJavaObject>("currentActivity");
            //通过当前activity的对象来获取启动activity的包名     
            string pkgName = jm.Call<string>("getPackageName");
            Debug.Log("pkgName : " + pkgName);
        }
        www = new WWW(msgSendURL, price_form1);
        yield return www;
        if (www.error != null)
            Debug.Log(www.error);
        else
            Debug.Log(www.text);
        Debug.Log("sendLogOver" + step);
        // Runs after both success and error, so the object never outlives its one request.
        destroyThis();
    }

    void OnDestroy()
    {
    }

    public void destroyThis()
    {
        Destroy(this.gameObject);
    }
}
