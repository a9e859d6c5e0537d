/*
 * Abstract base with no-op virtual hooks for gizmos, initialisation, logic and becoming visible.
 */
using UnityEngine;

public abstract class ObstacleAttribute{
    [HideInInspector]
    public Transform Self;

    public virtual void DrawGizmos() { }

    public virtual void Init(Transform tr) { }

    public virtual void Logic() { }

    public virtual void OnBecameVisible() { }
}
