// Stand-in for the NGUI plug-in: UIRect (the base of widgets and panels), UIWidgetContainer and UIWidget.
using UnityEngine;

/// <summary>Anything with a rectangle and an alpha: widgets and panels.</summary>
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    /// <summary>Alpha multiplied by the alphas of the panels above.</summary>
    public abstract float finalAlpha { get; }

    public Transform cachedTransform { get { return transform; } }
    public GameObject cachedGameObject { get { return gameObject; } }
    public UIRoot root { get { return NGUITools.FindInParents<UIRoot>(gameObject); } }

    /// <summary>The nearest UIRect above this one.</summary>
    public UIRect parent { get { return NGUITools.FindInParents<UIRect>(transform.parent); } }

    /// <summary>
    /// Empty here; NGUI's marks the rect as changed and, when includeChildren is true, its child
    /// rects too.
    /// </summary>
    public virtual void Invalidate(bool includeChildren) { }
    public virtual void ParentHasChanged() { }
}

/// <summary>Base class of widget-like components (buttons and the like).</summary>
public abstract class UIWidgetContainer : MonoBehaviour { }

/// <summary>A rectangle drawn in a panel: colour, alpha, depth, size and pivot.</summary>
public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;
    [SerializeField] protected AspectRatioSource mKeepAspect = AspectRatioSource.Free;

    public float aspectRatio = 1f;
    public bool autoResizeBoxCollider;
    public bool hideIfOffScreen;
    /// <summary>The part of the widget that is drawn, x/y/z/w = left/bottom/right/top as 0..1.</summary>
    public Vector4 drawRegion = new Vector4(0f, 0f, 1f, 1f);

    public Color color { get { return mColor; } set { mColor = value; MarkAsChanged(); } }

    public override float alpha
    {
        get { return mColor.a; }
        set { Color c = mColor; c.a = value; color = c; }
    }

    public override float finalAlpha
    {
        // Uses only the enclosing panel's final alpha; NGUI's widget multiplies by its nearest
        // parent UIRect, which may be another widget.
        get { UIPanel p = panel; return p != null ? mColor.a * p.finalAlpha : mColor.a; }
    }

    public bool isVisible { get { return enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f; } }

    public Pivot pivot { get { return mPivot; } set { mPivot = value; MarkAsChanged(); } }
    public Pivot rawPivot { get { return mPivot; } set { mPivot = value; } }
    public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

    public int depth { get { return mDepth; } set { mDepth = value; MarkAsChanged(); } }
    /// <summary>
    /// Just the depth here; NGUI's adds the owning panel's depth times 1000.
    /// </summary>
    public int raycastDepth { get { return mDepth; } }

    public virtual int minWidth { get { return 2; } }
    public virtual int minHeight { get { return 2; } }

    public int width
    {
        get { return mWidth; }
        set
        {
            mWidth = Mathf.Max(value, minWidth);
            if (mKeepAspect == AspectRatioSource.BasedOnWidth && aspectRatio > 0f)
                mHeight = Mathf.Max(Mathf.RoundToInt(mWidth / aspectRatio), minHeight);
            OnSizeChanged();
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            mHeight = Mathf.Max(value, minHeight);
            if (mKeepAspect == AspectRatioSource.BasedOnHeight)
                mWidth = Mathf.Max(Mathf.RoundToInt(mHeight * aspectRatio), minWidth);
            OnSizeChanged();
        }
    }

    public AspectRatioSource keepAspectRatio
    {
        get { return mKeepAspect; }
        set
        {
            mKeepAspect = value;
            if (value != AspectRatioSource.Free && mHeight > 0) aspectRatio = (float)mWidth / mHeight;
        }
    }

    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    public void SetDimensions(int w, int h)
    {
        mWidth = Mathf.Max(w, minWidth);
        mHeight = Mathf.Max(h, minHeight);
        if (mKeepAspect != AspectRatioSource.Free && mHeight > 0) aspectRatio = (float)mWidth / mHeight;
        OnSizeChanged();
    }

    protected virtual void OnSizeChanged()
    {
        if (autoResizeBoxCollider) ResizeCollider();
        MarkAsChanged();
    }

    /// <summary>Corners in local space: bottom-left, top-left, top-right, bottom-right.</summary>
    public virtual Vector3[] localCorners
    {
        // Builds a new array each call; NGUI's refills and returns one array kept by the widget.
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    public virtual Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            for (int i = 0; i < 4; i++) c[i] = transform.TransformPoint(c[i]);
            return c;
        }
    }

    /// <summary>Centre of the rectangle in local space.</summary>
    public Vector3 localCenter
    {
        get { Vector3[] c = localCorners; return Vector3.Lerp(c[0], c[2], 0.5f); }
    }

    public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } }

    /// <summary>
    /// Setting these is ignored here; NGUI's UIWidget throws NotImplementedException.
    /// </summary>
    public virtual Texture mainTexture { get { return null; } set { } }
    public virtual Material material { get { return null; } set { } }
    public virtual Shader shader { get { return null; } set { } }

    public virtual void MarkAsChanged() { } // nothing is drawn here
    public override void ParentHasChanged() { MarkAsChanged(); }

    /// <summary>Rounds the position to whole pixels; sprites and textures also take their natural size.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
        MarkAsChanged();
    }

    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) return;
        box.center = localCenter;
        box.size = new Vector3(mWidth, mHeight, box.size.z);
    }
}
