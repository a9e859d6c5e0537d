using UnityEngine;

/// <summary>
/// Slides its object from startPos to endPos (local positions).
/// </summary>
public class LTSlideAnima2 : LTAnimation
{
    public Vector3 startPos;
    public Vector3 endPos;

    protected override void Apply(float t)
    {
        transform.localPosition = Vector3.Lerp(startPos, endPos, t);
    }
}
