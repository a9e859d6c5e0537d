// Stand-in for the NGUI plug-in: UIGrid (lays its children out in cells).
using System.Collections.Generic;
using UnityEngine;

/// <summary>Puts the children in cells of cellWidth x cellHeight: left to right then down
/// (Horizontal) or top to bottom then right (Vertical), maxPerLine per line (0: one line).</summary>
public class UIGrid : UIWidgetContainer
{
    public delegate void OnReposition();

    public enum Arrangement { Horizontal, Vertical, CellSnap }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool animateSmoothly;
    public bool hideInactive = true;
    public bool keepWithinPanel;
    public OnReposition onReposition;
    public System.Comparison<Transform> onCustomSort;

    [System.NonSerialized] bool mReposition;

    /// <summary>Set to lay the children out in the next Update.</summary>
    public bool repositionNow { get { return mReposition; } set { if (value) { mReposition = true; enabled = true; } } }

    /// <summary>Children to lay out, sorted as asked; inactive ones left out when hideInactive.</summary>
    public List<Transform> GetChildList()
    {
        Transform t = transform;
        var list = new List<Transform>();
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (!hideInactive || c.gameObject.activeSelf) list.Add(c);
        }
        if (sorting != Sorting.None && arrangement != Arrangement.CellSnap)
        {
            System.Comparison<Transform> cmp = null;
            if (sorting == Sorting.Alphabetic) cmp = SortByName;
            else if (sorting == Sorting.Horizontal) cmp = SortHorizontal;
            else if (sorting == Sorting.Vertical) cmp = SortVertical;
            else if (onCustomSort != null) cmp = onCustomSort;
            if (cmp != null) StableSort(list, cmp);
        }
        return list;
    }

    /// <summary>
    /// Ties are broken by the original child order, so children that compare equal keep their
    /// order; NGUI sorts with List.Sort, which is not stable and can reorder equal children.
    /// </summary>
    static void StableSort(List<Transform> list, System.Comparison<Transform> cmp)
    {
        var indexed = new List<KeyValuePair<int, Transform>>();
        for (int i = 0; i < list.Count; i++) indexed.Add(new KeyValuePair<int, Transform>(i, list[i]));
        indexed.Sort((a, b) => { int r = cmp(a.Value, b.Value); return r != 0 ? r : a.Key.CompareTo(b.Key); });
        for (int i = 0; i < list.Count; i++) list[i] = indexed[i].Value;
    }

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index >= 0 && index < list.Count ? list[index] : null;
    }

    public int GetIndex(Transform trans) { return GetChildList().IndexOf(trans); }

    public void AddChild(Transform trans) { AddChild(trans, true); }

    public void AddChild(Transform trans, bool sort)
    {
        if (trans == null) return;
        trans.parent = transform;
        Reposition();
    }

    public bool RemoveChild(Transform t)
    {
        if (t == null || t.parent != transform) return false;
        t.parent = null;
        Reposition();
        return true;
    }

    /// <summary>
    /// Compares names ordinally, by character code, so "B" sorts before "a"; NGUI's UIGrid compares
    /// them with string.Compare, which is culture-aware.
    /// </summary>
    public static int SortByName(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); }
    public static int SortHorizontal(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); }
    public static int SortVertical(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); }

    protected virtual void Start() { Reposition(); }

    protected virtual void Update()
    {
        if (mReposition) Reposition();
    }

    /// <summary>Lays the children out now.</summary>
    public virtual void Reposition()
    {
        mReposition = false;
        List<Transform> list = GetChildList();
        if (arrangement == Arrangement.CellSnap)
        {
            foreach (Transform t in list)
            {
                Vector3 p = t.localPosition;
                if (cellWidth > 0f) p.x = Mathf.Round(p.x / cellWidth) * cellWidth;
                if (cellHeight > 0f) p.y = Mathf.Round(p.y / cellHeight) * cellHeight;
                t.localPosition = p;
            }
        }
        else
        {
            int x = 0, y = 0, maxX = 0, maxY = 0;
            var positions = new Vector3[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                float z = list[i].localPosition.z;
                positions[i] = arrangement == Arrangement.Horizontal
                    ? new Vector3(cellWidth * x, -cellHeight * y, z)
                    : new Vector3(cellWidth * y, -cellHeight * x, z);
                maxX = Mathf.Max(maxX, x);
                maxY = Mathf.Max(maxY, y);
                if (maxPerLine > 0 && ++x >= maxPerLine) { x = 0; y++; }
                else if (maxPerLine <= 0) x++;
            }
            // Move the block so the pivot corner of the whole grid sits at the grid's origin.
            Vector2 po = NGUIMath.GetPivotOffset(pivot);
            float cols = arrangement == Arrangement.Horizontal ? maxX : maxY;
            float rows = arrangement == Arrangement.Horizontal ? maxY : maxX;
            float fx = Mathf.Lerp(0f, cols * cellWidth, po.x);
            float fy = Mathf.Lerp(-rows * cellHeight, 0f, po.y);
            for (int i = 0; i < list.Count; i++)
            {
                Vector3 p = positions[i];
                p.x -= fx;
                p.y -= fy;
                if (animateSmoothly && Application.isPlaying) SpringPosition.Begin(list[i].gameObject, p, 15f);
                else list[i].localPosition = p;
            }
        }
        if (keepWithinPanel)
        {
            UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
            if (panel != null) panel.ConstrainTargetToBounds(transform, true);
        }
        if (onReposition != null) onReposition();
    }
}
