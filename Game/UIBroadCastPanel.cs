/*
 * Deactivates its own GameObject whenever OnPlayEnd is called, hiding the panel.
 */
using UnityEngine;

public class UIBroadCastPanel : MonoBehaviour {
    void OnPlayEnd()
    {
        gameObject.SetActive(false);
    }
}
