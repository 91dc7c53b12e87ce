// Stand-in for NGUI's NGUIText and UIGeometry: text layout with fixed glyph widths (half the font size for
// ASCII, the full size otherwise), encoding tags skipped, lines wrapped at the rect width.
using System.Collections.Generic;
using UnityEngine;

public static class NGUIText
{
    public static int fontSize = 16;
    public static float spacingX, spacingY;
    public static int rectWidth = 1000000, rectHeight = 1000000;
    public static bool encoding = true;

    internal struct Glyph
    {
        public int index;
        public float x, y, w;
    }

    public static float GetGlyphWidth(char ch)
    {
        return ch < 0x80 ? fontSize * 0.5f : fontSize;
    }

    /// <summary>The length of the encoding tag ([rrggbb], [-], [b], [url=...]...) at the index, 0 when there is none.</summary>
    public static int ParseSymbol(string text, int index)
    {
        if (text[index] != '[') return 0;
        int close = text.IndexOf(']', index + 1);
        if (close < 0) return 0;
        string s = text.Substring(index + 1, close - index - 1);
        switch (s)
        {
            case "-": case "b": case "/b": case "i": case "/i": case "u": case "/u": case "s": case "/s":
            case "sub": case "/sub": case "sup": case "/sup": case "c": case "/c": case "/url":
                return close - index + 1;
        }
        if (s.StartsWith("url=")) return close - index + 1;
        if (s.Length != 6 && s.Length != 8) return 0;
        foreach (char c in s)
            if (!System.Uri.IsHexDigit(c)) return 0;
        return close - index + 1;
    }

    /// <summary>Each visible character: its index in the text, left x and line top y (downward) and width.</summary>
    internal static List<Glyph> Layout(string text)
    {
        List<Glyph> glyphs = new List<Glyph>();
        if (string.IsNullOrEmpty(text)) return glyphs;
        float x = 0f, y = 0f, line = fontSize + spacingY;
        for (int i = 0; i < text.Length; ++i)
        {
            char c = text[i];
            if (c == '\n')
            {
                x = 0f;
                y += line;
                continue;
            }
            if (c == '\r') continue;
            if (encoding && c == '[')
            {
                int n = ParseSymbol(text, i);
                if (n > 0)
                {
                    i += n - 1;
                    continue;
                }
            }
            float w = GetGlyphWidth(c);
            if (x > 0f && x + w > rectWidth)
            {
                x = 0f;
                y += line;
            }
            glyphs.Add(new Glyph { index = i, x = x, y = y, w = w });
            x += w + spacingX;
        }
        return glyphs;
    }

    public static Vector2 CalculatePrintedSize(string text)
    {
        float right = 0f, bottom = 0f;
        foreach (Glyph g in Layout(text))
        {
            right = Mathf.Max(right, g.x + g.w);
            bottom = Mathf.Max(bottom, g.y + fontSize);
        }
        return new Vector2(right, bottom);
    }

    /// <summary>Two vertices a character, its bottom-left and top-right corners from the text's top-left (y up), and its index.</summary>
    public static void PrintExactCharacterPositions(string text, BetterList<Vector3> verts, BetterList<int> indices)
    {
        foreach (Glyph g in Layout(text))
        {
            verts.Add(new Vector3(g.x, -g.y - fontSize));
            verts.Add(new Vector3(g.x + g.w, -g.y));
            indices.Add(g.index);
        }
    }
}

/// <summary>Vertices and colours a widget draws: quads of four vertices.</summary>
public class UIGeometry
{
    public BetterList<Vector3> verts = new BetterList<Vector3>();
    public BetterList<Color> cols = new BetterList<Color>();

    public bool hasVertices
    {
        get { return verts.size > 0; }
    }

    public void Clear()
    {
        verts.Clear();
        cols.Clear();
    }

    internal void AddQuad(float x0, float y0, float x1, float y1, Color c)
    {
        verts.Add(new Vector3(x0, y0));
        verts.Add(new Vector3(x0, y1));
        verts.Add(new Vector3(x1, y1));
        verts.Add(new Vector3(x1, y0));
        for (int i = 0; i < 4; ++i) cols.Add(c);
    }
}
