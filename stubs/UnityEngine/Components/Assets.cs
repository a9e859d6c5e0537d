// Stand-in for the Unity engine (UnityEngine): asset placeholders (Texture/Texture2D/RenderTexture, Sprite, Material, Shader, Mesh, Font, PhysicMaterial).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, ETC_RGB4 = 34, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }

    public abstract class Texture : Object
    {
        internal int m_Width = 2, m_Height = 2;
        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
    }

    /// <summary>A blank 2x2 texture unless made with a size; keeps the pixels it is given.</summary>
    public class Texture2D : Texture
    {
        Color[] m_Pixels;
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        /// <summary>
        /// Always 1 here, even when mipmap is true; Unity builds a full chain of mip levels for
        /// such a texture.
        /// </summary>
        public int mipmapCount => 1;

        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
        {
            m_Width = Math.Max(1, width); m_Height = Math.Max(1, height); this.format = format;
        }

        Color[] Pixels => m_Pixels ??= new Color[m_Width * m_Height];
        public Color GetPixel(int x, int y) => Pixels[Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) Pixels[y * m_Width + x] = c; }
        public Color[] GetPixels() => (Color[])Pixels.Clone();
        public void SetPixels(Color[] colors) { if (colors != null && colors.Length == m_Width * m_Height) m_Pixels = (Color[])colors.Clone(); }
        /// <summary>
        /// Each Apply overload does nothing here; in Unity, Apply uploads the changed pixels to the
        /// GPU, and makeNoLongerReadable frees the CPU copy.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Resize(int width, int height) { m_Width = Math.Max(1, width); m_Height = Math.Max(1, height); m_Pixels = null; return true; }

        /// <summary>Takes the size from a PNG header; the pixels stay blank. False for other data.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                Resize(BigEndian(data, 16), BigEndian(data, 20));
                return true;
            }
            // JPG data, like any other non-PNG data, gives false here, while Unity's LoadImage
            // decodes both PNG and JPG.
            return false;
        }
        static int BigEndian(byte[] d, int i) => (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3];
    }

    public class RenderTexture : Texture
    {
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public static RenderTexture active { get; set; }
        public RenderTexture() : this(256, 256, 24) { }
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        /// <summary>
        /// Create allocates nothing and IsCreated is always true here; in Unity, IsCreated is false
        /// until the texture has been created on the GPU.
        /// </summary>
        public bool Create() => true;
        public void Release() { }
        public bool IsCreated() => true;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; } = new Rect(0f, 0f, 2f, 2f);
        public Rect textureRect => rect;
        public Vector2 pivot { get; private set; } = new Vector2(1f, 1f);
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector4 border { get; private set; }
        public Bounds bounds => new Bounds(new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f),
                                          new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));

        public Sprite() { }

        /// <summary>pivot is given in 0..1 of the rect, as Unity takes it; Sprite.pivot reports pixels.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
            => new Sprite
            {
                texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture != null ? texture.name : ""
            };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) => Create(texture, rect, pivot, pixelsPerUnit);
    }

    public class Shader : Object
    {
        public Shader() { }
        /// <summary>
        /// Any name, even an unknown one, gives a new shader here, whereas Unity's Shader.Find
        /// returns null when no shader of that name exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name ?? "" };
        public bool isSupported => true;
        public int renderQueue { get; set; } = 2000;
        public static int PropertyToID(string name) => Animator.StringToHash(name);
    }

    /// <summary>Keeps its properties by name: color is "_Color", mainTexture "_MainTex".</summary>
    public class Material : Object
    {
        Dictionary<string, object> m_Props = new Dictionary<string, object>();
        Material m_PropsOwner; // Object.Instantiate copies fields as they are: a copy notices and takes its own table
        HashSet<string> m_Keywords = new HashSet<string>();

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;
        public string[] shaderKeywords { get => new List<string>(m_Keywords).ToArray(); set => m_Keywords = new HashSet<string>(value ?? new string[0]); }

        public Material() { m_PropsOwner = this; }
        public Material(Shader shader) : this() { this.shader = shader; }
        public Material(Material source) : this()
        {
            if (source == null) return;
            shader = source.shader; renderQueue = source.renderQueue; name = source.name;
            m_Props = new Dictionary<string, object>(source.Props);
            m_Keywords = new HashSet<string>(source.m_Keywords);
        }
        public Material(string contents) : this() { }

        Dictionary<string, object> Props
        {
            get
            {
                if (!ReferenceEquals(m_PropsOwner, this))
                {
                    m_Props = new Dictionary<string, object>(m_Props);
                    m_Keywords = new HashSet<string>(m_Keywords);
                    m_PropsOwner = this;
                }
                return m_Props;
            }
        }
        T Get<T>(string n, T fallback) => Props.TryGetValue(n, out var v) && v is T t ? t : fallback;

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }

        /// <summary>
        /// _Color and _MainTex count as present whatever the shader, and other names only once they
        /// are set; Unity asks the material's shader.
        /// </summary>
        public bool HasProperty(string n) => Props.ContainsKey(n) || n == "_Color" || n == "_MainTex";
        public void SetColor(string n, Color c) => Props[n] = c;
        public Color GetColor(string n) => Get(n, Color.white);
        public void SetFloat(string n, float v) => Props[n] = v;
        public float GetFloat(string n) => Get(n, 0f);
        public void SetInt(string n, int v) => Props[n] = (float)v;
        public int GetInt(string n) => (int)Get(n, 0f);
        public void SetVector(string n, Vector4 v) => Props[n] = v;
        public Vector4 GetVector(string n) => Get(n, Vector4.zero);
        public void SetTexture(string n, Texture t) => Props[n] = t;
        public Texture GetTexture(string n) => Get<Texture>(n, null);
        public void SetTextureOffset(string n, Vector2 v) => Props[n + "_ST_offset"] = v;
        public Vector2 GetTextureOffset(string n) => Get(n + "_ST_offset", Vector2.zero);
        public void SetTextureScale(string n, Vector2 v) => Props[n + "_ST_scale"] = v;
        public Vector2 GetTextureScale(string n) => Get(n + "_ST_scale", Vector2.one);
        public void EnableKeyword(string k) { _ = Props; m_Keywords.Add(k); }
        public void DisableKeyword(string k) { _ = Props; m_Keywords.Remove(k); }
        public bool IsKeywordEnabled(string k) { _ = Props; return m_Keywords.Contains(k); }
        public void CopyPropertiesFromMaterial(Material m) { if (m != null) m_Props = new Dictionary<string, object>(m.Props); m_PropsOwner = this; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }
        public int subMeshCount { get; set; } = 1;
        public int vertexCount => vertices.Length;

        public Mesh() { }
        public void Clear() { Clear(true); }
        public void Clear(bool keepVertexLayout)
        {
            vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; bounds = default;
        }
        public void RecalculateBounds()
        {
            var v = vertices;
            if (v.Length == 0) { bounds = default; return; }
            var b = new Bounds(v[0], Vector3.zero);
            foreach (var p in v) b.Encapsulate(p);
            bounds = b;
        }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
        public bool dynamic => true;
    }

    public enum PhysicMaterialCombine { Average = 0, Multiply = 1, Minimum = 2, Maximum = 3 }

    public class PhysicMaterial : Object
    {
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
        public float dynamicFriction { get; set; } = 0.6f;
        public float staticFriction { get; set; } = 0.6f;
        public float bounciness { get; set; }
        public PhysicMaterialCombine frictionCombine { get; set; }
        public PhysicMaterialCombine bounceCombine { get; set; }
    }
}
