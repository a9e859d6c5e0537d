using UnityEngine;

/// <summary>
/// The map's first-time guide: its content (with a dimming background) and the finger that points
/// at the stage to tap.
/// </summary>
[System.Serializable]
public class GuidInLevelMap
{
    public GameObject rlContent;
    public GameObject rlBg;
    public UISprite spFinger;
}
