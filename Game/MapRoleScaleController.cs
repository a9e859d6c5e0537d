/*
 * Sets the object's scale at once, to zero or uniformly to 25.
 */
using UnityEngine;

public class MapRoleScaleController : MonoBehaviour
{
    public void StartScaleTweenSmall()
    {
        gameObject.transform.localScale = Vector3.zero;
    }

    public void StartScaleTweenBig()
    {
        gameObject.transform.localScale = Vector3.one * 25;
    }
}
