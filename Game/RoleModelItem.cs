using UnityEngine;

/// <summary>
/// A role's model made by RoleModelManager, as RiderModelItem is a rider's: the model itself
/// (isPrefab) or, while the model is not downloaded, the placeholder showing the role's logo.
/// </summary>
public class RoleModelItem
{
	public DefaultRiderModel defaultObj;
	public GameObject prefab;
	public bool isPrefab = false;
}
