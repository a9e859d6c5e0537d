/*
 * Shows one notice panel with a message and a callback that gets true on confirm and false on
 * close. Show reuses an already visible panel after a 0.1 s delay, or opens the panel above the
 * top panel. ShowPage then stores the callback and may schedule Hide.
 */
using UnityEngine;

public class NoticeUI : MonoBehaviour
{
    const string Name = "NoticeUI";
    public static NoticeUI instance;

    public UILabel labMessage;
    float timeToClose = -1f;

    CallBack_Void_B callback;
    float delayTimeToClose = 0f;
    string delayMsg;
    CallBack_Void_B delayCallback;
    public static void Show(string message,CallBack_Void_B callback = null,float timeToClose = -1f,int depth = 0)
    {
        if (instance != null && instance.gameObject.activeSelf)
        {
            instance.delayMsg = message;
            instance.delayCallback = callback;
            instance.delayTimeToClose = timeToClose;
            instance.Invoke("RefreshPageDelay", 0.1f);
        }
        else
        {
            // The depth argument is overwritten: a top panel Z of 300 opens the notice at 400.
            // ShowPanel must have set instance through Awake before ShowPage runs.
            depth = UIManager.instance.GetTopPanelZ() + 100;
            UIManager.instance.ShowPanel(Name,depth);
            instance.ShowPage(message, callback, timeToClose);
        }
    }

    void RefreshPageDelay()
    {
        UIManager.instance.ShowPanel(Name, 0);
        ShowPage(delayMsg, delayCallback, delayTimeToClose);
    }

    void Awake()
    {
        instance = this;
    }
    void ShowPage(string message,CallBack_Void_B callback,float timeToClose)
    {
        labMessage.text = message;
        this.callback = callback;
        this.timeToClose = timeToClose;
        // Cancels a timer left from an earlier notice so it can't close this one. A timeToClose of
        // zero or less keeps the notice open until the user acts.
        CancelInvoke("Hide");
        if (timeToClose > 0)
        {
            Invoke("Hide", this.timeToClose);
        }
    }

    public void Hide()
    {
        UIManager.instance.HidePanel(NoticeUI.Name, false);
    }

    public void OnConfirm()
    {
        if (callback != null)
        {
            callback(true);
        }
        this.Hide();
    }

    public void Close()
    {
        if (callback != null)
        {
            callback(false);
        }
        CancelInvoke("Hide");
        Hide();
    }

    public void OnClose()
    {
        if (callback != null)
        {
            callback(false);
        }
        Hide();
    }
}
