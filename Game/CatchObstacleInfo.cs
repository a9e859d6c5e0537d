/*
 * Serializable holder of a local position, rotation and scale as three Vector3 values.
 */
using System;
using UnityEngine;

[Serializable]
public class CatchObstacleInfo  {
    public Vector3 localPosition;
    public Vector3 localRotation;
    public Vector3 localScale;

}
