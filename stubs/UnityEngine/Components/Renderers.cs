// Stand-in for the Unity engine (UnityEngine): renderers (Renderer, Mesh/SkinnedMesh/Sprite/TrailRenderer) and TextMesh.
using System;

namespace UnityEngine
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }

    /// <summary>Keeps its state; always visible; bounds a unit box around the transform, scaled by lossyScale.</summary>
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material[] m_Materials = new Material[0];
        bool m_Instanced;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        /// <summary>
        /// Unity sets isVisible only while some camera renders the object; this stub ignores
        /// cameras and reports only whether it is enabled and active in the hierarchy.
        /// </summary>
        public bool isVisible => m_Enabled && gameObject.activeInHierarchy;
        public bool castShadows { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        /// <summary>
        /// Unity gives the world-space box around the rendered mesh; here it is a box of size
        /// lossyScale centred on the position, so scale (2,1,1) at the origin spans x from -1 to 1.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, transform.lossyScale);

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; else m_Materials = (Material[])m_Materials.Clone(); m_Materials[0] = value; }
        }
        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set => m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
        }
        /// <summary>This renderer's own copy of its first material, made on first use (as Unity does).</summary>
        public Material material
        {
            get { Instance(); return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { sharedMaterial = value; }
        }
        /// <summary>Copies of the renderer's own materials; assign the array to change them.</summary>
        public Material[] materials
        {
            get { Instance(); return (Material[])m_Materials.Clone(); }
            set { sharedMaterials = value; m_Instanced = true; }
        }
        void Instance()
        {
            if (m_Instanced) return;
            m_Instanced = true;
            if (m_Materials.Length == 0) m_Materials = new[] { new Material((Shader)null) };
            else
            {
                var copy = new Material[m_Materials.Length];
                for (int i = 0; i < copy.Length; i++) copy[i] = m_Materials[i] != null ? new Material(m_Materials[i]) : null;
                m_Materials = copy;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public bool autodestruct { get; set; }
        /// <summary>
        /// Empty here; Unity's Clear removes all points of the trail.
        /// </summary>
        public void Clear() { }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public float characterSize { get; set; } = 1f;
        public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;
        public TextAlignment alignment { get; set; } = TextAlignment.Left;
        public Color color { get; set; } = Color.white;
    }
}
