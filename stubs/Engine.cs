// Stand-in for the Unity player loop and its services: the frame step the host calls (Awake,
// Start once, Update on enabled behaviours, then coroutines), Time, Input (set by the host each
// frame), Resources (assets the host registered) and Application.persistentDataPath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<GameObject> objects = new List<GameObject>();

        internal static void Register(MonoBehaviour b) { behaviours.Add(b); }

        static void Call(MonoBehaviour b, string method)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try { m?.Invoke(b, null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (b.awoken || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine) { frame = Time.frameCount };
            if (routine.MoveNext()) routines.Add(c);
            return c;
        }

        /// <summary>One frame: Start for new enabled behaviours, Update on enabled ones, then the
        /// coroutines that yielded before this frame.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                Awake(b);
                if (!b.enabled || !b.gameObject.activeInHierarchy) continue;
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.enabled && b.started && b.gameObject.activeInHierarchy)
                    Call(b, "Update");
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.frame >= Time.frameCount || !c.owner.gameObject.activeInHierarchy) continue;
                c.frame = Time.frameCount;
                if (!c.routine.MoveNext()) routines.Remove(c);
            }
            Input.NextFrame();
        }

        /// <summary>Forgets every object, coroutine, asset and input state (a new scene).</summary>
        public static void Reset()
        {
            behaviours.Clear();
            routines.Clear();
            objects.Clear();
            Resources.assets.Clear();
            Input.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        None, Return, Escape, Space, KeypadEnter,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        A, C, D, E, F, G, Q, R, S, W, X, Z,
        F1, F2, F3, F4, F5, F6,
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), last = new HashSet<string>();
        static Vector3 mouse, lastMouse;

        /// <summary>Host side: whether a key or a named button is held in the coming frame.</summary>
        public static void SetKey(KeyCode key, bool down) { Set(key.ToString(), down); }
        public static void SetButton(string button, bool down) { Set("button:" + button, down); }

        /// <summary>Host side: the mouse position (y up from the bottom, as in Unity) and button 0.</summary>
        public static void SetMouse(Vector3 position, bool down)
        {
            mouse = position;
            Set("mouse0", down);
        }

        static void Set(string name, bool down)
        {
            if (down) held.Add(name);
            else held.Remove(name);
        }

        internal static void NextFrame()
        {
            last.Clear();
            last.UnionWith(held);
            lastMouse = mouse;
        }

        internal static void Clear()
        {
            held.Clear();
            last.Clear();
        }

        public static Vector3 mousePosition { get { return mouse; } }

        public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
        public static bool GetKeyDown(KeyCode key) { return Down(key.ToString()); }
        public static bool GetKeyUp(KeyCode key) { return Up(key.ToString()); }
        public static bool GetButton(string button) { return held.Contains("button:" + button); }
        public static bool GetButtonDown(string button) { return Down("button:" + button); }
        public static bool GetButtonUp(string button) { return Up("button:" + button); }
        public static bool GetMouseButton(int button) { return button == 0 && held.Contains("mouse0"); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Down("mouse0"); }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Up("mouse0"); }

        static bool Down(string name) { return held.Contains(name) && !last.Contains(name); }
        static bool Up(string name) { return !held.Contains(name) && last.Contains(name); }
    }

    public class ResourceRequest
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Host side: makes an asset loadable under a path (the build's Resources folder). A
        /// GameObject becomes a prefab: it leaves the scene, so nothing on it wakes, starts or updates;
        /// register it before adding its components, whose Awake would otherwise run at once.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) go.asset = true;
            assets[path] = asset;
        }

        public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }
        public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { asset = Load(path) }; }
    }

    public static class Application
    {
        /// <summary>The folder named by the PERSISTENT_DATA_PATH setting, else "save" under the
        /// working folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                return string.IsNullOrEmpty(path) ? Path.Combine(Directory.GetCurrentDirectory(), "save") : path;
            }
        }
    }
}
