// Stand-in for the Unity engine, not Unity's code: values, assets, attributes, logging and the
// frame loop, with only the members the game's scripts use.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Max(0, Math.Min(1, t));
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 s here, unlike Unity, where deltaTime is the measured length of the last
        /// frame.
        /// </summary>
        public static float deltaTime => 1 / 60f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Data");
    }

    public class Sprite : Object { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
    }

    // Not a Unity API: the player loop. A frame runs the code posted after an await, then Awake
    // and Start once and Update on live, active MonoBehaviours, in creation order.
    public static class FrameLoop
    {
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly Context context = new Context();

        class Context : SynchronizationContext
        {
            public override void Post(SendOrPostCallback callback, object state) => posted.Enqueue(() => callback(state));
        }

        public static void Run(int frames)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            for (int frame = 0; frame < frames; frame++)
            {
                Thread.Sleep(TimeSpan.FromSeconds(Time.deltaTime));
                for (int n = posted.Count; n > 0 && posted.TryDequeue(out var action); n--) action();
                var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
                // A behaviour whose object is inactive on its first frame is marked awoken and
                // started without either call, and never gets them later. This is unlike Unity,
                // which calls Awake and Start once the object becomes active.
                foreach (var behaviour in behaviours) if (!behaviour.awoken) { behaviour.awoken = true; Call(behaviour, "Awake"); }
                foreach (var behaviour in behaviours) if (!behaviour.started) { behaviour.started = true; Call(behaviour, "Start"); }
                foreach (var behaviour in behaviours) Call(behaviour, "Update");
            }
        }

        static void Call(MonoBehaviour behaviour, string method)
        {
            if (!behaviour.gameObject.activeInHierarchy) return;
            try
            {
                behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        // Ends the scene, as loading another one does.
        public static void Clear()
        {
            foreach (var gameObject in GameObject.all) gameObject.destroyed = true;
            GameObject.all.Clear();
        }
    }
}
