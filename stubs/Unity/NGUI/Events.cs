// Stand-in for NGUI's UICamera (event notification and press/selection state), UIEventListener and UIEventTrigger.
// A tap is UICamera.Notify(go, "OnPress", true), Notify(go, "OnPress", false), Notify(go, "OnClick", null).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static int mNotifying;
    static GameObject mPressed;

    /// <summary>The object last selected by a press; it gets OnSelect(false) when another is pressed.</summary>
    public static GameObject selectedObject;
    /// <summary>Where the last press hit: the pressed object's collider and position.</summary>
    public static RaycastHit lastHit = new RaycastHit();

    /// <summary>
    /// Sends the message to the object's scripts, as NGUI does for touches. "OnPress" true also makes the object the
    /// pressed and selected one (OnSelect false to the old selection, true to the new); "OnPress" false releases it.
    /// </summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (mNotifying > 10 || go == null || !go.activeInHierarchy) return;
        if (funcName == "OnPress" && obj is bool)
        {
            if ((bool)obj)
            {
                mPressed = go;
                lastHit = new RaycastHit { collider = go.GetComponent<Collider>(), point = go.transform.position };
                if (selectedObject != go)
                {
                    GameObject old = selectedObject;
                    selectedObject = go;
                    if (old != null && old.activeInHierarchy) Notify(old, "OnSelect", false);
                    Notify(go, "OnSelect", true);
                }
            }
            else if (mPressed == go)
            {
                mPressed = null;
            }
        }
        ++mNotifying;
        try
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
        finally
        {
            --mNotifying;
        }
    }

    /// <summary>True while the object is held down (between OnPress true and false).</summary>
    public static bool IsPressed(GameObject go)
    {
        return go != null && mPressed == go;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);

    public object parameter;
    public VoidDelegate onSubmit, onClick, onDoubleClick;
    public BoolDelegate onHover, onPress, onSelect;
    public VectorDelegate onDrag;
    public ObjectDelegate onDrop;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    void OnSubmit() { if (onSubmit != null) onSubmit(gameObject); }
    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
    void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
    void OnDrop(GameObject go) { if (onDrop != null) onDrop(gameObject, go); }
}

public class UIEventTrigger : MonoBehaviour
{
    public static UIEventTrigger current;
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onSelect = new List<EventDelegate>();
    public List<EventDelegate> onDeselect = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public List<EventDelegate> onDrag = new List<EventDelegate>();

    void Run(List<EventDelegate> list)
    {
        if (current != null) return;
        current = this;
        try
        {
            EventDelegate.Execute(list);
        }
        finally
        {
            current = null;
        }
    }

    void OnPress(bool pressed) { Run(pressed ? onPress : onRelease); }
    void OnSelect(bool selected) { Run(selected ? onSelect : onDeselect); }
    void OnClick() { Run(onClick); }
    void OnDrag(Vector2 delta) { Run(onDrag); }
}
