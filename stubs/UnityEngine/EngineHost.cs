// Stand-in for the Unity player's frame loop and scene loading (UnityEngine.SceneManagement,
// Time, Input, Screen). EngineHost is what the Unity player does: the host registers one scene
// builder per build index, launches, feeds touches and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float time; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Action> scenes = new List<Action>();
        internal static readonly List<Touch> nextTouches = new List<Touch>();
        internal static bool loading;
        internal static int activeScene, pendingScene = -1;

        /// <summary>What the last OnGUI pass drew: texture, rectangle and colour.</summary>
        public static readonly List<(Texture texture, Rect rect, Color color)> Draws = new List<(Texture, Rect, Color)>();

        /// <summary>The build settings: one builder for each build index, in order.</summary>
        public static void SetScenes(params Action[] builders)
        {
            scenes.Clear();
            scenes.AddRange(builders);
        }

        /// <summary>A new start of the player: every object goes, the services forget their
        /// state, PlayerPrefs are read again from their file and the scene loads.</summary>
        public static void Launch(int scene)
        {
            foreach (var o in objects.ToArray())
                o.DestroyNow();
            toDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            nextTouches.Clear();
            Draws.Clear();
            pendingScene = -1;
            Time.timeScale = 1;
            Advertisement.initialized = false;
            AppLovin.key = null;
            AppLovin.initialized = AppLovin.preloaded = false;
            Social.progress.Clear();
            PlayerPrefs.Load();
            Load(scene);
        }

        public static void Touch(Touch touch) { nextTouches.Add(touch); }

        public static void Frame(float deltaTime = 0.02f)
        {
            if (pendingScene >= 0)
            {
                int scene = pendingScene;
                pendingScene = -1;
                Load(scene);
            }
            Time.unscaledDelta = deltaTime;
            // Coroutines and timers started during this frame wait for the next one.
            var running = coroutines.ToArray();
            var timers = invokes.ToArray();
            Input.touches = nextTouches.ToArray();
            nextTouches.Clear();
            if (Input.touches.Length > 0)
                Input.mousePosition = Input.touches[Input.touches.Length - 1].position;

            foreach (var b in Live())
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            foreach (var b in Live())
                if (b.started)
                    Call(b, "Update", null);
            // Each coroutine moves one step per frame whatever it yields, so a WaitForSeconds or a
            // nested routine lasts one frame here, while Unity waits for the time or the routine.
            foreach (var c in running)
                if (!c.owner || !c.owner.gameObject.activeInHierarchy || !Step(c))
                    coroutines.Remove(c);
            foreach (var i in timers)
            {
                i.time -= Time.deltaTime;
                if (i.time > 0)
                    continue;
                invokes.Remove(i);
                if (i.owner)
                    Call(i.owner, i.method, null);
            }
            foreach (var b in Live())
                if (b.started)
                    Call(b, "LateUpdate", null);
            Draws.Clear();
            // OnGUI runs once per frame here, while Unity calls it at least twice a frame, for
            // layout and repaint, and again for input events.
            foreach (var b in Live())
                if (b.started)
                    Call(b, "OnGUI", null);
            foreach (var o in toDestroy.ToArray())
                Object.DestroyImmediate(o);
            toDestroy.Clear();
            Input.touches = new Touch[0];
        }

        static IEnumerable<MonoBehaviour> Live() { return behaviours.ToArray().Where(b => b && b.gameObject.activeInHierarchy); }

        static bool Step(Coroutine c)
        {
            try { return c.routine.MoveNext(); }
            catch (Exception e) { Report(e); return false; }
        }

        static void Load(int index)
        {
            foreach (var o in objects.Where(o => o.transform.parent == null && !o.keep).ToArray())
                o.DestroyNow();
            invokes.RemoveAll(i => !i.owner);
            coroutines.RemoveAll(c => !c.owner);
            activeScene = index;
            loading = true;
            try { scenes[index](); }
            finally { loading = false; }
            foreach (var b in behaviours.ToArray())
                if (!b.awoken && b && b.gameObject.activeInHierarchy)
                    Wake(b);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake", null);
            }
            if (b)
                Call(b, "OnEnable", null);
        }

        /// <summary>Runs Awake and OnEnable (or OnDisable) for the behaviours of an object and its
        /// children whose activity in the hierarchy has just changed.</summary>
        internal static void Activated(GameObject o, bool enabling)
        {
            if (loading || enabling != o.activeInHierarchy)
                return;
            foreach (var b in o.components.OfType<MonoBehaviour>().ToArray())
            {
                if (enabling)
                    Wake(b);
                else if (b.awoken)
                    Call(b, "OnDisable", null);
            }
            foreach (var child in o.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    Activated(child.gameObject, enabling);
        }

        /// <summary>Calls a message on a behaviour by name, with or without its one argument, as
        /// Unity's messages do. Returns false when the behaviour has no such method.</summary>
        internal static bool Call(MonoBehaviour b, string name, object value)
        {
            var method = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            if (method == null)
                return false;
            try
            {
                var result = method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { value });
                if (result is IEnumerator routine)
                    b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }

        static void Report(Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim()); }
    }

    public static class Time
    {
        internal static float unscaledDelta = 0.02f;
        public static float timeScale = 1;
        public static float deltaTime { get { return unscaledDelta * timeScale; } }
        /// <summary>
        /// Equals deltaTime in this stub, while Unity smooths deltaTime over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static Vector3 mousePosition { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values that any code may assign in this stub, while Unity's Screen.width and
        /// height are read-only and report the real display.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings { get { return EngineHost.scenes.Count; } }
        public static Scene GetActiveScene() { return new Scene { buildIndex = EngineHost.activeScene }; }

        public static void LoadScene(int sceneBuildIndex)
        {
            Debug.Log("load scene " + sceneBuildIndex);
            EngineHost.pendingScene = sceneBuildIndex;
        }

        /// <summary>
        /// This stub returns nothing and loads at the next Frame exactly as LoadScene does, while
        /// Unity's LoadSceneAsync returns an AsyncOperation and may take several frames.
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex) { LoadScene(sceneBuildIndex); }
    }
}
