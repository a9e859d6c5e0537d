/*
 * Contract with a single operation that opens a shop for an integer item id.
 */
using UnityEngine;

public interface UIBigWheelInf
{
    void OpenShop(int itemId);
}
