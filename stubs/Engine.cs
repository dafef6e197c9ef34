// Stand-in for Unity's player loop (not Unity itself): frames, messages, contacts, coroutines and
// destruction, kept plain. The host builds objects, presses keys and calls Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        static readonly List<Coroutine> _routines = new List<Coroutine>();
        static readonly List<Object> _doomed = new List<Object>();
        static Dictionary<(Collider2D, Collider2D), bool> _touching = new Dictionary<(Collider2D, Collider2D), bool>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        internal static float time;
        public static int Frame { get; private set; }

        /// <summary>Clears every object, coroutine, key, scene, saved value in memory and the clock.</summary>
        public static void Reset()
        {
            objects.Clear();
            scripts.Clear();
            _routines.Clear();
            _doomed.Clear();
            _touching.Clear();
            SceneManager.Reset();
            Input.Reset();
            CrossPlatformInputManager.Reset();
            PlayerPrefs.Forget();
            Application.platform = RuntimePlatform.WindowsPlayer;
            Application.HasQuit = false;
            time = 0;
            Frame = 0;
        }

        /// <summary>Runs frames until they are done or Application.Quit was called.</summary>
        public static void Step(int frames = 1)
        {
            // Each frame here sends FixedUpdate exactly once before Update, unlike Unity, where
            // FixedUpdate runs on its own fixed timestep and may run zero or several times in a
            // frame.
            for (var i = 0; i < frames && !Application.HasQuit; i++)
            {
                Frame++;
                for (var s = 0; s < scripts.Count; s++)
                {
                    var script = scripts[s];
                    if (script.started || !Runs(script)) continue;
                    script.started = true;
                    // Only Start is sent before a script's first update; Awake and OnEnable, which
                    // Unity calls, are never sent by this stub.
                    Send(script, "Start");
                }
                foreach (var script in scripts.ToArray())
                    if (script.started && Runs(script)) Send(script, "FixedUpdate");
                Contacts();
                foreach (var script in scripts.ToArray())
                    if (script.started && Runs(script)) Send(script, "Update");
                RunCoroutines();
                Flush();
                Input.EndFrame();
                CrossPlatformInputManager.EndFrame();
                time += Time.deltaTime;
            }
        }

        static bool Runs(MonoBehaviour script) => !script.destroyed && script.enabled && script.gameObject.activeInHierarchy;

        /// <summary>Calls a message by name, private or public, with or without its parameter.</summary>
        static void Send(MonoBehaviour script, string message, object argument = null)
        {
            var key = (script.GetType(), message);
            if (!_methods.TryGetValue(key, out var method))
                _methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                var result = method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { argument });
                if (result is IEnumerator routine) script.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        static void SendAll(GameObject target, string message, object argument)
        {
            if (!target.activeInHierarchy) return;
            foreach (var script in target.components.OfType<MonoBehaviour>().ToArray())
                if (script.started && !script.destroyed) Send(script, message, argument);
        }

        // ---- contacts: axis-aligned boxes, no physics ----

        static void Contacts()
        {
            var boxes = objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Collider2D>())
                .Where(c => c.enabled && !c.destroyed)
                .Select(c => new Box(c)).Where(b => b.size.x != 0 && b.size.y != 0).ToList();
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            for (var i = 0; i < boxes.Count; i++)
                for (var j = i + 1; j < boxes.Count; j++)
                {
                    if (!boxes[i].Meets(boxes[j])) continue;
                    var (a, b) = boxes[i].collider.id < boxes[j].collider.id
                        ? (boxes[i].collider, boxes[j].collider) : (boxes[j].collider, boxes[i].collider);
                    now[(a, b)] = a.isTrigger || b.isTrigger;
                }
            var before = _touching;
            _touching = now;
            foreach (var pair in now)
            {
                if (!before.ContainsKey(pair.Key)) Report(pair.Key, pair.Value, "Enter");
                Report(pair.Key, pair.Value, "Stay");
            }
            foreach (var pair in before)
                if (!now.ContainsKey(pair.Key)) Report(pair.Key, pair.Value, "Exit");
        }

        /// <summary>A collider's box and body, taken once per contact pass.</summary>
        readonly struct Box
        {
            public readonly Collider2D collider;
            readonly Rigidbody2D _body;
            readonly Vector2 _centre;
            public readonly Vector2 size;

            public Box(Collider2D c)
            {
                collider = c;
                _body = c.GetComponentInParent<Rigidbody2D>();
                _centre = c.transform.position + (Vector3)c.offset;
                var scale = c.transform.lossyScale;
                size = new Vector2(c.size.x * Math.Abs(scale.x), c.size.y * Math.Abs(scale.y));
            }

            /// <summary>Strict overlap, one side with a body, and not the same body.</summary>
            public bool Meets(Box other)
            {
                if (_body == null && other._body == null || ReferenceEquals(_body, other._body)) return false;
                return Math.Abs(_centre.x - other._centre.x) < (size.x + other.size.x) / 2
                    && Math.Abs(_centre.y - other._centre.y) < (size.y + other.size.y) / 2;
            }
        }

        static void Report((Collider2D a, Collider2D b) pair, bool trigger, string phase)
        {
            if (trigger)
            {
                SendAll(pair.a.gameObject, "OnTrigger" + phase + "2D", pair.b);
                SendAll(pair.b.gameObject, "OnTrigger" + phase + "2D", pair.a);
            }
            else
            {
                SendAll(pair.a.gameObject, "OnCollision" + phase + "2D", new Collision2D(pair.b.gameObject));
                SendAll(pair.b.gameObject, "OnCollision" + phase + "2D", new Collision2D(pair.a.gameObject));
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            Advance(coroutine);
            if (!coroutine.done) _routines.Add(coroutine);
            return coroutine;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                c.done = true;
                return;
            }
            c.resumeFrame = Frame + 1;
            c.resumeTime = c.routine.Current is WaitForSeconds wait ? time + wait.seconds : 0;
            c.waitFor = c.routine.Current as Coroutine;
        }

        static void RunCoroutines()
        {
            foreach (var c in _routines.ToArray())
            {
                if (c.done) continue;
                // A coroutine stops with its script or when its object is inactive.
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (Frame >= c.resumeFrame && time + 1e-4f >= c.resumeTime && (c.waitFor == null || c.waitFor.done)) Advance(c);
            }
            _routines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (var c in _routines.Where(which)) c.done = true;
            _routines.RemoveAll(c => c.done);
        }

        // ---- creation and destruction ----

        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Copy(original, null);
            // The copy is always activated here, unlike Unity's Instantiate, where the copy keeps
            // the original's active state.
            copy.active = true;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                var clone = component.CloneTo(copy);
                copy.components.Add(clone);
                if (clone is MonoBehaviour script) scripts.Add(script);
            }
            foreach (var child in original.transform.children.ToList()) Copy(child.gameObject, copy.transform);
            return copy;
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null)) _doomed.Add(obj);
        }

        /// <summary>End of frame: what was destroyed goes, with OnDestroy, then requested scenes load.</summary>
        internal static void Flush()
        {
            while (_doomed.Count > 0)
            {
                var batch = _doomed.ToArray();
                _doomed.Clear();
                foreach (var obj in batch) Kill(obj);
            }
            SceneManager.LoadRequested();
        }

        internal static void DestroyAll()
        {
            foreach (var obj in objects.ToArray()) Kill(obj);
            _touching.Clear();
        }

        static void Kill(Object obj)
        {
            if (obj.destroyed) return;
            obj.destroyed = true;
            if (obj is GameObject g)
            {
                foreach (var child in g.transform.children.ToArray()) Kill(child.gameObject);
                foreach (var component in g.components.ToArray()) Kill(component);
                g.transform.parent = null;
                objects.Remove(g);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour script)
                {
                    scripts.Remove(script);
                    // Only a script that has run (had its Start) gets OnDestroy, as in Unity.
                    if (script.started) Send(script, "OnDestroy");
                }
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Coroutine waitFor;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// This class has no members here, unlike Unity's, which reports isDone and progress.
    /// </summary>
    public sealed class AsyncOperation { }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 seconds here, unlike Unity, where deltaTime is the
        /// measured time of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => Engine.time;
    }

    public enum RuntimePlatform { WindowsPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>Desktop unless the host sets Android or IPhonePlayer.</summary>
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        /// <summary>Set by Quit; Engine.Step runs no further frames.</summary>
        public static bool HasQuit;
        public static void Quit() => HasQuit = true;
    }

    /// <summary>Ints in memory, written by Save to the file at <see cref="Path"/> and loaded on the first read.</summary>
    public static class PlayerPrefs
    {
        public static string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "playerprefs.txt");
        static Dictionary<string, int> _values;

        /// <summary>
        /// Only Save writes the file here; Unity also writes PlayerPrefs when the application
        /// quits, which Quit does not do in this stub.
        /// </summary>
        static Dictionary<string, int> Values => _values ??= File.Exists(Path)
            ? File.ReadAllLines(Path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static void SetInt(string key, int value) => Values[key] = value;
        public static int GetInt(string key) => Values.TryGetValue(key, out var value) ? value : 0;
        public static void Save() => File.WriteAllLines(Path, Values.Select(p => p.Key + "=" + p.Value));
        internal static void Forget() => _values = null;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    /// <summary>Scenes are not written: the host registers a builder per build index and name.</summary>
    public static class SceneManager
    {
        static readonly List<(Scene scene, Action build)> _scenes = new List<(Scene, Action)>();
        static readonly List<(Scene scene, Action build, LoadSceneMode mode)> _requested = new List<(Scene, Action, LoadSceneMode)>();
        static Scene _active;

        public static void Register(int buildIndex, string name, Action build) =>
            _scenes.Add((new Scene { name = name, buildIndex = buildIndex }, build));

        public static void LoadScene(string name) => LoadScene(name, LoadSceneMode.Single);
        public static void LoadScene(string name, LoadSceneMode mode) => Request(s => s.name == name, name, mode);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Request(s => s.buildIndex == sceneBuildIndex, sceneBuildIndex.ToString(), LoadSceneMode.Single);
            return new AsyncOperation();
        }

        public static Scene GetActiveScene() => _active;

        static void Request(Func<Scene, bool> match, string what, LoadSceneMode mode)
        {
            var entry = _scenes.FirstOrDefault(e => match(e.scene));
            if (entry.build == null) throw new ArgumentException("Scene '" + what + "' is not registered.");
            _requested.Add((entry.scene, entry.build, mode));
        }

        internal static void LoadRequested()
        {
            foreach (var (scene, build, mode) in _requested.ToArray())
            {
                _requested.RemoveAt(0);
                if (mode == LoadSceneMode.Single)
                {
                    Engine.DestroyAll();
                    _active = scene;
                }
                build();
            }
        }

        internal static void Reset()
        {
            _scenes.Clear();
            _requested.Clear();
            _active = default;
        }
    }
}
