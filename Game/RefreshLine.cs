/*
 * Serializable pair of a refresh line object and its count label.
 */
using System;
using UnityEngine;

[Serializable]
public class RefreshLine
{
    public GameObject RefreshLineObj;
    public UILabel refreshNum;
}
