// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts call. There is no
// frame loop: the host moves the clock with Time.Advance, which runs Start calls, invokes, coroutines and tweens.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // A copy of the object with its components and children; public references inside it point at the copy's own parts.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copies = new Dictionary<object, object>();
            GameObject copy = original.Copy(parent, copies);
            // Only public fields are remapped to the copy's parts; Unity remaps serialized private
            // fields as well.
            foreach (Component component in copies.Values.OfType<Component>())
                foreach (FieldInfo field in component.GetType().GetFields())
                    if (field.GetValue(component) is Object value && copies.TryGetValue(value, out object own))
                        field.SetValue(component, own);
            foreach (MonoBehaviour behaviour in copies.Values.OfType<MonoBehaviour>())
                behaviour.Awaken();
            return copy;
        }

        /// <summary>
        /// Destruction happens at once and detaches the object; Unity destroys at the end of the
        /// frame.
        /// </summary>
        public static void Destroy(GameObject gameObject)
        {
            gameObject.transform.parent = null;
            gameObject.Destroyed();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            scene.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// Only flips the flag; Unity would also call OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            (component as MonoBehaviour)?.Awaken();
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        /// <summary>
        /// A method name that no behaviour has passes silently, where Unity's default options log
        /// an error.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Call(methodName);
        }

        internal GameObject Copy(Transform parent, Dictionary<object, object> copies)
        {
            var copy = new GameObject(name) { activeSelf = activeSelf };
            copies[this] = copy;
            copy.transform.parent = parent;
            copy.transform.position = transform.position;
            foreach (Component component in components)
            {
                Component own = component.Clone();
                own.gameObject = copy;
                copy.components.Add(own);
                copies[component] = own;
            }
            foreach (Transform child in transform.children.ToList())
                child.gameObject.Copy(copy.transform, copies);
            return copy;
        }

        internal void Destroyed()
        {
            if (destroyed)
                return;
            destroyed = true;
            scene.Remove(this);
            foreach (Transform child in transform.children)
                child.gameObject.Destroyed();
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>())
                behaviour.Call("OnDestroy");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal object Call(string methodName) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);

        /// <summary>
        /// Awake runs even on an inactive object, which Unity leaves until the object is activated;
        /// Start is queued for the next Time.Advance rather than the next frame.
        /// </summary>
        internal void Awaken()
        {
            Call("Awake");
            Time.starting.Add(this);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Time.Schedule(time, gameObject, () =>
            {
                InvokeRepeating(methodName, repeatRate, repeatRate);
                Call(methodName);
            }, this, methodName);
        }

        public void CancelInvoke(string methodName) { Time.Cancel(this, methodName); }

        public void StartCoroutine(string methodName) { Step((IEnumerator)Call(methodName)); }

        void Step(IEnumerator routine)
        {
            // A yield other than WaitForSeconds resumes at the same clock time, not a frame later
            // as in Unity.
            if (routine.MoveNext())
                Time.Schedule((routine.Current as WaitForSeconds)?.seconds ?? 0f, gameObject, () => Step(routine));
        }
    }

    public static class Time
    {
        record Timer(float due, GameObject owner, Action run, MonoBehaviour caller, string methodName);

        static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();

        public static float time;

        internal static void Schedule(float delay, GameObject owner, Action run, MonoBehaviour caller = null, string methodName = null)
        {
            timers.Add(new Timer(time + delay, owner, run, caller, methodName));
        }

        internal static void Cancel(MonoBehaviour caller, string methodName)
        {
            timers.RemoveAll(t => t.caller == caller && t.methodName == methodName);
        }

        internal static void Clear()
        {
            timers.Clear();
            starting.Clear();
        }

        // Not in Unity: the host moves the clock, and what falls due runs in time order, each Start first.
        public static void Advance(float seconds)
        {
            float end = time + seconds;
            while (true)
            {
                MonoBehaviour behaviour;
                while ((behaviour = starting.FirstOrDefault(b => b.gameObject.activeSelf && !b.gameObject.destroyed)) != null)
                {
                    starting.Remove(behaviour);
                    behaviour.Call("Start");
                }
                Timer timer = timers.Where(t => t.due <= end).OrderBy(t => t.due).FirstOrDefault();
                if (timer == null)
                    break;
                timers.Remove(timer);
                time = timer.due;
                if (!timer.owner.destroyed)
                    timer.run();
            }
            time = end;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Resources
    {
        // The game's sound files are missing art: each load is a blank clip named by its path.
        public static Object Load(string path) => new AudioClip { name = path };
    }

    public class AudioClip : Object { }

    // The speaker: what plays is written to the console.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public float volume = 1f;

        public void Play() { Console.WriteLine("Playing " + clip.name); }
        public void PlayOneShot(AudioClip oneShot) { Console.WriteLine("Playing " + oneShot.name); }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Ends the scene that runs; the host then builds the new one, as example/Scene.cs does.
        public static void LoadScene(string sceneName)
        {
            // Everything ends at once, pending Starts and timers too, where Unity completes the
            // load in the next frame.
            foreach (GameObject gameObject in GameObject.scene.ToList())
                gameObject.Destroyed();
            Time.Clear();
        }
    }
}
