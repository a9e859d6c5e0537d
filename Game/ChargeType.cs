using UnityEngine;

/// <summary>
/// Charge type.
/// </summary>
public enum ChargeType
{
    // nothing
    NONE = 0,

    // normal item
    ITEM = 1,

    // normal upgrade
    UPGRADE = 2,

    // onekey upgrade
    ONEKEY_UPGRADE = 3,

    // multiple items (you can define all the data in config json.)
    MULTIPLE = 4,

    // all items
    ALL,
}
