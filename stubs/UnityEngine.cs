// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI), which can't be had here.
// Only the members that src/ and example/ call: objects, scenes, frames, messages, invokes,
// coroutines, input and prefs. No rendering and no real sound. StandIn holds the calls that
// only the host makes.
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
        internal bool destroyed;
        internal bool kept;

        internal virtual bool Gone => this.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.Gone;
            bool bNull = (object)b == null || b.Gone;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object obj) => obj != null;

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Unity removes the object after the current frame's updates; here the flag is set at
        /// once, so the object compares equal to null immediately. Destroying a component here does
        /// nothing, since a component's Gone reads only its GameObject; Unity removes the
        /// component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            target.kept = true;
        }

        /// <summary>
        /// Unity copies any Object together with its children. Here the original must be a
        /// GameObject or the cast throws, components get shallow member copies, and the rotation is
        /// ignored.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.components.Clear();
            foreach (Component component in source.components)
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return StandIn.Live().SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject starts with a RectTransform, where Unity gives objects outside UI a
            // plain Transform.
            this.AddComponent<RectTransform>();
            StandIn.objects.Add(this);
        }

        public Transform transform => (Transform)this.components[0];

        public bool activeSelf => this.active;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            this.components.Add(component);
            return component;
        }

        public T GetComponent<T>() => this.components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            this.active = value;
        }

        public static GameObject Find(string name) => StandIn.Live().FirstOrDefault(o => o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject;

        internal override bool Gone => this.gameObject.Gone;

        public Transform transform => this.gameObject.transform;

        public T GetComponent<T>() => this.gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class RectTransform : Transform
    {
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            this.InvokeRepeating(methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            StandIn.invokes.Add(new StandIn.Invocation { Target = this, Method = methodName, Due = StandIn.time + time, Rate = repeatRate });
        }

        /// <summary>
        /// As in Unity, the routine runs to its first yield at once. But what it yields is ignored:
        /// each later frame takes one step, so any yield lasts one frame, where Unity honours waits
        /// such as WaitForSeconds.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                StandIn.coroutines.Add((this, routine));
            }
        }

        // Calls a message without parameters, found whether private or public.
        internal void Send(string message)
        {
            MethodInfo method = this.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            StandIn.Guard(() => method?.Invoke(this, null));
        }
    }

    // The host's side of the engine: frames, input, prefabs and a new run. Not in Unity.
    public static class StandIn
    {
        internal class Invocation
        {
            public MonoBehaviour Target;
            public string Method;
            public double Due;
            public float Rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(MonoBehaviour Owner, IEnumerator Routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        internal static double time;
        internal static string levelToLoad;

        // Builds the scene of the given name when Application.LoadLevel opens it.
        public static Action<string> BuildScene;

        // Like the engine, logs what a script throws and goes on.
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception thrown = e is TargetInvocationException ? e.InnerException : e;
                Debug.Log(thrown.GetType().Name + ": " + thrown.Message);
            }
        }

        internal static List<GameObject> Live() => objects.Where(o => o.active && !o.destroyed).ToList();

        // Keeps a GameObject out of the scene, as a prefab: never updated, never found.
        public static void Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
        }

        // A key pressed and released: GetKeyDown and GetKeyUp are true for the next frame.
        public static void Press(KeyCode key)
        {
            Input.keys.Add(key);
        }

        // A touch, a click: seen for the next frame.
        public static void Tap()
        {
            Input.tapped = true;
        }

        // Starts a new run: an empty scene, no prefs, no ads, no purchases.
        public static void Reset()
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            nextFrame.Clear();
            levelToLoad = null;
            PlayerPrefs.DeleteAll();
            AudioListener.pause = false;
            AdMobAndroid.Reset();
            GoogleIAB.Reset();
        }

        // Runs one frame: Start, then the input of this frame (a button's click), Update, invokes,
        // coroutines; at its end destroyed objects leave and a level that was asked for is built.
        public static void Frame(float deltaTime, Action input = null)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            List<Action> later = nextFrame.ToList();
            nextFrame.Clear();
            later.ForEach(Guard);
            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            if (input != null)
            {
                Guard(input);
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b))
            {
                behaviour.Send("Update");
            }
            foreach (Invocation invocation in invokes.ToList())
            {
                if (!invocation.Target)
                {
                    invokes.Remove(invocation);
                }
                else if (invocation.Due <= time)
                {
                    invocation.Target.Send(invocation.Method);
                    invocation.Due += invocation.Rate;
                    if (invocation.Rate <= 0)
                    {
                        invokes.Remove(invocation);
                    }
                }
            }
            foreach ((MonoBehaviour Owner, IEnumerator Routine) coroutine in coroutines.ToList())
            {
                if (!coroutine.Owner || !coroutine.Routine.MoveNext())
                {
                    coroutines.Remove(coroutine);
                }
            }
            Input.keys.Clear();
            Input.tapped = false;
            if (levelToLoad != null)
            {
                objects.Where(o => !o.kept).ToList().ForEach(o => o.destroyed = true);
                Application.loadedLevelName = levelToLoad;
                levelToLoad = null;
                BuildScene(Application.loadedLevelName);
            }
            objects.RemoveAll(o => o.destroyed);
        }
    }

    public static class Application
    {
        public static string loadedLevelName;

        public static void LoadLevel(string name)
        {
            StandIn.levelToLoad = name;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL: " + url);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static bool operator ==(Vector3 a, Vector3 b) => Distance(a, b) < 1e-5f;

        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override bool Equals(object other) => other is Vector3 v && this == v;

        public override int GetHashCode() => (this.x, this.y, this.z).GetHashCode();

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Screen
    {
        public static int width;
        public static int height;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;

        /// <summary>
        /// This takes the first live camera whatever its tag; Unity's Camera.main needs the
        /// MainCamera tag.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();

        // An orthographic camera at its transform, with the screen's aspect.
        public Vector3 ViewportToWorldPoint(Vector3 point)
        {
            float height = this.orthographicSize * 2;
            float width = height * Screen.width / Screen.height;
            Vector3 centre = this.transform.position;
            return new Vector3(centre.x + (point.x - 0.5f) * width, centre.y + (point.y - 0.5f) * height, centre.z + point.z);
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);

        // A sprite one unit wide, times the scale.
        public Bounds bounds => new Bounds { size = new Vector3(this.transform.localScale.x, this.transform.localScale.y) };
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class AudioSource : Component
    {
        public void Play()
        {
            if (!AudioListener.pause)
            {
                Console.WriteLine("Sound: " + this.gameObject.name);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum KeyCode
    {
        A,
        D,
        S,
        Space,
        Escape
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool tapped;

        public static int touchCount => tapped ? 1 : 0;

        /// <summary>
        /// GetKeyDown and GetKeyUp are both true in the same frame for one press, where Unity
        /// reports them on separate frames.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        public static bool GetKeyUp(KeyCode key) => keys.Contains(key);

        /// <summary>
        /// The button number is ignored: any button reads as held in the frame after a tap, unlike
        /// Unity, which tells buttons apart.
        /// </summary>
        public static bool GetMouseButton(int button) => tapped;
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}
