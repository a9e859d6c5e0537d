// Stand-in for the Unity engine (UnityEngine): Camera (settings, Camera.main, screen/viewport/world conversion).
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// <summary>Looks along its transform's forward. The screen is Screen.width x Screen.height pixels
    /// (1280x720), times the camera's viewport rect; orthographic cameras map orthographicSize to half the
    /// viewport height, perspective ones use fieldOfView. Scale on the camera's transform is ignored, as in Unity.</summary>
    public class Camera : Behaviour
    {
        static int ScreenWidth => Screen.width;
        static int ScreenHeight => Screen.height;

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public int eventMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }
        float m_Aspect = -1f;

        public Rect pixelRect
        {
            get { Rect r = rect; return new Rect(r.x * ScreenWidth, r.y * ScreenHeight, r.width * ScreenWidth, r.height * ScreenHeight); }
            set => rect = new Rect(value.x / ScreenWidth, value.y / ScreenHeight, value.width / ScreenWidth, value.height / ScreenHeight);
        }
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        public float aspect
        {
            get { if (m_Aspect > 0f) return m_Aspect; Rect p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; }
            set => m_Aspect = value;
        }
        public void ResetAspect() => m_Aspect = -1f;

        // ---- finding cameras ----
        static List<Camera> Enabled()
        {
            var r = new List<Camera>();
            foreach (var o in Engine.LiveObjectsOfType(typeof(Camera)))
                if (o is Camera c && c.enabled) r.Add(c);
            return r;
        }
        /// <summary>The first enabled camera tagged MainCamera; else the first enabled camera; else null.</summary>
        public static Camera main
        {
            get
            {
                // When no enabled camera is tagged MainCamera, this stub falls back to the first
                // enabled camera. Unity's Camera.main is null in that case.
                var all = Enabled();
                foreach (var c in all) if (c.CompareTag("MainCamera")) return c;
                return all.Count > 0 ? all[0] : null;
            }
        }
        public static Camera mainCamera => main;
        /// <summary>
        /// Unity's Camera.current is the camera being rendered and is null outside rendering. Here
        /// it always returns main.
        /// </summary>
        public static Camera current => main;
        public static Camera[] allCameras => Enabled().ToArray();
        public static int allCamerasCount => Enabled().Count;

        /// <summary>
        /// The body is empty, so nothing is rendered or written to targetTexture. Unity renders the
        /// camera once when this is called.
        /// </summary>
        public void Render() { }

        // ---- conversions ----
        // Half the view's height at distance z (in camera space).
        float HalfHeight(float z) => orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 l = Quaternion.Inverse(t.rotation) * (position - t.position);
            float h = HalfHeight(l.z);
            if (Math.Abs(h) < 1e-9f) return new Vector3(0.5f, 0.5f, l.z);
            return new Vector3(0.5f + l.x / (2f * h * aspect), 0.5f + l.y / (2f * h), l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            float h = HalfHeight(position.z);
            Vector3 l = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
            return t.position + t.rotation * l;
        }
        public Vector3 ViewportToScreenPoint(Vector3 v)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 s)
        {
            Rect p = pixelRect;
            return new Vector3(p.width != 0f ? (s.x - p.x) / p.width : 0f, p.height != 0f ? (s.y - p.y) / p.height : 0f, s.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            if (orthographic) return new Ray(origin, transform.forward);
            Vector3 far = ViewportToWorldPoint(new Vector3(v.x, v.y, 1f));
            return new Ray(origin, far - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));
    }
}
