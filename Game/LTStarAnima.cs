using UnityEngine;

/// <summary>
/// Stamps its object down: it shows from startScale times its size down to its own size.
/// </summary>
public class LTStarAnima : LTAnimation
{
    public float startScale = 3f;

    protected override void Apply(float t)
    {
        transform.localScale = Vector3.one * Mathf.Lerp(startScale, 1f, t);
    }
}
