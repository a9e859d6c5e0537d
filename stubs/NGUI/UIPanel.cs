// Stand-in for the NGUI plug-in: UIPanel (alpha, depth, clipping), UIDrawCall.Clipping and UIRoot (UI scaling).
using System.Collections.Generic;
using UnityEngine;

/// <summary>Holds the clipping kinds of a panel.</summary>
public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
}

/// <summary>A group of widgets with its own alpha, depth and optional clip region.</summary>
public class UIPanel : UIRect
{
    public enum RenderQueue { Automatic, StartAt, Explicit }
    public delegate void OnGeometryUpdated();
    public delegate void OnClippingMoved(UIPanel panel);

    public static List<UIPanel> list = new List<UIPanel>();

    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth = 0;
    [SerializeField] int mSortingOrder = 0;
    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    public OnGeometryUpdated onGeometryUpdated;
    public OnClippingMoved onClipMove;
    public RenderQueue renderQueue = RenderQueue.Automatic;
    public int startingRenderQueue = 3000;
    public bool widgetsAreStatic;
    public bool cullWhileDragging = true;
    public bool alwaysOnScreen;
    public bool anchorOffset;
    public bool softBorderPadding = true;
    public bool generateNormals;
    public bool showInPanelTool = true;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); SetDirty(); } }

    public override float finalAlpha
    {
        get
        {
            UIPanel p = parentPanel;
            return p != null ? mAlpha * p.finalAlpha : mAlpha;
        }
    }

    public int depth { get { return mDepth; } set { mDepth = value; SetDirty(); } }
    public int sortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; SetDirty(); } }

    public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; SetDirty(); } }
    public bool hasClipping { get { return mClipping == UIDrawCall.Clipping.SoftClip || mClipping == UIDrawCall.Clipping.TextureMask; } }
    public bool hasCumulativeClipping { get { return hasClipping; } }

    /// <summary>The clip rectangle (centre x, y; width, height) before the clip offset.</summary>
    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; SetDirty(); } }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset == value) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; SetDirty(); } }

    /// <summary>The visible region in the panel's local space: the clip rectangle moved by the clip
    /// offset, or the whole screen (in UI units) when the panel does not clip.</summary>
    public Vector4 finalClipRegion
    {
        get
        {
            if (mClipping != UIDrawCall.Clipping.None)
                return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
            Vector2 size = GetViewSize();
            return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
        }
    }

    public float width { get { return finalClipRegion.z; } }
    public float height { get { return finalClipRegion.w; } }

    /// <summary>Screen size in UI units (the root's active height scales it).</summary>
    public Vector2 GetViewSize()
    {
        UIRoot r = root;
        float adj = r != null ? r.pixelSizeAdjustment : 1f;
        return new Vector2(Screen.width * adj, Screen.height * adj);
    }

    public Vector3[] localCorners
    {
        get
        {
            Vector4 cr = finalClipRegion;
            float x0 = cr.x - cr.z * 0.5f, y0 = cr.y - cr.w * 0.5f, x1 = x0 + cr.z, y1 = y0 + cr.w;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    public Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            for (int i = 0; i < 4; i++) c[i] = transform.TransformPoint(c[i]);
            return c;
        }
    }

    public UIPanel parentPanel { get { return NGUITools.FindInParents<UIPanel>(transform.parent); } }

    protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    protected virtual void OnDisable() { list.Remove(this); }

    // Nothing is drawn here.
    public void SetDirty() { }
    public void Refresh() { }
    public void RebuildAllDrawCalls() { }
    public void SortWidgets() { }

    /// <summary>True when the point (world space) lies inside the clip region.</summary>
    public bool IsVisible(Vector3 worldPos)
    {
        if (mAlpha < 0.001f) return false;
        if (!hasClipping) return true;
        Vector3 p = transform.InverseTransformPoint(worldPos);
        Vector4 cr = finalClipRegion;
        return Mathf.Abs(p.x - cr.x) <= cr.z * 0.5f && Mathf.Abs(p.y - cr.y) <= cr.w * 0.5f;
    }

    /// <summary>True when the widget is shown and overlaps the clip region.</summary>
    public bool IsVisible(UIWidget w)
    {
        if (w == null || !w.isVisible) return false;
        if (!hasClipping) return true;
        Vector4 cr = finalClipRegion;
        float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
        foreach (Vector3 c in w.worldCorners)
        {
            Vector3 p = transform.InverseTransformPoint(c);
            minX = Mathf.Min(minX, p.x); maxX = Mathf.Max(maxX, p.x);
            minY = Mathf.Min(minY, p.y); maxY = Mathf.Max(maxY, p.y);
        }
        return maxX >= cr.x - cr.z * 0.5f && minX <= cr.x + cr.z * 0.5f && maxY >= cr.y - cr.w * 0.5f && minY <= cr.y + cr.w * 0.5f;
    }

    /// <summary>How far a rectangle (min, max in panel space) must move to lie within the clip region.</summary>
    public virtual Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 cr = finalClipRegion;
        Vector2 areaMin = new Vector2(cr.x - cr.z * 0.5f, cr.y - cr.w * 0.5f);
        Vector2 areaMax = new Vector2(cr.x + cr.z * 0.5f, cr.y + cr.w * 0.5f);
        if (mClipping == UIDrawCall.Clipping.SoftClip)
        {
            areaMin += mClipSoftness;
            areaMax -= mClipSoftness;
        }
        return NGUIMath.ConstrainRect(min, max, areaMin, areaMax);
    }

    /// <summary>Moves the target so its widgets lie within the clip region.</summary>
    public bool ConstrainTargetToBounds(Transform target, bool immediate)
    {
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, target);
        Vector3 offset = CalculateConstrainOffset(b.min, b.max);
        if (offset.sqrMagnitude <= 0f) return false;
        if (immediate) target.localPosition += offset;
        else SpringPosition.Begin(target.gameObject, target.localPosition + offset, 13f);
        return true;
    }

    /// <summary>The panel that the object is in (optionally adding one to it).</summary>
    public static UIPanel Find(Transform trans, bool createIfMissing = false)
    {
        if (trans == null) return null;
        UIPanel p = NGUITools.FindInParents<UIPanel>(trans.gameObject);
        if (p == null && createIfMissing) p = trans.gameObject.AddComponent<UIPanel>();
        return p;
    }
}

/// <summary>The top of a UI hierarchy: scales it so that the UI is activeHeight units tall.</summary>
public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

    public static List<UIRoot> list = new List<UIRoot>();

    public Scaling scalingStyle = Scaling.Flexible;
    public int manualWidth = 1280;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
    public bool fitWidth;
    public bool fitHeight = true;
    public bool adjustByDPI;
    public bool shrinkPortraitUI;

    public Scaling activeScaling
    {
        get
        {
            if (scalingStyle == Scaling.ConstrainedOnMobiles)
                return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer
                    ? Scaling.Constrained : Scaling.Flexible;
            return scalingStyle;
        }
    }

    /// <summary>Height of the screen in UI units.</summary>
    public int activeHeight
    {
        get
        {
            int h = Mathf.Max(1, Screen.height);
            if (activeScaling == Scaling.Flexible) return Mathf.Clamp(h, minimumHeight, maximumHeight);
            if (fitWidth && !fitHeight)
            {
                float aspect = (float)Screen.width / h;
                return Mathf.RoundToInt(manualWidth / Mathf.Max(aspect, 0.0001f));
            }
            return manualHeight;
        }
    }

    /// <summary>UI units per screen pixel.</summary>
    public float pixelSizeAdjustment { get { return GetPixelSizeAdjustment(Screen.height); } }

    public float GetPixelSizeAdjustment(int height) { return (float)activeHeight / Mathf.Max(1, height); }

    public static float GetPixelSizeAdjustment(GameObject go)
    {
        UIRoot r = go != null ? NGUITools.FindInParents<UIRoot>(go) : null;
        return r != null ? r.pixelSizeAdjustment : 1f;
    }

    protected virtual void Awake() { }
    protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    protected virtual void OnDisable() { list.Remove(this); }
    protected virtual void Start() { UpdateScale(); }
    void Update() { UpdateScale(); }

    /// <summary>Sets the scale so that activeHeight units fill a camera of orthographic size 1.</summary>
    public void UpdateScale(bool updateAnchors = true)
    {
        float s = 2f / activeHeight;
        Vector3 ls = transform.localScale;
        if (Mathf.Abs(ls.x - s) > 1e-7f || Mathf.Abs(ls.y - s) > 1e-7f || Mathf.Abs(ls.z - s) > 1e-7f)
            transform.localScale = new Vector3(s, s, s);
    }

    public static void Broadcast(string funcName)
    {
        foreach (UIRoot r in list.ToArray()) if (r != null) r.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver);
    }

    public static void Broadcast(string funcName, object param)
    {
        if (param == null) { Broadcast(funcName); return; }
        foreach (UIRoot r in list.ToArray()) if (r != null) r.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
    }
}
