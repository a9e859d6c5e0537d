// Stand-in for the NGUI plug-in: UILabel (text widget), UIFont and the NGUIText helpers it uses.
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>A text widget. The text is kept exactly as given, BBCode included.</summary>
public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
    public enum Crispness { Never, OnDesktop, Always }

    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;

    [SerializeField] Object mFont; // typed Object: left empty by the prefab loader, copied by Instantiate

    public UIFont bitmapFont { get { return mFont as UIFont; } set { mFont = value; MarkAsChanged(); } }
    public Font trueTypeFont;
    public FontStyle fontStyle = FontStyle.Normal;
    public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
    public bool supportEncoding = true;
    public bool multiLine = true;
    public int maxLineCount = 0;
    public int spacingX = 0;
    public int spacingY = 0;
    public bool useFloatSpacing;
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;
    public Vector2 effectDistance = Vector2.one;
    public bool applyGradient;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
    public NGUIText.SymbolStyle symbolStyle = NGUIText.SymbolStyle.Normal;
    public Crispness keepCrispWhenShrunk = Crispness.OnDesktop;

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            FitToText();
            MarkAsChanged();
        }
    }

    public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Max(0, value); FitToText(); MarkAsChanged(); } }
    public int defaultFontSize { get { return bitmapFont != null ? bitmapFont.defaultSize : mFontSize; } }

    public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; FitToText(); MarkAsChanged(); } }

    /// <summary>The font, whichever kind: a UIFont or a Unity Font.</summary>
    public Object ambigiousFont
    {
        get { return bitmapFont != null ? (Object)bitmapFont : trueTypeFont; }
        set
        {
            if (value is UIFont f) { bitmapFont = f; trueTypeFont = null; }
            else if (value is Font t) { trueTypeFont = t; bitmapFont = null; }
            else if (value == null) { bitmapFont = null; trueTypeFont = null; }
            MarkAsChanged();
        }
    }

    public bool isValid { get { return bitmapFont != null || trueTypeFont != null; } }

    /// <summary>The text as it would print: BBCode symbols removed when encoding is on.</summary>
    public string processedText { get { return supportEncoding ? NGUIText.StripSymbols(mText) : mText; } }

    /// <summary>Estimated printed size: half the font size per narrow character, the full size for
    /// wide (CJK) ones, one font size per line; wrapped at the width unless it resizes freely.</summary>
    public Vector2 printedSize
    {
        get
        {
            float wrap = mOverflow == Overflow.ResizeFreely || !multiLine ? float.MaxValue : mWidth;
            return NGUIText.EstimateSize(processedText, mFontSize, spacingX, spacingY, wrap);
        }
    }

    void FitToText()
    {
        if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) return;
        Vector2 s = printedSize;
        if (mOverflow == Overflow.ResizeFreely) mWidth = Mathf.Max(minWidth, Mathf.CeilToInt(s.x));
        mHeight = Mathf.Max(minHeight, Mathf.CeilToInt(s.y));
    }

    /// <summary>Takes the size of the printed text.</summary>
    public void AssumeNaturalSize()
    {
        Vector2 s = NGUIText.EstimateSize(processedText, mFontSize, spacingX, spacingY, float.MaxValue);
        SetDimensions(Mathf.CeilToInt(s.x), Mathf.CeilToInt(s.y));
    }

    public override void MakePixelPerfect()
    {
        if (mOverflow == Overflow.ResizeFreely) AssumeNaturalSize();
        base.MakePixelPerfect();
    }

    public void ProcessText() { FitToText(); MarkAsChanged(); }
    public void UpdateNGUIText() { }
}

/// <summary>A bitmap font made from an atlas sprite, or wrapping a dynamic font.</summary>
public class UIFont : MonoBehaviour
{
    [SerializeField] Object mAtlas; // typed Object: left empty by the prefab loader, copied by Instantiate

    public UIAtlas atlas { get { return mAtlas as UIAtlas; } set { mAtlas = value; } }
    public string spriteName = "";
    public Material material;
    public Font dynamicFont;
    public int defaultSize = 16;
    public FontStyle dynamicFontStyle = FontStyle.Normal;
    public UIFont replacement { get; set; }
    public bool isDynamic { get { return dynamicFont != null; } }
}

/// <summary>Text helpers: BBCode symbols, colour encoding, size estimates.</summary>
public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }
    public enum SymbolStyle { None, Normal, Colored }

    static readonly Regex Symbols = new Regex(
        @"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|[0-9a-fA-F]{2}|-|/?(?:b|i|u|s|c|t|sub|sup)|url=[^\]]*|/url)\]",
        RegexOptions.Compiled);

    /// <summary>Removes the BBCode symbols ([ff0000], [-], [b], [url=..] ...) from the text.</summary>
    public static string StripSymbols(string text)
    {
        return string.IsNullOrEmpty(text) ? text ?? "" : Symbols.Replace(text, "");
    }

    public static string EncodeColor(Color c) { return EncodeColor24(c); }

    public static string EncodeColor24(Color c)
    {
        Color32 k = c;
        return k.r.ToString("X2") + k.g.ToString("X2") + k.b.ToString("X2");
    }

    public static string EncodeColor32(Color c)
    {
        Color32 k = c;
        return k.r.ToString("X2") + k.g.ToString("X2") + k.b.ToString("X2") + k.a.ToString("X2");
    }

    public static string EncodeColor(string text, Color c) { return "[" + EncodeColor24(c) + "]" + text + "[-]"; }

    public static Color ParseColor24(string text, int offset = 0)
    {
        int r = System.Convert.ToInt32(text.Substring(offset, 2), 16);
        int g = System.Convert.ToInt32(text.Substring(offset + 2, 2), 16);
        int b = System.Convert.ToInt32(text.Substring(offset + 4, 2), 16);
        return new Color(r / 255f, g / 255f, b / 255f);
    }

    /// <summary>Width of one character in a font of the given size.</summary>
    public static float CharWidth(char ch, int size)
    {
        return ch >= 0x2E80 ? size : size * 0.5f;
    }

    public static Vector2 EstimateSize(string text, int size, int spacingX, int spacingY, float wrapWidth)
    {
        if (string.IsNullOrEmpty(text)) return Vector2.zero;
        float maxW = 0f, lineW = 0f;
        int lines = 1;
        foreach (char ch in text)
        {
            if (ch == '\n') { maxW = Mathf.Max(maxW, lineW); lineW = 0f; lines++; continue; }
            float w = CharWidth(ch, size) + spacingX;
            if (lineW > 0f && lineW + w > wrapWidth) { maxW = Mathf.Max(maxW, lineW); lineW = 0f; lines++; }
            lineW += w;
        }
        maxW = Mathf.Max(maxW, lineW);
        return new Vector2(maxW, lines * size + (lines - 1) * spacingY);
    }
}
