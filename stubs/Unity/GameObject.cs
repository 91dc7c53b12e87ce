// Stand-in for the Unity engine's GameObject: components, activation and lookup in the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool m_Active = true;
        internal bool isAsset;
        // A placeholder child made for a GameObject field: GetComponent<T> of a MonoBehaviour adds T.
        internal bool autoAdd;
        // A placeholder's root or such a child: GetComponent<T> of an engine component (a collider,
        // an Animation, a UIPanel: what a prefab's objects carry for NGUI) adds T.
        internal bool autoAddEngine;

        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
            PlayerLoop.AddRoot(this);
        }

        internal GameObject(string name, bool detached)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_Active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_Active || destroyed) return false;
                Transform p = transform.parent;
                return p == null ? PlayerLoop.IsRoot(this) : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            m_Active = value;
            PlayerLoop.Refresh(this);
        }

        internal void SetActiveQuiet(bool value)
        {
            m_Active = value;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (autoAdd) Resources.FillFields(c, 3);
            PlayerLoop.Refresh(this);
            return c;
        }

        public T GetComponent<T>()
        {
            Component c = GetComponent(typeof(T));
            return c == null ? default(T) : (T)(object)c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            // Unlike Unity, whose GetComponent only finds components already attached, a missing
            // non-abstract MonoBehaviour is created and attached here when autoAdd is set, and the
            // next check does the same for an engine component other than Transform when
            // autoAddEngine is set.
            if (autoAdd && typeof(MonoBehaviour).IsAssignableFrom(type) && !type.IsAbstract)
                return AddComponent(type);
            if (autoAddEngine && typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(GameObject).Assembly && !type.IsAbstract && type != typeof(Transform))
                return AddComponent(type);
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (c.GetType().Name == type && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T && !c.destroyed) found.Add((T)(object)c);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.m_Active) return;
            foreach (Component c in go.components)
                if (c is T && !c.destroyed) found.Add((T)(object)c);
            foreach (Transform child in go.transform.children.ToArray())
                Collect(child.gameObject, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T[] found = t.gameObject.GetComponents<T>();
                if (found.Length > 0) return found[0];
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject root in PlayerLoop.Roots())
                {
                    if (root.name != rootName || !root.activeInHierarchy) continue;
                    if (slash < 0) return root;
                    Transform t = root.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                if (name.StartsWith("/")) return null;
            }
            foreach (GameObject go in PlayerLoop.AllObjects(false))
            {
                if (go.name == name) return go;
                if (name.Contains("/"))
                {
                    Transform t = go.transform.Find(name);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed)
                    received |= PlayerLoop.CallMessage(c, methodName, value, true);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object value)
        {
            BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        /// <summary>
        /// The options argument is ignored, so nothing is logged when no script receives the
        /// message, unlike Unity, which logs an error under RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (Component c in GetComponentsInChildren<MonoBehaviour>())
                PlayerLoop.CallMessage(c, methodName, value, true);
        }
    }
}
