// Stand-in for NGUI's UILabel: text and its look kept as state; size, printed size and character positions
// measured by NGUIText.
using System;
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
        Outline8,
    }

    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] bool mEncoding = true;
    [SerializeField] int mSpacingX, mSpacingY;
    bool mChanged = true;
    Vector2 mPrintedSize;

    public string text
    {
        get { return mText; }
        set
        {
            value = value ?? "";
            if (mText == value) return;
            mText = value;
            MarkAsChanged();
        }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set
        {
            if (mFontSize == value) return;
            mFontSize = Math.Max(1, value);
            MarkAsChanged();
        }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set
        {
            if (mOverflow == value) return;
            mOverflow = value;
            MarkAsChanged();
        }
    }

    public Effect effectStyle
    {
        get { return mEffectStyle; }
        set { mEffectStyle = value; }
    }

    public bool supportEncoding
    {
        get { return mEncoding; }
        set
        {
            mEncoding = value;
            MarkAsChanged();
        }
    }

    public int spacingX
    {
        get { return mSpacingX; }
        set
        {
            mSpacingX = value;
            MarkAsChanged();
        }
    }

    public int spacingY
    {
        get { return mSpacingY; }
        set
        {
            mSpacingY = value;
            MarkAsChanged();
        }
    }

    /// <summary>The size the text takes when drawn (shrunk to fit for ShrinkContent).</summary>
    public Vector2 printedSize
    {
        get
        {
            if (mChanged) ProcessText();
            return mPrintedSize;
        }
    }

    public override int width
    {
        get
        {
            if (mChanged && mOverflow == Overflow.ResizeFreely) ProcessText();
            return mWidth;
        }
        set { base.width = value; }
    }

    public override int height
    {
        get
        {
            if (mChanged && (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight)) ProcessText();
            return mHeight;
        }
        set { base.height = value; }
    }

    public override void MarkAsChanged()
    {
        mChanged = true;
        base.MarkAsChanged();
    }

    /// <summary>Sets NGUIText up for this label: font size, spacing, encoding and the rect that wraps the text.</summary>
    public void UpdateNGUIText()
    {
        NGUIText.fontSize = mFontSize;
        NGUIText.spacingX = mSpacingX;
        NGUIText.spacingY = mSpacingY;
        NGUIText.encoding = mEncoding;
        NGUIText.rectWidth = mOverflow == Overflow.ResizeFreely ? 1000000 : mWidth;
        NGUIText.rectHeight = mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight ? 1000000 : mHeight;
    }

    /// <summary>Measures the text; ResizeFreely takes its size, ResizeHeight its height.</summary>
    public void ProcessText()
    {
        mChanged = false;
        UpdateNGUIText();
        Vector2 size = NGUIText.CalculatePrintedSize(mText);
        switch (mOverflow)
        {
            case Overflow.ResizeFreely:
                mWidth = Math.Max(2, Mathf.RoundToInt(size.x));
                mHeight = Math.Max(2, Mathf.RoundToInt(size.y));
                break;
            case Overflow.ResizeHeight:
                mHeight = Math.Max(2, Mathf.RoundToInt(size.y));
                break;
            // ShrinkContent here only scales the measured size by one factor, unlike NGUI, which
            // lowers the font size step by step and lays the text out again until it fits; the
            // character boxes from Characters are still laid out at the full mFontSize.
            case Overflow.ShrinkContent:
                if (size.x > mWidth || size.y > mHeight)
                {
                    float s = Mathf.Min(size.x > 0 ? mWidth / size.x : 1f, size.y > 0 ? mHeight / size.y : 1f);
                    size = size * s;
                }
                break;
            // ClampContent here only caps the reported size, and the text itself is not cut,
            // unlike NGUI, which leaves out the lines that fall below the rect; this stub's layout
            // never reads the rectHeight set in UpdateNGUIText.
            case Overflow.ClampContent:
                size = new Vector2(Mathf.Min(size.x, mWidth), Mathf.Min(size.y, mHeight));
                break;
        }
        mPrintedSize = size;
    }

    // The character boxes, two vertices each, moved from the text's top-left corner into local space.
    void Characters(BetterList<Vector3> verts, BetterList<int> indices)
    {
        if (mChanged) ProcessText();
        UpdateNGUIText();
        NGUIText.PrintExactCharacterPositions(mText, verts, indices);
        Vector4 r = LocalRect();
        Vector3 topLeft = new Vector3(r.x, r.w, 0f);
        for (int i = 0; i < verts.size; ++i) verts[i] += topLeft;
    }

    /// <summary>The text index at a world position: the character under it (precise) or the caret place nearest to it.</summary>
    public int GetCharacterIndexAtPosition(Vector3 worldPos, bool precise)
    {
        Vector3 p = transform.InverseTransformPoint(worldPos);
        BetterList<Vector3> verts = new BetterList<Vector3>();
        BetterList<int> indices = new BetterList<int>();
        Characters(verts, indices);
        if (indices.size == 0) return 0;
        int best = 0;
        float bestDist = float.MaxValue;
        for (int k = 0; k < indices.size; ++k)
        {
            Vector3 a = verts[k * 2], b = verts[k * 2 + 1];
            float dy = p.y < a.y ? a.y - p.y : p.y > b.y ? p.y - b.y : 0f;
            float dx = p.x < a.x ? a.x - p.x : p.x > b.x ? p.x - b.x : 0f;
            float d = dy * 100000f + dx;
            if (d < bestDist)
            {
                bestDist = d;
                best = k;
            }
        }
        if (precise) return indices[best];
        float mid = (verts[best * 2].x + verts[best * 2 + 1].x) * 0.5f;
        if (p.x <= mid) return indices[best];
        return best + 1 < indices.size ? indices[best + 1] : mText.Length;
    }

    /// <summary>Fills the caret geometry with a bar before the character at end, the highlight with the boxes from start to end.</summary>
    public void PrintOverlay(int start, int end, UIGeometry caret, UIGeometry highlight, Color caretColor, Color highlightColor)
    {
        if (caret != null) caret.Clear();
        if (highlight != null) highlight.Clear();
        BetterList<Vector3> verts = new BetterList<Vector3>();
        BetterList<int> indices = new BetterList<int>();
        Characters(verts, indices);
        int lo = Math.Min(start, end), hi = Math.Max(start, end);
        if (caret != null)
        {
            Vector4 r = LocalRect();
            float x = r.x, bottom = r.w - mFontSize, top = r.w;
            for (int k = 0; k < indices.size; ++k)
            {
                x = indices[k] >= end ? verts[k * 2].x : verts[k * 2 + 1].x;
                bottom = verts[k * 2].y;
                top = verts[k * 2 + 1].y;
                if (indices[k] >= end) break;
            }
            caret.AddQuad(x, bottom, x + 2f, top, caretColor);
        }
        if (highlight != null && lo != hi)
        {
            for (int k = 0; k < indices.size; ++k)
                if (indices[k] >= lo && indices[k] < hi)
                    highlight.AddQuad(verts[k * 2].x, verts[k * 2].y, verts[k * 2 + 1].x, verts[k * 2 + 1].y, highlightColor);
        }
    }
}
