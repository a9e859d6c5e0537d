/*
 * Serializable bundle of tunable cut settings, editable in the Unity inspector when held as a
 * serialized field.
 */
using UnityEngine;

[System.Serializable]
public class CuterProperty  {
    public AudioClip cutSound;
    public float throwDistance = 70f;
    public float throwHeight = 17f;
    public float slowStartDistance = 22f;
    public float slowEndDistance = 10f;
    public int cutCount = 10;
    public int dropCoinPerCut = 5;
}
