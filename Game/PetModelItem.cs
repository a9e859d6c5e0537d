using UnityEngine;

/// <summary>
/// A pet's model made by PetModelManager, as RiderModelItem is a rider's: the model itself
/// (isPrefab) or, while the model is not downloaded, the placeholder showing the pet's logo.
/// </summary>
public class PetModelItem
{
    public DefaultRiderModel defaultObj;
    public GameObject prefab;
    public bool isPrefab = false;
}
