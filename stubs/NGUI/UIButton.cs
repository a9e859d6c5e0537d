// Stand-in for the NGUI plug-in: UIButtonColor (state colours) and UIButton (onClick delegates, state sprites, isEnabled).
using System.Collections.Generic;
using UnityEngine;

/// <summary>Colours a widget by the button state: normal, hover, pressed, disabled.</summary>
public class UIButtonColor : UIWidgetContainer
{
    public enum State { Normal, Hover, Pressed, Disabled }

    [SerializeField] Object mTweenTarget; // typed Object: left empty by the prefab loader, copied by Instantiate

    /// <summary>The object whose widget is coloured (this one when unset).</summary>
    public GameObject tweenTarget { get { return mTweenTarget as GameObject; } set { mTweenTarget = value; mInitDone = false; } }
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;
    public float duration = 0.2f;

    [System.NonSerialized] protected State mState = State.Normal;
    [System.NonSerialized] protected bool mInitDone;
    [System.NonSerialized] protected Color mDefaultColor = Color.white;
    [System.NonSerialized] protected UIWidget mWidget;

    public State state { get { return mState; } set { SetState(value, false); } }

    /// <summary>The widget's colour in the normal state.</summary>
    public Color defaultColor
    {
        get { if (!mInitDone) OnInit(); return mDefaultColor; }
        set
        {
            if (!mInitDone) OnInit();
            mDefaultColor = value;
            if (mState == State.Normal && mWidget != null) mWidget.color = value;
        }
    }

    public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

    /// <summary>The widget on the target object, else on this one.</summary>
    protected UIWidget FindTargetWidget<T>() where T : UIWidget
    {
        T w = tweenTarget != null ? tweenTarget.GetComponent<T>() : null;
        if (w == null) w = GetComponent<T>();
        return w;
    }

    protected virtual void OnInit()
    {
        mInitDone = true;
        mWidget = FindTargetWidget<UIWidget>();
        if (mWidget != null) mDefaultColor = mWidget.color;
    }

    public void ResetDefaultColor() { defaultColor = mDefaultColor; }

    protected virtual void Start() { if (!mInitDone) OnInit(); if (!isEnabled) SetState(State.Disabled, true); }

    protected virtual void OnPress(bool isPressed)
    {
        if (!isEnabled) return;
        SetState(isPressed ? State.Pressed : State.Normal, false);
    }

    protected virtual void OnHover(bool isOver)
    {
        if (!isEnabled) return;
        SetState(isOver ? State.Hover : State.Normal, false);
    }

    protected virtual void OnDragOut() { if (isEnabled) SetState(State.Normal, false); }

    /// <summary>Puts the widget in the state's colour at once (nothing is animated here).</summary>
    public virtual void SetState(State state, bool instant)
    {
        if (!mInitDone) OnInit();
        mState = state;
        if (mWidget == null) return;
        switch (state)
        {
            case State.Hover: mWidget.color = hover; break;
            case State.Pressed: mWidget.color = pressed; break;
            case State.Disabled: mWidget.color = disabledColor; break;
            default: mWidget.color = mDefaultColor; break;
        }
    }

    public void UpdateColor(bool instant) { SetState(mState, instant); }
}

/// <summary>A button: on OnClick it sets <see cref="current"/> and runs its onClick delegates,
/// unless disabled. Its sprite shows the normal/hover/pressed/disabled sprite of the state.</summary>
public class UIButton : UIButtonColor
{
    /// <summary>The button whose onClick delegates are running.</summary>
    public static UIButton current;

    public bool dragHighlight;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    public bool pixelSnap;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] string mNormalSprite;
    [System.NonSerialized] UISprite mSprite;

    /// <summary>The sprite shown in the normal state; setting it shows it at once when normal.</summary>
    public string normalSprite
    {
        get { if (!mInitDone) OnInit(); return mNormalSprite; }
        set
        {
            if (!mInitDone) OnInit();
            mNormalSprite = value;
            if (mState == State.Normal) SetSprite(value);
        }
    }

    /// <summary>False when the button's collider (or, without one, the button) is disabled.
    /// Setting it switches the collider (or the button) and shows the state.</summary>
    public override bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider c = GetComponent<Collider>();
            if (c != null) c.enabled = value;
            else enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        mSprite = FindTargetWidget<UISprite>() as UISprite;
        if (string.IsNullOrEmpty(mNormalSprite) && mSprite != null) mNormalSprite = mSprite.spriteName;
    }

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }

    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
        switch (state)
        {
            case State.Hover: SetSprite(string.IsNullOrEmpty(hoverSprite) ? mNormalSprite : hoverSprite); break;
            case State.Pressed: SetSprite(string.IsNullOrEmpty(pressedSprite) ? mNormalSprite : pressedSprite); break;
            case State.Disabled: SetSprite(string.IsNullOrEmpty(disabledSprite) ? mNormalSprite : disabledSprite); break;
            default: SetSprite(mNormalSprite); break;
        }
    }

    protected void SetSprite(string sp)
    {
        if (mSprite == null || string.IsNullOrEmpty(sp) || mSprite.spriteName == sp) return;
        mSprite.spriteName = sp;
        if (pixelSnap) mSprite.MakePixelPerfect();
    }
}
