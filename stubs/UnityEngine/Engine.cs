// Stand-in for Unity (not Unity): the frame loop, time, input and the small static services the scripts call.
// No renderer, physics simulation or sound output. A host runs the frames with Engine.Step and clears all with Engine.Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int frame;

        // One frame, one fixed step: FixedUpdate, Update, due coroutines and invokes, then destroys and a scene load.
        public static void Step()
        {
            frame++;
            Time.time = frame * Time.fixedDeltaTime;
            RunScripts("FixedUpdate");
            RunScripts("Update");
            foreach (Coroutine routine in coroutines.ToArray())
                if (routine.owner && !routine.done && routine.ready()) Advance(routine);
            coroutines.RemoveAll(routine => routine.done || !routine.owner);
            foreach (var due in invokes.Where(i => i.at <= Time.time + 0.0001f).ToArray())
            {
                invokes.Remove(due);
                if (due.owner) Call(due.owner, due.method);
            }
            foreach (GameObject o in objects.ToArray())
                if (o.destroyAt <= Time.time + 0.0001f) Kill(o);
            if (SceneManager.pending != null)
            {
                foreach (GameObject o in objects.ToArray())
                    if (o.transform.parent is null && !o.keep) Kill(o);
                SceneManager.Loaded();
            }
            Input.keysDown.Clear();
        }

        // Clears the whole scene, kept objects too, so that a host or a test begins afresh.
        public static void Reset()
        {
            foreach (GameObject o in objects.ToArray()) Kill(o);
            coroutines.Clear();
            invokes.Clear();
            frame = 0;
            Time.time = 0f;
            SceneManager.active = "";
            SceneManager.pending = null;
            Input.axes.Clear();
            Input.keysDown.Clear();
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            Application.quitRequested = false;
        }

        static void RunScripts(string message)
        {
            foreach (MonoBehaviour script in Live())
                if (!script.started && Live(script))
                {
                    script.started = true;
                    Call(script, "Start");
                }
            foreach (MonoBehaviour script in Live())
                if (script.started && Live(script)) Call(script, message);
        }

        static List<MonoBehaviour> Live() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static bool Live(MonoBehaviour script) => script && script.enabled && script.gameObject.activeInHierarchy;

        static void Kill(GameObject o)
        {
            if (o.destroyed) return;
            o.destroyed = true;
            foreach (MonoBehaviour script in o.components.OfType<MonoBehaviour>())
                if (script.awoken) Call(script, "OnDestroy");
            foreach (Component component in o.components) component.destroyed = true;
            foreach (Transform child in o.transform) Kill(child.gameObject);
            o.transform.parent?.children.Remove(o.transform);
            objects.Remove(o);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var started = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(started);
            Advance(started);
            return started;
        }

        static void Advance(Coroutine routine)
        {
            try
            {
                routine.done = !routine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e, routine.owner, "coroutine");
                routine.done = true;
            }
            if (routine.done) return;
            int yieldFrame = frame;
            switch (routine.routine.Current)
            {
                case Coroutine other:
                    routine.ready = () => other.done;
                    break;
                case WaitForSeconds wait:
                    float until = Time.time + wait.seconds - 0.0001f;
                    routine.ready = () => frame > yieldFrame && Time.time >= until;
                    break;
                case WaitUntil wait:
                    routine.ready = () => frame > yieldFrame && wait.predicate();
                    break;
                default:
                    routine.ready = () => frame > yieldFrame;
                    break;
            }
        }

        // Calls a script's message by name, as Unity does; an exception is written out and the frame goes on.
        internal static void Call(object target, string name, params object[] args)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = target.GetType(); method == null && type != null; type = type.BaseType)
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            try
            {
                method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException, target, name);
            }
        }

        static void Report(Exception e, object target, string name) =>
            Console.WriteLine($"{e.GetType().Name}: {e.Message} ({target.GetType().Name}.{name})");
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// This is always 0.02 here, the same as the fixed step, and Step runs FixedUpdate exactly
        /// once per frame. In Unity, deltaTime is the length of the last frame, and FixedUpdate can
        /// run zero or several times in one frame.
        /// </summary>
        public static float deltaTime => fixedDeltaTime;
        public static float fixedDeltaTime => 0.02f;
    }

    /// <summary>
    /// Only three keys exist here, while Unity's KeyCode has a value for every key.
    /// </summary>
    public enum KeyCode { E, X, Space }

    // What the host sets for the frame: held buttons and axes by name, and the keys that went down.
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0f;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        public static bool quitRequested;
        /// <summary>
        /// This only sets a flag that the host's input loop reads. Unity's Quit closes the player
        /// and is ignored in the editor.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// This draws nothing here; in Unity it draws a line in the Scene view for the given
        /// duration.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// This draws nothing here; in Unity it draws a wire sphere when gizmos are drawn.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public enum Space { World, Self }
}
