// Stand-in for the Unity engine's player loop: object registry, script life cycle, Invoke, coroutines,
// Instantiate and Destroy, scene loading through the scene builders the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Raised once a frame after the scripts' Update (tweens advance here).</summary>
        public static event Action OnFrame;
        /// <summary>Raised when the host relaunches the game; stand-ins clear their state.</summary>
        public static event Action OnReset;
        internal static Action<float> AnimationStep;

        public const float FrameTime = 1f / 60f;
        public static bool QuitRequested { get; private set; }
        public static readonly List<Exception> Errors = new List<Exception>();
        public static string UiPointerObject;
        /// <summary>Whether the app has focus (the host's focus command).</summary>
        public static bool Focused = true;

        internal class Invocation { public string name; public float time; }
        private class PendingDestroy { public Object obj; public float time; }

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<PendingDestroy> destroyQueue = new List<PendingDestroy>();
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static bool loading, inFrame;
        private static string pendingScene;
        internal static Scene activeScene = new Scene("", -1);
        private static readonly List<string> sceneOrder = new List<string>();

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static IEnumerable<GameObject> AllObjects() { return objects.Where(o => !o.destroyed && !o.isPrefab).ToList(); }

        public static void RegisterScene(string name, Action build) { builders[name] = build; if (!sceneOrder.Contains(name)) sceneOrder.Add(name); }
        public static bool HasScene(string name) { return builders.ContainsKey(name); }

        /// <summary>Makes a prefab: an object kept out of the scene, only for Instantiate.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name) { isPrefab = true, keep = true };
            return go;
        }
        public static bool IsPrefab(GameObject go) { return go.transform.root.gameObject.isPrefab; }

        /// <summary>Makes a UI object: its transform is a RectTransform.</summary>
        public static GameObject UiObject(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            go.UseRectTransform();
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        // ---------------------------------------------------------------- messages
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methods.TryGetValue(key, out var m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
                if (m != null) break;
            }
            methods[key] = m;
            return m;
        }

        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return null;
            try
            {
                var r = m.Invoke(m.IsStatic ? null : mb, args.Length == 0 ? null : args);
                if (r is IEnumerator e) mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        /// <summary>Calls a message method by name on every script of the object (as SendMessage and animation events do).</summary>
        public static void SendToScripts(GameObject go, string name, params object[] args)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) if (!mb.destroyed) Call(mb, name, args);
        }

        // ---------------------------------------------------------------- life cycle
        private static void Awaken(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (!mb.destroyed && mb.enabledValue && !mb.onEnableCalled && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && !loading && c.gameObject.activeInHierarchy) Awaken(mb);
        }

        internal static void EnabledChanged(MonoBehaviour mb, bool value)
        {
            if (loading) return;
            if (value) Awaken(mb); else Disable(mb);
        }

        private static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject>();
            void Walk(Transform t) { list.Add(t.gameObject); foreach (var c in t.children.ToList()) Walk(c); }
            Walk(go.transform);
            return list;
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (loading) return;
            foreach (var g in Subtree(go))
            {
                if (g.activeInHierarchy != active) continue;
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (active) Awaken(mb);
                    else
                    {
                        Disable(mb);
                        foreach (var co in mb.coroutines.ToList()) co.Stop();
                    }
                }
            }
        }

        // ---------------------------------------------------------------- destroy
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g && g.isPrefab) return;
            destroyQueue.Add(new PendingDestroy { obj = obj, time = t });
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = Subtree(go);
                foreach (var g in all)
                    foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                        if (g.activeInHierarchy) Disable(mb);
                foreach (var g in all)
                    foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                        if (mb.awoken) Call(mb, "OnDestroy");
                go.transform.parentValue?.children.Remove(go.transform);
                go.transform.parentValue = null;
                foreach (var g in all)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) Kill(c);
                }
                objects.RemoveAll(o => o.destroyed);
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (c.gameObject.activeInHierarchy) Disable(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                Kill(c);
            }
            else obj.destroyed = true;
        }

        private static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) { mb.invokes.Clear(); foreach (var co in mb.coroutines.ToList()) co.Stop(); }
        }

        // ---------------------------------------------------------------- instantiate
        private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (ReferenceEquals(original, null) || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // Objects that are neither GameObjects nor components are copied with a shallow
                // MemberwiseClone, so any reference fields are shared with the original. Unity
                // copies such objects through serialization instead.
                var copy = (T)memberwiseClone.Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(src.transform, map).gameObject;
            root.name = src.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
            if (parent != null) root.transform.SetParent(parent, position.HasValue);
            if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
            else if (parent == null) { root.transform.localPosition = src.transform.position; root.transform.localRotation = src.transform.rotation; }
            if (!loading && root.activeInHierarchy) ActiveChanged(root, true);
            return original is GameObject ? (T)(Object)root : (T)map[original];
        }

        private static Transform CopyTree(Transform src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.gameObject.name) { tag = src.gameObject.tag, layer = src.gameObject.layer };
            go.activeSelfValue = src.gameObject.activeSelfValue;
            var t = go.transform;
            t.localPosition = src.localPosition; t.localRotation = src.localRotation; t.localScale = src.localScale;
            map[src.gameObject] = go; map[src] = t;
            foreach (var c in src.gameObject.components)
            {
                if (c is Transform || c.destroyed) continue;
                // Each component is copied field by field, private and non-serialized fields
                // included, and references into the copied tree are then remapped. Unity's
                // Instantiate copies only serialized fields and leaves the others at their initial
                // values.
                var copy = (Component)memberwiseClone.Invoke(c, null);
                copy.Attach(go);
                if (copy is MonoBehaviour mb)
                {
                    mb.awoken = mb.started = mb.onEnableCalled = false;
                    typeof(MonoBehaviour).GetField("invokes", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mb, new List<Invocation>());
                    typeof(MonoBehaviour).GetField("coroutines", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mb, new List<Coroutine>());
                }
                (copy as ICloneHook)?.Cloned();
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var ch in src.children)
            {
                var cc = CopyTree(ch, map);
                cc.parentValue = t;
                t.children.Add(cc);
            }
            return t;
        }

        private static void Remap(object target, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type type = target.GetType(); type != null && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    object v = f.GetValue(target);
                    object nv = RemapValue(v, f.FieldType, map, depth);
                    if (!ReferenceEquals(v, nv)) f.SetValue(target, nv);
                }
            }
        }

        private static object RemapValue(object v, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is Delegate) return v;
            if (v is Array arr)
            {
                var copy = (Array)arr.Clone();
                if (!arr.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(RemapValue(copy.GetValue(i), null, map, depth + 1), i);
                return copy;
            }
            var vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(vt);
                foreach (var item in (IList)v) list.Add(RemapValue(item, null, map, depth + 1));
                return list;
            }
            // Nested serializable class instances are cloned only down to three levels. Anything
            // deeper stays shared between the original and the copy.
            if (!vt.IsValueType && vt.IsSerializable && depth < 3 && vt.Assembly != typeof(object).Assembly)
            {
                var copy = memberwiseClone.Invoke(v, null);
                Remap(copy, map, depth + 1);
                return copy;
            }
            return v;
        }

        // ---------------------------------------------------------------- scenes
        internal static void LoadScene(string name)
        {
            if (!builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            // Unity always finishes a scene load in a later frame. This stub loads at once when
            // called between frames. When called inside Step, it loads after the rest of that
            // frame has run.
            if (inFrame) pendingScene = name; else LoadSceneNow(name);
        }

        private static void LoadSceneNow(string name)
        {
            Scene old = activeScene;
            foreach (var go in objects.Where(o => o.transform.parentValue == null && !o.keep && !o.destroyed).ToList()) DestroyNow(go);
            destroyQueue.RemoveAll(d => d.obj.destroyed);
            if (old.name != "") SceneManager.RaiseUnloaded(old);
            activeScene = new Scene(name, sceneOrder.IndexOf(name));
            var before = new HashSet<GameObject>(objects);
            loading = true;
            try { builders[name](); }
            finally { loading = false; }
            foreach (var go in objects.Where(o => !before.Contains(o) && o.transform.parentValue == null && !o.isPrefab).ToList())
                if (!go.destroyed && go.activeInHierarchy) ActiveChanged(go, true);
            SceneManager.RaiseLoaded(activeScene, old);
        }

        // ---------------------------------------------------------------- frame
        private static IEnumerable<MonoBehaviour> Scripts()
        {
            return objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        private static void Each(string message)
        {
            foreach (var mb in Scripts())
                if (!mb.destroyed && mb.enabledValue && mb.started && mb.gameObject.activeInHierarchy) Call(mb, message);
        }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Step()
        {
            inFrame = true;
            try
            {
                Time.Advance(FrameTime);
                foreach (var mb in Scripts())
                    if (!mb.destroyed && mb.enabledValue && !mb.started && mb.gameObject.activeInHierarchy) { mb.started = true; Call(mb, "Start"); }
                // FixedUpdate and one physics step run exactly once per Step, using the frame's
                // deltaTime, and are skipped whenever timeScale is zero. Unity runs FixedUpdate
                // zero or more times a frame on its own fixed timestep.
                if (Time.timeScale > 0f)
                {
                    Each("FixedUpdate");
                    Physics2D.Simulate(Time.deltaTime);
                }
                Each("Update");
                foreach (var mb in Scripts()) foreach (var co in mb.coroutines.ToList()) co.Tick(0);
                RunInvokes();
                OnFrame?.Invoke();
                AnimationStep?.Invoke(Time.deltaTime);
                Each("LateUpdate");
                foreach (var mb in Scripts()) foreach (var co in mb.coroutines.ToList()) co.Tick(1);
                foreach (var d in destroyQueue.ToList())
                {
                    d.time -= Time.deltaTime;
                    if (d.time <= 0f) { destroyQueue.Remove(d); DestroyNow(d.obj); }
                }
                Input.EndFrame();
            }
            finally { inFrame = false; }
            if (pendingScene != null) { var n = pendingScene; pendingScene = null; LoadSceneNow(n); }
        }

        private static void RunInvokes()
        {
            foreach (var go in objects.Where(o => !o.destroyed).ToList())
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.invokes.Count == 0) continue;
                    foreach (var inv in mb.invokes.ToList())
                    {
                        inv.time -= Time.deltaTime;
                        if (inv.time > 0f || mb.destroyed || !mb.invokes.Contains(inv)) continue;
                        mb.invokes.Remove(inv);
                        Call(mb, inv.name);
                    }
                }
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>Application focus, pause and quit messages, as the phone sends them.</summary>
        public static void SendToAll(string message, params object[] args)
        {
            foreach (var mb in Scripts()) if (!mb.destroyed) Call(mb, message, args);
        }

        public static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Ends the running game (as the phone ends the app) and clears the engine for a new launch.</summary>
        public static void Reset()
        {
            if (!QuitRequested) Quit();
            foreach (var go in objects.ToList()) { go.destroyed = true; foreach (var c in go.components) Kill(c); }
            objects.Clear(); destroyQueue.Clear(); builders.Clear(); sceneOrder.Clear(); Errors.Clear();
            pendingScene = null; activeScene = new Scene("", -1); QuitRequested = false; UiPointerObject = null; Focused = true;
            Time.ResetClock(); Input.Clear(); PlayerPrefs.Reload(); SceneManager.ClearEvents(); Resources.Clear();
            OnReset?.Invoke();
        }
    }

    /// <summary>Stand-in components that hold per-instance state react to being cloned by Instantiate.</summary>
    internal interface ICloneHook { void Cloned(); }
}
