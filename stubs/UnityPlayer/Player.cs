// Stand-in for the Unity player: builds the scene's root objects, steps frames and carries out
// the typed commands (the screen and touch of the device).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace UnityPlayer
{
    public static class Player
    {
        /// <summary>The activity stand-in that ZSDK talks to.</summary>
        public static Activity Activity;

        /// <summary>Builds the scene's root objects with the scripts this build holds.</summary>
        public static void BuildScene(TextWriter console)
        {
            PlayerLoop.Reset();
            Activity = new Activity(console);
            Activity.Register();
            GameObject root = new GameObject("UI Root");
            AddScript(root, "UIRoot");
            GameObject camera = Child(root, "Camera");
            camera.AddComponent<Camera>();
            Child(camera, "Anchor_Center");
            GameObject cameraUp = Child(root, "CameraUp");
            cameraUp.AddComponent<Camera>();
            Child(cameraUp, "Anchor_Center_Up");
            GameObject framework = new GameObject("GameFramework");
            AddScript(framework, "EngineFramework");
            AddScript(framework, "UIAnim");
            GameObject sdk = new GameObject("ZSDK");
            AddScript(sdk, "ZSDK");
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        static void AddScript(GameObject go, string script)
        {
            Type type = Resources.FindScript(script);
            if (type != null) go.AddComponent(type);
        }

        /// <summary>Carries out one command; false when it is quit.</summary>
        public static bool Execute(string line, TextWriter output, out float waitSeconds)
        {
            waitSeconds = 0f;
            string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return true;
            string arg = parts.Length > 1 ? parts[1] : string.Empty;
            switch (parts[0])
            {
                case "quit":
                    return false;
                case "wait":
                    waitSeconds = float.Parse(arg, CultureInfo.InvariantCulture);
                    break;
                case "show":
                    output.Write(Screen());
                    break;
                case "tap":
                    Tap(arg, output);
                    break;
                case "type":
                    {
                        int space = arg.IndexOf(' ');
                        Type(space < 0 ? arg : arg.Substring(0, space), space < 0 ? string.Empty : arg.Substring(space + 1), output);
                        break;
                    }
                case "open":
                    Open(arg, output);
                    break;
                case "rotate":
                    Rotate(output);
                    break;
                case "invite":
                    LoginMgr.iTempInvitationCode = int.Parse(arg, CultureInfo.InvariantCulture);
                    break;

                default:
                    output.WriteLine("unknown command: " + parts[0]);
                    break;
            }
            return true;
        }
    
        /// <summary>
        /// The object at that path from the UI root's anchors ("Anchor_Center/UILogin/..."), or any
        /// active object's name. Among children of one name, NAME[n] is the n-th (from 0).
        /// </summary>
        public static GameObject Find(string path)
        {
            GameObject root = GameObject.Find("UI Root");
            if (root != null)
            {
                foreach (Transform camera in root.transform)
                {
                    Transform t = FindPath(camera, path);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return path.Contains("[") ? null : GameObject.Find(path);
        }

        static Transform FindPath(Transform t, string path)
        {
            foreach (string part in path.Split('/'))
            {
                string name = part;
                int index = 0;
                if (part.EndsWith("]") && part.LastIndexOf('[') > 0)
                {
                    name = part.Substring(0, part.LastIndexOf('['));
                    if (!int.TryParse(part.Substring(name.Length + 1, part.Length - name.Length - 2), out index)) return null;
                }
                Transform next = null;
                foreach (Transform child in t)
                    if (child.name == name && child.gameObject.activeSelf && index-- == 0) { next = child; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        /// <summary>What the screen shows: each active object under the UI root, with its widgets' text or value.</summary>
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            GameObject root = GameObject.Find("UI Root");
            if (root != null)
                foreach (Transform camera in root.transform)
                    if (camera.gameObject.activeSelf)
                        foreach (Transform child in camera)
                            if (child.gameObject.activeSelf) Describe(child, child.name, sb);
            return sb.ToString();
        }

        static void Describe(Transform t, string path, StringBuilder sb)
        {
            StringBuilder line = new StringBuilder(path);
            UILabel label = Widget<UILabel>(t);
            if (label != null && label.enabled) line.Append(" \"" + label.text + "\"");
            UIInput input = Widget<UIInput>(t);
            if (input != null) line.Append(" input=\"" + input.value + "\"");
            UIToggle toggle = Widget<UIToggle>(t);
            if (toggle != null) line.Append(" toggle=" + (toggle.value ? "on" : "off"));
            UIProgressBar bar = Widget<UIProgressBar>(t);
            if (bar != null) line.Append(" value=" + bar.value.ToString("0.##", CultureInfo.InvariantCulture));
            UIPopupList popup = Widget<UIPopupList>(t);
            if (popup != null) line.Append(" popup=\"" + popup.value + "\"");
            UISprite sprite = Widget<UISprite>(t);
            if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) line.Append(" sprite=" + sprite.spriteName);
            UIButton button = Widget<UIButton>(t);
            if (button != null && !button.isEnabled) line.Append(" (disabled)");
            sb.AppendLine(line.ToString());
            Dictionary<string, int> seen = new Dictionary<string, int>();
            foreach (Transform child in t)
            {
                if (!child.gameObject.activeSelf) continue;
                int n;
                seen.TryGetValue(child.name, out n);
                seen[child.name] = n + 1;
                Describe(child, path + "/" + child.name + (n > 0 ? "[" + n + "]" : ""), sb);
            }
        }

        // The widget the object carries; looking does not add one to a placeholder.
        static T Widget<T>(Transform t) where T : Component
        {
            T[] found = t.gameObject.GetComponents<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>A tap, as NGUI's camera delivers it: press, release, click; none to a disabled button.</summary>
        public static void Tap(string path, TextWriter output)
        {
            GameObject go = Find(path);
            if (go == null)
            {
                if (!TapWiredMethod(path)) output.WriteLine("no object " + path);
                return;
            }
            UIButton button = Widget<UIButton>(go.transform);
            if (button != null && !button.isEnabled) return;
            Input.pointerTarget = go;
            UICamera.Notify(go, "OnPress", true);
            UICamera.Notify(go, "OnPress", false);
            UICamera.Notify(go, "OnClick", null);
        }

        // The prefabs are not part of this build, so a button wired in one to a script's method is
        // tapped by the method's name: PATH/OnClickLogin calls OnClickLogin on the object at PATH.
        static bool TapWiredMethod(string path)
        {
            int slash = path.LastIndexOf('/');
            GameObject owner = slash < 0 ? null : Find(path.Substring(0, slash));
            if (owner == null) return false;
            string method = path.Substring(slash + 1);
            foreach (MonoBehaviour script in owner.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
                if (m == null) continue;
                Input.pointerTarget = owner;
                try
                {
                    m.Invoke(script, null);
                }
                catch (TargetInvocationException ex)
                {
                    Debug.LogException(ex.InnerException);
                }
                return true;
            }
            return false;
        }

        /// <summary>Typing: the input's value is set and submitted; on a slider, the number is where it is dragged to (0..1).</summary>
        public static void Type(string path, string text, TextWriter output)
        {
            GameObject go = Find(path);
            UIInput input = go == null ? null : go.GetComponent<UIInput>();
            UIProgressBar slider = go == null ? null : Widget<UIProgressBar>(go.transform);
            float value;
            if (input == null && slider != null && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                slider.value = value;
                return;
            }
            if (input == null)
            {
                output.WriteLine("no input " + path);
                return;
            }
            input.value = text;
            input.Submit();
        }

        /// <summary>Turns the device between upright and sideways, unless the game locked the rotation.</summary>
        public static void Rotate(TextWriter output)
        {
            ScreenOrientation now = UnityEngine.Screen.orientation;
            bool upright = now == ScreenOrientation.Portrait || now == ScreenOrientation.PortraitUpsideDown;
            if (upright ? !UnityEngine.Screen.autorotateToLandscapeLeft : !UnityEngine.Screen.autorotateToPortrait)
                output.WriteLine("rotation locked");
            else
                UnityEngine.Screen.orientation = upright ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
        }

        /// <summary>Opens a screen by its class: a form through UIFormManager, else its prefab under Anchor_Center.</summary>
        public static void Open(string typeName, TextWriter output)
        {
            Type type = Resources.FindScript(typeName);
            if (type == null)
            {
                output.WriteLine("no script " + typeName);
                return;
            }
            if (typeof(UIForm).IsAssignableFrom(type))
            {
                MethodInfo open = typeof(UIFormManager).GetMethod("OpenForm").MakeGenericMethod(type);
                open.Invoke(null, new object[] { UILayerType.LATER_UP, UIForm.ShowHideDirection.none, UIForm.ShowHideDirection.none, UIAnchorType.CENTER, true, null, false, null });
                return;
            }
            GameObject go = UnityEngine.Object.Instantiate(Resources.Placeholder(type));
            go.name = typeName;
            go.transform.parent = GameObject.Find("Anchor_Center").transform;
        }
    }
}
