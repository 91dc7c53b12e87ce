// Stand-in for NGUI's NGUITools and NGUIMath: object helpers, the clipboard (a static string here) and widget bounds.
using UnityEngine;

public static class NGUITools
{
    static string mClipboard = "";

    /// <summary>The system clipboard stands in as a string kept by the process.</summary>
    public static string clipboard
    {
        get { return mClipboard; }
        set { mClipboard = value ?? ""; }
    }

    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject("GameObject");
        Attach(parent, go);
        return go;
    }

    /// <summary>A copy of the prefab under the parent, named as the prefab, with a reset local transform.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        go.name = prefab.name;
        Attach(parent, go);
        return go;
    }

    static void Attach(GameObject parent, GameObject go)
    {
        Transform t = go.transform;
        if (parent != null)
        {
            t.parent = parent.transform;
            go.layer = parent.layer;
        }
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }

    /// <summary>A child object carrying a new widget of type T, drawn above the widgets already under the object.</summary>
    public static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        int depth = CalculateNextDepth(go);
        GameObject child = AddChild(go);
        child.name = typeof(T).Name;
        T widget = child.AddComponent<T>();
        widget.width = 100;
        widget.height = 100;
        widget.depth = depth;
        return widget;
    }

    public static int CalculateNextDepth(GameObject go)
    {
        int depth = -1;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
            depth = Mathf.Max(depth, w.depth);
        return depth + 1;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go) go.SetActive(state);
    }

    public static void SetActiveSelf(GameObject go, bool state)
    {
        if (go && go.activeSelf != state) go.SetActive(state);
    }

    /// <summary>Destroys the object at the end of the frame; a GameObject leaves its parent at once.</summary>
    public static void Destroy(Object obj)
    {
        if (!obj) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }

    public static void DestroyImmediate(Object obj)
    {
        if (obj) Object.DestroyImmediate(obj);
    }

    public static GameObject GetRoot(GameObject go)
    {
        return go != null ? go.transform.root.gameObject : null;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go != null ? go.GetComponentInParent<T>() : null;
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        return trans != null ? trans.gameObject.GetComponentInParent<T>() : null;
    }

    /// <summary>No sound is played by this build.</summary>
    public static AudioSource PlaySound(AudioClip clip)
    {
        return null;
    }
}

public static class NGUIMath
{
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return CalculateRelativeWidgetBounds(trans, trans, false);
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        return CalculateRelativeWidgetBounds(relativeTo, content, false);
    }

    /// <summary>
    /// The box around the enabled widgets under content (content included), in relativeTo's local space, from each
    /// widget's place, size and pivot. Without widgets: an empty box at content's position.
    /// </summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
    {
        if (relativeTo == null || content == null) return new Bounds(Vector3.zero, Vector3.zero);
        bool any = false;
        Vector3 min = Vector3.zero, max = Vector3.zero;
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>(considerInactive))
        {
            if (!considerInactive && !w.enabled) continue;
            Vector4 r = w.LocalRect();
            Transform t = w.transform;
            Vector3[] corners =
            {
                new Vector3(r.x, r.y, 0f), new Vector3(r.x, r.w, 0f), new Vector3(r.z, r.w, 0f), new Vector3(r.z, r.y, 0f),
            };
            foreach (Vector3 c in corners)
            {
                Vector3 p = relativeTo.InverseTransformPoint(t.TransformPoint(c));
                min = any ? Vector3.Min(min, p) : p;
                max = any ? Vector3.Max(max, p) : p;
                any = true;
            }
        }
        if (!any) return new Bounds(relativeTo.InverseTransformPoint(content.position), Vector3.zero);
        return new Bounds((min + max) * 0.5f, max - min);
    }
}
