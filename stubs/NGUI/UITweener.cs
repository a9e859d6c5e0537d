// Stand-in for the NGUI plug-in: UITweener (the base of all tweens), RealTime and the AnimationOrTween enums.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
    public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
    public enum Trigger { OnClick, OnHover, OnPress, OnHoverTrue, OnHoverFalse, OnPressTrue, OnPressFalse, OnActivate, OnActivateTrue, OnActivateFalse, OnDoubleClick, OnSelect, OnSelectTrue, OnSelectFalse }
    public enum EnableCondition { DoNothing, EnableThenPlay, IgnoreDisabledState }
    public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
}

/// <summary>Clock that ignores Time.timeScale.</summary>
public static class RealTime
{
    public static float time { get { return Time.unscaledTime; } }
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

/// <summary>Moves a value from its start to its end over <see cref="duration"/> seconds, in Update.
/// At the end (style Once) it sets the end value, disables itself, and runs onFinished and
/// eventReceiver.SendMessage(callWhenFinished) with <see cref="current"/> set.</summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    /// <summary>The tween whose onFinished delegates are running.</summary>
    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    /// <summary>Maps the eased factor when it has two keys or more; otherwise unused.</summary>
    public AnimationCurve animationCurve;
    public bool ignoreTimeScale = true;
    public float delay = 0f;
    public float duration = 1f;
    public bool steeperCurves;
    public int tweenGroup = 0;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    [SerializeField] Object mEventReceiver; // typed Object: left empty by the prefab loader, copied by Instantiate

    public GameObject eventReceiver { get { return mEventReceiver as GameObject; } set { mEventReceiver = value; } }
    public string callWhenFinished;

    [SerializeField] float mFactor;
    bool mStarted;
    float mStartTime;
    float mDir = 1f;

    /// <summary>How far along the tween is, 0..1.</summary>
    public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

    /// <summary>Factor change per second, negative when playing in reverse.</summary>
    public float amountPerDelta { get { return (duration > 0f ? 1f / duration : 1000f) * mDir; } }

    public AnimationOrTween.Direction direction
    {
        get { return mDir < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; }
    }

    protected virtual void OnDisable() { mStarted = false; }

    protected virtual void Update()
    {
        float dt = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        float now = ignoreTimeScale ? RealTime.time : Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = now + delay;
            if (delay > 0f) return;
        }
        if (now < mStartTime) return;

        mFactor += (duration > 0f ? dt / duration : 1000f) * mDir;

        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
            else if (mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = Mathf.Clamp01(2f - mFactor); mDir = -mDir; }
            else if (mFactor < 0f) { mFactor = Mathf.Clamp01(-mFactor); mDir = -mDir; }
        }

        if (style == Style.Once && (duration <= 0f || mFactor >= 1f || mFactor <= 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            Finish();
        }
        else Sample(mFactor, false);
    }

    void Finish()
    {
        UITweener prev = current;
        current = this;
        try
        {
            EventDelegate.Execute(onFinished);
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        }
        finally { current = prev; }
    }

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
    public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }
    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }
    public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }
    public void RemoveOnFinished(EventDelegate del) { EventDelegate.Remove(onFinished, del); }

    /// <summary>Applies the value for that factor (eased by the method and curve).</summary>
    public void Sample(float factor, bool isFinished)
    {
        float t = Ease(Mathf.Clamp01(factor));
        if (animationCurve != null && animationCurve.length >= 2) t = animationCurve.Evaluate(t);
        OnUpdate(t, isFinished);
    }

    float Ease(float t)
    {
        switch (method)
        {
            case Method.EaseIn:
                t = 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
                return steeperCurves ? t * t : t;
            case Method.EaseOut:
                t = Mathf.Sin(t * Mathf.PI * 0.5f);
                return steeperCurves ? 1f - (1f - t) * (1f - t) : t;
            case Method.EaseInOut:
                return (1f - Mathf.Cos(t * Mathf.PI)) * 0.5f;
            case Method.BounceIn:
                return 1f - Bounce(1f - t);
            case Method.BounceOut:
                return Bounce(t);
            default:
                return t;
        }
    }

    static float Bounce(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }

    public void Play() { Play(true); }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    /// <summary>Plays from the current factor towards the end (forward) or the start.</summary>
    public void Play(bool forward)
    {
        mDir = forward ? 1f : -1f;
        enabled = true;
    }

    /// <summary>Plays towards whichever end it is not at.</summary>
    public void Toggle()
    {
        mDir = mFactor > 0f ? -1f : 1f;
        enabled = true;
    }

    /// <summary>Goes back to the start of its direction and applies that value.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDir < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public virtual void SetStartToCurrentValue() { }
    public virtual void SetEndToCurrentValue() { }

    /// <summary>The object's tween of that type (added if missing), reset to play once, forward.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = null;
        foreach (T t in go.GetComponents<T>())
            if (t != null && t.tweenGroup == 0) { comp = t; break; }
        if (comp == null) comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDir = 1f;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.animationCurve = null;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.enabled = true;
        return comp;
    }

    /// <summary>Used by the Begin helpers: a zero duration applies the end value at once.</summary>
    protected void FinishIfInstant()
    {
        if (duration > 0f) return;
        mFactor = 1f;
        Sample(1f, true);
        enabled = false;
    }
}
