// Stand-in for the NGUI plug-in: UIAtlas (a texture holding named sprites) and UISpriteData.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Where one named sprite sits in an atlas texture.</summary>
[System.Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int x, y, width, height;
    public int borderLeft, borderRight, borderTop, borderBottom;
    public int paddingLeft, paddingRight, paddingTop, paddingBottom;

    public bool hasBorder { get { return (borderLeft | borderRight | borderTop | borderBottom) != 0; } }
    public bool hasPadding { get { return (paddingLeft | paddingRight | paddingTop | paddingBottom) != 0; } }

    public void SetRect(int x, int y, int width, int height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    public void SetPadding(int left, int bottom, int right, int top) { paddingLeft = left; paddingBottom = bottom; paddingRight = right; paddingTop = top; }
    public void SetBorder(int left, int bottom, int right, int top) { borderLeft = left; borderBottom = bottom; borderRight = right; borderTop = top; }

    public void CopyFrom(UISpriteData sd)
    {
        if (sd == null) return;
        name = sd.name; x = sd.x; y = sd.y; width = sd.width; height = sd.height;
        CopyBorderFrom(sd);
        paddingLeft = sd.paddingLeft; paddingRight = sd.paddingRight; paddingTop = sd.paddingTop; paddingBottom = sd.paddingBottom;
    }

    public void CopyBorderFrom(UISpriteData sd)
    {
        borderLeft = sd.borderLeft; borderRight = sd.borderRight; borderTop = sd.borderTop; borderBottom = sd.borderBottom;
    }
}

/// <summary>An atlas: a material/texture and the list of sprites in it.</summary>
public class UIAtlas : MonoBehaviour
{
    [SerializeField] Material material;
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
    [SerializeField] float mPixelSize = 1f;
    [SerializeField] Object mReplacementRef; // typed Object: left empty by the prefab loader, copied by Instantiate

    public Material spriteMaterial
    {
        get { return replacement != null ? replacement.spriteMaterial : material; }
        set { if (replacement != null) replacement.spriteMaterial = value; else material = value; }
    }

    public Texture texture { get { Material m = spriteMaterial; return m != null ? m.mainTexture : null; } }
    /// <summary>
    /// Always false in this stub, whatever the material or the replacement atlas; NGUI's UIAtlas
    /// reports premultiplied alpha from the material's shader and asks the replacement when one is
    /// set.
    /// </summary>
    public bool premultipliedAlpha { get { return false; } }

    public List<UISpriteData> spriteList
    {
        get { return replacement != null ? replacement.spriteList : mSprites; }
        set { if (replacement != null) replacement.spriteList = value; else mSprites = value ?? new List<UISpriteData>(); }
    }

    public float pixelSize { get { return replacement != null ? replacement.pixelSize : mPixelSize; } set { mPixelSize = value; } }

    /// <summary>Another atlas to use instead of this one.</summary>
    public UIAtlas replacement { get { return mReplacementRef as UIAtlas; } set { mReplacementRef = value == this ? null : value; } }

    /// <summary>The sprite of that name, or null.</summary>
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        List<UISpriteData> list = spriteList;
        if (list == null) return null;
        foreach (UISpriteData sd in list)
            if (sd != null && sd.name == name) return sd;
        return null;
    }

    public List<string> GetListOfSprites()
    {
        var names = new List<string>();
        foreach (UISpriteData sd in spriteList) if (sd != null) names.Add(sd.name);
        return names;
    }

    /// <summary>
    /// This stub keeps every name that contains the whole match text, ignoring case; NGUI's UIAtlas
    /// instead returns just the exact name when one equals the match, and otherwise splits the
    /// match at spaces and keeps names that contain every word.
    /// </summary>
    public List<string> GetListOfSprites(string match)
    {
        var names = new List<string>();
        foreach (string n in GetListOfSprites())
            if (string.IsNullOrEmpty(match) || n.IndexOf(match, System.StringComparison.OrdinalIgnoreCase) >= 0) names.Add(n);
        return names;
    }

    public void MarkAsChanged()
    {
        foreach (Object o in Object.FindObjectsOfType(typeof(UISprite)))
            if (o is UISprite s && s.atlas == this) s.MarkAsChanged();
    }
}
