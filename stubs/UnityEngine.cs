// Stand-in for the Unity engine, not the engine itself: only the members that the game's scripts,
// the start in example/ and the tests call. Nothing is drawn, simulated or heard; the host builds
// the objects, sets the input and calls Engine.RunFrame for each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661 // objects compare with == alone, as in the engine

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in the engine, a destroyed object is false and equals null.
        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void DestroyImmediate(Object obj) => ((GameObject)obj).Destroy(true);
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (activeSelf)
                component.Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            activeSelf = value;
            // A component added while its object was inactive gets Awake on the first activation.
            if (value)
                components.ToList().ForEach(c => c.Wake());
        }

        // Messages reach active objects only.
        public void SendMessage(string methodName, object value)
        {
            if (activeSelf)
                components.ToList().ForEach(c => c.Call(methodName, value));
        }

        internal void Destroy(bool notify)
        {
            if (destroyed)
                return;
            destroyed = true;
            all.Remove(this);
            foreach (Transform child in transform.children)
                child.gameObject.Destroy(notify);
            foreach (Component component in components)
            {
                component.destroyed = true;
                if (notify && component.awoken)
                    component.Call("OnDestroy");
            }
        }

        internal bool IsKept()
        {
            for (Transform t = transform; t is not null; t = t.parent)
                if (t.gameObject.kept)
                    return true;
            return false;
        }
    }

    public class Component : Object
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
        }

        // Awake, Start, Update, OnDestroy and OnTriggerEnter are found by name.
        internal void Call(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // The routine runs to its first yield at once.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => Coroutine.running.Remove(routine);
    }

    public sealed class Coroutine
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator _routine;
        private int _frame;
        private double _until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            _routine = routine;
            running.Add(this);
        }

        // yield return null waits for the next frame, WaitForSeconds for that much frame time.
        internal bool Due => Engine.frame > _frame && Engine.time >= _until - Time.deltaTime / 2;

        internal void Step()
        {
            if (!_routine.MoveNext())
            {
                running.Remove(this);
                return;
            }
            _frame = Engine.frame;
            _until = Engine.time + ((_routine.Current as WaitForSeconds)?.seconds ?? 0);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // The host's side of the engine.
    public static class Engine
    {
        internal static int frame;
        internal static double time;

        // One frame: Start before a component's first Update, Update of the active components, then
        // the coroutines that are due. The keys that went down or up and the touches are then spent.
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            frame++;
            foreach (MonoBehaviour behaviour in GameObject.all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!behaviour || !behaviour.awoken || !behaviour.enabled || !behaviour.gameObject.activeSelf)
                    continue;
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
                behaviour.Call("Update");
            }
            foreach (Coroutine coroutine in Coroutine.running.ToList())
            {
                if (!coroutine.owner)
                    Coroutine.running.Remove(coroutine);
                else if (coroutine.Due && Coroutine.running.Contains(coroutine))
                    coroutine.Step();
            }
            Input.Down.Clear();
            Input.Up.Clear();
            Input.Touches.Clear();
        }

        // A new start of the program: no objects, routines, time, input or PlayerPrefs.
        public static void Reset()
        {
            GameObject.all.ToList().ForEach(g => g.Destroy(false));
            Coroutine.running.Clear();
            PlayerPrefs.ints.Clear();
            Input.Held.Clear();
            frame = 0;
            time = 0;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    // A portrait screen of 1000 by 2000 pixels.
    public static class Screen
    {
        public static int width => 1000;
        public static int height => 2000;
    }

    public static class Input
    {
        // Set by the host before a frame.
        public static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>(), Held = new HashSet<KeyCode>(), Up = new HashSet<KeyCode>();
        public static readonly List<Touch> Touches = new List<Touch>();

        public static int touchCount => Touches.Count;
        public static Touch GetTouch(int index) => Touches[index];
        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);
        // A key is held on the frame it goes down too.
        public static bool GetKey(KeyCode key) => Held.Contains(key) || Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Up.Contains(key);
    }

    public enum KeyCode { Space, W, A, D }

    public enum TouchPhase { Began, Ended }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform parent;

        // Nothing is rotated here, so up and right are the world's axes.
        public Vector3 up => new Vector3(0, 1, 0);
        public Vector3 right => new Vector3(1, 0, 0);

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent)
        {
            this.parent = parent;
            parent.children.Add(this);
        }
    }

    public class Collider : Component { }

    // No physics is simulated: the velocity is only stored.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Animator : Behaviour { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    // Nothing is heard: a source plays from Play until Stop.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static void SetInt(string key, int value) => ints[key] = value;
        public static int GetInt(string key) => ints.GetValueOrDefault(key);
        public static void Save() { }
    }

    public class SerializeField : Attribute { }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
}
