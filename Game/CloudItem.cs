using UnityEngine;

/// <summary>
/// A cloud over the map, made and laid out by the page's editor tools: a sprite drifting to and
/// fro across the map at its height (topY). Clouds order highest first.
/// </summary>
public class CloudItem : MonoBehaviour, System.IComparable
{
    public const string SPRITE_NAME = "daditu_cloud";
    public float topY;
    public float drift = 200;

    /// <summary>Makes the cloud's sprite at a random distance from the last cloud above y.</summary>
    public void Validate(UIAtlas atlas, float minBetween, float maxBetween, float y)
    {
        UISprite sp = GetComponent<UISprite>();
        if (sp == null)
        {
            sp = gameObject.AddComponent<UISprite>();
        }
        sp.atlas = atlas;
        sp.spriteName = SPRITE_NAME;
        sp.MakePixelPerfect();
        transform.localPosition = new Vector3(transform.localPosition.x, y + Random.Range(minBetween, maxBetween), 0);
        ValidateTween();
    }

    /// <summary>Sets the drift about the cloud's place and takes its height.</summary>
    public void ValidateTween()
    {
        topY = transform.localPosition.y;
        TweenPosition tween = GetComponent<TweenPosition>();
        if (tween == null)
        {
            tween = gameObject.AddComponent<TweenPosition>();
        }
        tween.from = transform.localPosition - new Vector3(drift, 0, 0);
        tween.to = transform.localPosition + new Vector3(drift, 0, 0);
        tween.style = UITweener.Style.PingPong;
    }

    public int CompareTo(object obj)
    {
        return ((CloudItem)obj).topY.CompareTo(topY);
    }
}
