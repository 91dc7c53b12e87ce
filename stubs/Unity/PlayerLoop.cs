// Stand-in for the Unity engine's player loop: the scene's root objects, the script life cycle
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), Invoke, coroutines and the
// frame step. The UnityPlayer steps it about 30 times a second; tests step it directly.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeat;
        }

        static List<GameObject> roots = new List<GameObject>();
        static List<InvokeEntry> invokes = new List<InvokeEntry>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly ConcurrentQueue<Action> mainThread = new ConcurrentQueue<Action>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        /// <summary>Frames stepped since the scene was made.</summary>
        public static int FrameCount { get; private set; }

        /// <summary>Empties the scene and all timers: a fresh start, as a new run of the player.</summary>
        public static void Reset()
        {
            // The old scene unloads: its objects are destroyed, as static references to them then find.
            foreach (GameObject go in new List<GameObject>(AllObjects(true)))
            {
                // Objects are only flagged destroyed here, and OnDisable and OnDestroy are not
                // sent. Unity sends both when a scene unloads.
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            roots = new List<GameObject>();
            invokes = new List<InvokeEntry>();
            coroutines = new List<Coroutine>();
            pendingDestroy = new List<KeyValuePair<Object, float>>();
            Action ignored;
            while (mainThread.TryDequeue(out ignored)) { }
            FrameCount = 0;
            Time.Restart();
            PlayerPrefs.Reload();
            Resources.ClearCache();
            Input.Clear();
            Screen.Reset();
            Application.isQuitting = false;
        }

        /// <summary>Queues work from another thread for the next frame.</summary>
        public static void Post(Action action)
        {
            mainThread.Enqueue(action);
        }

        /// <summary>Moves the clock on, as if that much time had passed (tests).</summary>
        public static void AdvanceTime(float seconds)
        {
            Time.Advance(seconds);
        }

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go)) roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static bool IsRoot(GameObject go)
        {
            return roots.Contains(go);
        }

        public static GameObject[] Roots()
        {
            return roots.ToArray();
        }

        internal static IEnumerable<GameObject> AllObjects(bool includeInactive)
        {
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject go in Walk(root, includeInactive))
                    yield return go;
        }

        static IEnumerable<GameObject> Walk(GameObject go, bool includeInactive)
        {
            if (go.destroyed || (!includeInactive && !go.activeSelf)) yield break;
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject sub in Walk(child.gameObject, includeInactive))
                    yield return sub;
        }

        /// <summary>Brings each behaviour under the object in line with its active state.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null || b.destroyed || b.gameObject != go) continue;
                if (active && !b.awoken)
                {
                    b.awoken = true;
                    CallMessage(b, "Awake", null, false);
                }
                bool shouldLive = go.activeInHierarchy && b.enabled && !b.destroyed;
                if (shouldLive && !b.live)
                {
                    b.live = true;
                    CallMessage(b, "OnEnable", null, false);
                }
                else if (!shouldLive && b.live)
                {
                    b.live = false;
                    CallMessage(b, "OnDisable", null, false);
                    if (!go.activeInHierarchy) StopCoroutines(b as MonoBehaviour, null, null);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        /// <summary>One frame: Start, queued work, Update, LateUpdate, Invoke, coroutines, then destruction.</summary>
        public static void Step()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            FrameCount++;
            List<Behaviour> live = LiveBehaviours();
            foreach (Behaviour b in live)
            {
                if (b.live && !b.started)
                {
                    b.started = true;
                    Run(() => CallMessage(b, "Start", null, false));
                }
            }
            // Work from other threads (the network's packs) runs after Start, as a script's Update would run it.
            Action work;
            while (mainThread.TryDequeue(out work)) Run(work);
            foreach (Behaviour b in LiveBehaviours())
                if (b.live && b.started) Run(() => CallMessage(b, "Update", null, false));
            foreach (Behaviour b in LiveBehaviours())
                if (b.live && b.started) Run(() => CallMessage(b, "LateUpdate", null, false));

            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (!invokes.Contains(e) || Time.time < e.due) continue;
                if (e.repeat > 0) e.due += Math.Max(e.repeat, 0.001f);
                else invokes.Remove(e);
                if (!e.owner.destroyed) Run(() => CallMessage(e.owner, e.method, null, true));
            }

            // Coroutines resume only after LateUpdate here. Unity resumes those yielding null or
            // WaitForSeconds after Update and before LateUpdate.
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.endOfFrame) Advance(co);
            foreach (Coroutine co in coroutines.ToArray())
                if (co.endOfFrame) { co.endOfFrame = false; Advance(co); }
            coroutines.RemoveAll(c => c.done);

            foreach (KeyValuePair<Object, float> d in pendingDestroy.ToArray())
            {
                if (d.Value > Time.time) continue;
                pendingDestroy.Remove(d);
                DestroyNow(d.Key);
            }
        }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex);
            }
        }

        static List<Behaviour> LiveBehaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in AllObjects(false))
                foreach (Component c in go.components)
                    if (c is Behaviour && ((Behaviour)c).live) list.Add((Behaviour)c);
            return list;
        }

        static MethodInfo FindMethod(Type type, string name, object value)
        {
            string key = type.FullName + ":" + name + ":" + (value == null ? "" : value.GetType().FullName);
            MethodInfo found;
            lock (methodCache)
                if (methodCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType || ps[0].IsOptional : ps[0].ParameterType.IsInstanceOfType(value))))
                    {
                        found = m;
                        if (ps.Length == 1 || value == null) break;
                    }
                }
            }
            lock (methodCache) methodCache[key] = found;
            return found;
        }

        /// <summary>Calls a method by name as Unity sends a message; false when there is none.</summary>
        internal static bool CallMessage(Component target, string name, object value, bool rethrow)
        {
            MethodInfo m = FindMethod(target.GetType(), name, value);
            if (m == null) return false;
            object result;
            try
            {
                result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex);
                return true;
            }
            // Start, Awake and other messages may be coroutines.
            if (result is IEnumerator && target is MonoBehaviour)
                StartCoroutine((MonoBehaviour)target, (IEnumerator)result, name);
            return true;
        }

        internal static object CallMethod(Component target, string name, object value)
        {
            MethodInfo m = FindMethod(target.GetType(), name, value);
            if (m == null) throw new MissingMethodException(target.GetType().Name, name);
            return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Exists(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            if (routine == null) { co.done = true; return co; }
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName, IEnumerator routine)
        {
            if (owner == (object)null) return;
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)owner && (methodName == null || co.methodName == methodName) && (routine == null || co.root == routine))
                    co.done = true;
        }

        static bool Waiting(Coroutine co)
        {
            if (co.waitUntil > Time.time) return true;
            Coroutine inner = co.waitFor as Coroutine;
            if (inner != null && !inner.done) return true;
            WWW www = co.waitFor as WWW;
            if (www != null && !www.isDone) return true;
            co.waitFor = null;
            return false;
        }

        static void Advance(Coroutine co)
        {
            if (co.done) return;
            if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
            if (Waiting(co)) return;
            while (true)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    co.done = true;
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds) co.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
                else if (y is WaitForEndOfFrame) co.endOfFrame = true;
                else if (y is Coroutine || y is WWW) co.waitFor = y;
                return;
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.SetActiveQuiet(false);
                Refresh(go);
                DestroyTree(go);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
                return;
            }
            Component c = obj as Component;
            if (c == null) obj.destroyed = true;   // an asset, e.g. a texture: gone, as in Unity
            // Destroying a Transform does nothing here and reports nothing. Unity refuses to
            // destroy a Transform and logs an error.
            if (c == null || c is Transform) return;
            Behaviour b = c as Behaviour;
            if (b != null && b.live)
            {
                b.live = false;
                CallMessage(b, "OnDisable", null, false);
            }
            if (b != null && b.awoken) CallMessage(b, "OnDestroy", null, false);
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            CancelInvoke(c as MonoBehaviour, null);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.awoken) CallMessage(b, "OnDestroy", null, false);
                c.destroyed = true;
                if (c is MonoBehaviour) { CancelInvoke((MonoBehaviour)c, null); StopCoroutines((MonoBehaviour)c, null, null); }
            }
            go.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray())
                DestroyTree(child.gameObject);
        }
    }
}
