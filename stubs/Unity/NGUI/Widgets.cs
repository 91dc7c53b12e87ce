// Stand-in for NGUI's widgets: UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UIAtlas, UIFont, UISpriteAnimation.
// A widget keeps its state (colour, size, depth, pivot, sprite, texture) in serialized fields so Instantiate copies it.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    Transform mAnchorTarget;

    public GameObject cachedGameObject
    {
        get { return gameObject; }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public abstract float alpha { get; set; }

    /// <summary>Anchors all four sides to the target: the rect takes the target widget's place and size.</summary>
    public void SetAnchor(Transform t)
    {
        mAnchorTarget = t;
        UpdateAnchors();
    }

    public void SetAnchor(GameObject go)
    {
        SetAnchor(go != null ? go.transform : null);
    }

    public void UpdateAnchors()
    {
        if (mAnchorTarget != null) OnAnchor(mAnchorTarget);
    }

    protected virtual void OnAnchor(Transform target)
    {
    }
}

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;
    public bool fillGeometry = true;
    [NonSerialized] public UIGeometry geometry = new UIGeometry();

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public virtual int width
    {
        get { return mWidth; }
        set
        {
            value = Math.Max(0, value);
            if (mWidth == value) return;
            mWidth = value;
            MarkAsChanged();
        }
    }

    public virtual int height
    {
        get { return mHeight; }
        set
        {
            value = Math.Max(0, value);
            if (mHeight == value) return;
            mHeight = value;
            MarkAsChanged();
        }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set
        {
            if (mPivot == value) return;
            mPivot = value;
            MarkAsChanged();
        }
    }

    /// <summary>Where the pivot sits in the rect: (0,0) bottom-left to (1,1) top-right.</summary>
    public Vector2 pivotOffset
    {
        get { return PivotOffset(mPivot); }
    }

    internal static Vector2 PivotOffset(Pivot p)
    {
        int i = (int)p;
        return new Vector2((i % 3) * 0.5f, 1f - (i / 3) * 0.5f);
    }

    /// <summary>The rect in local space: left, bottom, right, top.</summary>
    internal Vector4 LocalRect()
    {
        Vector2 po = pivotOffset;
        float x0 = -po.x * mWidth, y0 = -po.y * mHeight;
        return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
    }

    /// <summary>
    /// Here this only applies the anchor again. NGUI's version also marks the widget so its panel
    /// rebuilds the geometry.
    /// </summary>
    public virtual void MarkAsChanged()
    {
        UpdateAnchors();
    }

    /// <summary>Rounds the position and resets the scale to one, keeping its sign.</summary>
    public virtual void MakePixelPerfect()
    {
        Transform t = transform;
        Vector3 p = t.localPosition;
        t.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
        Vector3 s = t.localScale;
        t.localScale = new Vector3(s.x < 0 ? -1 : 1, s.y < 0 ? -1 : 1, 1f);
    }

    protected override void OnAnchor(Transform target)
    {
        UIWidget w = target.GetComponent<UIWidget>();
        if (w == null || w == this) return;
        mWidth = w.width;
        mHeight = w.height;
        Vector4 r = w.LocalRect();
        Vector3 center = target.TransformPoint(new Vector3((r.x + r.z) * 0.5f, (r.y + r.w) * 0.5f, 0f));
        Transform parent = transform.parent;
        Vector3 local = parent != null ? parent.InverseTransformPoint(center) : center;
        Vector4 mine = LocalRect();
        transform.localPosition = new Vector3(local.x - (mine.x + mine.z) * 0.5f, local.y - (mine.y + mine.w) * 0.5f, transform.localPosition.z);
    }
}

public class UIBasicSprite : UIWidget
{
    [SerializeField] protected float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

public class UISprite : UIBasicSprite
{
    // Typed as Object so that prefab placeholders do not invent an atlas child; Instantiate still maps it.
    [SerializeField] UnityEngine.Object mAtlas;
    [SerializeField] string mSpriteName = "";

    public UIAtlas atlas
    {
        get { return mAtlas as UIAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value ?? ""; }
    }

    public UISpriteData GetAtlasSprite()
    {
        UIAtlas a = atlas;
        return a != null ? a.GetSprite(mSpriteName) : null;
    }

    /// <summary>Takes the size of the sprite in its atlas, when the atlas has it.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sd = GetAtlasSprite();
        if (sd == null || sd.width <= 0 || sd.height <= 0) return;
        mWidth = sd.width;
        mHeight = sd.height;
        MarkAsChanged();
    }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mTexture == null || mTexture.width <= 0 || mTexture.height <= 0) return;
        mWidth = mTexture.width;
        mHeight = mTexture.height;
        MarkAsChanged();
    }
}

[Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int x, y, width, height;
}

public class UIAtlas : MonoBehaviour
{
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

    public List<UISpriteData> spriteList
    {
        get { return mSprites; }
        set { mSprites = value ?? new List<UISpriteData>(); }
    }

    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        foreach (UISpriteData sd in mSprites)
            if (sd != null && sd.name == name) return sd;
        return null;
    }
}

public class UIFont : MonoBehaviour
{
    [SerializeField] Font mDynamicFont;

    /// <summary>The font the label glyphs come from; a blank one stands in, as art is not part of this build.</summary>
    public Font dynamicFont
    {
        get
        {
            if (mDynamicFont == null) mDynamicFont = new Font { name = name };
            return mDynamicFont;
        }
        set { mDynamicFont = value; }
    }
}

/// <summary>Cycles the sprite on the same object through the atlas sprites whose names start with namePrefix.</summary>
public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public string namePrefix = "";
    public bool loop = true;
    UISprite mSprite;
    readonly List<string> mNames = new List<string>();
    float mDelta;
    int mIndex;
    bool mActive = true;

    void Start()
    {
        RebuildSpriteList();
    }

    void Update()
    {
        if (!mActive || mNames.Count < 2 || framesPerSecond <= 0 || mSprite == null) return;
        mDelta += Time.deltaTime;
        float rate = 1f / framesPerSecond;
        while (mActive && mDelta >= rate)
        {
            mDelta -= rate;
            if (++mIndex >= mNames.Count)
            {
                mIndex = 0;
                mActive = loop;
            }
            if (mActive) mSprite.spriteName = mNames[mIndex];
        }
    }

    public void RebuildSpriteList()
    {
        mSprite = GetComponent<UISprite>();
        mNames.Clear();
        if (mSprite == null || mSprite.atlas == null) return;
        foreach (UISpriteData sd in mSprite.atlas.spriteList)
            if (sd != null && (string.IsNullOrEmpty(namePrefix) || sd.name.StartsWith(namePrefix))) mNames.Add(sd.name);
        mNames.Sort(string.CompareOrdinal);
    }
}
