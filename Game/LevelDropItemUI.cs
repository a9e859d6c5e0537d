/*
 * Serializable holder for a drop item's container, logo sprite and count label.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelDropItemUI
{
    public GameObject rlContent;
    public UISprite spLogo;
    public UILabel labNums;
}
