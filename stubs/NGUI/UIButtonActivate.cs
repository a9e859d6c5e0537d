// Stand-in for the NGUI plug-in: UIButtonActivate (a tap shows or hides a target: the close button of a panel with no script).
using UnityEngine;

/// <summary>On a tap, sets the target active (state true) or inactive (state false).</summary>
public class UIButtonActivate : MonoBehaviour
{
    public GameObject target;
    public bool state = true;

    void OnClick()
    {
        if (target != null) NGUITools.SetActive(target, state);
    }
}
