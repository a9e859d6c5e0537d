/*
 * A do-nothing UIInf passed in when a payment result triggers initialization. Only showNotePanel
 * acts, by logging an error, and getPanel returns null.
 */
using UnityEngine;

public class EmptyGameDataInf :UIInf {
    public void showNotePanel(NOTE_FROM from, NOTE_REASON reason, string data = "") {
        Debug.LogError("这里需要显示提示框");
    }

    public void ShowAlertTip(string message) {
    }

    public void ShowPanel(string panelName, int depth = 0) {
    }

    public GameObject getPanel(string panelName) {
        return null;
    }
}
