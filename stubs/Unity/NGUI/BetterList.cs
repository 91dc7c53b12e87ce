// Stand-in for NGUI's BetterList<T>: a growable array whose buffer and size are open to the caller.
using System;
using System.Collections;
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T>
{
    public T[] buffer;
    public int size;

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length) Array.Resize(ref buffer, Math.Max(8, size * 2));
        buffer[size++] = item;
    }

    public void Clear()
    {
        size = 0;
    }

    public int IndexOf(T item)
    {
        return buffer == null ? -1 : Array.IndexOf(buffer, item, 0, size);
    }

    /// <summary>
    /// Returns a new copy and leaves the buffer as it is, unlike NGUI, whose ToArray trims the
    /// buffer and returns it.
    /// </summary>
    public T[] ToArray()
    {
        T[] copy = new T[size];
        if (size > 0) Array.Copy(buffer, copy, size);
        return copy;
    }

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; ++i) yield return buffer[i];
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
