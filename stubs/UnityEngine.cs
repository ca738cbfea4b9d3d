// Stand-in for the Unity engine (not the engine itself): the core types that the game's scripts
// call, plus Engine, the host's part that runs the frames. Written from the scripts' own calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a GameObject is taken out here, and at once. Unity also destroys components and
        /// delays any destruction until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            (obj as GameObject)?.Remove();
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;
        internal List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            gameObject.Changed();
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        public bool activeSelf = true;
        bool live = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            if (activeInHierarchy)
                Wake(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Changed();
        }

        /// <summary>
        /// A method no component has is silently skipped here. Unity's SendMessage, with its
        /// default options, logs an error when nothing receives the message.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
                return;
            foreach (Component component in components.ToArray())
                Engine.Call(component, methodName, value);
        }

        // Calls OnEnable / OnDisable down the tree when the object's activity in the scene changed.
        internal void Changed()
        {
            bool now = activeInHierarchy;
            if (now == live)
                return;
            live = now;
            foreach (Component component in components.ToArray())
            {
                if (now)
                {
                    Wake(component);
                }
                else
                {
                    Engine.Call(component, "OnDisable");
                    (component as MonoBehaviour)?.coroutines.Clear();
                }
            }
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Changed();
        }

        static void Wake(Component component)
        {
            if (!component.awoken)
            {
                component.awoken = true;
                Engine.Call(component, "Awake");
            }
            Engine.Call(component, "OnEnable");
        }

        internal void Remove()
        {
            if (!Engine.objects.Remove(this))
                return;
            SetActive(false);
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Remove();
            foreach (Component component in components)
                Engine.Call(component, "OnDestroy");
            transform.parent?.children.Remove(transform);
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal double resumeAt;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Component
    {
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            coroutines.Remove(coroutine);
        }

        // Runs the coroutine to its next yield; a WaitForSeconds holds it for that much game time.
        internal void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
                coroutines.Remove(coroutine);
            else if (coroutine.routine.Current is WaitForSeconds wait)
                coroutine.resumeAt = Engine.time + wait.seconds;
        }
    }

    /// <summary>
    /// The host's part of the engine: the scene's objects and the frames that run them.
    /// </summary>
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        internal static int frame;
        internal static double time => frame * (double)Time.deltaTime;

        // One frame: Start for new components, FixedUpdate, Update, then the coroutines.
        public static void Frame()
        {
            frame++;
            GameObject[] live = objects.ToArray();
            foreach (string step in new[] { "Start", "FixedUpdate", "Update", "coroutines" })
            {
                foreach (GameObject go in live)
                {
                    foreach (Component component in go.components.ToArray())
                    {
                        if (!go.activeInHierarchy)
                            break;
                        if (step == "coroutines")
                            RunCoroutines(component as MonoBehaviour);
                        else if (step == "Start" && !component.started)
                        {
                            component.started = true;
                            Call(component, step);
                        }
                        else if (step != "Start" && component.started)
                            Call(component, step);
                    }
                }
            }
        }

        static void RunCoroutines(MonoBehaviour behaviour)
        {
            if (behaviour == null)
                return;
            foreach (Coroutine coroutine in behaviour.coroutines.ToArray())
            {
                if (behaviour.coroutines.Contains(coroutine) && time >= coroutine.resumeAt - 1e-6)
                    behaviour.Step(coroutine);
            }
        }

        public static void Advance(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
                Frame();
        }

        // Takes every object out of the scene, for a fresh start.
        public static void Clear()
        {
            foreach (GameObject go in objects.ToArray())
                go.Remove();
        }

        // The scripts' message methods are private, so they are called by name.
        internal static void Call(object target, string method, object value = null)
        {
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
                info.Invoke(target, BindingFlags.DoNotWrapExceptions, null, info.GetParameters().Length == 1 ? new[] { value } : null, null);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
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
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Log10(float f) => (float)Math.Log10(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s a frame here, while Unity's varies from frame to frame; so one second of
        /// game time is always 50 frames.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    /// <summary>
    /// Typed values by key; Save writes them to a file beside the program, read at the next start.
    /// </summary>
    public static class PlayerPrefs
    {
        static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, object> values = Load();

        static Dictionary<string, object> Load()
        {
            Dictionary<string, object> loaded = new Dictionary<string, object>();
            if (!File.Exists(file))
                return loaded;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] part = line.Split('\t', 3);
                loaded[part[0]] = part[1] == "i" ? int.Parse(part[2]) : part[1] == "f" ? float.Parse(part[2], CultureInfo.InvariantCulture) : part[2];
            }
            return loaded;
        }

        public static void Save()
        {
            File.WriteAllLines(file, values.Select(pair => pair.Key + "\t" + (pair.Value is int ? "i" : pair.Value is float ? "f" : "s") + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object value) && value is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
    }

    public class UnityEvent<T>
    {
        List<Action<T>> listeners = new List<Action<T>>();

        public void AddListener(Action<T> call) => listeners.Add(call);
        public void RemoveListener(Action<T> call) => listeners.Remove(call);

        public void Invoke(T value)
        {
            foreach (Action<T> call in listeners.ToArray())
                call(value);
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// No physics runs in this stub: linearVelocity changes only when code sets it. Unity's
    /// Rigidbody2D applies gravity and collisions to it.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
    }

    public class Animator : Component
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    /// <summary>
    /// The speakers' stand-in: prints each clip it plays.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool playOnAwake = true;
        public Audio.AudioMixerGroup outputAudioMixerGroup;

        public void Play() => PlayOneShot(clip);
        public void PlayOneShot(AudioClip played) => Console.WriteLine("Sound: " + played + " at volume " + volume + (outputAudioMixerGroup == null ? "" : " via " + outputAudioMixerGroup));
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }
}
