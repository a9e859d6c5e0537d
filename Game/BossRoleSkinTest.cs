/*
 * Logs the assigned object, its child count, each direct child, and the skin array of its
 * BossRoleSkin component with that array's length, all as error messages.
 */
using UnityEngine;

public class BossRoleSkinTest : MonoBehaviour {

    public GameObject test;
	// Use this for initialization
	void Start () {
        Debug.LogError("test : " + test);
        Debug.LogError(test.transform.childCount);
        for (int i = 0; i < test.transform.childCount;i++ )
            Debug.LogError(test.transform.GetChild(i));
        Debug.LogError("skin:" + test.GetComponent<BossRoleSkin>().skin);
        Debug.LogError("skin count:" + test.GetComponent<BossRoleSkin>().skin.Length);
    }
}
