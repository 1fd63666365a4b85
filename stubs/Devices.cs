// Stand-in for the Unity engine's physics, devices, immediate GUI, events, UI, rendering, playables and
// TextMesh Pro: plain versions that keep what is set on them, written from what the game's scripts
// call; not the engine's own code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    /// <summary>Every collider is an axis-aligned box of size around the transform's position plus center.</summary>
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center, size = Vector3.one;
        /// <summary>
        /// Boxes here ignore the transform's rotation and scale and exist on any Collider, while in
        /// Unity a BoxCollider turns and scales with its transform.
        /// </summary>
        internal float Min(int axis) => (transform.position + center)[axis] - size[axis] / 2;
        internal float Max(int axis) => (transform.position + center)[axis] + size[axis] / 2;
    }

    public class BoxCollider : Collider { }

    public class CharacterController : Collider
    {
        /// <summary>
        /// Move just adds the motion and returns nothing here; Unity's CharacterController.Move
        /// stops against colliders and returns collision flags.
        /// </summary>
        public void Move(Vector3 motion) => transform.position += motion;
    }

    public static class Physics
    {
        /// <summary>The nearest collider within maxDistance; a ray that starts inside a collider does not hit it.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            foreach (var collider in EngineHost.Live<Collider>())
            {
                float near = 0, far = maxDistance;
                bool inside = true;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i], min = collider.Min(i), max = collider.Max(i);
                    inside &= o > min && o < max;
                    if (MathF.Abs(d) < 1e-6f) { if (o < min || o > max) far = -1; continue; }
                    float t1 = (min - o) / d, t2 = (max - o) / d;
                    near = MathF.Max(near, MathF.Min(t1, t2));
                    far = MathF.Min(far, MathF.Max(t1, t2));
                }
                if (!inside && near <= far)
                {
                    hitInfo.collider = collider;
                    maxDistance = near;
                }
            }
            return hitInfo.collider != null;
        }

        // A trigger collider gets OnTriggerEnter once when a non-trigger collider starts to overlap it.
        internal static void Triggers(ref HashSet<(Collider, Collider)> overlaps)
        {
            var colliders = EngineHost.Live<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var trigger in colliders.Where(c => c.isTrigger))
                foreach (var other in colliders.Where(c => !c.isTrigger && Enumerable.Range(0, 3).All(i => c.Min(i) < trigger.Max(i) && trigger.Min(i) < c.Max(i))))
                {
                    now.Add((trigger, other));
                    if (!overlaps.Contains((trigger, other)))
                        foreach (var component in trigger.gameObject.components.ToList()) EngineHost.Send(component, "OnTriggerEnter", other);
                }
            overlaps = now;
        }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static bool fullScreen = true;
        /// <summary>
        /// A fixed list of three resolutions here; Unity lists the modes the display supports.
        /// </summary>
        public static Resolution[] resolutions => new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1600, height = 900 }, new Resolution { width = 1920, height = 1080 } };
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width; Screen.height = height; fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        private static int level = 2;
        public static string[] names => new[] { "Low", "Medium", "High" };
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class Texture2D : Object { }
    public class Material : Object { }
    public class Gradient { }

    public class AudioSource : Behaviour
    {
        public float volume = 1f, pitch = 1f, spatialBlend;
        public AudioClip clip;
        public void Play() => PlayOneShot(clip);
        public void PlayOneShot(AudioClip shot)
        {
            string line = $"sound {shot?.name} volume {volume:0.###} pitch {pitch:0.###}";
            EngineHost.Played.Add(line);
            Console.WriteLine(line);
        }
    }

    public class Animator : Behaviour
    {
        public readonly List<string> setTriggers = new();
        public void SetTrigger(string name) => setTriggers.Add(name);
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Rendering.AmbientMode ambientMode = Rendering.AmbientMode.Trilight;
    }

    public static class DynamicGI
    {
        public static int updates;
        public static void UpdateEnvironment() => updates++;
    }

    public static class Shader
    {
        internal static readonly Dictionary<string, float> globals = new();
        public static void SetGlobalFloat(string name, float value) => globals[name] = value;
        public static float GetGlobalFloat(string name) => globals.GetValueOrDefault(name);
    }

    public class GUILayoutOption { }

    /// <summary>Keeps what OnGUI drew in this frame; a button answers true in the frame the host clicks its label.</summary>
    public static class GUILayout
    {
        public static readonly List<string> drawn = new();
        internal static string clicked;
        public static void BeginArea(Rect area) { }
        public static void EndArea() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static Vector2 BeginScrollView(Vector2 position) => position;
        public static void EndScrollView() { }
        public static GUILayoutOption Width(float width) => new();
        public static void Label(string text) => drawn.Add(text);
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            drawn.Add($"[{text}]");
            return text == clicked;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke() => listeners.ToList().ForEach(call => call());
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) => listeners.ToList().ForEach(call => call(arg0));
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new(1, 1, 1, 1);
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new();
    }

    public class Slider : Behaviour
    {
        private float current;
        public UnityEvent<float> onValueChanged = new();
        /// <summary>
        /// Any float is kept here; Unity's Slider clamps value to minValue..maxValue, 0 to 1 by
        /// default.
        /// </summary>
        public float value { get => current; set { if (current != value) onValueChanged.Invoke(current = value); } }
    }

    public class Toggle : Behaviour
    {
        private bool current;
        public UnityEvent<bool> onValueChanged = new();
        public bool isOn { get => current; set { if (current != value) onValueChanged.Invoke(current = value); } }
    }
}

namespace UnityEngine.Rendering
{
    public enum AmbientMode { Skybox, Trilight, Flat }
    public class VolumeProfile : ScriptableObject { }
    public class Volume : Behaviour { public VolumeProfile profile; }
}

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public class Playable
    {
        private double speed = 1;
        public double GetSpeed() => speed;
        public void SetSpeed(double value) => speed = value;
    }

    public class PlayableGraph
    {
        private readonly Playable root = new();
        public Playable GetRootPlayable(int index) => root;
    }

    /// <summary>Time runs at the root playable's speed while playing and stops at the duration.</summary>
    public class PlayableDirector : Behaviour
    {
        public double time, duration;
        public PlayState state { get; private set; }
        public PlayableGraph playableGraph { get; } = new();
        public void Play() => state = PlayState.Playing;

        private void Update()
        {
            if (state != PlayState.Playing) return;
            time += Time.deltaTime * playableGraph.GetRootPlayable(0).GetSpeed();
            if (time >= duration)
            {
                time = duration;
                state = PlayState.Paused;
            }
        }
    }
}

namespace TMPro
{
    using UnityEngine;
    using UnityEngine.Events;

    public class TMP_Text : Behaviour { public string text = ""; }
    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : Behaviour
    {
        public class OptionData { public string text; }
        private int current;
        public List<OptionData> options = new();
        public UnityEvent<int> onValueChanged = new();
        public int value { get => current; set { if (current != value) onValueChanged.Invoke(current = value); } }
        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> texts) => options.AddRange(texts.Select(t => new OptionData { text = t }));
    }
}
