// Stand-in for the NGUI plug-in: UIKeyBinding (a key that taps the object it sits on; the home screen's back key).
using UnityEngine;

/// <summary>When keyCode goes down, the object gets the tap a finger would give (OnPress, OnClick),
/// so its UIButton runs its onClick.</summary>
public class UIKeyBinding : MonoBehaviour
{
    public KeyCode keyCode = KeyCode.None;

    void Update()
    {
        if (keyCode != KeyCode.None && Input.GetKeyDown(keyCode))
            NGUIStandIn.Tap(gameObject);
    }
}
