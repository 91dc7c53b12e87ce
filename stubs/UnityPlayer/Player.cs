// Stand-in for the Unity player: builds the scene's root objects, steps frames and carries out
// the typed commands (the screen and touch of the device).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace UnityPlayer
{
    public static class Player
    {
        /// <summary>Builds the scene's root objects with the scripts this build holds.</summary>
        public static void BuildScene()
        {
            PlayerLoop.Reset();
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
                default:
                    output.WriteLine("unknown command: " + parts[0]);
                    break;
            }
            return true;
        }
    }
}
