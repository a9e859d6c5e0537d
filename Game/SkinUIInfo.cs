/*
 * Inspector references for the skin panel's equip button, role-switch buttons and two-button
 * offset.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SkinUIInfo
{
    public UIButton btnEquip;
    public UILabel labEquip;
    public UIButton btnBear1;
    public UIButton btnBear2;
    public UIButton btnGuangtouqiang;
    public Vector3 posAtTwoButtonRight;
}
