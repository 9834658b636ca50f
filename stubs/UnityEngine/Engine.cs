// Stand-in for the Unity engine's player loop, written from how src/ calls it: a host registers scene
// builders, loads a scene and runs frames; the lines the screen would show gather in Engine.Lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame is a fixed 0.02 s of game time times timeScale, unlike Unity, whose frame
        /// time varies.
        /// </summary>
        public const float frame = 0.02f;
        public static readonly List<string> Lines = new List<string>();
        public static Action Physics;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static string pending;
        internal static readonly Queue<(string, string, string)> messages = new Queue<(string, string, string)>();

        public static void Scene(string name, Action build) => scenes[name] = build;

        public static void Write(string line) => Lines.Add(line);

        // An object kept out of the scene, for Instantiate.
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        static void Load()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            objects = new List<GameObject>();
            routines = new List<Coroutine>();
            Physics = null;
            int before = Lines.Count;
            scenes[name]();
            Lines.RemoveRange(before, Lines.Count - before);
            Write("scene " + name);
            AndroidJavaObject.Loaded(name);
            foreach (var g in objects.ToList()) Wake(g);
        }

        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (var m in g.comps.OfType<MonoBehaviour>().Where(m => !m.awake).ToList())
            {
                m.awake = true;
                m.Call("Awake");
            }
            foreach (var child in g.transform.children.ToList()) Wake(child.gameObject);
        }

        public static void Frame()
        {
            Load();
            while (messages.Count > 0)
            {
                var (target, method, arg) = messages.Dequeue();
                var g = GameObject.Find(target);
                Write(g == null ? "no object " + target + " for " + method : method + " " + arg + " to " + target);
                g?.SendMessage(method, arg);
            }
            Time.deltaTime = frame * Time.timeScale;
            Time.time += Time.deltaTime;
            var live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();
            foreach (var m in live.Where(m => !m.started))
            {
                m.started = true;
                m.Call("Start");
            }
            foreach (var body in objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(b => b != null).ToList())
            {
                body.velocity.y -= 9.81f * Time.deltaTime;
                body.transform.position += body.velocity * Time.deltaTime;
            }
            Physics?.Invoke();
            foreach (var m in live.Where(m => m.gameObject.activeInHierarchy)) m.Call("Update");
            foreach (var routine in routines.Where(r => r.at <= Time.time).ToList()) routine.Next();
            Input.Set(false, false, false, 0);
            Load();
        }

        // A click on a shown button: it becomes the selected object, then its listeners run.
        public static bool Click(string name)
        {
            var button = objects.Where(g => g.name == name && g.activeInHierarchy)
                .Select(g => g.GetComponent<UI.Button>()).FirstOrDefault(b => b != null);
            if (button == null) return false;
            EventSystem.current.currentSelectedGameObject = button.gameObject;
            button.onClick.Invoke();
            return true;
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal float at;

        internal void Next()
        {
            if (routine.MoveNext()) at = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            else Engine.routines.Remove(this);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum TouchPhase { Began, Moved }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
    }

    // This frame's input, set by the host before the frame and cleared after it.
    public static class Input
    {
        static bool held, down, up;
        static float mouseX;
        static Touch[] touches = new Touch[0];

        public static void Set(bool held, bool down, bool up, float mouseX, params Touch[] touches) =>
            (Input.held, Input.down, Input.up, Input.mouseX, Input.touches) = (held, down, up, mouseX, touches);

        /// <summary>
        /// The button argument is ignored, so every button reads the same state, unlike Unity,
        /// which tells buttons apart.
        /// </summary>
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseX : 0;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this static dictionary for the run, unlike Unity, which saves them
        /// to disk between runs.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject;
    }
}
