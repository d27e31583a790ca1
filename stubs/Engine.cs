// Stand-in for Unity's player loop, not Unity itself: scenes registered by name and built by code, frames of
// 1/60 s (Start, FixedUpdate, a plain physics step with its contacts, Update, coroutines; OnDestroy
// as a scene leaves), keys held per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> roots = new List<GameObject>();
        public static bool quit;
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static string scene;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static string pending;
        static bool inFrame;

        public static void AddScene(string name, Action build) => scenes[name] = build;

        // during a frame the load waits for its end, as in Unity
        internal static void Load(string name)
        {
            if (inFrame)
            {
                pending = name;
                return;
            }
            // the objects of the scene that leaves get OnDestroy
            Behaviours().ForEach(b => Call(b, "OnDestroy"));
            roots.Clear();
            coroutines.Clear();
            contacts.Clear();
            scene = name;
            scenes[name]();
        }

        public static IEnumerable<GameObject> All() => roots.ToList().SelectMany(Tree);

        static IEnumerable<GameObject> Tree(GameObject o) =>
            o.activeSelf ? o.transform.children.ToList().SelectMany(c => Tree(c.gameObject)).Prepend(o) : Enumerable.Empty<GameObject>();

        static List<MonoBehaviour> Behaviours() => All().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        internal static IEnumerable<Collider2D> Colliders() => All().SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled);

        internal static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

        static void Send(MonoBehaviour behaviour, string method, params object[] args)
        {
            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
            {
                Call(behaviour, method, args);
            }
        }

        public static void Frame(IEnumerable<KeyCode> keys)
        {
            inFrame = true;
            previous = held;
            held = new HashSet<KeyCode>(keys);
            var running = coroutines.ToList();
            var behaviours = Behaviours();
            foreach (var behaviour in behaviours.Where(b => !b.started && b.enabled))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            if (Time.timeScale > 0f)
            {
                // One FixedUpdate and one physics step per frame, where Unity steps physics on its
                // own fixed timestep, zero or more times a frame; bodies here only move by
                // velocity, with no gravity or collision response.
                behaviours.ForEach(b => Send(b, "FixedUpdate"));
                foreach (var body in All().SelectMany(o => o.components.OfType<Rigidbody2D>()))
                {
                    body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                }
                Contacts();
            }
            behaviours.ForEach(b => Send(b, "Update"));
            foreach (var coroutine in running.Where(c => c.owner.gameObject.activeInHierarchy && coroutines.Contains(c)))
            {
                if (!coroutine.routine.MoveNext())
                {
                    coroutines.Remove(coroutine);
                }
            }
            inFrame = false;
            coroutines.RemoveAll(c => c.owner.gameObject.destroyed);
            // Destroyed roots drop without OnDestroy, which Unity calls for them.
            roots.RemoveAll(o => o.destroyed);
            if (pending != null)
            {
                var name = pending;
                pending = null;
                Load(name);
            }
        }

        // each pair of colliders under different roots whose boxes overlap and whose layers are not ignored
        static void Contacts()
        {
            var colliders = Colliders().ToList();
            var touching = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (Root(a.transform) != Root(b.transform) && !Physics2D.Ignored(a.gameObject.layer, b.gameObject.layer) && a.Overlaps(b))
                    {
                        touching.Add((a, b));
                    }
                }
            }
            var now = new HashSet<(Collider2D, Collider2D)>(touching);
            var ended = contacts.Where(p => !now.Contains(p)).ToList();
            foreach (var pair in touching)
            {
                Message(pair, contacts.Contains(pair) ? "Stay" : "Enter");
            }
            contacts = now;
            ended.ForEach(pair => Message(pair, "Exit"));
        }

        static Transform Root(Transform t) => t.parent == null ? t : Root(t.parent);

        /// <summary>
        /// Any overlapping pair gets messages here and disabled behaviours get none, unlike Unity,
        /// which needs a Rigidbody2D on one side and also sends collision messages to disabled
        /// scripts.
        /// </summary>
        static void Message((Collider2D a, Collider2D b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
            {
                foreach (var behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    Send(behaviour, trigger ? "OnTrigger" + phase + "2D" : "OnCollision" + phase + "2D", trigger ? other : new Collision2D(other));
                }
            }
        }
    }
}
