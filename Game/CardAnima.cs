using UnityEngine;

/// <summary>
/// Turns a card over about its upright axis: edge-on at half way, when the face is swapped, and
/// flat again at the end. The half event hears 1 at half way and 2 at the end.
/// </summary>
public class CardAnima : LTAnimation
{
    public delegate void HalfEvent(int times);
    private HalfEvent onHalf;
    private bool halfPassed;

    public void SetHalfEvent(HalfEvent onHalf)
    {
        this.onHalf = onHalf;
    }

    protected override void Apply(float t)
    {
        if (t < 0.5f)
        {
            halfPassed = false;
        }
        else if (!halfPassed && playing)
        {
            halfPassed = true;
            if (onHalf != null)
            {
                onHalf(1);
            }
        }
        transform.localEulerAngles = new Vector3(0, t < 0.5f ? 180 * t : 180 * (1 - t), 0);
    }

    protected override void OnFinish(bool intro)
    {
        if (intro && onHalf != null)
        {
            onHalf(2);
        }
    }
}
