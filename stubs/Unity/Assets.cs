// Stand-in for the Unity engine's assets: PlayerPrefs, Resources (text assets, prefab placeholders,
// blank art), TextAsset, Texture2D, Sprite, AudioClip, Font and UnityEngine.UI.Image.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        internal static void Reload()
        {
            values = null;
        }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            JsonElement e;
            int v;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
    }

    /// <summary>A blank picture: art is not part of this build.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
        {
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        public byte[] EncodeToJPG()
        {
            return new byte[0];
        }

        public byte[] EncodeToPNG()
        {
            return new byte[0];
        }

        public bool LoadImage(byte[] data)
        {
            return true;
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Font : Object
    {
        public void RequestCharactersInTexture(string characters)
        {
        }
    }

    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv" };
        static Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>The folder Resources.Load reads: Resources beside the program.</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void ClearCache()
        {
            cache = new Dictionary<string, Object>();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            Object found;
            if (cache.TryGetValue(key, out found) && found) return found;
            found = LoadText(path, type) ?? LoadPrefab(path, type) ?? LoadArt(path, type);
            cache[key] = found;
            return found;
        }

        static Object LoadText(string path, Type type)
        {
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (string ext in textExtensions)
            {
                string file = Path.Combine(Root, path + ext);
                if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
            }
            return null;
        }

        static Object LoadArt(string path, Type type)
        {
            if (type == typeof(Sprite)) return new Sprite { name = Path.GetFileName(path) };
            if (type == typeof(AudioClip)) return new AudioClip { name = Path.GetFileName(path) };
            if (type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Object))
                return new Texture2D(2, 2) { name = Path.GetFileName(path) };
            return null;
        }

        static Object LoadPrefab(string path, Type type)
        {
            if (!type.IsAssignableFrom(typeof(GameObject))) return null;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Type script = FindScript(name);
            if (script != null) return Placeholder(script);
            // A prefab of art alone (asked for as a GameObject, or in the Prefab folder): a blank
            // object, as missing art is blank. It carries a blank atlas of the frames that frame
            // animations ask for, "1" to "13" (the longest emote's), so an animation plays and ends.
            if (type != typeof(GameObject) && !path.StartsWith("Prefab/")) return null;
            GameObject art = new GameObject(name, true) { isAsset = true };
            UIAtlas atlas = art.AddComponent<UIAtlas>();
            for (int i = 1; i <= 13; i++) atlas.spriteList.Add(new UISpriteData { name = i.ToString() });
            return art;
        }

        /// <summary>The MonoBehaviour class of that name in the loaded assemblies (any case when none matches exactly), or null.</summary>
        public static Type FindScript(string name)
        {
            return FindScript(name, StringComparison.Ordinal) ?? FindScript(name, StringComparison.OrdinalIgnoreCase);
        }

        static Type FindScript(string name, StringComparison comparison)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic) continue;
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types)
                    if (string.Equals(t.Name, name, comparison) && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType) return t;
            }
            return null;
        }

        /// <summary>
        /// A prefab placeholder: an object named after the script, carrying it, outside the scene;
        /// every null GameObject or component field gets a child named after the field, three levels deep.
        /// The root and the children made for GameObject fields carry the engine components (collider,
        /// Animation, UIPanel) that the scripts ask them for; the game's SCRIPTPrefab class completes the rest.
        /// </summary>
        public static GameObject Placeholder(Type script)
        {
            GameObject go = new GameObject(script.Name, true);
            go.isAsset = true;
            go.autoAddEngine = true;
            Component c = (Component)Activator.CreateInstance(script, true);
            go.Attach(c);
            FillFields(c, 3);
            // What the prefab holds beyond the fields (positions, wiring) the game's added class
            // SCRIPTPrefab lays out, when there is one, in its static Complete(GameObject).
            Type layout = FindScript(script.Name + "Prefab", StringComparison.Ordinal);
            MethodInfo complete = layout == null ? null : layout.GetMethod("Complete", BindingFlags.Public | BindingFlags.Static);
            if (complete != null) complete.Invoke(null, new object[] { go });
            return go;
        }

        static Component Above(Component c, Type type)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
                foreach (Component other in t.gameObject.components)
                    if (other != c && type.IsInstanceOfType(other)) return other;
            return null;
        }

        internal static void FillFields(Component c, int depth)
        {
            if (depth <= 0 || c is Transform) return;
            foreach (FieldInfo f in Object.Fields(c.GetType()))
            {
                if (!Object.IsSerialized(f) || f.FieldType.IsAbstract) continue;
                // Unity's serializer never leaves a list or array field null: it is empty.
                if (f.GetValue(c) == null && (f.FieldType.IsArray || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))))
                {
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
                    continue;
                }
                if (!(f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType))) continue;
                if (f.GetValue(c) != null) continue;
                // A game script's field for a script the object or one above it carries points
                // there, as a prefab's back-reference to its form does.
                Component above = f.FieldType.Assembly == typeof(Object).Assembly ? null : Above(c, f.FieldType);
                if (above != null)
                {
                    f.SetValue(c, above);
                    continue;
                }
                GameObject child = new GameObject(f.Name, true);
                child.isAsset = c.gameObject.isAsset;
                child.transform.SetParentInternal(c.transform);
                if (f.FieldType == typeof(GameObject))
                {
                    child.autoAdd = true;
                    child.autoAddEngine = true;
                    f.SetValue(c, child);
                }
                else if (f.FieldType == typeof(Transform))
                {
                    f.SetValue(c, child.transform);
                }
                else
                {
                    Component added = (Component)Activator.CreateInstance(f.FieldType, true);
                    child.Attach(added);
                    f.SetValue(c, added);
                    FillFields(added, depth - 1);
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current;
    }
}
