// Stand-in for Unity's player loop, the part of the engine that the host (example/) drives:
// scenes registered by name and build index, Awake/Start/Update, coroutines, game time, the
// fixed physics step, and Destroy and scene loads at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Each frame advances game time by exactly 1/60 s times Time.timeScale, unlike Unity, where
    /// the step follows the measured frame time; so Run(1) is always 60 frames, whatever the
    /// machine.
    /// </summary>
    public static class Player
    {
        class Routine { public MonoBehaviour owner; public IEnumerator body; public string name; public double wakeAt; public int frame; public bool done; }

        static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly HashSet<GameObject> doomed = new HashSet<GameObject>();
        static string pendingLoad;
        static bool loading;
        static int frame;
        static double time, physicsClock;
        internal static Scene active;

        /// <summary>Set by Application.Quit: the host ends the run.</summary>
        public static bool quit;

        public static IReadOnlyList<GameObject> Objects => objects;

        public static void Register(string name, int buildIndex, Action build) => scenes[name] = (buildIndex, build);

        /// <summary>Opens a scene at once, as pressing Play on it in the editor would.</summary>
        public static void Open(string name)
        {
            if (!scenes.TryGetValue(name, out var scene)) throw new ArgumentException("no scene named " + name);
            foreach (GameObject o in objects) o.inScene = false;
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            active = new Scene(name);
            loading = true;
            scene.build();
            loading = false;
            foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToList()) Awake(root);
        }

        /// <summary>Takes an object and its children out of the scene: a prefab, never found, updated or started.</summary>
        public static GameObject Prefab(GameObject go)
        {
            objects.Remove(go);
            go.inScene = false;
            foreach (Transform child in go.transform.children) Prefab(child.gameObject);
            return go;
        }

        /// <summary>Forgets every scene, object, routine, setting and input: nothing leaks from one run to the next.</summary>
        public static void Reset()
        {
            scenes.Clear();
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            pendingLoad = null;
            quit = false;
            frame = 0;
            time = physicsClock = 0;
            Time.timeScale = 1;
            Input.Feed(new Vector3(), false, false, false);
            PlayerPrefs.Reload();
            Physics2D.Reset();
            Purchasing.StandInStore.pays = false;
        }

        /// <summary>One frame: 1/60 s of game time times Time.timeScale.</summary>
        public static void Frame()
        {
            frame++;
            double dt = Time.timeScale / 60.0;
            time += dt;
            foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled && !b.started))
            {
                b.started = true;
                Send(b, "Start", null);
            }
            for (physicsClock += dt; physicsClock >= 0.02 - 1e-9; physicsClock -= 0.02) Physics2D.Step(0.02f);
            foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled && b.started))
            {
                if (b.gameObject.activeInHierarchy) Send(b, "Update", null);
            }
            foreach (Routine r in routines.ToList())
            {
                if (!r.done && (r.wakeAt < 0 ? r.frame < frame : time >= r.wakeAt - 1e-6)) Step(r);
            }
            routines.RemoveAll(r => r.done);
            foreach (GameObject go in doomed.ToList()) Remove(go);
            doomed.Clear();
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                pendingLoad = null;
                Open(name);
            }
        }

        public static void Run(double seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0 && !quit; i--) Frame();
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        internal static void Add(GameObject go)
        {
            go.inScene = true;
            objects.Add(go);
        }

        internal static void Load(string name) => pendingLoad = name;

        /// <summary>
        /// A build index with no registered scene throws here, from First, unlike Unity, which logs
        /// an error and loads nothing.
        /// </summary>
        internal static void Load(int buildIndex) => pendingLoad = scenes.First(s => s.Value.index == buildIndex).Key;

        static void Awake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.awoken) continue;
                b.awoken = true;
                Send(b, "Awake", null);
            }
            foreach (Transform child in go.transform.children.ToList()) Awake(child.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (!go.inScene || loading) return;
            if (active) Awake(go);
            else foreach (Routine r in routines.Where(r => !r.owner.gameObject.activeInHierarchy)) r.done = true;
        }

        internal static GameObject Clone(GameObject original, Vector3 position)
        {
            GameObject copy = Copy(original, null, new Vector2(position.x - original.transform.position.x, position.y - original.transform.position.y));
            copy.name = original.name + "(Clone)";
            Awake(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Vector2 shift)
        {
            var go = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            Vector3 p = original.transform.position;
            go.transform.position = new Vector3(p.x + shift.x, p.y + shift.y, p.z);
            go.transform.SetParent(parent);
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType());
                clone.gameObject = go;
                // Only public instance fields are carried over, so a private field marked
                // SerializeField starts at its default in the clone, unlike Unity's Instantiate,
                // which carries it over.
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) f.SetValue(clone, f.GetValue(c));
                go.components.Add(clone);
            }
            foreach (Transform child in original.transform.children) Copy(child.gameObject, go.transform, shift);
            return go;
        }

        internal static void Destroy(GameObject go)
        {
            if (go != null && go.inScene) doomed.Add(go);
        }

        static void Remove(GameObject go)
        {
            go.inScene = false;
            objects.Remove(go);
            foreach (Routine r in routines.Where(r => r.owner.gameObject == go)) r.done = true;
            foreach (Transform child in go.transform.children.ToList()) Remove(child.gameObject);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body, string name = null)
        {
            var r = new Routine { owner = owner, body = body, name = name };
            Step(r);
            if (!r.done) routines.Add(r);
        }

        internal static void StopCoroutine(IEnumerator body)
        {
            foreach (Routine r in routines.Where(r => r.body == body)) r.done = true;
        }

        internal static void StopCoroutine(MonoBehaviour owner, string name)
        {
            foreach (Routine r in routines.Where(r => r.owner == owner && r.name == name)) r.done = true;
        }

        static void Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) { r.done = true; return; }
            }
            catch (Exception e)
            {
                r.done = true;
                LogException(e);
                return;
            }
            // Only WaitForSeconds is honoured: any other yielded value, a nested coroutine
            // included, resumes the routine on the next frame, unlike Unity, which waits for a
            // yielded coroutine to finish.
            r.wakeAt = r.body.Current is WaitForSeconds w ? time + w.seconds : -1;
            r.frame = frame;
        }

        /// <summary>Calls a message method, public or not, with its one parameter or none; an exception is logged, as Unity logs it, and the frame goes on.</summary>
        internal static void Send(MonoBehaviour b, string message, object argument)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (m == null) return;
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        internal static void LogException(Exception e) => Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public Scene(string name) { this.name = name; }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Player.Load(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Player.Load(sceneBuildIndex);
        public static Scene GetActiveScene() => Player.active;
    }
}
