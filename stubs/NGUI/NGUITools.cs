// Stand-in for the NGUI plug-in: NGUITools (object, layer, activity and sound helpers) and NGUIMath.
using UnityEngine;

/// <summary>Helpers for making, finding, showing and destroying UI objects.</summary>
public static class NGUITools
{
    static float mSoundVolume = 1f;

    /// <summary>Volume of the UI sounds (PlaySound), 0..1.</summary>
    public static float soundVolume { get { return mSoundVolume; } set { mSoundVolume = Mathf.Clamp01(value); } }

    /// <summary>Plays the clip once through the audio listener's (or main camera's) AudioSource.
    /// Null when there is no clip, no listener, or no volume.</summary>
    public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }
    public static AudioSource PlaySound(AudioClip clip, float volume) { return PlaySound(clip, volume, 1f); }

    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
    {
        volume *= soundVolume;
        if (clip == null || volume <= 0.01f) return null;
        GameObject host = null;
        AudioListener listener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
        if (listener != null && listener.enabled && listener.gameObject.activeInHierarchy) host = listener.gameObject;
        else if (Camera.main != null) host = Camera.main.gameObject;
        if (host == null) return null;
        AudioSource source = host.GetComponent<AudioSource>();
        if (source == null) source = host.AddComponent<AudioSource>();
        source.pitch = pitch;
        source.PlayOneShot(clip, volume);
        return source;
    }

    /// <summary>A new empty child of the parent, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent) { return AddChild(parent, true); }

    public static GameObject AddChild(GameObject parent, bool undo)
    {
        GameObject go = new GameObject();
        if (parent != null)
            Attach(go, parent);
        return go;
    }

    /// <summary>A copy of the prefab made a child of the parent, at the parent's origin, on its layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (go != null && parent != null)
            Attach(go, parent);
        return go;
    }

    // Makes go a child of parent at its origin, unrotated, unscaled, on its layer.
    static void Attach(GameObject go, GameObject parent)
    {
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    /// <summary>A new child carrying a new T, named after T.</summary>
    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    public static T AddChild<T>(GameObject parent, bool undo) where T : Component { return AddChild<T>(parent); }

    /// <summary>A new child widget in front of the parent's other widgets.</summary>
    public static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        int depth = CalculateNextDepth(go);
        T widget = AddChild<T>(go);
        widget.width = 100;
        widget.height = 100;
        widget.depth = depth;
        return widget;
    }

    public static T AddWidget<T>(GameObject go, int depth) where T : UIWidget
    {
        T widget = AddWidget<T>(go);
        widget.depth = depth;
        return widget;
    }

    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        UISprite sprite = AddWidget<UISprite>(go);
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>One more than the highest widget depth under the object.</summary>
    public static int CalculateNextDepth(GameObject go)
    {
        int depth = -1;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) depth = Mathf.Max(depth, w.depth);
        return depth + 1;
    }

    public static int AdjustDepth(GameObject go, int adjustment)
    {
        if (go == null) return 0;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) w.depth += adjustment;
        return 1;
    }

    public static void BringForward(GameObject go) { AdjustDepth(go, 1000); }
    public static void PushBack(GameObject go) { AdjustDepth(go, -1000); }

    public static void MarkParentAsChanged(GameObject go)
    {
        foreach (UIRect r in go.GetComponentsInChildren<UIRect>()) r.ParentHasChanged();
    }

    /// <summary>The component on the object or the nearest one above it.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : FindInParents<T>(go.transform);
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    /// <summary>The camera that draws that layer: a UI camera first, then the main camera.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        UICamera uc = UICamera.FindCameraForLayer(layer);
        if (uc != null && uc.cachedCamera != null) return uc.cachedCamera;
        Camera main = Camera.main;
        if (main != null && (main.cullingMask & (1 << layer)) != 0) return main;
        return null;
    }

    public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }
    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

    public static void SetActive(GameObject go, bool state) { SetActive(go, state, true); }
    public static void SetActive(GameObject go, bool state, bool compatibilityMode) { if (go != null) go.SetActive(state); }
    public static void SetActiveSelf(GameObject go, bool state) { if (go != null && go.activeSelf != state) go.SetActive(state); }

    public static void SetActiveChildren(GameObject go, bool state)
    {
        if (go == null) return;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++) t.GetChild(i).gameObject.SetActive(state);
    }

    /// <summary>Sets the layer on the object and everything under it.</summary>
    public static void SetLayer(GameObject go, int layer)
    {
        if (go == null) return;
        go.layer = layer;
        SetChildLayer(go.transform, layer);
    }

    /// <summary>Sets the layer on everything under the transform (not on it).</summary>
    public static void SetChildLayer(Transform t, int layer)
    {
        if (t == null) return;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }

    /// <summary>Destroys the object; a game object is taken out of its parent at once.</summary>
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }

    public static void DestroyImmediate(Object obj)
    {
        if (obj != null) Object.DestroyImmediate(obj);
    }

    public static void Broadcast(string funcName) { UIRoot.Broadcast(funcName); }
    public static void Broadcast(string funcName, object param) { UIRoot.Broadcast(funcName, param); }

    /// <summary>Path of the object in the hierarchy, e.g. "UI Root/Panel/Button".</summary>
    public static string GetHierarchy(GameObject obj)
    {
        if (obj == null) return "";
        string path = obj.name;
        for (Transform t = obj.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }

    public static string StripSymbols(string text) { return NGUIText.StripSymbols(text); }
    public static string EncodeColor(Color c) { return NGUIText.EncodeColor(c); }

}

/// <summary>Maths helpers: pivots, widget bounds, rectangle constraints, spring interpolation.</summary>
public static class NGUIMath
{
    public static float Lerp(float from, float to, float factor) { return from * (1f - factor) + to * factor; }

    public static int ClampIndex(int val, int max) { return val < 0 ? 0 : (val < max ? val : max - 1); }

    public static int RepeatIndex(int val, int max)
    {
        if (max < 1) return 0;
        val %= max;
        return val < 0 ? val + max : val;
    }

    /// <summary>The angle in -180..180.</summary>
    public static float WrapAngle(float angle)
    {
        angle %= 360f;
        if (angle > 180f) angle -= 360f;
        else if (angle <= -180f) angle += 360f;
        return angle;
    }

    /// <summary>(0,0) is bottom-left, (1,1) top-right.</summary>
    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        Vector2 v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
        return v;
    }

    /// <summary>Bounds of the active widgets under content, in relativeTo's local space.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        return CalculateRelativeWidgetBounds(relativeTo, content, false);
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
    {
        if (relativeTo == null || content == null) return new Bounds(Vector3.zero, Vector3.zero);
        bool any = false;
        Vector3 min = Vector3.zero, max = Vector3.zero;
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>(considerInactive))
        {
            if (!considerInactive && !w.enabled) continue;
            foreach (Vector3 corner in w.worldCorners)
            {
                Vector3 p = relativeTo.InverseTransformPoint(corner);
                if (!any) { min = max = p; any = true; }
                else { min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
            }
        }
        if (!any) return new Bounds(relativeTo.InverseTransformPoint(content.position), Vector3.zero);
        Bounds b = new Bounds(min, Vector3.zero);
        b.Encapsulate(max);
        return b;
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans); }

    /// <summary>How far the rectangle must move to lie within the area; a rectangle larger than the
    /// area is moved only so it covers it.</summary>
    public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
    {
        Vector2 offset = Vector2.zero;
        for (int i = 0; i < 2; i++)
        {
            float rMin = minRect[i], rMax = maxRect[i], aMin = minArea[i], aMax = maxArea[i];
            float o = 0f;
            if (rMax - rMin > aMax - aMin)
            {
                if (rMin > aMin) o = aMin - rMin;
                else if (rMax < aMax) o = aMax - rMax;
            }
            else
            {
                if (rMin < aMin) o = aMin - rMin;
                else if (rMax > aMax) o = aMax - rMax;
            }
            offset[i] = o;
        }
        return offset;
    }

    /// <summary>Share of the remaining distance a spring of that strength covers in deltaTime.</summary>
    public static float SpringLerp(float strength, float deltaTime)
    {
        return 1f - Mathf.Exp(-strength * Mathf.Max(0f, deltaTime));
    }

    public static float SpringLerp(float from, float to, float strength, float deltaTime)
    {
        return Mathf.Lerp(from, to, SpringLerp(strength, deltaTime));
    }

    public static Vector2 SpringLerp(Vector2 from, Vector2 to, float strength, float deltaTime)
    {
        return Vector2.Lerp(from, to, SpringLerp(strength, deltaTime));
    }

    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
    }

    public static Quaternion SpringLerp(Quaternion from, Quaternion to, float strength, float deltaTime)
    {
        return Quaternion.Slerp(from, to, SpringLerp(strength, deltaTime));
    }
}
