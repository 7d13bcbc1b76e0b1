// Stand-in for the Unity engine: the members that the game's scripts call, and the host's part
// (Engine) with which the start and the tests register scenes, run frames and press keys.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using Heyzap;
using UnityEngine.Advertisements;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        /// <summary>Copies a GameObject and its components, with their field values, into the loaded scene.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be cloned here: a component original gives null and throws,
            // while Unity clones the component's GameObject and returns the copy's component.
            GameObject source = original as GameObject;
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag, active = source.active };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component c in source.components)
            {
                // Each component is a shallow copy, so fields that point at objects inside the
                // source keep pointing at them; Unity redirects such references to the clones.
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
            }
            Engine.Wake(copy);
            return copy as T;
        }

        public static void Destroy(Object obj)
        {
            // The object is gone at once here, whereas Unity destroys it only after the current
            // frame's updates.
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                Engine.objects.Remove(go);
                foreach (Component c in go.components) c.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.Active.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c is not null);
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Null when no tag is set, where Unity gives "Untagged".
        /// </summary>
        public string tag;
        internal bool active = true, kept;
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform = new Transform();

        /// <summary>A new object stands in the loaded scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        public void SetActive(bool value)
        {
            active = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public static GameObject Find(string name) => Engine.Active.FirstOrDefault(o => o.name == name);
        /// <summary>
        /// An undefined tag just finds nothing here, where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Active.FirstOrDefault(o => o.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active.Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Engine.time + time, repeat = repeatRate });
        /// <summary>The stand-in runs no coroutines, so there is none to stop.</summary>
        public void StopAllCoroutines() { }
        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform
    {
        public Vector3 position;
        public Quaternion rotation;
        /// <summary>
        /// Moves along world axes; Unity's Translate with no Space argument moves along the
        /// object's own rotated axes.
        /// </summary>
        public void Translate(Vector3 translation) => position = position + translation;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static float Distance(Vector3 a, Vector3 b) =>
            (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
    }

    public struct Quaternion { }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetString(string key, string value) => values[key] = value;
        /// <summary>The values live in memory only, so there is nothing to write.</summary>
        public static void Save() { }
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        /// <summary>The game's own platform.</summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string loadedLevelName { get; internal set; }
        public static int loadedLevel { get; internal set; }
        public static void LoadLevel(string name) => Engine.Load(name);
        public static void LoadLevel(int index) => Engine.Load(Engine.sceneNames[index]);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keyDown == key;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum RigidbodyConstraints { FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    /// <summary>
    /// The host's part of the engine: scenes by name in build order, frames, keys, and the ad
    /// callbacks that wait for the next frame.
    /// </summary>
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float repeat;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<string> sceneNames = new List<string>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static List<Action> pending = new List<Action>();
        internal static double time;
        internal static KeyCode? keyDown;
        static KeyCode? nextKey;
        static bool loading;

        internal static IEnumerable<GameObject> Active => objects.Where(o => o.active);

        /// <summary>The objects of the loaded scene and the kept ones.</summary>
        public static IEnumerable<GameObject> Objects => objects.ToList();

        public static void AddScene(string name, Action build)
        {
            sceneNames.Add(name);
            builders[name] = build;
        }

        /// <summary>Takes the object out of the scene, as a prefab among the assets.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            objects.Remove(go);
            return go;
        }

        public static void Press(KeyCode key) => nextKey = key;

        internal static void Later(Action action) => pending.Add(action);

        internal static void Load(string name)
        {
            Application.loadedLevelName = name;
            Application.loadedLevel = sceneNames.IndexOf(name);
            foreach (GameObject go in objects.Where(o => !o.kept).ToList()) Object.Destroy(go);
            loading = true;
            builders[name]();
            loading = false;
            foreach (GameObject go in objects.ToList()) Wake(go);
        }

        internal static void Wake(GameObject go)
        {
            if (loading || !go.active || !objects.Contains(go)) return;
            foreach (Component c in go.components.ToList())
                if (!c.awoken && !c.destroyed)
                {
                    c.awoken = true;
                    Call(c, "Awake");
                }
        }

        /// <summary>One frame: waiting ad callbacks, then Start, Update and the invokes that are due.</summary>
        public static void Frame(float step)
        {
            keyDown = nextKey;
            nextKey = null;
            Time.deltaTime = step * Time.timeScale;
            time += Time.deltaTime;
            List<Action> waiting = pending;
            pending = new List<Action>();
            foreach (Action a in waiting) a();
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started).ToList())
                if (Runs(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (MonoBehaviour b in Behaviours().ToList())
                if (Runs(b)) Call(b, "Update");
            foreach (Invocation i in invokes.ToList())
            {
                if (i.target.destroyed) invokes.Remove(i);
                else if (i.due <= time)
                {
                    if (i.repeat > 0) i.due += i.repeat;
                    else invokes.Remove(i);
                    Call(i.target, i.method);
                }
            }
            keyDown = null;
        }

        /// <summary>No objects, scenes or saved values left, and the stand-ins' statics as new.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) Object.Destroy(go);
            sceneNames.Clear();
            builders.Clear();
            invokes.Clear();
            pending.Clear();
            PlayerPrefs.values.Clear();
            time = 0;
            nextKey = null;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            Advertisement.Reset();
            HeyzapAds.publisherId = null;
            HZInterstitialAd.available = false;
            RewardBasedVideoAd.instance = null;
        }

        static IEnumerable<MonoBehaviour> Behaviours() => objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>());

        static bool Runs(Behaviour b) => !b.destroyed && b.awoken && b.enabled && b.gameObject.active;

        internal static void Call(object target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene is replaced at once, within the call, while Unity finishes a LoadScene only in
        /// the next frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
    }
}
