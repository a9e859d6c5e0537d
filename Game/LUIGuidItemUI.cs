using UnityEngine;

/// <summary>
/// A guide step on a button (CardUI's start button): Show puts up its finger (rlGuid), and the
/// step lasts until the button is tapped.
/// </summary>
public class LUIGuidItemUI : MonoBehaviour
{
    public GameObject rlGuid;
    private bool showing = false;

    public void Show()
    {
        showing = true;
        rlGuid.SetActive(true);
    }

    public bool isShow()
    {
        return showing;
    }

    void OnClick()
    {
        showing = false;
        rlGuid.SetActive(false);
    }
}
