// Stand-in for the Unity engine: the one scene, the frame that the host runs, time, input, camera and log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour behaviour, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<(GameObject obj, double due)> destroys = new List<(GameObject, double)>();
        internal static double time;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Empties the scene and the input, and makes buildIndex the active scene.
        public static void Clear(int buildIndex = 0)
        {
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            destroys.Clear();
            Physics2D.pairs.Clear();
            Input.Clear();
            SceneManager.Load(buildIndex);
        }

        // Runs one frame; true when a script loaded a scene, which leaves the scene empty.
        public static bool Frame()
        {
            time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    // Start is the first message a script gets here; Awake and OnEnable are never
                    // sent, unlike Unity, which calls them when the object is created or
                    // activated.
                    Call(behaviour, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame here, while Unity runs it as many times as
            // the elapsed time needs, which may be none or several.
            Each("FixedUpdate");
            Physics2D.Step();
            Each("Update");
            foreach (var invoke in invokes.Where(i => i.due <= time + 1e-6).ToArray())
            {
                invokes.Remove(invoke);
                if (invoke.behaviour.gameObject.activeInHierarchy)
                {
                    Call(invoke.behaviour, invoke.method);
                }
            }
            Each("LateUpdate");
            foreach (var destroy in destroys.Where(d => d.due <= time + 1e-6).ToArray())
            {
                destroys.Remove(destroy);
                destroy.obj.transform.SetParent(null);
                Remove(destroy.obj);
            }
            Input.EndFrame();
            if (SceneManager.requested is int buildIndex)
            {
                Clear(buildIndex);
                return true;
            }
            return false;
        }

        static void Remove(GameObject obj)
        {
            obj.removed = true;
            objects.Remove(obj);
            behaviours.RemoveAll(b => b.gameObject == obj);
            invokes.RemoveAll(i => i.behaviour.gameObject == obj);
            foreach (Transform child in obj.transform)
            {
                Remove(child.gameObject);
            }
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, method);
                }
            }
        }

        // Sends a message to the scripts of an active object.
        internal static void Send(GameObject obj, string method, object argument)
        {
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToArray())
            {
                if (obj.activeInHierarchy)
                {
                    Call(behaviour, method, argument);
                }
            }
        }

        static void Call(MonoBehaviour behaviour, string method, params object[] arguments)
        {
            var key = (behaviour.GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo info))
            {
                methods[key] = info = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            info?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 0.02 seconds per frame, unlike Unity, where deltaTime is the measured time of
        /// the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
    }

    // Set by the host between frames.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly bool[] held = new bool[3], wasHeld = new bool[3];

        public static Vector3 mousePosition { get; set; }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void SetMouseButton(int button, bool isHeld) => held[button] = isHeld;
        /// <summary>
        /// An axis that was never set reads 0 here, while Unity throws an ArgumentException for an
        /// axis not defined in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => held[button] && !wasHeld[button];
        public static bool GetMouseButtonUp(int button) => !held[button] && wasHeld[button];

        internal static void EndFrame() => held.CopyTo(wasHeld, 0);

        internal static void Clear()
        {
            axes.Clear();
            Array.Clear(held);
            Array.Clear(wasHeld);
            mousePosition = default;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // One unit per pixel, offset by the camera's position.
        public Vector3 ScreenToWorldPoint(Vector3 position) => position + transform.position;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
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
        static Scene active;
        internal static int? requested;

        // The scene is cleared at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => requested = sceneBuildIndex;

        public static Scene GetActiveScene() => active;

        internal static void Load(int buildIndex)
        {
            requested = null;
            active.buildIndex = buildIndex;
        }
    }
}
