/*
 * Minimal panel controller: Show opens the panel by name, Awake records the instance, and both
 * close handlers hide it.
 */
using UnityEngine;

public class PushUIV4 : MonoBehaviour {
    public const string c_name = "PushUIV4";
    public static PushUIV4 instance;

    public static void Show() {
        UIManager.instance.ShowPanel(c_name, 0);
    }

    public void Awake() {
        instance = this;
    }

    public void onClickClose() {
        UIManager.instance.HidePanel(c_name, false);
    }

    public void OnClose() {
        onClickClose();
    }
}
