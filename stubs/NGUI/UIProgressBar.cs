// Stand-in for the NGUI plug-in: UIProgressBar and UISlider (a 0..1 value shown by a foreground widget).
using System.Collections.Generic;
using UnityEngine;

/// <summary>A 0..1 value shown by the foreground widget: a Filled sprite gets it as fillAmount,
/// any other widget draws that part of itself (drawRegion). Changes run onChange with
/// <see cref="current"/> set.</summary>
public class UIProgressBar : UIWidgetContainer
{
    public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
    public delegate void OnDragFinished();

    /// <summary>The bar whose onChange delegates are running.</summary>
    public static UIProgressBar current;

    public OnDragFinished onDragFinished;
    public Transform thumb;
    public UIWidget foregroundWidget;
    [SerializeField] Object mBG; // typed Object: left empty by the prefab loader, copied by Instantiate

    public UIWidget backgroundWidget { get { return mBG as UIWidget; } set { mBG = value; } }
    public FillDirection fillDirection = FillDirection.LeftToRight;
    public int numberOfSteps = 0;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected float mValue = 1f;

    /// <summary>The value, clamped to 0..1 and snapped to the steps when numberOfSteps > 1.</summary>
    public float value
    {
        get
        {
            if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return mValue;
        }
        set { Set(value, true); }
    }

    public float alpha
    {
        get
        {
            if (foregroundWidget != null) return foregroundWidget.alpha;
            if (backgroundWidget != null) return backgroundWidget.alpha;
            return 1f;
        }
        set
        {
            if (foregroundWidget != null) foregroundWidget.alpha = value;
            if (backgroundWidget != null) backgroundWidget.alpha = value;
            if (thumb != null)
            {
                UIWidget w = thumb.GetComponent<UIWidget>();
                if (w != null) w.alpha = value;
            }
        }
    }

    public bool isHorizontal { get { return fillDirection == FillDirection.LeftToRight || fillDirection == FillDirection.RightToLeft; } }
    public bool isInverted { get { return fillDirection == FillDirection.RightToLeft || fillDirection == FillDirection.TopToBottom; } }

    protected void Set(float val, bool notify)
    {
        val = Mathf.Clamp01(val);
        if (mValue == val) return;
        float before = value;
        mValue = val;
        if (before == value) return;
        ForceUpdate();
        if (notify && current == null && NGUITools.GetActive(this) && EventDelegate.IsValid(onChange))
        {
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = null; }
        }
    }

    protected virtual void Start() { ForceUpdate(); }

    /// <summary>Shows the value on the foreground widget and places the thumb.</summary>
    public virtual void ForceUpdate()
    {
        float v = value;
        if (foregroundWidget != null)
        {
            UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
            if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
            {
                sprite.fillDirection = isHorizontal ? UIBasicSprite.FillDirection.Horizontal : UIBasicSprite.FillDirection.Vertical;
                sprite.invert = isInverted;
                sprite.fillAmount = v;
            }
            else if (isHorizontal)
                foregroundWidget.drawRegion = isInverted ? new Vector4(1f - v, 0f, 1f, 1f) : new Vector4(0f, 0f, v, 1f);
            else
                foregroundWidget.drawRegion = isInverted ? new Vector4(0f, 1f - v, 1f, 1f) : new Vector4(0f, 0f, 1f, v);
            foregroundWidget.MarkAsChanged();
        }
        if (thumb != null)
        {
            UIWidget w = backgroundWidget != null ? backgroundWidget : foregroundWidget;
            if (w != null)
            {
                Vector3[] c = w.localCorners;
                float t = isInverted ? 1f - v : v;
                Vector3 local = isHorizontal
                    ? Vector3.Lerp(Vector3.Lerp(c[0], c[1], 0.5f), Vector3.Lerp(c[2], c[3], 0.5f), t)
                    : Vector3.Lerp(Vector3.Lerp(c[0], c[3], 0.5f), Vector3.Lerp(c[1], c[2], 0.5f), t);
                thumb.position = w.transform.TransformPoint(local);
            }
        }
    }

    /// <summary>The size in screen pixels of the bar along its direction.</summary>
    protected float PixelLength()
    {
        UIWidget w = backgroundWidget != null ? backgroundWidget : foregroundWidget;
        float units = w != null ? (isHorizontal ? w.width : w.height) : 100f;
        float adj = UIRoot.GetPixelSizeAdjustment(gameObject);
        return Mathf.Max(1f, units / Mathf.Max(adj, 0.0001f));
    }
}

/// <summary>A progress bar the player can drag: a drag moves the value by its share of the bar.</summary>
public class UISlider : UIProgressBar
{
    /// <summary>Old name of <see cref="UIProgressBar.value"/>.</summary>
    public float sliderValue { get { return value; } set { this.value = value; } }

    public bool isColliderEnabled
    {
        get { Collider c = GetComponent<Collider>(); return c != null && c.enabled; }
    }

    protected void OnPress(bool pressed)
    {
        if (!pressed && onDragFinished != null) onDragFinished();
    }

    protected void OnDrag(Vector2 delta)
    {
        float d = isHorizontal ? delta.x : delta.y;
        if (isInverted) d = -d;
        value = value + d / PixelLength();
    }
}
