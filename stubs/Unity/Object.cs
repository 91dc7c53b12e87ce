// Stand-in for the Unity engine's UnityEngine.Object: identity, destruction, lookup and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string m_Name;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        internal static bool Alive(Object o)
        {
            return (object)o != null && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if ((object)a == null) return !Alive(b);
            if ((object)b == null) return !Alive(a);
            return false;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        public override bool Equals(object other)
        {
            if (other == null) return !Alive(this);
            return ReferenceEquals(this, other);
        }

        /// <summary>
        /// The ID is the runtime hash of the reference. Unlike Unity's engine-assigned instance
        /// IDs, two live objects can share one.
        /// </summary>
        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public int GetInstanceID()
        {
            return GetHashCode();
        }

        /// <summary>
        /// Only the short type name is used here. Unity writes the full name, such as
        /// UnityEngine.GameObject.
        /// </summary>
        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float delay)
        {
            if (!Alive(obj)) return;
            PlayerLoop.ScheduleDestroy(obj, delay);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!Alive(obj)) return;
            PlayerLoop.DestroyNow(obj);
        }

        /// <summary>
        /// Does nothing in this stub. In Unity, it keeps the object alive when a new scene is
        /// loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in PlayerLoop.AllObjects(false))
            {
                if (type == typeof(GameObject)) return go;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in PlayerLoop.AllObjects(false))
                foreach (Component c in go.components)
                    if (c is T && !c.destroyed) found.Add((T)(Object)c);
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = copy is GameObject ? ((GameObject)(Object)copy).transform : ((Component)(Object)copy).transform;
            t.localPosition = position;
            t.localRotation = rotation;
            return copy;
        }

        public static Object Instantiate(Object original)
        {
            return Instantiate(original, null);
        }

        static Object Instantiate(Object original, Transform parent)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            }
            copy.transform.SetParentInternal(parent);
            PlayerLoop.Refresh(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.SetActiveQuiet(source.activeSelf);
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.autoAdd = source.autoAdd;
            copy.autoAddEngine = source.autoAddEngine;
            map[source] = copy;
            Transform st = source.transform, ct = copy.transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            map[st] = ct;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                if (c is Behaviour) ((Behaviour)cc).SetEnabledQuiet(((Behaviour)c).enabled);
                map[c] = cc;
            }
            foreach (Transform child in st.children.ToArray())
            {
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transform.SetParentInternal(ct);
            }
            return copy;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral) return false;
            if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                if (!IsSerialized(f)) continue;
                object v;
                if (CopyValue(f.FieldType, f.GetValue(from), map, 0, out v)) f.SetValue(to, v);
            }
        }

        static bool CopyValue(Type type, object value, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            // Null stays null here. Unity fills a null serializable class or array field with a
            // new instance or an empty array when it copies.
            if (value == null) return typeof(Object).IsAssignableFrom(type) || !type.IsValueType;
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType) return true;
            if (value is Object)
            {
                Object mapped;
                if (map.TryGetValue((Object)value, out mapped)) result = mapped;
                return true;
            }
            // Past depth 4 a nested value is left at its default here, while Unity's serializer
            // goes down to depth 10.
            if (depth > 4 || typeof(Delegate).IsAssignableFrom(type)) return false;
            if (type.IsArray)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(type.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    object e;
                    if (CopyValue(type.GetElementType(), src.GetValue(i), map, depth + 1, out e)) dst.SetValue(e, i);
                }
                result = dst;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                IList dst = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object e;
                    if (CopyValue(et, item, map, depth + 1, out e)) dst.Add(e);
                }
                result = dst;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType)
            {
                object dst = Activator.CreateInstance(type, true);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!IsSerialized(f)) continue;
                    object e;
                    if (CopyValue(f.FieldType, f.GetValue(value), map, depth + 1, out e)) f.SetValue(dst, e);
                }
                result = dst;
                return true;
            }
            return false;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is dropped, so nothing can read it back. In Unity, adding a component that has
        /// this attribute also adds the required component.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver,
    }
}
