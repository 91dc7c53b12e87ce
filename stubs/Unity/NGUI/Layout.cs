// Stand-in for NGUI's UIWidgetContainer, UIGrid and UITable: they place their children (localPosition) by cell
// size, or by each child's widget bounds for the table, at Start and whenever asked.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom,
    }

    public delegate void OnReposition();

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;
    [SerializeField] bool mReposition;

    /// <summary>Asks for a Reposition in the next update.</summary>
    public bool repositionNow
    {
        set { mReposition = value; }
    }

    internal static void SortChildren(List<Transform> list, int sorting, Comparison<Transform> custom)
    {
        switch (sorting)
        {
            // Names are compared ordinally here, while NGUI's alphabetic sort uses the
            // culture-aware string.Compare, so mixed-case or accented names can come out in a
            // different order.
            case 1: list.Sort((a, b) => string.CompareOrdinal(a.name, b.name)); break;
            case 2: list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x)); break;
            case 3: list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y)); break;
            case 4: if (custom != null) list.Sort(custom); break;
        }
    }

    internal static List<Transform> Children(Transform t, bool hideInactive)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform c = t.GetChild(i);
            if (!hideInactive || c.gameObject.activeSelf) list.Add(c);
        }
        return list;
    }

    public List<Transform> GetChildList()
    {
        List<Transform> list = Children(transform, hideInactive);
        SortChildren(list, (int)sorting, onCustomSort);
        return list;
    }

    /// <summary>Cell by cell from the top left: along x first (Horizontal) or down y first, maxPerLine a line.</summary>
    public void Reposition()
    {
        mReposition = false;
        int x = 0, y = 0;
        foreach (Transform t in GetChildList())
        {
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
        if (onReposition != null) onReposition();
    }

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (mReposition) Reposition();
    }
}

public class UITable : UIWidgetContainer
{
    public enum Direction
    {
        Down,
        Up,
    }

    public int columns;
    public Direction direction = Direction.Down;
    public UIGrid.Sorting sorting = UIGrid.Sorting.None;
    public bool hideInactive = true;
    public Vector2 padding = Vector2.zero;
    public UIGrid.OnReposition onReposition;
    public Comparison<Transform> onCustomSort;
    [SerializeField] bool mReposition;

    public bool repositionNow
    {
        set { mReposition = value; }
    }

    public List<Transform> GetChildList()
    {
        List<Transform> list = UIGrid.Children(transform, hideInactive);
        UIGrid.SortChildren(list, (int)sorting, onCustomSort);
        return list;
    }

    /// <summary>
    /// Rows of `columns` children (one row when 0); each column as wide and each row as tall as its largest child's
    /// widget bounds, padding around each cell; the rows go down (or up) from the table's origin.
    /// </summary>
    public void Reposition()
    {
        mReposition = false;
        List<Transform> list = GetChildList();
        int count = list.Count;
        int cols = columns > 0 ? Math.Min(columns, Math.Max(1, count)) : Math.Max(1, count);
        int rows = count == 0 ? 0 : (count + cols - 1) / cols;
        Bounds[] bounds = new Bounds[count];
        float[] colWidth = new float[cols], rowHeight = new float[rows];
        for (int i = 0; i < count; ++i)
        {
            Transform t = list[i];
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, t, !hideInactive);
            b = new Bounds(Vector3.Scale(b.center, t.localScale), Vector3.Scale(b.size, t.localScale));
            bounds[i] = b;
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], b.size.x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], b.size.y);
        }
        float yOffset = 0f;
        for (int row = 0; row < rows; ++row)
        {
            float xOffset = 0f;
            for (int col = 0; col < cols && row * cols + col < count; ++col)
            {
                int i = row * cols + col;
                Transform t = list[i];
                Bounds b = bounds[i];
                float x = xOffset + padding.x - b.min.x;
                float y = direction == Direction.Down ? -(yOffset + padding.y + b.max.y) : yOffset + padding.y - b.min.y;
                t.localPosition = new Vector3(x, y, t.localPosition.z);
                xOffset += colWidth[col] + padding.x * 2f;
            }
            yOffset += rowHeight[row] + padding.y * 2f;
        }
        if (onReposition != null) onReposition();
    }

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (mReposition) Reposition();
    }
}
