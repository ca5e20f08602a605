// Stand-in for the Unity engine's UI (UnityEngine.UI), events (UnityEngine.Events), the event system's pointer test
// (UnityEngine.EventSystems) and scene management (UnityEngine.SceneManagement).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector2 sizeDelta;
    }
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public int sortingOrder;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }
    }
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg) { foreach (var l in listeners.ToList()) l(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
    public class EventSystem : UIBehaviour
    {
        private static readonly EventSystem instance = new EventSystem();
        public static EventSystem current { get { return instance; } }
        /// <summary>True while the host's finger is on a UI object (a tap).</summary>
        public bool IsPointerOverGameObject() { return Engine.UiPointerObject != null; }
        /// <summary>
        /// The pointer id is ignored here, while Unity tests only the pointer with that id.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) { return Engine.UiPointerObject != null; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UnityEngine.EventSystems.UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }
    public class MaskableGraphic : Graphic { }
    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public float fillAmount = 1f;
        public Type type;
    }
    public class RawImage : MaskableGraphic { public Texture texture; }

    public class Selectable : UnityEngine.EventSystems.UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get { return GetComponent<Image>(); } }
    }
    public class Button : Selectable, ICloneHook
    {
        public class ButtonClickedEvent : UnityEvent { }
        private ButtonClickedEvent clicked = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return clicked; } set { clicked = value; } }
        void ICloneHook.Cloned() { clicked = new ButtonClickedEvent(); }
    }
    public class ToggleGroup : UnityEngine.EventSystems.UIBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
        public bool allowSwitchOff;
        public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t != null && t.isOn); }
    }
    public class Toggle : Selectable, ICloneHook
    {
        public class ToggleEvent : UnityEvent<bool> { }
        private ToggleEvent changed = new ToggleEvent();
        private ToggleGroup groupValue;
        private bool on;
        public ToggleEvent onValueChanged { get { return changed; } set { changed = value; } }
        void ICloneHook.Cloned() { changed = new ToggleEvent(); }
        public ToggleGroup group
        {
            get { return groupValue; }
            set { groupValue?.toggles.Remove(this); groupValue = value; value?.toggles.Add(this); }
        }
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (on && groupValue != null)
                    foreach (var t in groupValue.toggles.ToList()) if (t != this && t.isOn) t.isOn = false;
                changed.Invoke(on);
            }
        }
    }
    public class Slider : Selectable, ICloneHook
    {
        public class SliderEvent : UnityEvent<float> { }
        private SliderEvent changed = new SliderEvent();
        private float v;
        public float minValue = 0f, maxValue = 1f;
        public bool wholeNumbers;
        public SliderEvent onValueChanged { get { return changed; } set { changed = value; } }
        void ICloneHook.Cloned() { changed = new SliderEvent(); }
        public float value
        {
            get { return v; }
            set
            {
                float nv = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) nv = Mathf.Round(nv);
                if (nv == v) return;
                v = nv; changed.Invoke(v);
            }
        }
    }
    /// <summary>
    /// Unity's Scrollbar raises onValueChanged when its value changes, and this one has no event.
    /// </summary>
    public class Scrollbar : Selectable { public float size = 0.2f; public float value; }
    public class CanvasScaler : UnityEngine.EventSystems.UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene
    {
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
        public bool IsValid() { return name != ""; }
    }
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() { return Engine.activeScene; }
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { throw new NotSupportedException("scenes load by name here"); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // The scene loads at once and the operation is already done, whereas Unity loads
            // asynchronously over later frames.
            Engine.LoadScene(sceneName);
            return new AsyncOperation { isDone = true };
        }

        internal static void RaiseUnloaded(Scene s) { sceneUnloaded?.Invoke(s); }
        internal static void RaiseLoaded(Scene s, Scene old)
        {
            sceneLoaded?.Invoke(s, LoadSceneMode.Single);
            activeSceneChanged?.Invoke(old, s);
        }
        internal static void ClearEvents() { sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }
    }
}
