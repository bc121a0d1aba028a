// Stand-in for the Unity engine and Cinemachine, not the engine: only the members that src/ calls (and that
// example/ and tests/ need to build and read a scene), and a small player loop on simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
    /// <summary>The player loop: one scene, one simulated clock, frames of 0.1 s.</summary>
    public static class PlayerLoop
    {
        public static readonly List<string> Lines = new List<string>();
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static List<(IEnumerator routine, int frame)> routines = new List<(IEnumerator, int)>();
        static int frame;

        /// <summary>Prints what a player would see or hear, stamped with Time.time.</summary>
        public static void Print(string text)
        {
            Lines.Add($"[{Time.time:0.0}] {text}");
            Console.WriteLine(Lines[^1]);
        }

        public static void NewScene()
        {
            foreach (GameObject gameObject in Objects.ToList())
            {
                gameObject.Kill();
            }
            routines.Clear();
            Lines.Clear();
            frame = 0;
            Time.time = 0;
        }

        /// <summary>Runs every frame up to and including Time.time + seconds.</summary>
        public static void Run(float seconds)
        {
            for (int last = (int)MathF.Round((Time.time + seconds) * 10); frame <= last; frame++)
            {
                Time.time = frame / 10f;
                List<MonoBehaviour> scripts = Objects.Where(o => o.activeInHierarchy)
                    .SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => s.enabled).ToList();
                foreach (MonoBehaviour script in scripts.Where(s => !s.started).ToList())
                {
                    script.started = true;
                    Call(script, "Start");
                }
                foreach (MonoBehaviour script in scripts.Where(s => s.started))
                {
                    Call(script, "Update");
                }
                foreach (var waiting in routines.ToList())
                {
                    if (waiting.routine.Current is WaitForSeconds wait ? Time.time >= wait.until : frame > waiting.frame)
                    {
                        routines.Remove(waiting);
                        Step(waiting.routine);
                    }
                }
            }
        }

        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((routine, frame));
            }
        }

        static void Call(MonoBehaviour script, string method)
        {
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => PlayerLoop.Print(message.ToString());
        public static void LogWarning(object message) => PlayerLoop.Print("Warning: " + message);
        public static void LogError(object message) => PlayerLoop.Print("Error: " + message);
    }

    public class WaitForSeconds
    {
        internal float until;
        public WaitForSeconds(float seconds) => until = Time.time + seconds;
    }

    public record struct Vector3(float x, float y, float z)
    {
        /// <summary>
        /// A zero vector gives NaN components here, unlike Unity, whose normalized returns a zero
        /// vector when the length is too small.
        /// </summary>
        public Vector3 normalized => this * (1 / MathF.Sqrt(x * x + y * y + z * z));
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    /// <summary>Holds its Euler angles, which is all that the scripts set.</summary>
    public record struct Quaternion(float x, float y, float z)
    {
        public static Quaternion identity => default;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(x, y, z);
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color green => new Color(0, 1, 0, 1);
        public static Color red => new Color(1, 0, 0, 1);
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        internal virtual void Kill() => destroyed = true;

        /// <summary>
        /// Destroys at once and prints a line, unlike Unity, which delays the actual destruction
        /// until after the current update loop.
        /// </summary>
        public static void Destroy(Object o)
        {
            PlayerLoop.Print(o.name + " destroyed");
            o.Kill();
        }

        /// <summary>
        /// Components are shallow-copied and references into the original hierarchy are not
        /// remapped, unlike Unity, which copies serialized fields and points references at the
        /// clone. Passing a component instead of a GameObject throws here, whereas Unity clones its
        /// object and returns the copied component.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject clone = Clone(original as GameObject, null);
            clone.name += "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            PlayerLoop.Print(clone.name + " spawned");
            return clone as T;
        }

        static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject clone = new GameObject(original.name) { activeSelf = original.activeSelf };
            clone.transform.SetParent(parent);
            clone.transform.position = original.transform.position;
            clone.transform.rotation = original.transform.rotation;
            foreach (Component component in original.components.Skip(1))
            {
                Component copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                if (copy is Animator animator)
                {
                    animator.integers = new Dictionary<string, int>(animator.integers);
                }
                clone.components.Add(copy);
            }
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, clone.transform);
            }
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;
        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.Objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Only flips the flag and prints; no OnEnable or OnDisable is called, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value != activeSelf)
            {
                activeSelf = value;
                PlayerLoop.Print(name + (value ? " shown" : " hidden"));
            }
        }

        internal IEnumerable<GameObject> WithChildren() => transform.children.SelectMany(c => c.gameObject.WithChildren()).Prepend(this);

        internal override void Kill()
        {
            foreach (GameObject gameObject in WithChildren().ToList())
            {
                gameObject.destroyed = true;
                gameObject.components.ForEach(c => c.destroyed = true);
                PlayerLoop.Objects.Remove(gameObject);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name => gameObject.name;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.WithChildren().SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Setting a position moves only this transform, unlike Unity, where setting a world
        /// position carries the children with it.
        /// </summary>
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }
        internal Transform parent { get; private set; }
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        /// <summary>
        /// The routine keeps being resumed even after its object is deactivated or destroyed,
        /// unlike Unity, which stops such coroutines. It also returns nothing, where Unity returns
        /// a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.Step(routine);
    }

    public class Animator : Behaviour
    {
        internal Dictionary<string, int> integers = new Dictionary<string, int>();
        public int GetInteger(string key) => integers.GetValueOrDefault(key);

        public void SetInteger(string key, int value)
        {
            integers[key] = value;
            PlayerLoop.Print($"{name} {key} = {value}");
        }
    }

    public class Rigidbody : Component
    {
        Vector3 speed;
        public bool isKinematic { get; set; }

        public Vector3 velocity
        {
            get => speed;
            set { speed = value; PlayerLoop.Print($"{name} velocity {value}"); }
        }
    }

    public class Light : Behaviour
    {
        Color shade;

        public Color color
        {
            get => shade;
            set { shade = value; PlayerLoop.Print($"{name} colour {value}"); }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A blank placeholder clip: no samples are held.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        /// <summary>
        /// Stays true after Play until Stop, since no clip ever ends here, unlike Unity, where it
        /// turns false when the clip finishes.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            PlayerLoop.Print($"{name} plays {clip.name}");
        }

        public void Stop()
        {
            if (isPlaying)
            {
                PlayerLoop.Print($"{name} stops {clip.name}");
            }
            isPlaying = false;
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination { get; private set; }

        public void SetDestination(Vector3 target)
        {
            destination = target;
            PlayerLoop.Print($"{name} destination {target}");
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action listeners;
            public void AddListener(Action listener) => listeners += listener;
            public void Invoke() => listeners?.Invoke();
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer
    {
    }
}

namespace Cinemachine
{
    public class CinemachineVirtualCamera : UnityEngine.MonoBehaviour
    {
    }
}
