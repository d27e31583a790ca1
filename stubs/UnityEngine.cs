// Stand-in for Unity (UnityEngine, UnityEngine.SceneManagement, TMPro): not the engine, only the members
// that the game's scripts call, written from those calls, so that the scripts build and run. Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original) => original.Clone(null, "(Clone)");

        /// <summary>
        /// Only marks the object; the frame's end drops it if it is a root, while Unity also
        /// accepts components and removes a destroyed object with its children.
        /// </summary>
        public static void Destroy(GameObject gameObject) => gameObject.destroyed = true;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        internal Component Copy(GameObject owner)
        {
            // A shallow copy: fields that point at objects of the original hierarchy still point
            // there, whereas Unity's Instantiate redirects them to the matching clones.
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Engine.coroutines.Add((this, routine));
            }
        }

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName));
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public static GameObject Find(string name) => Engine.All().FirstOrDefault(o => o.name == name);

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.All().FirstOrDefault(o => o.tag == tag);

        internal GameObject Clone(Transform parent, string suffix)
        {
            var copy = new GameObject(name + suffix) { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.components = components.Select(c => c.Copy(copy)).ToList();
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.children = new List<Transform>();
            copy.transform.up = null;
            copy.transform.parent = parent;
            foreach (var child in transform.children)
            {
                child.gameObject.Clone(copy.transform, "");
            }
            return copy;
        }
    }

    public class Transform : Component
    {
        internal Transform up;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get => up;
            set
            {
                if (up == null) Engine.roots.Remove(gameObject); else up.children.Remove(this);
                up = value;
                if (up == null) Engine.roots.Add(gameObject); else up.children.Add(this);
            }
        }

        // -1 where this object is mirrored, by its own x scale or a parent's
        internal float facing => (localScale.x < 0 ? -1f : 1f) * (up == null ? 1f : up.facing);

        // a child keeps its place beside its parent, mirrored with it
        public Vector3 position
        {
            // Only the sign of the parents' x scale counts here, where Unity also applies their
            // scale size and rotation to a child's place.
            get => up == null ? localPosition : up.position + new Vector3(localPosition.x * up.facing, localPosition.y, localPosition.z);
            set => localPosition = up == null ? value : new Vector3((value.x - up.position.x) * up.facing, value.y - up.position.y, value.z - up.position.z);
        }

        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
    }

    public class RectTransform : Transform
    {
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 up => new Vector2(0f, 1f);
        public static Vector2 down => new Vector2(0f, -1f);
        public static Vector2 left => new Vector2(-1f, 0f);
        public static Vector2 right => new Vector2(1f, 0f);
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 0f ? this * (1f / magnitude) : zero;

        public static Vector2 Perpendicular(Vector2 inDirection) => new Vector2(-inDirection.y, inDirection.x);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => a * d;
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() => $"({x:0.#}, {y:0.#})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 left => new Vector3(-1f, 0f, 0f);
        public static Vector3 right => new Vector3(1f, 0f, 0f);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0f ? this * (1f / magnitude) : zero;

        // moves part of the way to the target each frame, and keeps the velocity that it moved with
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            currentVelocity = (target - current) * (1f / smoothTime);
            return current + currentVelocity * MathF.Min(Time.deltaTime, smoothTime);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;

        public override string ToString() => $"({x:0.#}, {y:0.#}, {z:0.#})";
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// Always a sixtieth of a second times the scale, where Unity's is the measured time of the
        /// last frame.
        /// </summary>
        public static float deltaTime => timeScale / 60f;
    }

    public enum KeyCode
    {
        W, A, S, D, Q, E, R, Space, Escape
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Engine.held.Contains(key) && !Engine.previous.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !Engine.held.Contains(key) && Engine.previous.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public class SerializeField : Attribute
    {
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class SpriteRenderer : Behaviour
    {
        public bool flipX;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value) => integers[name] = value;

        public int GetInteger(string name) => integers.GetValueOrDefault(name);
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        /// <summary>
        /// isPlaying stays true once set, where Unity's turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    // the stand-in's colliders are boxes of size around the object's place plus offset (mirrored with the object)
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;

        internal Vector2 center => new Vector2(transform.position.x + offset.x * transform.facing, transform.position.y + offset.y);

        internal bool Overlaps(Collider2D other)
        {
            Vector2 a = center, b = other.center;
            return Math.Abs(a.x - b.x) * 2f < size.x + other.size.x && Math.Abs(a.y - b.y) * 2f < size.y + other.size.y;
        }

        /// <summary>
        /// The filter is ignored, as are ignored layer pairs, where Unity keeps only the colliders
        /// the filter allows.
        /// </summary>
        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            int count = 0;
            foreach (var other in Engine.Colliders().Where(c => c != this && Overlaps(c)).Take(results.Length))
            {
                results[count++] = other;
            }
            return count;
        }
    }

    /// <summary>
    /// The same box as any Collider2D, where Unity's follows its points.
    /// </summary>
    public class PolygonCollider2D : Collider2D
    {
    }

    public struct ContactFilter2D
    {
    }

    public class Collision2D
    {
        public Collision2D(Collider2D other) => gameObject = other.gameObject;

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        static (int, int) Pair(int layer1, int layer2) => (Math.Min(layer1, layer2), Math.Max(layer1, layer2));

        internal static bool Ignored(int layer1, int layer2) => ignored.Contains(Pair(layer1, layer2));

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignored.Add(Pair(layer1, layer2)); else ignored.Remove(Pair(layer1, layer2));
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => Engine.Colliders().Where(c =>
        {
            float dx = Math.Max(Math.Abs(point.x - c.center.x) - c.size.x / 2f, 0f), dy = Math.Max(Math.Abs(point.y - c.center.y) - c.size.y / 2f, 0f);
            return dx * dx + dy * dy <= radius * radius;
        }).ToArray();
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.Load(sceneName);

        // a Single load replaces the loaded scene: there is nothing left to unload
        public static void UnloadSceneAsync(string sceneName)
        {
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.scene };
    }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component
    {
        public string text;
    }
}
