/*
 * Holds two DaiBiInfo references together as one serializable group.
 */
using System;
using UnityEngine;

[Serializable]
public class TopInfo
{
    public DaiBiInfo daibiInfo_1;
    public DaiBiInfo daibiInfo_2;

}
