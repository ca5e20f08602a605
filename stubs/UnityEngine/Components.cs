// Stand-in for the Unity engine's rendering, audio, animation and camera components. They keep their data; nothing is
// drawn or played. The Animator raises the animation events the host gives a trigger or state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Texture : Object
    {
        public int width, height;
    }
    public enum TextureFormat { RGB24, ARGB32, RGBA32 }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>
        /// ReadPixels copies nothing and EncodeToPNG gives an empty array here; in Unity they copy
        /// the active render target into the texture and encode its pixels as PNG bytes.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public byte[] EncodeToPNG() { return new byte[0]; }
    }
    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }
    public class Material : Object { public Color color = Color.white; }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material material = new Material();
        /// <summary>
        /// Bounds here have zero size at the transform's position; Unity gives the world-space box
        /// around what the renderer draws.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }
    public class MeshRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        private Vector3[] points = new Vector3[0];
        public float startWidth = 1f, endWidth = 1f;
        public Color startColor = Color.white, endColor = Color.white;
        public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
    }
    public class TrailRenderer : Renderer { public float time = 1f; public void Clear() { } }
    public class TextMesh : Component { public string text = ""; public Color color = Color.white; }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float value) { constant = value; }
            public static implicit operator MinMaxCurve(float value) { return new MinMaxCurve(value); }
        }
        public class MainModule
        {
            public MinMaxCurve startRotation;
            public MinMaxCurve startLifetime;
            public MinMaxCurve startSpeed;
            public bool loop;
        }
        private MainModule mainModule = new MainModule();
        public MainModule main { get { return mainModule; } }
        public float startRotation;
        public bool isPlaying { get; private set; }
        public bool isStopped { get { return !isPlaying; } }
        public bool isPaused { get { return false; } }
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { isPlaying = false; }
        public void Clear() { }
    }

    public class AudioClip : Object
    {
        public float length;
    }
    public class AudioSource : Behaviour
    {
        public static readonly List<string> Played = new List<string>();
        static AudioSource() { Engine.OnReset += () => Played.Clear(); }
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute, playOnAwake = true;
        private float endsAt;
        private bool playing;
        public bool isPlaying { get { return playing && (loop || Time.unscaledTime < endsAt); } }
        public void Play()
        {
            playing = true;
            // The play time is the clip length in unscaled seconds with pitch left out; in Unity a
            // higher pitch plays the clip faster, so it ends sooner.
            endsAt = Time.unscaledTime + (clip != null ? clip.length : 0f);
            Played.Add(clip != null ? clip.name : "");
        }
        public void Stop() { playing = false; }
        /// <summary>
        /// Pause acts as Stop here; in Unity a paused source keeps its position and resumes with
        /// UnPause.
        /// </summary>
        public void Pause() { playing = false; }
        public void PlayOneShot(AudioClip c) { Played.Add(c != null ? c.name : ""); }
        public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { Played.Add(c != null ? c.name : ""); }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume) { PlayClipAtPoint(c, position); }
    }
    public class AudioListener : Behaviour { public static float volume = 1f; public static bool pause; }

    public class AnimationClip : Object { public float length; }
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    /// <summary>Keeps its parameters; raises the animation events the host gave a trigger or state (a delay and a method name).</summary>
    public class Animator : Behaviour, ICloneHook
    {
        private static readonly List<Animator> running = new List<Animator>();
        private Dictionary<string, object> parameters = new Dictionary<string, object>();
        private Dictionary<string, List<(float delay, string method)>> events = new Dictionary<string, List<(float, string)>>();
        private List<(float at, string method)> pending = new List<(float, string)>();
        private float clock;
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        public string LastTrigger { get; private set; }

        static Animator()
        {
            Engine.AnimationStep += dt =>
            {
                running.RemoveAll(a => a.destroyed || a.pending.Count == 0);
                foreach (var a in running.ToList()) a.Tick(dt);
            };
            Engine.OnReset += () => running.Clear();
        }

        void ICloneHook.Cloned()
        {
            parameters = new Dictionary<string, object>(parameters);
            pending = new List<(float, string)>();
        }

        /// <summary>Host: the animation events that a trigger or state name starts.</summary>
        public void AddEvents(string triggerOrState, params (float delay, string method)[] evs)
        {
            if (!events.TryGetValue(triggerOrState, out var list)) events[triggerOrState] = list = new List<(float, string)>();
            list.AddRange(evs);
        }

        private void Start(string name)
        {
            LastTrigger = name;
            if (!events.TryGetValue(name, out var list)) return;
            foreach (var e in list) pending.Add((clock + e.delay, e.method));
            if (!running.Contains(this)) running.Add(this);
        }

        private void Tick(float dt)
        {
            if (!gameObject.activeInHierarchy || !enabled) return;
            clock += dt * speed;
            foreach (var e in pending.Where(p => p.at <= clock).ToList())
            {
                pending.Remove(e);
                Engine.SendToScripts(gameObject, e.method);
            }
        }

        /// <summary>
        /// Nothing consumes the trigger here, so it stays true until ResetTrigger; in Unity a
        /// transition that uses a trigger clears it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; Start(name); }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void Play(string stateName) { Start(stateName); }
        public void Play(string stateName, int layer, float normalizedTime) { Start(stateName); }
        public void Rebind() { pending.Clear(); }
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); } }
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public Color backgroundColor = Color.black;
        public RenderTexture targetTexture;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// Every camera is treated as orthographic here, whatever orthographic holds, and p.z is
        /// added along the world z axis; Unity also handles perspective cameras and takes z as a
        /// distance along the camera's forward direction.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * aspect;
            var local = new Vector3((p.x / Screen.width * 2f - 1f) * w, (p.y / Screen.height * 2f - 1f) * h, p.z);
            return transform.position + transform.rotation * new Vector3(local.x, local.y, 0f) + new Vector3(0, 0, local.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * aspect;
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((local.x / w + 1f) * 0.5f * Screen.width, (local.y / h + 1f) * 0.5f * Screen.height, local.z);
        }
        public void Render() { }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public class GUIStyleState { public Color textColor; }
    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();
    }
    public static class GUI
    {
        public static string LastLabel { get; private set; }
        public static void Label(Rect position, string text, GUIStyle style) { LastLabel = text; }
    }
}
