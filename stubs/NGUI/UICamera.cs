// Stand-in for the NGUI plug-in: UICamera (the NGUI event system's state: current touch, hovered and selected objects, Notify).
using System.Collections.Generic;
using UnityEngine;

/// <summary>Sits on the camera that draws the UI. Here touches come from <see cref="NGUIStandIn"/>
/// (the Launcher's taps and drags), which fills the static state below and sends the messages.</summary>
public class UICamera : MonoBehaviour
{
    public enum EventType { World_3D, UI_3D, World_2D, UI_2D }
    public enum ClickNotification { None, Always, BasedOnDelta }
    public enum ControlScheme { Mouse, Touch, Controller }

    /// <summary>One pointer: where it is, how far it moved, and what it pressed and is over.</summary>
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public Camera pressedCam;
        public GameObject last;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public float pressTime;
        public float clickTime;
        public ClickNotification clickNotification = ClickNotification.Always;
        public bool touchBegan = true;
        public bool pressStarted;
        public bool dragStarted;

        public float deltaTime { get { return Time.unscaledTime - pressTime; } }
        public bool isOverUI { get { return current != null && NGUITools.FindInParents<UIRoot>(current) != null; } }
    }

    public delegate void VoidDelegate(GameObject go);

    public static List<UICamera> list = new List<UICamera>();
    public static UICamera current;
    public static Camera currentCamera;
    public static ControlScheme currentScheme = ControlScheme.Touch;
    public static int currentTouchID = -100;
    public static MouseOrTouch currentTouch;
    public static Vector2 lastTouchPosition = Vector2.zero;
    public static Vector3 lastWorldPosition = Vector3.zero;
    public static RaycastHit lastHit;
    public static GameObject hoveredObject;
    public static GameObject fallThrough;
    public static GameObject genericEventHandler;
    public static bool inputHasFocus;
    public static bool isDragging;
    public static KeyCode currentKey = KeyCode.None;

    static GameObject mSelected;

    public EventType eventType = EventType.UI_3D;
    public LayerMask eventReceiverMask = -1;
    public bool debug;
    public bool useMouse = true;
    public bool useTouch = true;
    public bool allowMultiTouch = true;
    public bool useKeyboard = true;
    public bool useController = true;
    public bool stickyTooltip = true;
    public float tooltipDelay = 1f;
    public float mouseDragThreshold = 4f;
    public float mouseClickThreshold = 10f;
    public float touchDragThreshold = 40f;
    public float touchClickThreshold = 40f;
    public float rangeDistance = -1f;
    public string scrollAxisName = "Mouse ScrollWheel";
    public string verticalAxisName = "Vertical";
    public string horizontalAxisName = "Horizontal";
    public KeyCode submitKey0 = KeyCode.Return;
    public KeyCode submitKey1 = KeyCode.JoystickButton0;
    public KeyCode cancelKey0 = KeyCode.Escape;
    public KeyCode cancelKey1 = KeyCode.JoystickButton1;

    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    /// <summary>The object that receives keyboard input; selecting sends OnSelect(false) to the old
    /// one and OnSelect(true) to the new one.</summary>
    public static GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            GameObject old = mSelected;
            mSelected = value;
            if (old != null) Notify(old, "OnSelect", false);
            if (value != null) Notify(value, "OnSelect", true);
        }
    }

    public static int touchCount { get { return currentTouch != null && currentTouch.pressed != null ? 1 : 0; } }
    public static int dragCount { get { return isDragging ? 1 : 0; } }

    /// <summary>The first enabled UI camera.</summary>
    public static UICamera eventHandler
    {
        get
        {
            foreach (UICamera c in list) if (c != null && c.enabled && c.gameObject.activeInHierarchy) return c;
            return null;
        }
    }

    public static Camera mainCamera { get { UICamera c = eventHandler; return c != null ? c.cachedCamera : null; } }

    public static bool IsHighlighted(GameObject go) { return go != null && hoveredObject == go; }

    public static bool IsPressed(GameObject go) { return go != null && currentTouch != null && currentTouch.pressed == go; }

    /// <summary>The UI camera whose event mask (or culling mask) takes that layer.</summary>
    public static UICamera FindCameraForLayer(int layer)
    {
        int bit = 1 << layer;
        foreach (UICamera c in list)
        {
            if (c == null || !c.enabled || !c.gameObject.activeInHierarchy) continue;
            Camera cam = c.cachedCamera;
            int mask = cam != null ? cam.cullingMask : (int)c.eventReceiverMask;
            if ((mask & bit) != 0) return c;
        }
        return null;
    }

    /// <summary>Sends the message to the object (if it is active) and to the generic event handler.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) Send(go, funcName, obj);
        if (genericEventHandler != null && genericEventHandler != go) Send(genericEventHandler, funcName, obj);
    }

    static void Send(GameObject go, string funcName, object obj)
    {
        if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
        else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    protected virtual void Awake() { if (!list.Contains(this)) list.Add(this); }
    protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    protected virtual void OnDisable() { list.Remove(this); }
    protected virtual void OnDestroy() { list.Remove(this); if (current == this) current = null; }
}
