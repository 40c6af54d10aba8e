// Stand-in for the Unity engine's player loop, scene loading, time, input and box-collider physics.
// The host (example/) registers the scenes by name and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        class Routine { public MonoBehaviour owner; public IEnumerator steps; public double until; public int frame; }

        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene;
        public static bool quit;
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(double at, Action action)> later = new List<(double, Action)>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        static string pending;
        static double now, clock;
        static int frame;

        public static void Reset()
        {
            foreach (var g in GameObject.all.ToList()) g.Kill();
            scene = pending = null;
            quit = false;
            now = clock = 0;
            routines.Clear();
            later.Clear();
            Time.timeScale = 1;
            Input.held.Clear();
            Input.acceleration = Vector3.zero;
        }

        public static void Load(string name)
        {
            pending = name;
            if (scene == null) LoadPending();
        }

        static void LoadPending()
        {
            foreach (var g in GameObject.all.Where(g => !g.persistent && g.transform.parent == null).ToList()) g.Kill();
            scene = pending;
            pending = null;
            Console.WriteLine("Scene: " + scene);
            scenes[scene]();
        }

        // Runs once the store, or another outside service, answers after this many seconds.
        public static void After(float seconds, Action action) => later.Add((clock + seconds, action));

        public static void Frame()
        {
            frame++;
            clock += 0.02;
            now += 0.02 * Time.timeScale;
            // Each frame lasts a fixed 0.02 s of scaled time, unlike Unity, whose deltaTime is
            // measured from the real frame.
            Time.deltaTime = (float)(0.02 * Time.timeScale);
            Time.time = (float)now;
            foreach (var l in later.Where(l => l.at <= clock + 1e-6).ToList()) { later.Remove(l); l.action(); }
            foreach (var b in Behaviours().Where(b => !b.awoken))
            {
                b.awoken = true;
                Send(b, "Awake");
                if (b.gameObject.activeInHierarchy) Send(b, "OnEnable");
            }
            foreach (var b in Behaviours().Where(b => b.awoken && !b.started)) { b.started = true; Send(b, "Start"); }
            Physics();
            foreach (var b in Behaviours().Where(b => b.started)) Send(b, "Update");
            foreach (var r in routines.ToList())
                if (!r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.frame < frame && now >= r.until - 1e-6 && !Step(r)) routines.Remove(r);
            foreach (var b in Behaviours().Where(b => b.started)) Send(b, "LateUpdate");
            // OnGUI runs once a frame here, while Unity calls it several times a frame, for
            // layout, for repaint and for each input event.
            foreach (var b in Behaviours().Where(b => b.started)) Send(b, "OnGUI");
            GUI.shown = GUI.drawn;
            GUI.drawn = null;
            Input.down.Clear();
            doomed.ForEach(g => g.Kill());
            doomed.Clear();
            if (pending != null) LoadPending();
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            GameObject.all.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())
                .Where(b => b.gameObject.activeInHierarchy && !b.destroyed);

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var r = new Routine { owner = owner, steps = steps };
            if (Step(r)) routines.Add(r);
        }

        static bool Step(Routine r)
        {
            try
            {
                if (!r.steps.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return false;
            }
            r.frame = frame;
            r.until = now + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
            return true;
        }

        // Calls a message method found by name, private ones too; an exception is printed and the frame goes on.
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            if (b.destroyed) return;
            var method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        /// <summary>
        /// Any two overlapping boxes send Enter messages here, with no Rigidbody needed and nothing
        /// pushed apart; unlike Unity, there are no Stay or Exit messages.
        /// </summary>
        static void Physics()
        {
            var colliders = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()).ToList();
            var overlapping = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].gameObject != colliders[j].gameObject && Overlap(colliders[i], colliders[j])) overlapping.Add((colliders[i], colliders[j]));
            var entered = overlapping.Except(touching).ToList();
            touching = overlapping;
            foreach (var (a, b) in entered)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                Tell(a.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? b : new Collision { gameObject = b.gameObject });
                Tell(b.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? a : new Collision { gameObject = a.gameObject });
            }
        }

        static void Tell(GameObject g, string message, object other)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Send(b, message, other);
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 d = a.transform.position - b.transform.position, s = (a.size + b.size) * 0.5f;
            return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode { W, A, D, Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static Vector3 acceleration;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
        public static void Release(KeyCode key) => held.Remove(key);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Player.quit = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) => Player.Load(name);
    }
}
