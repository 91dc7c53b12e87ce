// Stand-in for NGUI's EventDelegate: a callback, or a target script and method name, kept in the lists that widgets run.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    public bool oneShot;
    Callback mCallback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    /// <summary>Calls the named method of the target (no parameters), as a delegate set in the inspector does.</summary>
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public MonoBehaviour target
    {
        get { return mTarget; }
    }

    public string methodName
    {
        get { return mMethodName; }
    }

    public bool isValid
    {
        get { return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
    }

    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        // Only a method with no parameters is found here, while NGUI's EventDelegate can also call
        // one whose parameters are set in the inspector.
        MethodInfo m = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        if (m == null)
        {
            Debug.LogError("EventDelegate: no method " + mTarget.GetType().Name + "." + mMethodName + "()");
            return false;
        }
        try
        {
            m.Invoke(mTarget, null);
        }
        catch (TargetInvocationException ex)
        {
            Debug.LogException(ex.InnerException ?? ex);
        }
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj is Callback) return mCallback != null && mCallback.Equals(obj);
        EventDelegate d = obj as EventDelegate;
        if (d == null) return false;
        if (mCallback != null || d.mCallback != null) return Equals(mCallback, d.mCallback);
        return mTarget == d.mTarget && mMethodName == d.mMethodName;
    }

    public override int GetHashCode()
    {
        return mCallback != null ? mCallback.GetHashCode() : (mMethodName ?? "").GetHashCode();
    }

    /// <summary>Runs each delegate of the list in order; one-shot delegates leave the list.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate d = list[i];
            if (d == null)
            {
                // A null entry is removed from the list here, where NGUI's EventDelegate passes
                // over it and leaves it in place.
                list.RemoveAt(i);
                continue;
            }
            d.Execute();
            if (i >= list.Count) break;
            if (list[i] != d) continue;
            if (d.oneShot) list.RemoveAt(i);
            else ++i;
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list == null) return false;
        foreach (EventDelegate d in list)
            if (d != null && d.isValid) return true;
        return false;
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        EventDelegate d = new EventDelegate(callback);
        list.Clear();
        list.Add(d);
        return d;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate d in list)
            if (d != null && d.Equals(callback)) return d;
        EventDelegate added = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(added);
        return added;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null || ev == null) return;
        foreach (EventDelegate d in list)
            if (d != null && d.Equals(ev)) return;
        list.Add(ev);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null && list[i].Equals(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
