/*
 * Groups one reward's object, name and count labels, and effects object.
 */
using System;
using UnityEngine;

[Serializable]
public class RewardInfo
{
    public GameObject RewardItem;
    public UILabel RewardName;
    public UILabel NumLabel;
    public GameObject Effects;
}
