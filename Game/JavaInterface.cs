/*
 * Receives payment results as strings, parses them to an int and raises onPayResultHandle, storing
 * itself in a static field that survives scene loads.
 */
using UnityEngine;

public class JavaInterface : MonoBehaviour
{
    public static JavaInterface self;
    public event OnPayHandleResult onPayResultHandle;

    public void testSuccess(int chargeId) {
        onPayResultHandle(1,chargeId,0);
    }
    void Awake()
    {
        self = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public void handleResult(string result)
    {
        int resultFlg = -1;
        // A string that is not a number makes TryParse set resultFlg to 0, so the handlers receive
        // 0 rather than -1.
        int.TryParse(result, out resultFlg);

        Debug.Log("handleResult|||||||||||||||| : " + result + "__" + resultFlg);
        if (onPayResultHandle != null)
        {
            // The charge id and third argument are not known here, so both are passed as -1.
            onPayResultHandle(resultFlg, -1, -1);
        }

    }
}
