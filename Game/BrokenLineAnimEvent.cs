/*
 * Serializable record tying a BrokenLineType to an animation's name, speed and looping flag, plus
 * a move speed.
 */
using UnityEngine;
using System;

[Serializable]
public class BrokenLineAnimEvent {
    public BrokenLineType type;
    public string animName;
    public float animSpeed;
    public bool loop;
    public float moveSpeed;
    public bool isExpend = false;
}
