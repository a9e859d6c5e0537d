using UnityEngine;

/// <summary>
/// Moves its object from startPos to endPos at startSpeed, speeding up by accelerate (units a
/// second, and a second squared; with neither, over duration), while it scales from startScale to
/// endScale, and back to startScale from revertProgress on when that is below 1. It can start
/// itself when enabled and switch itself off after the intro.
/// </summary>
public class LTSlideScaleAnima : LTAnimation
{
    public Vector3 startPos;
    public Vector3 endPos;
    public Vector3 startScale = Vector3.one;
    public Vector3 endScale = Vector3.one;
    public float startSpeed = 0;
    public float accelerate = 0;
    public float revertProgress = 1;
    public bool startOnEnable = false;
    public bool disableAfterIntro = false;

    void OnEnable()
    {
        if (startOnEnable && !playing)
        {
            startIntro();
        }
    }

    protected override float Duration()
    {
        float distance = Vector3.Distance(startPos, endPos);
        if (distance <= 0 || (startSpeed <= 0 && accelerate <= 0))
        {
            return duration;
        }
        // distance = v t + a t^2 / 2
        if (accelerate <= 0)
        {
            return distance / startSpeed;
        }
        return (Mathf.Sqrt(startSpeed * startSpeed + 2 * accelerate * distance) - startSpeed) / accelerate;
    }

    protected override void Apply(float t)
    {
        float distance = Vector3.Distance(startPos, endPos);
        float way = t;
        if (distance > 0 && (startSpeed > 0 || accelerate > 0))
        {
            float time = t * Duration();
            way = Mathf.Clamp01((startSpeed * time + accelerate * time * time / 2) / distance);
        }
        transform.localPosition = Vector3.Lerp(startPos, endPos, way);
        if (t <= revertProgress)
        {
            transform.localScale = Vector3.Lerp(startScale, endScale, revertProgress > 0 ? t / revertProgress : 1);
        }
        else
        {
            transform.localScale = Vector3.Lerp(endScale, startScale, (t - revertProgress) / (1 - revertProgress));
        }
    }

    protected override void OnFinish(bool intro)
    {
        if (intro && disableAfterIntro)
        {
            enabled = false;
        }
    }
}
