// Stand-in for the Unity engine's built-in components (not the engine itself): nothing is drawn, played or
// simulated; Animator, AudioSource, Camera, Light, Renderer, ParticleSystem, colliders, UI widgets keep the values
// the game sets; Animator and AudioSource record what was played.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;
        // Host-readable records (not engine API).
        [NonSerialized] public string CurrentState;
        [NonSerialized] public readonly List<string> PlayedStates = new();
        public bool isInitialized => gameObject.IsLive;
        /// <summary>
        /// Unlike Unity, which moves the state machine to the named state, this only records the
        /// name; layer and normalizedTime are ignored.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { CurrentState = stateName; PlayedStates.Add(stateName); }
    }

    public class AudioClip : Object
    {
        // Host helper: a named clip.
        public static AudioClip Make(string name) => new() { name = name };
    }
    public static class AudioListener { public static float volume { get; set; } = 1f; }
    // Plays are recorded in EngineHost.AudioPlayed, only when active and enabled.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public void Play() => Record(clip);
        public void PlayOneShot(AudioClip clip) { if (clip != null) Record(clip); }
        void Record(AudioClip c) { if (isActiveAndEnabled) EngineHost.AudioPlayed.Add(new EngineHost.AudioPlay { Clip = c }); }
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
        public static AmbientMode ambientMode { get; set; }
        public static Color ambientSkyColor { get; set; }
        public static Color ambientEquatorColor { get; set; }
        public static Color ambientGroundColor { get; set; }
        internal static void Reset() { fogColor = Color.gray; fogStartDistance = 0f; }
    }
    public class Texture : Object { }
    /// <summary>
    /// Width and height are ignored, unlike Unity, which creates a texture of that size.
    /// </summary>
    public class Texture2D : Texture { public Texture2D(int width, int height) { } }
    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new() { name = texture != null ? texture.name : "" };
    }
    /// <summary>
    /// Unity gives null for a shader it cannot find, while this stub always returns a new shader
    /// with the requested name.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) => new() { name = name }; }
    public class Font : Object { }
    public class Material : Object
    {
        /// <summary>
        /// The shader argument is dropped here, while Unity keeps it as the material's shader.
        /// </summary>
        public Material(Shader shader) { }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }
    public class Camera : Behaviour
    {
        public Color backgroundColor = new(0.19f, 0.3f, 0.47f, 0f);
        // The first enabled camera on an active scene object tagged MainCamera.
        public static Camera main => Engine.FindObjectsOfType<Camera>(false).Find(c => c.enabled && c.tag == "MainCamera");
    }
    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }
    public class Renderer : Component { public bool enabled = true; }
    public class ParticleSystem : Component
    {
        [SerializeField] float m_SimulationSpeed = 1f;
        public MainModule main => new(this);
        // Writes through to its system, like the engine's.
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) => this.ps = ps;
            public float simulationSpeed { get => ps.m_SimulationSpeed; set => ps.m_SimulationSpeed = value; }
        }
    }

    // Triggers: see Engine.RunTriggers.
    public class Collider : Component { public bool enabled = true, isTrigger; }
    public class BoxCollider : Collider { public Vector3 size = Vector3.one; }
}

namespace UnityEngine.Rendering
{
    public enum AmbientMode { Trilight = 1 }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    [Serializable]
    public class UnityEvent
    {
        [SerializeField] List<UnityAction> m_Calls = new();
        public void AddListener(UnityAction call) => m_Calls.Add(call);
        public void Invoke() { foreach (var c in m_Calls.ToArray()) c(); }
    }
}

// EngineHost.Click presses a Button.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour { public Color color { get; set; } = Color.white; }
    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public Font font;
        public int fontSize = 14, resizeTextMinSize = 10, resizeTextMaxSize = 40;
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }
    public class Image : Graphic
    {
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }
    public class Selectable : MonoBehaviour { public bool interactable { get; set; } = true; }
    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new();
    }
    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }
}
