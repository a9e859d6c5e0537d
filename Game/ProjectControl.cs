/*
 * Keeps its GameObject across scene loads and, on Start, installs a RowingUIGameInterface into
 * LTUIInterface.
 */
using UnityEngine;

public class ProjectControl : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        Debug.Log("ProjectCtrl Start.");
        LTUIInterface.instance.SetUIInterface(new RowingUIGameInterface());
    }
}
