// Stand-in for the NGUI plug-in: UIScrollView (content dragged inside a clipped panel), UIDragScrollView, SpringPanel and SpringPosition.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A clipped panel whose content is dragged. Moving the content moves the panel's transform
/// and shifts its clipOffset the other way, so the clip region stays put on screen.</summary>
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public enum DragEffect { None, Momentum, MomentumAndSpring }
    public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }
    public delegate void OnDragNotification();

    public static List<UIScrollView> list = new List<UIScrollView>();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    public bool disableDragIfFits;
    /// <summary>
    /// smoothDragStart and iOSDragEmulation are never read in this stub; in NGUI the first eases
    /// the start of a drag and the second slows the drag once the content passes the edge of the
    /// clip region.
    /// </summary>
    public bool smoothDragStart = true;
    public bool iOSDragEmulation = true;
    public float scrollWheelFactor = 0.25f;
    public float momentumAmount = 35f;
    public Vector2 customMovement = new Vector2(1f, 0f);
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    public OnDragNotification onMomentumMove;
    public OnDragNotification onStoppedMoving;

    [System.NonSerialized] UIPanel mPanel;
    [System.NonSerialized] bool mPressed;
    [System.NonSerialized] bool mDragging;
    [System.NonSerialized] Vector3 mMomentum = Vector3.zero;
    [System.NonSerialized] bool mMoving;

    public UIPanel panel
    {
        get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; }
    }

    public bool isDragging { get { return mPressed && mDragging; } }

    /// <summary>Bounds of the content's widgets in the panel's local space.</summary>
    public virtual Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

    public bool canMoveHorizontally
    {
        get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); }
    }

    public bool canMoveVertically
    {
        get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); }
    }

    public virtual bool shouldMoveHorizontally
    {
        get { float size = bounds.size.x; return panel != null && size > panel.finalClipRegion.z + 0.001f; }
    }

    public virtual bool shouldMoveVertically
    {
        get { float size = bounds.size.y; return panel != null && size > panel.finalClipRegion.w + 0.001f; }
    }

    protected virtual bool shouldMove
    {
        get
        {
            if (!disableDragIfFits) return true;
            return (canMoveHorizontally && shouldMoveHorizontally) || (canMoveVertically && shouldMoveVertically);
        }
    }

    public Vector3 currentMomentum { get { return mMomentum; } set { mMomentum = value; mMoving = true; } }

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }

    /// <summary>Moves the content back inside the clip region (springing, unless instant).</summary>
    public bool RestrictWithinBounds(bool instant) { return RestrictWithinBounds(instant, true, true); }

    public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
    {
        UIPanel p = panel;
        if (p == null) return false;
        Bounds b = bounds;
        Vector3 offset = p.CalculateConstrainOffset(b.min, b.max);
        if (!horizontal || !canMoveHorizontally) offset.x = 0f;
        if (!vertical || !canMoveVertically) offset.y = 0f;
        offset.z = 0f;
        if (offset.sqrMagnitude <= 0.1f) return false;
        if (!instant && dragEffect == DragEffect.MomentumAndSpring)
        {
            Vector3 pos = transform.localPosition + offset;
            pos.x = Mathf.Round(pos.x);
            pos.y = Mathf.Round(pos.y);
            SpringPanel.Begin(p.gameObject, pos, 8f);
        }
        else
        {
            MoveRelative(offset);
            mMomentum = Vector3.zero;
        }
        return true;
    }

    public void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
    }

    public void UpdateScrollbars() { UpdateScrollbars(true); }
    /// <summary>
    /// The body is empty, so no scroll bar ever moves in this stub, and showScrollBars has no
    /// effect, unlike NGUI, whose scroll view places its horizontal and vertical scroll bars to
    /// match the content.
    /// </summary>
    public virtual void UpdateScrollbars(bool recalculateBounds) { }
    /// <summary>
    /// This does nothing because bounds are worked out afresh on every read in this stub, while
    /// NGUI caches them until this is called.
    /// </summary>
    public void InvalidateBounds() { }

    /// <summary>Shows the content at x, y (0..1) of its scrollable range: 0,0 is the top-left.</summary>
    public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        UIPanel p = panel;
        if (p == null) return;
        DisableSpring();
        Bounds b = bounds;
        if (b.min.x == b.max.x || b.min.y == b.max.y) return;
        Vector4 clip = p.finalClipRegion;
        float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
        float left = b.min.x + hx, right = b.max.x - hx;
        float bottom = b.min.y + hy, top = b.max.y - hy;
        if (p.clipping == UIDrawCall.Clipping.SoftClip)
        {
            left -= p.clipSoftness.x; right += p.clipSoftness.x;
            bottom -= p.clipSoftness.y; top += p.clipSoftness.y;
        }
        // Where the clip centre should be, in content space.
        float cx = Mathf.Lerp(left, right, x);
        float cy = Mathf.Lerp(top, bottom, y);
        Vector3 move = Vector3.zero;
        if (canMoveHorizontally) move.x = clip.x - cx;
        if (canMoveVertically) move.y = clip.y - cy;
        MoveRelative(move);
    }

    /// <summary>Puts the content back at its start (the content pivot's corner).</summary>
    public void ResetPosition()
    {
        if (!gameObject.activeInHierarchy) return;
        mMomentum = Vector3.zero;
        Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
        SetDragAmount(pv.x, 1f - pv.y, true);
    }

    public void UpdatePosition()
    {
        if (!mPressed && restrictWithinPanel) RestrictWithinBounds(true);
        UpdateScrollbars(true);
    }

    /// <summary>Moves the content by that much (panel space).</summary>
    public virtual void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p != null)
        {
            Vector2 co = p.clipOffset;
            co.x -= relative.x;
            co.y -= relative.y;
            p.clipOffset = co;
        }
        UpdateScrollbars(false);
    }

    /// <summary>Moves the content by that much (world space).</summary>
    public void MoveAbsolute(Vector3 absolute)
    {
        Vector3 a = transform.InverseTransformPoint(absolute);
        Vector3 b = transform.InverseTransformPoint(Vector3.zero);
        MoveRelative(a - b);
    }

    /// <summary>A press on the content starts (true) or ends (false) a drag.</summary>
    public void Press(bool pressed)
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        if (pressed)
        {
            if (!shouldMove) return;
            mPressed = true;
            mDragging = false;
            mMomentum = Vector3.zero;
            DisableSpring();
        }
        else
        {
            if (!mPressed) return;
            mPressed = false;
            if (restrictWithinPanel && mMomentum.sqrMagnitude < 0.0001f)
                RestrictWithinBounds(dragEffect == DragEffect.None);
            if (mDragging && onDragFinished != null) onDragFinished();
            mDragging = false;
            mMoving = mMomentum.sqrMagnitude > 0.0001f;
        }
    }

    /// <summary>Drags the content by the current touch's delta (screen pixels).</summary>
    public void Drag()
    {
        if (!mPressed || UICamera.currentTouch == null) return;
        Drag(UICamera.currentTouch.delta);
    }

    public void Drag(Vector2 screenDelta)
    {
        if (!mPressed) return;
        if (!mDragging)
        {
            mDragging = true;
            if (onDragStarted != null) onDragStarted();
        }
        float adj = UIRoot.GetPixelSizeAdjustment(gameObject);
        Vector3 offset = new Vector3(screenDelta.x, screenDelta.y, 0f) * adj;
        if (movement == Movement.Horizontal) offset.y = 0f;
        else if (movement == Movement.Vertical) offset.x = 0f;
        else if (movement == Movement.Custom)
        {
            offset.x *= customMovement.x;
            offset.y *= customMovement.y;
        }
        MoveRelative(offset);
        if (dragEffect != DragEffect.None) mMomentum = offset * (momentumAmount * 0.01f);
        if (restrictWithinPanel && dragEffect != DragEffect.MomentumAndSpring) RestrictWithinBounds(true);
    }

    /// <summary>A scroll-wheel turn moves the content along its axis.</summary>
    public void Scroll(float delta)
    {
        if (!enabled || !gameObject.activeInHierarchy || scrollWheelFactor == 0f || !shouldMove) return;
        DisableSpring();
        // The content moves at once by a fixed step here, unlike NGUI, which adds the turn to a
        // scroll amount that LateUpdate then spends as momentum.
        float step = delta * scrollWheelFactor * 100f;
        MoveRelative(canMoveVertically ? new Vector3(0f, -step, 0f) : new Vector3(step, 0f, 0f));
        if (restrictWithinPanel) RestrictWithinBounds(true);
    }

    /// <summary>After a release, momentum keeps the content moving and dies out; then the content
    /// springs back within bounds.</summary>
    void LateUpdate()
    {
        if (mPressed || !mMoving) return;
        float dt = RealTime.deltaTime;
        if (mMomentum.sqrMagnitude > 0.01f)
        {
            MoveRelative(mMomentum);
            mMomentum *= Mathf.Pow(0.05f, dt * 3f);
            if (onMomentumMove != null) onMomentumMove();
            if (restrictWithinPanel && dragEffect != DragEffect.MomentumAndSpring) RestrictWithinBounds(true);
            return;
        }
        mMomentum = Vector3.zero;
        mMoving = false;
        if (restrictWithinPanel) RestrictWithinBounds(false);
        if (onStoppedMoving != null) onStoppedMoving();
    }

    /// <summary>Pressing and dragging the scroll view itself (when it has a collider).</summary>
    void OnPress(bool pressed) { Press(pressed); }
    void OnDrag(Vector2 delta) { Drag(delta); }
    void OnScroll(float delta) { Scroll(delta); }
}

/// <summary>On a child of a scroll view: its presses and drags drag the scroll view.</summary>
public class UIDragScrollView : MonoBehaviour
{
    [SerializeField] Object mScrollView; // typed Object: left empty by the prefab loader, copied by Instantiate

    public UIScrollView scrollView { get { return mScrollView as UIScrollView; } set { mScrollView = value; } }

    UIScrollView target
    {
        get
        {
            if (scrollView != null && scrollView.GetComponent<UIPanel>() != null) return scrollView;
            return NGUITools.FindInParents<UIScrollView>(gameObject);
        }
    }

    void OnPress(bool pressed) { UIScrollView sv = target; if (sv != null && sv.gameObject != gameObject) sv.Press(pressed); }
    void OnDrag(Vector2 delta) { UIScrollView sv = target; if (sv != null && sv.gameObject != gameObject) sv.Drag(delta); }
    void OnScroll(float delta) { UIScrollView sv = target; if (sv != null && sv.gameObject != gameObject) sv.Scroll(delta); }
}

/// <summary>Springs a panel's transform to <see cref="target"/> (local position), moving the clip
/// offset the other way so the clip region stays put; then disables itself and calls onFinished.</summary>
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public static SpringPanel current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    protected virtual void Update() { AdvanceTowardsPosition(); }

    protected virtual void AdvanceTowardsPosition()
    {
        float dt = RealTime.deltaTime;
        Vector3 before = transform.localPosition;
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, dt);
        bool done = false;
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
            done = true;
        }
        transform.localPosition = after;
        Vector3 offset = after - before;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector2 co = panel.clipOffset;
            co.x -= offset.x;
            co.y -= offset.y;
            panel.clipOffset = co;
        }
        if (done && onFinished != null)
        {
            SpringPanel prev = current;
            current = this;
            try { onFinished(); }
            finally { current = prev; }
        }
    }

    /// <summary>Starts springing the object to that local position.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

/// <summary>Springs a transform to a position (local, or world when worldSpace), then disables itself.</summary>
public class SpringPosition : MonoBehaviour
{
    public delegate void OnFinished();

    public static SpringPosition current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public bool worldSpace;
    public bool ignoreTimeScale;
    /// <summary>
    /// updateScrollView is never read in this stub; NGUI's SpringPosition, when it is set,
    /// refreshes the scroll bars of the enclosing scroll view as the transform moves.
    /// </summary>
    public bool updateScrollView;
    public OnFinished onFinished;

    void Update()
    {
        float dt = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        Vector3 before = worldSpace ? transform.position : transform.localPosition;
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, dt);
        bool done = (after - target).sqrMagnitude < 0.01f;
        if (done) after = target;
        if (worldSpace) transform.position = after; else transform.localPosition = after;
        if (!done) return;
        enabled = false;
        if (onFinished != null)
        {
            SpringPosition prev = current;
            current = this;
            try { onFinished(); }
            finally { current = prev; }
        }
    }

    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null) sp = go.AddComponent<SpringPosition>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}
