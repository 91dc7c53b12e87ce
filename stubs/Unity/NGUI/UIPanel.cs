// Stand-in for NGUI's UIPanel, UIDrawCall (its clipping kinds), UIRoot and UIScrollView: panel alpha, depth
// and clip region kept as state.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None = 0,
        TextureMask = 1,
        SoftClip = 3,
        ConstrainButDontClip = 4,
    }
}

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth;
    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipOffset;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public UIDrawCall.Clipping clipping
    {
        get { return mClipping; }
        set { mClipping = value; }
    }

    /// <summary>Centre x, y and size z, w of the clip rect, before the offset.</summary>
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    /// <summary>The clip rect moved by the offset; the whole screen when the panel does not clip.</summary>
    public Vector4 finalClipRegion
    {
        get
        {
            if (mClipping == UIDrawCall.Clipping.None) return new Vector4(0f, 0f, Screen.width, Screen.height);
            return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
        }
    }
}

public class UIRoot : MonoBehaviour
{
}

public class UIScrollView : MonoBehaviour
{
    public UIProgressBar verticalScrollBar;

    /// <summary>Back to the start: the scroll bar at the top and the panel unscrolled.</summary>
    public void ResetPosition()
    {
        if (verticalScrollBar != null) verticalScrollBar.value = 0f;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector2 off = panel.clipOffset;
            transform.localPosition += new Vector3(off.x, off.y, 0f);
            panel.clipOffset = Vector2.zero;
        }
    }
}
