// Stand-in for the Unity player's frame loop, Time, Debug and Application's level loading.
// The host (a test, or the example that starts the game) calls Engine.Tick once per frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class PendingInvoke
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        internal static List<GameObject> sceneObjects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Tick(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;

            MonoBehaviour[] frame = behaviours.ToArray();
            foreach (MonoBehaviour b in frame)
            {
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in frame)
            {
                if (b.started && Runs(b)) Send(b, "Update");
            }

            foreach (GameObject go in sceneObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is Animator anim && anim.enabled && !anim.destroyed) anim.Update(Time.deltaTime);
            }

            foreach (PendingInvoke inv in invokes.ToArray())
            {
                if (inv.due > Time.time) continue;
                invokes.Remove(inv);
                if (inv.target == null) continue;
                MethodInfo m = FindMessage(inv.target.GetType(), inv.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.method + " couldn't be called.");
                else Call(inv.target, m);
            }

            Input.EndFrame();
            ProcessDestroys();
            if (Application.pendingLevel != null) LoadPendingLevel();
            behaviours.RemoveAll(b => b.IsDestroyed);
        }

        /// <summary>Clears the whole scene and the engine's state, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in sceneObjects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            sceneObjects.Clear();
            behaviours.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.Reset();
            Application.Reset();
            Resources.Reset();
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.IsDestroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        internal static void AwakeTree(GameObject root)
        {
            foreach (GameObject go in root.transform.Tree())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) Awake(mb);
            }
        }

        internal static void AddToScene(GameObject root)
        {
            foreach (GameObject go in root.transform.Tree())
            {
                go.isAsset = false;
                sceneObjects.Add(go);
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb) behaviours.Add(mb);
            }
        }

        static void Send(Component c, string message)
        {
            MethodInfo m = FindMessage(c.GetType(), message, 0);
            if (m != null) Call(c, m);
        }

        internal static MethodInfo FindMessage(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (messages.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == paramCount)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            messages[key] = found;
            return found;
        }

        internal static void Call(Component c, MethodInfo m, params object[] args)
        {
            try
            {
                m.Invoke(c, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in list)
                {
                    if (obj is GameObject go) DestroyNow(go);
                    else if (obj is Component c && !c.IsDestroyed)
                    {
                        if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                        c.destroyed = true;
                        c.gameObject.components.Remove(c);
                    }
                }
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed || go.isAsset) return;
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            sceneObjects.Remove(go);
        }

        static void LoadPendingLevel()
        {
            string level = Application.pendingLevel;
            Application.pendingLevel = null;
            foreach (GameObject go in sceneObjects.ToArray())
                if (go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
            // Any name is accepted and added to the level list. Unity instead logs an error and
            // loads nothing for a scene that is not in the build settings.
            if (!Application.levels.Contains(level)) Application.levels.Add(level);
            Application.loadedLevel = Application.levels.IndexOf(level);
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.IsDestroyed) continue;
                MethodInfo m = FindMessage(b.GetType(), "OnLevelWasLoaded", 1);
                if (m != null) Call(b, m, Application.loadedLevel);
            }
        }
    }

    public static class Time
    {
        /// <summary>The frame's seconds, times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// An error is printed exactly as Log prints a message, with no error level or stack trace,
        /// unlike Unity's console.
        /// </summary>
        public static void LogError(object message) { Log(message); }
    }

    public static class Application
    {
        internal static List<string> levels = new List<string>();
        internal static string pendingLevel;

        public static int loadedLevel { get; internal set; }
        public static bool isLoadingLevel { get { return pendingLevel != null; } }

        /// <summary>At the end of the frame the scene, but for objects kept by DontDestroyOnLoad, is cleared.</summary>
        public static void LoadLevel(string name) { pendingLevel = name; }

        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= levels.Count) Debug.LogError("Level " + index + " couldn't be loaded.");
            else pendingLevel = levels[index];
        }

        internal static void Reset()
        {
            levels.Clear();
            pendingLevel = null;
            loadedLevel = 0;
        }
    }
}
