/*
 * Carries one rider model result: the prefab when isPrefab is set, otherwise the default model.
 */
using UnityEngine;

public class RiderModelItem
{
    public DefaultRiderModel defaultObj;
    public GameObject prefab;
	public bool isPrefab = false;

    public RiderModelItem()
    {
    }
}
