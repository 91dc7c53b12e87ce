// Stand-in for the Unity engine's WWW (HTTP GET through HttpClient, file:// read from disk) and its
// Android bridge (AndroidJavaClass, AndroidJavaObject, UnitySendMessage) over .NET objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
        volatile bool done;

        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("file://"))
                        bytes = File.ReadAllBytes(url.Substring("file://".Length));
                    else
                    {
                        HttpResponseMessage res = await http.GetAsync(url);
                        bytes = await res.Content.ReadAsByteArrayAsync();
                        if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
                    }
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                    bytes = new byte[0];
                }
                done = true;
            });
        }

        public bool isDone
        {
            get { return done; }
        }

        public float progress
        {
            // Only 0 or 1, so no partial progress is reported during a download, as Unity's would
            // be.
            get { return done ? 1f : 0f; }
        }

        public string text
        {
            get { return done && bytes != null ? Encoding.UTF8.GetString(bytes) : ""; }
        }

        /// <summary>
        /// Does nothing, so a running download is not stopped. Unity's Dispose aborts it.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly object target;

        public AndroidJavaObject(object target)
        {
            this.target = target;
        }

        /// <summary>Calls the .NET method of that name on the object that stands in for the Java one.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            object result = target.GetType().InvokeMember(methodName, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, target, args);
            return (T)result;
        }

        public void Call(string methodName, params object[] args)
        {
            target.GetType().InvokeMember(methodName, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, target, args);
        }

        /// <summary>Java's global reference is let go; the .NET object stood in for holds none.</summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly Dictionary<string, object> statics = new Dictionary<string, object>();
        readonly string className;

        public AndroidJavaClass(string className) : base(null)
        {
            this.className = className;
        }

        /// <summary>Registers the object that a Java static field stands for (the UnityPlayer's activity).</summary>
        public static void RegisterStatic(string className, string fieldName, object value)
        {
            lock (statics) statics[className + "." + fieldName] = value;
        }

        public T GetStatic<T>(string fieldName)
        {
            object value;
            lock (statics) statics.TryGetValue(className + "." + fieldName, out value);
            if (value == null) throw new InvalidOperationException("no " + className + "." + fieldName + " on this device");
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(value);
            return (T)value;
        }

        /// <summary>Java's UnityPlayer.UnitySendMessage: SendMessage on the named object in the next frame.</summary>
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            PlayerLoop.Post(() =>
            {
                GameObject go = GameObject.Find(objectName);
                if (go != null) go.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver);
                else Debug.LogError("UnitySendMessage: no object " + objectName);
            });
        }
    }
}
