/*
 * Serializable holder grouping three bullet GameObject references: left, right and middle.
 */
using System;
using UnityEngine;

[Serializable]
public class AvatarBulletModel
{
    public GameObject leftBullet;
    public GameObject RightBullet;
    public GameObject MiddleBullet;
}
