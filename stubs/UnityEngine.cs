// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems): the host that
// runs the game's scripts. Only the members the scripts call, plus Host, through which the host program
// runs frames and clears the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 Scale(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
    }

    public struct Rect
    {
        public float width, height;
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Mathf
    {
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public enum SystemLanguage { English, Japanese, ChineseSimplified, Korean, German, French, Italian, Spanish, Portuguese, Turkish, Polish, Dutch, Unknown }

    public enum KeyCode { None, Backspace, Return, Escape, Space, A, D, J, K, L, S, W, Keypad0, Keypad1, Keypad2, Keypad3, UpArrow, DownArrow, RightArrow, LeftArrow }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime;
    }

    public static class Screen
    {
        /// <summary>
        /// Stays empty until the host fills it, unlike Unity, which lists the display's supported
        /// resolutions.
        /// </summary>
        public static Resolution[] resolutions = new Resolution[0];
        public static Resolution currentResolution;
        public static FullScreenMode fullScreenMode;

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            currentResolution = new Resolution { width = width, height = height };
            fullScreenMode = fullscreenMode;
        }
    }

    public static class Application
    {
        public static bool isPlaying => true;
        public static SystemLanguage systemLanguage = Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0], out SystemLanguage language) ? language : SystemLanguage.Unknown;
        /// <summary>
        /// A GameData folder in the temp path, unlike Unity's folder named after company and
        /// product.
        /// </summary>
        public static string persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "GameData");
    }

    /// <summary>What Unity does as the host: the scene's objects, the frame loop and coroutines.</summary>
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs one frame of dt seconds: Starts, Updates, coroutines, then tweens.</summary>
        public static void RunFrame(float dt)
        {
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Component[] live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components)
                .Where(c => c.awoken && !(c is Behaviour b && !b.enabled)).ToArray();
            foreach (Component c in live.Where(c => !c.started))
            {
                c.started = true;
                Send(c, "Start");
            }
            foreach (Component c in live.Where(c => c.started && c.gameObject.activeInHierarchy))
            {
                Send(c, "Update");
            }
            foreach (Routine r in routines.ToArray())
            {
                if (r.stopped || r.owner == null || !r.owner.gameObject.activeInHierarchy || (Time.time >= r.resumeAt && !r.Step()))
                {
                    routines.Remove(r);
                }
            }
            DG.Tweening.DOTween.Update(dt);
        }

        /// <summary>Destroys every object, coroutine and tween, so a new scene can be built.</summary>
        public static void ClearScene()
        {
            foreach (GameObject o in objects)
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            routines.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            Time.timeScale = 1f;
        }

        internal static void Send(Component c, string message)
        {
            if (!messages.TryGetValue((c.GetType(), message), out MethodInfo method))
            {
                for (Type t = c.GetType(); t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                }
                messages[(c.GetType(), message)] = method;
            }
            method?.Invoke(c, null);
        }
    }

    internal class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public float resumeAt;
        public bool stopped;

        public bool Step()
        {
            if (!body.MoveNext())
            {
                return false;
            }
            resumeAt = body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Object
    {
        internal bool destroyed;
        private string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object x, Object y) => x is null || x.destroyed ? y is null || y.destroyed : ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);

        /// <summary>
        /// Does nothing here, and ClearScene destroys such objects too, unlike Unity, which keeps
        /// them across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object =>
            Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();

        /// <summary>Copies the object with its components and children; references inside the copy point into the copy.</summary>
        public static T Instantiate<T>(T original, Transform parent = null, bool worldPositionStays = true) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject copy = source.Copy(copies);
            copy.name = source.name + "(Clone)";
            foreach (Component c in copies.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (field.GetValue(c) is Object value && copies.TryGetValue(value, out Object mapped))
                        {
                            field.SetValue(c, mapped);
                        }
                    }
                }
            }
            // Keeps the world position by default, unlike Unity, where Instantiate(original,
            // parent) keeps the original's local position under the new parent.
            if (parent != null)
            {
                copy.transform.SetParent(parent, worldPositionStays);
            }
            if (copy.activeInHierarchy)
            {
                copy.Wake();
            }
            return (T)copies[original];
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Host.objects.Add(this);
            AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component
        {
            T component = Activator.CreateInstance<T>();
            component.gameObject = this;
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            if (activeInHierarchy)
            {
                component.Wake();
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Deactivating sends no OnDisable, unlike Unity; only a change to active in hierarchy
        /// sends Awake and OnEnable, through Wake down the active children.
        /// </summary>
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy)
            {
                Wake();
            }
        }

        internal void Wake()
        {
            foreach (Component c in components.ToArray())
            {
                c.Wake();
            }
            foreach (Transform child in transform.children.ToArray().Where(child => child.gameObject.activeSelf))
            {
                child.gameObject.Wake();
            }
        }

        internal GameObject Copy(Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(name) { activeSelf = activeSelf };
            copy.components.Clear();
            copies[this] = copy;
            foreach (Component c in components)
            {
                // MemberwiseClone leaves list and array fields shared between original and copy,
                // unlike Unity, which gives the clone its own copies of serialized data; only the
                // Transform's child list is renewed below.
                var clone = (Component)c.MemberwiseCloneComponent();
                clone.gameObject = copy;
                clone.awoken = clone.started = false;
                if (clone is Transform t)
                {
                    t.parentTransform = null;
                    t.children = new List<Transform>();
                    copy.transform = t;
                }
                copy.components.Add(clone);
                copies[c] = clone;
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copies).transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// Includes components on inactive children, unlike Unity, which skips them unless asked to
        /// include inactive ones.
        /// </summary>
        public T[] GetComponentsInChildren<T>() =>
            gameObject.components.OfType<T>().Concat(transform.children.SelectMany(child => child.GetComponentsInChildren<T>())).ToArray();

        internal object MemberwiseCloneComponent() => MemberwiseClone();

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Host.Send(this, "Awake");
            }
            if (!(this is Behaviour b && !b.enabled) && gameObject.activeInHierarchy)
            {
                Host.Send(this, "OnEnable");
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;

        public Transform parent => parentTransform;

        public Vector3 position
        {
            // Adds parent positions only, ignoring rotation and scale, unlike Unity, which applies
            // the parent's full transform.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            this.parent?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
            }
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Rect rect;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so toggling it sends no OnEnable or OnDisable, unlike Unity's property;
        /// RunFrame and Wake only read it to skip disabled behaviours.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { owner = this, body = routine };
            if (r.Step())
            {
                Host.routines.Add(r);
            }
        }

        public void StopAllCoroutines() => Host.routines.Where(r => r.owner == this).ToList().ForEach(r => r.stopped = true);
    }

    public class Sprite : Object
    {
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>Perspective projection onto the screen, the camera looking along +z.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            Resolution screen = Screen.currentResolution;
            float focal = screen.height * 0.5f / (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            return new Vector3(screen.width * 0.5f + d.x * focal / d.z, screen.height * 0.5f + d.y * focal / d.z, d.z);
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class ParticleSystem : Component
    {
        Color color = Color.white;
        bool looping;
        float length = 1f;

        public struct MainModule
        {
            internal ParticleSystem system;
            public Color startColor { get => system.color; set => system.color = value; }
            public bool loop { get => system.looping; set => system.looping = value; }
            public float duration { get => system.length; set => system.length = value; }
        }

        public MainModule main => new MainModule { system = this };
        public bool isEmitting { get; private set; }

        void OnEnable() => isEmitting = true;

        /// <summary>
        /// stopBehavior is ignored and no particles are kept, so StopEmittingAndClear only stops
        /// emission here, unlike Unity, which also clears the live particles.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (ParticleSystem system in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
            {
                system.isEmitting = false;
            }
        }
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];
        public float startWidth, endWidth;
        public Color startColor, endColor;

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
    }

    public class Selectable : Behaviour
    {
        public Image image;
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition = 1f;
        public RectTransform content, viewport;
    }
}

namespace UnityEngine.EventSystems
{
    public enum MoveDirection { Left, Up, Right, Down, None }

    public class BaseEventData
    {
    }

    public interface ISelectHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public interface ISubmitHandler
    {
        void OnSubmit(BaseEventData eventData);
    }
}
