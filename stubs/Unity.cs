// A plain stand-in for the Unity engine, which is not rebuilt here: only the members that the
// game's scripts call, plus the host's part (scenes by name, the frame loop, input actions).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name;

        // Unity's null check: a destroyed object equals null and is false.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? (object)a == b : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object o) => Host.Doomed.Add(o);
        /// <summary>
        /// In this stub a component passed here throws InvalidCastException, while Unity keeps the
        /// component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool kept;
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Host.Objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            // Awake runs at once even on an inactive object, and OnEnable is never sent here;
            // Unity waits for an inactive object to be activated before calling Awake, and it
            // calls OnEnable.
            Host.Call(c, "Awake");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public void SetActive(bool value) => activeSelf = value;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public abstract class Collider2D : Behaviour
    {
        internal abstract bool Touches(Vector2 point, float radius);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override bool Touches(Vector2 point, float radius)
        {
            float dx = Math.Max(Math.Abs(point.x - transform.position.x) - size.x / 2, 0);
            float dy = Math.Max(Math.Abs(point.y - transform.position.y) - size.y / 2, 0);
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 point, float radius, LayerMask layerMask) =>
            Host.Objects.Where(g => g.activeSelf && (layerMask.value & 1 << g.layer) != 0)
                .SelectMany(g => g.components.OfType<Collider2D>())
                .FirstOrDefault(c => c.enabled && c.Touches(point, radius));
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color
    {
        public static Color blue;
    }

    public class Sprite : Object { }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // The editor's gizmos: nothing is drawn here.
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    // The host program's part: the scenes it can build by name, its objects and its frames.
    public static class Host
    {
        public static readonly Dictionary<string, Action> Scenes = new();
        internal static readonly List<GameObject> Objects = new();
        internal static readonly List<Object> Doomed = new();
        static readonly List<(MonoBehaviour, IEnumerator)> routines = new();

        internal static object Call(object target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);

        // One frame: Start before a script's first Update, Update on every active script, coroutines
        // resumed after a yield, then what was destroyed is removed.
        public static void Frame()
        {
            var waiting = routines.ToList();
            var scripts = Objects.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (var b in scripts.Where(b => !b.started))
            {
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine && routine.MoveNext())
                    routines.Add((b, routine));
            }
            foreach (var b in scripts)
                Call(b, "Update");
            // Whatever a routine yields, it resumes in the next frame, and only its script's
            // destruction stops it; Unity honours waits such as WaitForSeconds and also stops
            // coroutines when the object is deactivated.
            foreach (var (b, routine) in waiting)
                if (!b || !routine.MoveNext())
                    routines.Remove((b, routine));
            foreach (var o in Doomed.ToList())
                Kill(o);
            Doomed.Clear();
        }

        static void Kill(Object o)
        {
            o.destroyed = true;
            if (o is Component c)
                c.gameObject.components.Remove(c);
            else if (Objects.Remove((GameObject)o))
                ((GameObject)o).components.ForEach(k => k.destroyed = true);
        }

        // Drops every object that DontDestroyOnLoad does not keep.
        internal static void Drop() => Objects.Where(g => !g.kept).ToList().ForEach(Kill);

        // Quitting: every object goes, kept ones too, and time runs again.
        public static void Reset()
        {
            Objects.ForEach(g => g.kept = false);
            Drop();
            Doomed.Clear();
            routines.Clear();
            Time.timeScale = 1;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            // The old objects go and the new scene is built at once, inside the calling method,
            // whereas Unity completes a LoadScene in the next frame.
            Host.Drop();
            Host.Scenes[sceneName]();
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class PlayerInput : MonoBehaviour
    {
        public bool inputIsActive { get; private set; } = true;
        public void ActivateInput() => inputIsActive = true;
        public void DeactivateInput() => inputIsActive = false;

        // The host's input: action X is sent as the message OnX to every script on this object.
        public void Trigger(string action)
        {
            if (inputIsActive)
                gameObject.components.ToList().ForEach(c => Host.Call(c, "On" + action));
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.Rendering { }
namespace UnityEngine.EventSystems { }
