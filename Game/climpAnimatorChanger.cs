/*
 * Keeps isEnable in step with this component's enabled state through Unity's OnEnable and
 * OnDisable callbacks.
 */
using UnityEngine;

/***
 * 脚本添加物件7    绳子攀爬
 * 脚本名: climpAnimatorChanger.cs
 ***/
public class ClimpAnimatorChanger : MonoBehaviour
{
    public bool isClimp = true;

    private bool isEnable = false;

    private void OnEnable()
    {
        isEnable = true;
    }

    private void OnDisable()
    {
        isEnable = false;
    }

    private void OnTriggerEnter(Collider col)
    {

    }

}
