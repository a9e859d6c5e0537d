// Stand-in for the NGUI plug-in: UIBasicSprite, UISprite (atlas sprite) and UITexture (texture widget).
using UnityEngine;

/// <summary>Shared part of sprites and textures: how the image fills the rectangle.</summary>
public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
    public enum AdvancedType { Invisible, Sliced, Tiled }
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
    [SerializeField] protected float mFillAmount = 1f;
    [SerializeField] protected bool mInvert;
    [SerializeField] protected Flip mFlip = Flip.Nothing;

    public AdvancedType centerType = AdvancedType.Sliced;
    public AdvancedType leftType = AdvancedType.Sliced;
    public AdvancedType rightType = AdvancedType.Sliced;
    public AdvancedType bottomType = AdvancedType.Sliced;
    public AdvancedType topType = AdvancedType.Sliced;

    public virtual Type type { get { return mType; } set { mType = value; MarkAsChanged(); } }
    public Flip flip { get { return mFlip; } set { mFlip = value; MarkAsChanged(); } }
    public FillDirection fillDirection { get { return mFillDirection; } set { mFillDirection = value; MarkAsChanged(); } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); MarkAsChanged(); } }
    public bool invert { get { return mInvert; } set { mInvert = value; MarkAsChanged(); } }
    public bool fillCenter { get { return centerType != AdvancedType.Invisible; } set { centerType = value ? AdvancedType.Sliced : AdvancedType.Invisible; } }
    public virtual Vector4 border { get { return Vector4.zero; } set { } }
}

/// <summary>A sprite from an atlas, chosen by name.</summary>
public class UISprite : UIBasicSprite
{
    [SerializeField] Object mAtlas; // typed Object: left empty by the prefab loader, copied by Instantiate
    [SerializeField] string mSpriteName = "";

    public UIAtlas atlas { get { return mAtlas as UIAtlas; } set { mAtlas = value; MarkAsChanged(); } }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value ?? ""; MarkAsChanged(); }
    }

    /// <summary>True when the atlas holds a sprite of this name.</summary>
    public bool isValid { get { return GetAtlasSprite() != null; } }

    public UISpriteData GetAtlasSprite()
    {
        UIAtlas a = atlas;
        return a != null && !string.IsNullOrEmpty(mSpriteName) ? a.GetSprite(mSpriteName) : null;
    }

    public UISpriteData GetSprite(string name) { UIAtlas a = atlas; return a != null ? a.GetSprite(name) : null; }

    /// <summary>
    /// Setting mainTexture or material is ignored here; NGUI's UISprite throws
    /// NotImplementedException, as its UIWidget base does.
    /// </summary>
    public override Texture mainTexture { get { UIAtlas a = atlas; return a != null ? a.texture : null; } set { } }
    public override Material material { get { UIAtlas a = atlas; return a != null ? a.spriteMaterial : null; } set { } }

    public override Vector4 border
    {
        get
        {
            UISpriteData sd = GetAtlasSprite();
            return sd == null ? Vector4.zero : new Vector4(sd.borderLeft, sd.borderBottom, sd.borderRight, sd.borderTop);
        }
        set { }
    }

    /// <summary>Simple and filled sprites take the sprite's size from the atlas.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        // Sliced and advanced sprites keep their size here; NGUI's UISprite also resizes them when
        // their atlas sprite has no border.
        if (mType != Type.Simple && mType != Type.Filled) return;
        UISpriteData sd = GetAtlasSprite();
        if (sd == null || sd.width <= 0 || sd.height <= 0) return;
        UIAtlas at = atlas;
        float px = at != null ? at.pixelSize : 1f;
        // The rounded size is used as is; NGUI's bumps an odd width or height up by one.
        SetDimensions(Mathf.RoundToInt(px * (sd.width + sd.paddingLeft + sd.paddingRight)),
                      Mathf.RoundToInt(px * (sd.height + sd.paddingTop + sd.paddingBottom)));
    }
}

/// <summary>A widget that shows a whole texture.</summary>
public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;
    [SerializeField] Material mMat;
    [SerializeField] Shader mShader;
    [SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);
    [SerializeField] Vector4 mBorder = Vector4.zero;

    public override Texture mainTexture
    {
        get { return mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null); }
        set { mTexture = value; MarkAsChanged(); }
    }

    public override Material material { get { return mMat; } set { mMat = value; MarkAsChanged(); } }
    public override Shader shader { get { return mShader; } set { mShader = value; MarkAsChanged(); } }
    public Rect uvRect { get { return mRect; } set { mRect = value; MarkAsChanged(); } }
    public override Vector4 border { get { return mBorder; } set { mBorder = value; MarkAsChanged(); } }

    /// <summary>Takes the texture's size.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Texture tex = mainTexture;
        if (tex == null || tex.width <= 0 || tex.height <= 0) return;
        SetDimensions(Mathf.RoundToInt(tex.width * mRect.width), Mathf.RoundToInt(tex.height * mRect.height));
    }
}
