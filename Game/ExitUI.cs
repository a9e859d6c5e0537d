using UnityEngine;

public class ExitUI : MonoBehaviour
{
    /// <summary>
    /// 点击确定
    /// </summary>
    public void OnSure()
    {
        Application.Quit();
    }
    /// <summary>
    /// 点击取消
    /// </summary>
    public void OnCancel()
    {
        UIManager.instance.HidePanel("ExitGamePanel", false);
    }

    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    public void OnClose()
    {
        OnCancel();
    }
}
