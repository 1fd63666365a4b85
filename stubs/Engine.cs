// Stand-in for the Unity engine, which no registry serves: objects, components, their life cycle,
// scaled time with Invoke and coroutines, and the host calls that example/ and tests use to run frames.
// Written from what the game's scripts call; not the engine's own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    /// <summary>
    /// Header text and range limits are dropped in this stub, whereas Unity's attributes keep them
    /// in public header, min and max fields.
    /// </summary>
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }

    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => $"{name} ({GetType().Name})";

        /// <summary>
        /// Only a queued GameObject is ever destroyed here, since DestroyNow skips anything else.
        /// Destroy on a component therefore leaves it in place, unlike Unity, which removes that
        /// component at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => EngineHost.toDestroy.Add(obj);
        /// <summary>
        /// Does nothing in this stub; Unity moves the object to a scene that outlives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
        public static T FindObjectOfType<T>() where T : Object => EngineHost.Live<T>().FirstOrDefault();
    }

    public class ScriptableObject : Object { }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal readonly List<Component> components = new();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            EngineHost.objects.Add(this);
        }

        public bool CompareTag(string other) => tag == other;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
        public static GameObject Find(string name) => EngineHost.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            EngineHost.SerializerDefaults(component);
            if (activeInHierarchy) EngineHost.Wake(new List<Component> { component });
            return component;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive == activeInHierarchy) return;
            var affected = ActiveTree().SelectMany(g => g.components).ToList();
            if (value) EngineHost.Wake(affected);
            else foreach (var c in affected) if (c.awake && c is Behaviour { enabled: true }) EngineHost.Send(c, "OnDisable");
        }

        internal IEnumerable<GameObject> ActiveTree() =>
            transform.children.Where(t => t.gameObject.activeSelf).SelectMany(t => t.gameObject.ActiveTree()).Prepend(this);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal bool awake, started;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awake && gameObject.activeInHierarchy) EngineHost.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => EngineHost.Schedule(this, time, () => EngineHost.Send(this, methodName), methodName);
        public void CancelInvoke(string methodName) => EngineHost.Cancel(this, methodName);
        /// <summary>
        /// Nothing is returned here, and a coroutine keeps running after its GameObject is
        /// deactivated, ending only when the owner is destroyed. Unity returns a Coroutine and
        /// stops coroutines when the object is deactivated.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => EngineHost.Resume(this, routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>
        /// Transforms here have no scale, so position only combines the parent's rotation and
        /// offset, while Unity also applies the parent's scale.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Reparenting sends no OnEnable or OnDisable here, even when the object moves under an
        /// inactive parent, unlike Unity.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }
    }

    /// <summary>
    /// The host's side of the engine, for example/ and tests: runs frames, sets input, clicks, and
    /// starts afresh.
    /// </summary>
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Object> toDestroy = new();
        private static readonly List<(MonoBehaviour owner, float due, int frame, Action action, string name)> waits = new();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        private static HashSet<(Collider, Collider)> overlaps = new();
        private static int frame;

        /// <summary>Each sound played, as the line it printed.</summary>
        public static readonly List<string> Played = new();

        public static List<T> Live<T>() => objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components)
            .OfType<T>().Where(c => c is not Behaviour b || b.enabled).ToList();

        public static void Run(float seconds, float step = 0.02f)
        {
            for (float t = 0; t < seconds - step / 2; t += step) Frame(step);
        }

        public static void Frame(float step = 0.02f)
        {
            frame++;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            // Start is sent only at the top of a frame. A behaviour added during FixedUpdate or a
            // trigger message therefore gets its first Update before its Start, which Unity does
            // not allow.
            Each("Start", c => !c.started && (c.started = true));
            // FixedUpdate runs exactly once per frame whatever fixedDeltaTime and the step are,
            // whereas Unity runs it zero or more times per frame to keep a fixed step.
            Each("FixedUpdate");
            Physics.Triggers(ref overlaps);
            Each("Update");
            foreach (var wait in waits.ToList())
            {
                if (wait.frame == frame || wait.due > Time.time) continue;
                waits.Remove(wait);
                if (wait.owner != null) wait.action();
            }
            GUILayout.drawn.Clear();
            Each("OnGUI");
            GUILayout.clicked = null;
            foreach (var obj in toDestroy.ToList()) DestroyNow(obj);
            toDestroy.Clear();
            Input.previous = new HashSet<KeyCode>(Input.held);
            Input.axes.Clear();
        }

        public static void Hold(params KeyCode[] keys) => Input.held = new HashSet<KeyCode>(keys);
        public static void SetAxis(string axis, float value) => Input.axes[axis] = value;

        /// <summary>Holds the keys for that long, one frame when 0, then lets go for a frame.</summary>
        public static void Press(float seconds, params KeyCode[] keys)
        {
            Hold(keys);
            if (seconds > 0) Run(seconds); else Frame();
            Hold();
            Frame();
        }

        /// <summary>Clicks the active Button of that name, or else the GUILayout button with that label in the next frame.</summary>
        public static void Click(string label)
        {
            var button = Live<UI.Button>().FirstOrDefault(b => b.name == label);
            if (button != null) button.onClick.Invoke();
            else GUILayout.clicked = label;
        }

        public static void Quit() => Each("OnApplicationQuit");

        /// <summary>Destroys everything and puts time, input and devices back.</summary>
        public static void Reset()
        {
            foreach (var root in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(root);
            objects.Clear(); toDestroy.Clear(); waits.Clear(); overlaps.Clear(); Played.Clear();
            frame = 0;
            Time.time = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f;
            Input.held.Clear(); Input.previous.Clear(); Input.axes.Clear();
            Screen.width = 1920; Screen.height = 1080; Screen.fullScreen = true;
            QualitySettings.SetQualityLevel(2);
            Cursor.lockState = CursorLockMode.None; Cursor.visible = true;
            RenderSettings.skybox = null; RenderSettings.ambientMode = Rendering.AmbientMode.Trilight;
            DynamicGI.updates = 0;
            Shader.globals.Clear();
            GUILayout.drawn.Clear(); GUILayout.clicked = null;
        }

        private static void Each(string message, Func<Component, bool> only = null)
        {
            foreach (var c in Live<Behaviour>())
                if (!c.destroyed && c.gameObject.activeInHierarchy && c.enabled && (only == null || only(c))) Send(c, message);
        }

        internal static void Send(Component component, string message, params object[] args)
        {
            if (!methods.TryGetValue((component.GetType(), message), out var method))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (var type = component.GetType(); type != null && method == null; type = type.BaseType)
                    method = type.GetMethod(message, flags);
                methods[(component.GetType(), message)] = method;
            }
            try { method?.Invoke(component, method.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.Write(e.InnerException.ToString(), LogType.Exception); }
        }

        // Awake for every component that has not had it, then OnEnable for the enabled ones.
        internal static void Wake(List<Component> components)
        {
            foreach (var c in components.Where(c => !c.awake).ToList())
            {
                c.awake = true;
                Send(c, "Awake");
            }
            foreach (var c in components)
                if (c is Behaviour { enabled: true } && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
        }

        // Serialized fields left null are made empty, as the engine's serializer leaves them.
        internal static void SerializerDefaults(Component component)
        {
            for (var type = component.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type t = field.FieldType;
                    if (!(field.IsPublic || field.IsDefined(typeof(SerializeField))) || field.GetValue(component) != null) continue;
                    if (t.IsArray) field.SetValue(component, Array.CreateInstance(t.GetElementType(), 0));
                    else if (t == typeof(string)) field.SetValue(component, "");
                    else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute)))
                        field.SetValue(component, Activator.CreateInstance(t));
                }
        }

        internal static void Schedule(MonoBehaviour owner, float delay, Action action, string name = null) => waits.Add((owner, Time.time + delay, frame, action, name));
        internal static void Cancel(MonoBehaviour owner, string name) => waits.RemoveAll(wait => wait.owner == owner && wait.name == name);

        // Runs a coroutine up to its next yield: null waits a frame, WaitForSeconds waits in scaled time.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                Schedule(owner, routine.Current is WaitForSeconds wait ? wait.seconds : 0f, () => Resume(owner, routine));
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed || obj is not GameObject root) return;
            var all = new List<GameObject>();
            void Collect(GameObject g) { all.Add(g); foreach (var child in g.transform.children) Collect(child.gameObject); }
            Collect(root);
            foreach (var g in all)
            {
                bool active = g.activeInHierarchy;
                foreach (var c in g.components.Where(c => c.awake))
                {
                    if (active && c is Behaviour { enabled: true }) Send(c, "OnDisable");
                    Send(c, "OnDestroy");
                }
            }
            foreach (var g in all)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                objects.Remove(g);
            }
            root.transform.parent?.children.Remove(root.transform);
        }
    }
}
