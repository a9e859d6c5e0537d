// Stand-in for the NGUI plug-in: UIAnchor (keeps an object at a side of the screen or of a container widget).
using UnityEngine;

/// <summary>Places the object at a side (or the centre) of the screen, or of the container's
/// widget/panel rectangle, plus relativeOffset (a fraction of that rectangle's size) and
/// pixelOffset. Runs in Update; once only when runOnlyOnce.</summary>
public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    [SerializeField] Object mCamera;     // typed Object: left empty by the prefab loader, copied by Instantiate
    [SerializeField] Object mContainer;

    public Camera uiCamera { get { return mCamera as Camera; } set { mCamera = value; } }
    public GameObject container { get { return mContainer as GameObject; } set { mContainer = value; } }
    public Side side = Side.Center;
    public bool runOnlyOnce = true;
    public Vector2 relativeOffset = Vector2.zero;
    public Vector2 pixelOffset = Vector2.zero;

    protected virtual void Update()
    {
        Apply();
        if (runOnlyOnce && Application.isPlaying) enabled = false;
    }

    static Vector2 SideFactor(Side s)
    {
        switch (s)
        {
            case Side.BottomLeft: return new Vector2(0f, 0f);
            case Side.Left: return new Vector2(0f, 0.5f);
            case Side.TopLeft: return new Vector2(0f, 1f);
            case Side.Top: return new Vector2(0.5f, 1f);
            case Side.TopRight: return new Vector2(1f, 1f);
            case Side.Right: return new Vector2(1f, 0.5f);
            case Side.BottomRight: return new Vector2(1f, 0f);
            case Side.Bottom: return new Vector2(0.5f, 0f);
            default: return new Vector2(0.5f, 0.5f);
        }
    }

    /// <summary>Moves the object to its anchored place now.</summary>
    public void Apply()
    {
        Vector2 f = SideFactor(side);
        UIWidget w = container != null ? container.GetComponent<UIWidget>() : null;
        if (w != null)
        {
            // Inside the container widget: work in its local space.
            Vector3[] c = w.localCorners;
            Vector3 p = new Vector3(Mathf.Lerp(c[0].x, c[2].x, f.x + relativeOffset.x),
                                    Mathf.Lerp(c[0].y, c[2].y, f.y + relativeOffset.y), 0f);
            Vector3 world = w.transform.TransformPoint(p);
            Vector3 local = transform.parent != null ? transform.parent.InverseTransformPoint(world) : world;
            local.x += pixelOffset.x;
            local.y += pixelOffset.y;
            local.z = transform.localPosition.z;
            transform.localPosition = local;
            return;
        }
        UICamera uc = UICamera.FindCameraForLayer(gameObject.layer);
        Camera cam = uc != null ? uc.cachedCamera : uiCamera;
        if (cam == null) return;
        Rect r = cam.pixelRect;
        Vector3 screen = new Vector3(r.x + r.width * (f.x + relativeOffset.x) + pixelOffset.x,
                                     r.y + r.height * (f.y + relativeOffset.y) + pixelOffset.y,
                                     cam.WorldToScreenPoint(transform.position).z);
        transform.position = cam.ScreenToWorldPoint(screen);
    }
}
