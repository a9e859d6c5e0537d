using UnityEngine;

/// <summary>
/// A UI animation played forward (the intro, after a wait of timeToShow) or back (the outro) over
/// duration seconds of real time; a subclass says how its object looks at each point of the way
/// (0 the start, 1 the end). callback hears each start (finish false) and each end (finish true).
/// startIntro() starts over (also as a message), startIntro(false) goes on from where the animation
/// stands; reset puts it back at the start.
/// </summary>
public abstract class LTAnimation : MonoBehaviour
{
    public delegate void AnimaCallback(LTAnimation target, bool intro, bool finish);
    public AnimaCallback callback;

    /// <summary>Which way it was last played (Outro: at or back to its start).</summary>
    public enum AnimaStatus { Intro, Outro }
    public AnimaStatus mStatus = AnimaStatus.Outro;

    public float duration = 0.3f;
    public float timeToShow = 0f;

    protected float progress;
    protected bool playing;
    private bool intro;
    private float wait;

    public void startIntro()
    {
        startIntro(true);
    }

    public void startIntro(bool fromStart)
    {
        if (fromStart)
        {
            progress = 0;
        }
        Play(true, timeToShow);
    }

    public void startOutro()
    {
        Play(false, 0);
    }

    public void reset()
    {
        playing = false;
        progress = 0;
        mStatus = AnimaStatus.Outro;
        Apply(0);
    }

    private void Play(bool isIntro, float delay)
    {
        intro = isIntro;
        mStatus = isIntro ? AnimaStatus.Intro : AnimaStatus.Outro;
        wait = delay;
        playing = true;
        // A disabled animation (as the screens leave it) comes back to life when played, and an
        // intro shows its object (DropBoxController hides the box and lets the intro show it).
        enabled = true;
        if (isIntro)
        {
            gameObject.SetActive(true);
        }
        Apply(progress);
        if (callback != null)
        {
            callback(this, intro, false);
        }
    }

    protected virtual void Update()
    {
        if (!playing)
        {
            return;
        }
        if (wait > 0)
        {
            wait -= Time.unscaledDeltaTime;
            return;
        }
        float time = Duration();
        float step = time > 0 ? Time.unscaledDeltaTime / time : 1;
        progress = Mathf.Clamp01(progress + (intro ? step : -step));
        Apply(progress);
        if (progress == (intro ? 1 : 0))
        {
            playing = false;
            OnFinish(intro);
            if (callback != null)
            {
                callback(this, intro, true);
            }
        }
    }

    /// <summary>Seconds the whole way takes.</summary>
    protected virtual float Duration()
    {
        return duration;
    }

    protected virtual void OnFinish(bool intro)
    {
    }

    /// <summary>Shows the object at point t of the way.</summary>
    protected abstract void Apply(float t);
}
