/*
 * Serializable count-and-kind pair, so Unity can save and edit it inside components.
 */
using UnityEngine;

[System.Serializable]
public class PickupData
{
    public int num;
    public PickUpType type = PickUpType.none;
}
