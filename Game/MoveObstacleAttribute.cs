/*
 * Shuttles a child transform between the owner's position and a point offset by the owner's
 * rotation, turning the child to face where it heads. Init must run before Update, since it sets
 * Self, child and the ObstacleComponent that gets notified. Update recomputes both endpoints from
 * Self's current pose on each call. A non-looping run stops at pointB and calls onGetTargetPos
 * once, until Reset re-enables it. Deserialize copies settings from ObstacleComponentFieldInfo.
 */
using UnityEngine;
using System;

[Serializable]
public class MoveObstacleAttribute {
    [HideInInspector]
    public Transform Self;//本身
    [HideInInspector]
    public Transform child;//子节点,用于移动
    [HideInInspector]
    public Vector3 pointA;
    [HideInInspector]
    public Vector3 pointB;


    public Vector3 PointA = new Vector3(0, 0, 2);
    public Vector3 PointB = new Vector3(0, 0, -2);
    public float Speed = 3;
    public float MinDis = 0.2f;
    public bool isLoop = true;//循环
    public float RoationSmooth = 5f;
    public float ActiveDistance = 50;

    /// <summary>
    /// False means heading toward pointB, true means returning to pointA.
    /// </summary>
    bool A_B = false;
    float dis;
    Vector3 TempPos;
    Quaternion QTemp;
    bool enableMove = true;

    ObstacleComponent targetObs;
    

    /// <summary>
    /// 方便在编辑器的场景中直接可视化数据
    /// </summary>
    public void DrawGizmos() {
        if (child)
            Debug.DrawLine(pointA, pointB, Color.yellow);
    }


    public void Init(ObstacleComponent obs,Transform child) {
        targetObs = obs;
        Self = obs.transform;
        this.child = child;
        // The child starts at pointA.
        if (child) child.position = Self.position;
    }

    public void Reset() {
        A_B = false;
        enableMove = true;
    }

    public void Update() {
        if (!enableMove) return;
        if (child) {
            pointA = Self.position;
            // PointB is a local offset: with the default (0,0,-2), identity rotation and the owner
            // at the origin, pointB is (0,0,-2).
            pointB = Self.rotation * PointB + Self.position;
            if (!A_B) {
                // The child moves Speed units per second: at Speed 3 and 60 frames per second,
                // that is 0.05 per frame.
                child.Translate((pointB - child.position).normalized * Speed * Time.deltaTime, Space.World);
                dis = (pointB - child.position).sqrMagnitude;
                // Squared distances are compared, so MinDis 0.2 means within 0.04 squared.
                if (dis < MinDis * MinDis) {
                    if (isLoop) {
                        A_B = true;
                    } else {
                        enableMove = false;
                        targetObs.onGetTargetPos();
                    }
                }
            } else {
                child.Translate((pointA - child.position).normalized * Speed * Time.deltaTime, Space.World);
                dis = (pointA - child.position).sqrMagnitude;
                if (dis < MinDis * MinDis) {
                    A_B = false;
                }
            }


            // QTemp keeps its last rotation when the child sits exactly on its target.
            TempPos = ((A_B)?pointB:pointA)- child.position;
            if (TempPos != Vector3.zero) QTemp = Quaternion.LookRotation(TempPos.normalized);
            // A RoationSmooth of zero or less turns rotation off.
            if (RoationSmooth > 0) child.rotation = Quaternion.Lerp(child.rotation, QTemp, Time.deltaTime * RoationSmooth);
        }
    }

    /// <summary>
    /// 可见时重置childpostion
    /// </summary>
    public void OnBecameVisible() {
        // Snaps the child back to pointA, but A_B keeps its direction.
        if (child) child.position = Self.position;
    }

    public void Deserialize(ObstacleComponentFieldInfo obsInfo) {
        // These are overwritten by Update whenever child is set.
        pointA = obsInfo.moveStart;
        pointB = obsInfo.moveEnd;
        PointB = obsInfo.PointB;
        Speed = obsInfo.moveSpeed;
        RoationSmooth = obsInfo.rotationSmooth;
        ActiveDistance = obsInfo.activeDistance;
        isLoop = obsInfo.isLoop;
    }
}
