// Stand-in for the Unity engine, which is not rebuilt: only the members that the game's scripts call, each doing
// the plain thing. The screen is blank; the phone's activity behind AndroidJavaObject is a device that records and
// prints each call. The host plays frames with MonoBehaviour.PlayFrames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static bool isEditor;
        public static readonly string persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "SchoolOfChaos")).FullName;

        public static string loadedLevelName { get; private set; }

        /// <summary>
        /// Only prints and records the name; Unity's LoadLevel also destroys the current scene's
        /// objects and loads the new scene, whereas here every object stays live.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Debug.Log("level: " + name);
            loadedLevelName = name;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("open: " + url);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Held in memory for the process only, unlike Unity, which keeps prefs on disk between
        /// runs.
        /// </summary>
        static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue)
        {
            return prefs.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
        }
    }

    public class Object
    {
        internal static readonly List<Object> live = new List<Object>();

        public string name;

        public static Object[] FindObjectsOfType(Type type)
        {
            return live.Where(type.IsInstanceOfType).ToArray();
        }

        /// <summary>
        /// Removes the object at once and leaves its child objects alone, unlike Unity, which
        /// destroys after the current Update loop and takes the children along.
        /// </summary>
        public static void Destroy(Object obj)
        {
            live.Remove(obj);
            if (obj is GameObject gameObject)
                live.RemoveAll(gameObject.components.Contains);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Object> components = new List<Object>();

        public GameObject(string name)
        {
            this.name = name;
            live.Add(this);
        }

        public static GameObject Find(string name)
        {
            return live.OfType<GameObject>().FirstOrDefault(o => o.name == name);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Calls no Awake or Start, unlike Unity, which calls Awake at once and Start before the
        /// component's first Update.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { name = name, gameObject = this };
            components.Add(component);
            live.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public long resumeAt;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static long now; // the clock, in milliseconds

        public void StartCoroutine(IEnumerator routine)
        {
            step(new Routine { owner = this, steps = routine });
        }

        static void step(Routine routine)
        {
            routines.Remove(routine);
            if (!routine.steps.MoveNext())
                return;
            WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
            routine.resumeAt = now + (wait == null ? 0 : (long)(wait.seconds * 1000));
            routines.Add(routine);
        }

        /// <summary>
        /// The host's call: plays frames of 0.1 s for that many seconds. Each frame calls Update on the live
        /// behaviours, then resumes each coroutine whose wait is over; those of destroyed behaviours stop.
        /// </summary>
        public static void PlayFrames(float seconds)
        {
            for (long end = now + (long)(seconds * 1000); now < end; )
            {
                now += 100;
                foreach (MonoBehaviour behaviour in live.OfType<MonoBehaviour>().ToArray())
                    behaviour.GetType().GetMethod("Update", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
                routines.RemoveAll(routine => !live.Contains(routine.owner));
                foreach (Routine routine in routines.Where(routine => routine.resumeAt <= now).ToArray())
                    step(routine);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed and settable here, while in Unity these fields are read-only and give the real
        /// screen's size.
        /// </summary>
        public static int width = 320;
        public static int height = 240;
    }

    public enum TextureFormat { RGB24 }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class Texture2D
    {
        public readonly int width, height;
        internal readonly byte[] rgb; // RGB24, row by row

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            rgb = new byte[width * height * 3];
        }

        // The renderer is not rebuilt: the screen is blank (black), so every pixel read from it is black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                Array.Clear(rgb, ((destY + y) * width + destX) * 3, (int)source.width * 3);
        }

        public void Apply()
        {
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        /// <summary>The device: each call it got, and what the host set it to answer for a method.</summary>
        public static readonly List<(string method, object[] args)> calls = new List<(string method, object[] args)>();
        public static readonly Dictionary<string, object> answers = new Dictionary<string, object>();

        public void Call(string methodName, params object[] args)
        {
            calls.Add((methodName, args));
            Debug.Log("device: " + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return answers.TryGetValue(methodName, out object answer) ? (T)answer : default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        // The one static field read is the current activity: the device.
        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject();
        }
    }
}
