// Stand-in for the Unity engine's static services: Time, Debug, Application, Screen, Input,
// Event, Physics and the small components the scripts name (Camera, BoxCollider, Animation).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double offset, start, frameStart, lastFrame;

        internal static void Restart()
        {
            start = Now;
            frameStart = lastFrame = 0;
            frameCount = 0;
        }

        internal static void Advance(float seconds)
        {
            offset += seconds;
        }

        static double Now
        {
            get { return clock.Elapsed.TotalSeconds + offset; }
        }

        internal static void BeginFrame()
        {
            lastFrame = frameStart;
            frameStart = Now - start;
            frameCount++;
        }

        /// <summary>
        /// timeScale is never read here, so time and deltaTime always run unscaled. In Unity both
        /// scale with it, and only unscaledDeltaTime ignores it.
        /// </summary>
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }
        public static float time { get { return (float)frameStart; } }
        public static float deltaTime { get { return (float)(frameStart - lastFrame); } }
        public static float unscaledDeltaTime { get { return deltaTime; } }
        public static float realtimeSinceStartup { get { return (float)(Now - start); } }
    }

    public static class Debug
    {
        /// <summary>Where the log goes; standard error by default, so standard output stays the screen.</summary>
        public static TextWriter Output = Console.Error;

        public static void Log(object message)
        {
            Output.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Output.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Output.WriteLine("Error: " + message);
        }

        public static void LogException(Exception ex)
        {
            Output.WriteLine("Exception: " + ex);
        }
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        OSXEditor,
        IPhonePlayer,
        Android,
    }

    public static class Application
    {
        public static int targetFrameRate = 30;
        internal static bool isQuitting;

        /// <summary>The device stood in for.</summary>
        public static RuntimePlatform platform
        {
            // Always Android here, whatever the host. Unity reports the platform it actually runs
            // on.
            get { return RuntimePlatform.Android; }
        }

        public static bool isMobilePlatform
        {
            get { return true; }
        }

        /// <summary>The folder named by GAME_DATA_PATH, ./PersistentData when unset.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static bool isQuitRequested
        {
            get { return isQuitting; }
        }

        public static void Quit()
        {
            // Only raises the isQuitRequested flag and logs, and the process goes on. A Unity
            // player quits.
            isQuitting = true;
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            // Logs the address and opens nothing, unlike Unity.
            Debug.Log("Application.OpenURL " + url);
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static bool autorotateToLandscapeLeft = true;
        public static bool autorotateToLandscapeRight = true;
        public static bool autorotateToPortrait = true;
        public static bool autorotateToPortraitUpsideDown = true;
        /// <summary>How the screen is turned: upright at start; the UnityPlayer's rotate turns it where autorotate allows.</summary>
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;

        internal static void Reset()
        {
            orientation = ScreenOrientation.Portrait;
            autorotateToLandscapeLeft = autorotateToLandscapeRight = autorotateToPortrait = autorotateToPortraitUpsideDown = true;
        }
    }

    public enum KeyCode
    {
        None,
        C,
        Escape,
        Return,
    }

    public static class Input
    {
        static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static Vector3 mousePosition;

        /// <summary>The object the pointer was last put down on (by the UnityPlayer's tap).</summary>
        public static GameObject pointerTarget;

        internal static void Clear()
        {
            pending.Clear();
            down.Clear();
            pointerTarget = null;
            mousePosition = Vector3.zero;
        }

        internal static void BeginFrame()
        {
            down = pending;
            pending = new HashSet<KeyCode>();
        }

        /// <summary>Presses a key: GetKeyDown sees it during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            pending.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            // Always false, so no mouse button is ever held here.
            return false;
        }
    }

    [Flags]
    public enum EventModifiers
    {
        None = 0,
        Shift = 1,
        Control = 2,
        Alt = 4,
    }

    public class Event
    {
        public static Event current = new Event();
        public EventModifiers modifiers;
        public KeyCode keyCode;

        public void Use()
        {
            // Clears only the key code. Unity's Use marks the event's type as used.
            keyCode = KeyCode.None;
        }
    }

    public class Ray
    {
        public Vector3 origin, direction;
    }

    public class RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public static class Physics
    {
        /// <summary>The colliders under the pointer: the one of the object last put down on.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            // The ray and distance are ignored. A target without a collider is given a
            // BoxCollider, which a Unity raycast never does.
            GameObject target = Input.pointerTarget;
            if (target == null || !target.activeInHierarchy) return new RaycastHit[0];
            Collider c = target.GetComponent<Collider>() ?? target.AddComponent<BoxCollider>();
            return new RaycastHit[] { new RaycastHit { collider = c } };
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            // Returns any Camera, whatever its tag. Unity looks for the camera tagged MainCamera.
            get { return Object.FindObjectOfType<Camera>(); }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray { origin = position, direction = Vector3.forward };
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size;
    }

    public class Animation : Behaviour
    {
        public string lastPlayed;

        public bool Play(string animation)
        {
            lastPlayed = animation;
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, mute;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip c)
        {
        }
    }
}
