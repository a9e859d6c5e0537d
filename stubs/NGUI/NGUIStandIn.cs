// Stand-in for the NGUI plug-in: NGUIStandIn, this stand-in's own entry points (not NGUI's) for the Launcher and tests: taps, drags and typing.
using UnityEngine;

/// <summary>Gives an object the touches a player would, through the NGUI event system: it fills
/// UICamera's state (current, currentTouch, lastTouchPosition, hoveredObject, selectedObject...)
/// and sends the NGUI messages with UICamera.Notify, which reach UIButton, UIEventListener and the
/// game's own OnClick/OnPress/OnDrag handlers alike.</summary>
public static class NGUIStandIn
{
    /// <summary>True when a touch can reach the object: it is active and, if it has colliders,
    /// one of them is enabled (NGUI finds objects by their colliders).</summary>
    public static bool CanTouch(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider[] colliders = go.GetComponents<Collider>();
        if (colliders.Length == 0) return true;
        foreach (Collider c in colliders) if (c.enabled) return true;
        return false;
    }

    /// <summary>A tap: OnPress(true), OnPress(false), OnClick. False (and nothing sent) when the
    /// object cannot be touched.</summary>
    public static bool Tap(GameObject go)
    {
        if (!CanTouch(go)) return false;
        UICamera.MouseOrTouch touch = BeginTouch(go);
        Press(go, touch);
        Release(go, touch);
        UICamera.Notify(go, "OnClick", null);
        touch.clickTime = Time.unscaledTime;
        return true;
    }

    /// <summary>A drag by delta (screen pixels): OnPress(true), OnDragStart, OnDrag(delta),
    /// OnDragEnd, OnPress(false). No OnClick follows a drag.</summary>
    public static bool Drag(GameObject go, Vector2 delta)
    {
        if (!CanTouch(go)) return false;
        UICamera.MouseOrTouch touch = BeginTouch(go);
        Press(go, touch);
        touch.dragged = go;
        touch.dragStarted = true;
        touch.clickNotification = UICamera.ClickNotification.None;
        UICamera.isDragging = true;
        try
        {
            UICamera.Notify(go, "OnDragStart", null);
            touch.lastPos = touch.pos;
            touch.pos += delta;
            touch.delta = delta;
            touch.totalDelta += delta;
            UICamera.lastTouchPosition = touch.pos;
            UICamera.Notify(go, "OnDrag", delta);
            UICamera.Notify(go, "OnDragEnd", null);
        }
        finally { UICamera.isDragging = false; }
        touch.delta = Vector2.zero;
        Release(go, touch);
        touch.dragged = null;
        return true;
    }

    /// <summary>Typing into the UIInput on the object (or under it): it is tapped (selected), its
    /// value set to the text (onChange runs) and submitted (onSubmit runs). False without a UIInput.</summary>
    public static bool Type(GameObject go, string text)
    {
        if (go == null) return false;
        UIInput input = go.GetComponent<UIInput>();
        if (input == null) input = go.GetComponentInChildren<UIInput>();
        if (input == null || !input.gameObject.activeInHierarchy) return false;
        Tap(input.gameObject);
        UICamera.selectedObject = input.gameObject;
        input.value = text;
        input.Submit();
        return true;
    }

    /// <summary>Where the object is on screen, through the UI camera that draws its layer (the
    /// screen centre when no camera draws it).</summary>
    public static Vector2 ScreenPosition(GameObject go)
    {
        Camera cam = NGUITools.FindCameraForLayer(go.layer);
        if (cam != null)
        {
            Vector3 p = cam.WorldToScreenPoint(go.transform.position);
            if (!float.IsNaN(p.x) && !float.IsNaN(p.y)) return new Vector2(p.x, p.y);
        }
        return new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
    }

    static UICamera.MouseOrTouch BeginTouch(GameObject go)
    {
        Vector2 pos = ScreenPosition(go);
        UICamera.current = UICamera.FindCameraForLayer(go.layer) ?? UICamera.eventHandler;
        UICamera.currentCamera = UICamera.current != null ? UICamera.current.cachedCamera : NGUITools.FindCameraForLayer(go.layer);
        UICamera.currentScheme = UICamera.ControlScheme.Touch;
        UICamera.currentTouchID = 0;
        var touch = new UICamera.MouseOrTouch
        {
            pos = pos, lastPos = pos, delta = Vector2.zero, totalDelta = Vector2.zero,
            current = go, last = go, pressedCam = UICamera.currentCamera, touchBegan = true,
            clickNotification = UICamera.ClickNotification.Always
        };
        UICamera.currentTouch = touch;
        UICamera.lastTouchPosition = pos;
        UICamera.lastWorldPosition = go.transform.position;
        UICamera.hoveredObject = go;
        return touch;
    }

    static void Press(GameObject go, UICamera.MouseOrTouch touch)
    {
        touch.pressed = go;
        touch.pressStarted = true;
        touch.pressTime = Time.unscaledTime;
        UICamera.Notify(go, "OnPress", true);
        UICamera.selectedObject = go;
        touch.touchBegan = false;
    }

    static void Release(GameObject go, UICamera.MouseOrTouch touch)
    {
        UICamera.Notify(go, "OnPress", false);
        touch.pressed = null;
        touch.pressStarted = false;
    }
}
