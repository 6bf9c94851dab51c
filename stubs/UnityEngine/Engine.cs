// Stand-in for the Unity engine (UnityEngine): the player loop the host and tests drive (Engine), and the MonoBehaviour messages.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _pending = new List<MonoBehaviour>();
        private static int _loadDepth;
        private static string _pendingScene;

        // Raised before a scene load destroys the scene's objects.
        public static event Action SceneUnloading;

        // Set by the host: builds the named scene after a SceneManager.LoadScene.
        public static Action<string> SceneBuilder;

        public static void BeginLoad() => _loadDepth++;

        public static void EndLoad()
        {
            if (_loadDepth == 0 || --_loadDepth > 0) return;
            while (_pending.Count > 0)
            {
                var batch = _pending.ToArray();
                _pending.Clear();
                foreach (var b in batch)
                {
                    b._pending = false;
                    Refresh(b);
                }
            }
        }

        // Marks a root object as an asset (prefab): out of the scene, no messages; Instantiate gives a scene copy.
        public static GameObject Asset(GameObject go)
        {
            go._asset = true;
            RefreshTree(go);
            return go;
        }

        public static void Frame(float deltaTime)
        {
            if (_pendingScene != null) LoadPendingScene();
            Time.Advance(deltaTime);
            var behaviours = LiveBehaviours();
            foreach (var b in behaviours)
            {
                if (b._onEnabled && !b._started && !b._destroyed)
                {
                    b._started = true;
                    Messages.Call(b, "Start");
                }
            }
            foreach (var b in behaviours)
            {
                if (b._onEnabled && b._started && !b._destroyed) Messages.Call(b, "Update");
            }
            Coroutines.StepAll();
            DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime);
            foreach (var b in behaviours)
            {
                if (b._onEnabled && b._started && !b._destroyed) Messages.Call(b, "LateUpdate");
            }
        }

        public static void Run(float seconds, float step = 1f / 30f)
        {
            float done = 0f;
            while (seconds - done > 1E-05f)
            {
                float dt = Math.Min(step, seconds - done);
                Frame(dt);
                done += dt;
            }
        }

        public static void Reset()
        {
            // No messages here: a failed test's leftovers must not break the next one.
            foreach (var go in _objects)
            {
                foreach (var c in go._components) c._destroyed = true;
                go._destroyed = true;
            }
            _objects.Clear();
            _pending.Clear();
            _loadDepth = 0;
            _pendingScene = null;
            SceneUnloading = null;
            Coroutines.Clear();
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Random.InitState(0);
            Input.mousePosition = Vector3.zero;
            Screen.width = 1920;
            Screen.height = 1080;
            Application.ResetState();
            SceneManager.SetActive("");
            DG.Tweening.DOTween.Clear();
        }

        internal static void RequestScene(string name) => _pendingScene = name;

        private static void LoadPendingScene()
        {
            var name = _pendingScene;
            _pendingScene = null;
            SceneUnloading?.Invoke();
            foreach (var go in _objects.ToArray())
            {
                if (!go._destroyed && go._transform._parent == null && go.InScene && !go._kept) DestroyObject(go);
            }
            SceneManager.SetActive(name);
            SceneBuilder?.Invoke(name);
        }

        internal static void Register(GameObject go) => _objects.Add(go);

        internal static IEnumerable<GameObject> SceneObjects(bool includeInactive)
        {
            foreach (var go in _objects.ToArray())
            {
                if (go.InScene && (includeInactive || go.activeInHierarchy)) yield return go;
            }
        }

        internal static IEnumerable<Component> SceneComponents(bool includeInactive)
        {
            foreach (var go in SceneObjects(includeInactive))
            {
                foreach (var c in go._components.ToArray()) yield return c;
            }
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in _objects)
            {
                foreach (var c in go._components)
                {
                    if (c is MonoBehaviour b && b._onEnabled) list.Add(b);
                }
            }
            return list;
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable in line with its object's state.
        internal static void Refresh(MonoBehaviour b)
        {
            if (b._destroyed) return;
            var go = b._gameObject;
            if (go._dying) return;
            if (!go.activeInHierarchy || !go.InScene)
            {
                if (b._onEnabled)
                {
                    b._onEnabled = false;
                    Messages.Call(b, "OnDisable");
                }
                Coroutines.StopAll(b);
                return;
            }
            if (!b._awoken || b.enabled != b._onEnabled)
            {
                if (_loadDepth > 0 && (!b._awoken || b.enabled))
                {
                    if (!b._pending)
                    {
                        b._pending = true;
                        _pending.Add(b);
                    }
                    return;
                }
            }
            if (!b._awoken)
            {
                b._awoken = true;
                Messages.Call(b, "Awake");
                if (b._destroyed || !go.activeInHierarchy || !go.InScene) return;
            }
            if (b.enabled && !b._onEnabled)
            {
                b._onEnabled = true;
                Messages.Call(b, "OnEnable");
            }
            else if (!b.enabled && b._onEnabled)
            {
                b._onEnabled = false;
                Messages.Call(b, "OnDisable");
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (var c in go._components.ToArray())
            {
                if (c is MonoBehaviour b) Refresh(b);
            }
            foreach (var child in go._transform._children.ToArray())
            {
                if (!child._gameObject._destroyed) RefreshTree(child._gameObject);
            }
        }

        internal static void DestroyObject(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform t)
            {
                Debug.LogWarning("Destroying a Transform is not allowed; destroy its GameObject: " + t.name);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b._onEnabled)
                    {
                        b._onEnabled = false;
                        Messages.Call(b, "OnDisable");
                    }
                    if (b._awoken) Messages.Call(b, "OnDestroy");
                    Coroutines.StopAll(b);
                }
                c._destroyed = true;
                c._gameObject._components.Remove(c);
            }
            else
            {
                if (obj is ScriptableObject) Messages.Call(obj, "OnDestroy");
                obj._destroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go._dying) return;
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (var g in all) g._dying = true;
            foreach (var g in all)
            {
                foreach (var c in g._components.ToArray())
                {
                    if (c is MonoBehaviour b && b._onEnabled)
                    {
                        b._onEnabled = false;
                        Messages.Call(b, "OnDisable");
                    }
                }
            }
            foreach (var g in all)
            {
                foreach (var c in g._components.ToArray())
                {
                    if (c is MonoBehaviour b && b._awoken) Messages.Call(b, "OnDestroy");
                }
            }
            foreach (var g in all)
            {
                foreach (var c in g._components)
                {
                    if (c is MonoBehaviour b) Coroutines.StopAll(b);
                    c._destroyed = true;
                }
                g._destroyed = true;
                _objects.Remove(g);
            }
            go._transform._parent?._children.Remove(go._transform);
            go._transform._parent = null;
        }

        private static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var child in go._transform._children) Collect(child._gameObject, all);
        }
    }

    // Finds message methods (private or public, through base classes) by name and calls them.
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo[]> _cache = new Dictionary<(Type, string), MethodInfo[]>();

        private static MethodInfo[] Find(Type type, string name)
        {
            if (_cache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
                }
            }
            found = list.ToArray();
            _cache[(type, name)] = found;
            return found;
        }

        // Calls a parameterless message; false when the type has none.
        internal static bool Call(Object target, string name)
        {
            foreach (var m in Find(target.GetType(), name))
            {
                if (m.GetParameters().Length == 0)
                {
                    // An IEnumerator message (Start) runs as a coroutine.
                    if (Invoke(m, target, null) is System.Collections.IEnumerator routine && target is MonoBehaviour b) b.StartCoroutine(routine);
                    return true;
                }
            }
            return false;
        }

        // SendMessage: a method with one parameter taking the value, else a parameterless one.
        internal static bool Send(Object target, string name, object value)
        {
            var methods = Find(target.GetType(), name);
            foreach (var m in methods)
            {
                var ps = m.GetParameters();
                if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                {
                    Invoke(m, target, new[] { value });
                    return true;
                }
            }
            foreach (var m in methods)
            {
                var ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    Invoke(m, target, null);
                    return true;
                }
                if (value == null)
                {
                    var p = ps[0].ParameterType;
                    Invoke(m, target, new[] { p.IsValueType ? Activator.CreateInstance(p) : null });
                    return true;
                }
            }
            return false;
        }

        private static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return null;
            }
        }
    }
}
