// Stand-in for the Unity engine (not rebuilt): Object, GameObject, Component, Behaviour, MonoBehaviour and
// ScriptableObject with Unity's null semantics, component look-ups and the life cycle (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy found by reflection), written from how the game's scripts call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int _nextId;
        readonly int _instanceId = ++_nextId;
        internal bool _destroyed;
        internal string _name = "";

        public string name
        {
            get
            {
                var c = this as Component;
                return c != null && c._gameObject != null ? c._gameObject._name : _name;
            }
            set
            {
                var c = this as Component;
                if (c != null && c._gameObject != null)
                {
                    c._gameObject._name = value ?? "";
                }
                else
                {
                    _name = value ?? "";
                }
            }
        }

        static bool IsNull(Object o)
        {
            return (object)o == null || o._destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            var o = other as Object;
            if (other != null && o == null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original);
        }

        // ---- Destroy ----
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if ((object)obj == null || obj._destroyed)
            {
                return;
            }
            Engine.PendingDestroys.Add(new KeyValuePair<Object, double>(obj, Engine.Now + Math.Max(0f, t)));
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            Engine.SetScene(go, Engine.DontDestroyScene);
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.FindAll(type, false).ToArray();
        }
    }

    public enum PrimitiveType
    {
        Cube
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal SceneData _scene;
        string _tag = "Untagged";

        public GameObject(string name) : this(name, null)
        {
        }

        public GameObject(string name, params Type[] components)
        {
            bool rect = components != null && components.Contains(typeof(RectTransform));
            Init(name, Engine.SceneForNewObject(), rect);
            if (components != null)
            {
                foreach (var t in components)
                {
                    AddComponent(t);
                }
            }
        }

        internal GameObject(string name, SceneData scene, bool rect)
        {
            Init(name, scene, rect);
        }

        void Init(string name, SceneData scene, bool rect)
        {
            _name = name ?? "";
            _scene = scene;
            _transform = rect ? new RectTransform() : new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            Engine.GameObjects.Add(this);
        }

        /// <summary>Stand-in only: a prefab asset outside any scene, never awoken or updated; children parented to it are assets too.</summary>
        public static GameObject CreateAsset(string name)
        {
            return new GameObject(name, SceneData.Assets, false);
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // A cube made here gets only a MeshFilter and a MeshRenderer, unlike Unity, where
            // CreatePrimitive(PrimitiveType.Cube) also adds a BoxCollider.
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            return go;
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return _tag; }
            // Any string is taken as a tag, null becomes "Untagged", and CompareTag only compares
            // strings. In Unity, setting a tag that is not defined in the tag manager throws a
            // UnityException.
            set { _tag = value ?? "Untagged"; }
        }

        /// <summary>
        /// Any int is kept here, unlike Unity, which accepts only layers 0 to 31 and logs an error
        /// otherwise.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || _destroyed)
                {
                    return false;
                }
                var p = _transform._parent;
                return p == null || p._gameObject.activeInHierarchy;
            }
        }

        public bool CompareTag(string tag)
        {
            return _tag == tag;
        }

        public void SetActive(bool value)
        {
            // A destroyed GameObject here reads as inactive, ignores SetActive and gives null from
            // AddComponent. In Unity, using a destroyed object throws a MissingReferenceException.
            if (_destroyed || _activeSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            if (wasActive && !value)
            {
                Engine.DisableTree(this);
            }
            else if (!wasActive && activeInHierarchy)
            {
                Engine.Refresh(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (_destroyed)
            {
                return null;
            }
            if (componentType == typeof(Transform))
            {
                return _transform;
            }
            if (componentType == typeof(RectTransform) || typeof(UnityEngine.EventSystems.UIBehaviour).IsAssignableFrom(componentType))
            {
                EnsureRectTransform();
                if (componentType == typeof(RectTransform))
                {
                    return _transform;
                }
            }
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType.Name);
                return null;
            }
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(componentType) != null)
            {
                Debug.LogWarning("Can't add component '" + componentType.Name + "' to " + _name + " because it disallows multiple");
                return null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null)
                {
                    AddComponent(req.m_Type0);
                }
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c._gameObject = this;
            _components.Add(c);
            Serializer.FillDefaults(c);
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                Engine.Behaviours.Add(mb);
                if (activeInHierarchy && Engine.IsLive(this))
                {
                    Engine.Awaken(mb);
                }
            }
            return c;
        }

        internal void EnsureRectTransform()
        {
            if (_transform is RectTransform)
            {
                return;
            }
            var old = _transform;
            var rt = new RectTransform();
            rt._gameObject = this;
            rt._localPosition = old._localPosition;
            rt._localRotation = old._localRotation;
            rt._localScale = old._localScale;
            rt._parent = old._parent;
            if (old._parent != null)
            {
                old._parent._children[old._parent._children.IndexOf(old)] = rt;
            }
            foreach (var ch in old._children)
            {
                ch._parent = rt;
                rt._children.Add(ch);
            }
            old._children.Clear();
            old._destroyed = true;
            _components[0] = rt;
            _transform = rt;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in _components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return _components.Where(c => !c._destroyed && c is T).Cast<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Engine.InChildren(this, typeof(T), includeInactive).Cast<T>().ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject != null ? _gameObject._transform : null; }
        }

        public bool CompareTag(string tag)
        {
            return _gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return _gameObject.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                var mb = this as MonoBehaviour;
                if (mb == null || _destroyed || !mb._awoken)
                {
                    return;
                }
                if (value && !mb._onEnabled && _gameObject.activeInHierarchy)
                {
                    mb._onEnabled = true;
                    Engine.CallLifecycle(mb, "OnEnable");
                }
                else if (!value && mb._onEnabled)
                {
                    mb._onEnabled = false;
                    Engine.CallLifecycle(mb, "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && _gameObject != null && _gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _onEnabled;
        internal bool _started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (_destroyed || !_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Engine.Coroutines.Add(co);
            Engine.Advance(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine._owner == this)
            {
                routine.Stop();
            }
        }

        public void StopAllCoroutines()
        {
            foreach (var co in Engine.Coroutines.Where(c => c._owner == this).ToList())
            {
                co.Stop();
            }
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Invokes.Add(new Engine.InvokeEntry { Owner = this, Method = methodName, Due = Engine.Now + time });
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serializer.FillDefaults(so);
            Engine.ScriptableObjects.Add(so);
            var awake = Engine.FindMethod(type, "Awake");
            if (awake != null)
            {
                Engine.Call(so, awake, null);
            }
            var onEnable = Engine.FindMethod(type, "OnEnable");
            if (onEnable != null)
            {
                Engine.Call(so, onEnable, null);
            }
            return so;
        }
    }

    /// <summary>One loaded scene (or the asset / DontDestroyOnLoad pseudo scenes).</summary>
    internal sealed class SceneData
    {
        static int _nextHandle;
        internal static readonly SceneData Assets = new SceneData { Name = "", IsAsset = true };
        internal readonly int Handle = ++_nextHandle;
        internal string Name;
        internal bool IsAsset;
        internal bool Building;
        internal bool Loaded;
    }

    /// <summary>The stand-in's object registry and life-cycle driver.</summary>
    internal static class Engine
    {
        internal sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Due;
        }

        internal static readonly List<GameObject> GameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<ScriptableObject> ScriptableObjects = new List<ScriptableObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        internal static readonly List<KeyValuePair<Object, double>> PendingDestroys = new List<KeyValuePair<Object, double>>();
        internal static readonly List<SceneData> Scenes = new List<SceneData>();
        internal static readonly Stack<SceneData> Building = new Stack<SceneData>();
        internal static SceneData ActiveScene;
        static SceneData _dontDestroy;
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Depth of engine-made calls into game code (life cycle, coroutines, events).</summary>
        internal static int CallbackDepth;
        internal static int BuilderDepth;
        internal static double Now;

        internal static SceneData DontDestroyScene
        {
            get
            {
                if (_dontDestroy == null)
                {
                    _dontDestroy = new SceneData { Name = "DontDestroyOnLoad", Loaded = true };
                }
                return _dontDestroy;
            }
        }

        internal static void Clear()
        {
            foreach (var g in GameObjects)
            {
                g._destroyed = true;
                foreach (var c in g._components)
                {
                    c._destroyed = true;
                }
            }
            foreach (var so in ScriptableObjects)
            {
                so._destroyed = true;
            }
            GameObjects.Clear();
            Behaviours.Clear();
            ScriptableObjects.Clear();
            foreach (var co in Coroutines)
            {
                co._done = true;
            }
            Coroutines.Clear();
            Invokes.Clear();
            PendingDestroys.Clear();
            Scenes.Clear();
            Building.Clear();
            ActiveScene = null;
            _dontDestroy = null;
            CallbackDepth = 0;
            BuilderDepth = 0;
            Now = 0;
        }

        internal static SceneData SceneForNewObject()
        {
            if (Building.Count > 0)
            {
                return Building.Peek();
            }
            if (ActiveScene == null)
            {
                ActiveScene = new SceneData { Name = "SampleScene", Loaded = true };
                Scenes.Add(ActiveScene);
            }
            return ActiveScene;
        }

        internal static bool IsLive(GameObject go)
        {
            var s = go._scene;
            return s != null && !s.IsAsset && !s.Building && !go._destroyed;
        }

        internal static void SetScene(GameObject go, SceneData scene)
        {
            go._scene = scene;
            foreach (var ch in go._transform._children)
            {
                SetScene(ch._gameObject, scene);
            }
        }

        internal static IEnumerable<Component> InChildren(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                yield break;
            }
            foreach (var c in go._components.ToList())
            {
                if (!c._destroyed && type.IsInstanceOfType(c))
                {
                    yield return c;
                }
            }
            foreach (var ch in go._transform._children.ToList())
            {
                foreach (var c in InChildren(ch._gameObject, type, includeInactive))
                {
                    yield return c;
                }
            }
        }

        internal static IEnumerable<Object> FindAll(Type type, bool all)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object))
            {
                foreach (var so in ScriptableObjects.ToList())
                {
                    if (!so._destroyed && type.IsInstanceOfType(so))
                    {
                        yield return so;
                    }
                }
            }
            foreach (var g in GameObjects.ToList())
            {
                if (g._destroyed || (!all && (!IsLive(g) || !g.activeInHierarchy)))
                {
                    continue;
                }
                if (type.IsInstanceOfType(g))
                {
                    yield return g;
                }
                foreach (var c in g._components)
                {
                    if (!c._destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        // ---- reflection ----
        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            MethodInfo found;
            if (_methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0 && !m.IsAbstract && !m.ContainsGenericParameters);
                if (found != null)
                {
                    break;
                }
            }
            _methods[key] = found;
            return found;
        }

        internal static object Call(Object target, MethodInfo m, object[] args)
        {
            CallbackDepth++;
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                CallbackDepth--;
            }
            return null;
        }

        internal static object CallLifecycle(MonoBehaviour b, string name)
        {
            var m = FindMethod(b.GetType(), name);
            return m == null ? null : Call(b, m, null);
        }

        /// <summary>Runs an engine-made call into game code, logging what it throws.</summary>
        internal static void Safe(Action action)
        {
            CallbackDepth++;
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                CallbackDepth--;
            }
        }

        // ---- life cycle ----
        internal static void Awaken(MonoBehaviour b)
        {
            if (b._destroyed || b._awoken)
            {
                return;
            }
            b._awoken = true;
            CallLifecycle(b, "Awake");
            if (!b._destroyed && b._enabled && !b._onEnabled && b._gameObject.activeInHierarchy)
            {
                b._onEnabled = true;
                CallLifecycle(b, "OnEnable");
            }
        }

        /// <summary>Awakes and enables what is active under go (go live and active in hierarchy).</summary>
        internal static void Refresh(GameObject go)
        {
            if (go._destroyed || !go.activeInHierarchy || !IsLive(go))
            {
                return;
            }
            foreach (var c in go._components.ToList())
            {
                var b = c as MonoBehaviour;
                if (b == null || b._destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (!b._awoken)
                {
                    Awaken(b);
                }
                else if (b._enabled && !b._onEnabled)
                {
                    b._onEnabled = true;
                    CallLifecycle(b, "OnEnable");
                }
            }
            foreach (var ch in go._transform._children.ToList())
            {
                if (ch._gameObject._activeSelf)
                {
                    Refresh(ch._gameObject);
                }
            }
        }

        /// <summary>OnDisable for what was enabled under go, and stops their coroutines.</summary>
        internal static void DisableTree(GameObject go)
        {
            foreach (var c in go._components.ToList())
            {
                var b = c as MonoBehaviour;
                if (b == null)
                {
                    continue;
                }
                if (b._onEnabled)
                {
                    b._onEnabled = false;
                    CallLifecycle(b, "OnDisable");
                }
                b.StopAllCoroutines();
            }
            foreach (var ch in go._transform._children.ToList())
            {
                DisableTree(ch._gameObject);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj._destroyed)
            {
                return;
            }
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy)
                {
                    DisableTree(go);
                }
                DestroyTree(go);
                var p = go._transform._parent;
                if (p != null)
                {
                    p._children.Remove(go._transform);
                    go._transform._parent = null;
                }
                return;
            }
            var c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not allowed.");
                    return;
                }
                var b = c as MonoBehaviour;
                if (b != null)
                {
                    if (b._onEnabled)
                    {
                        b._onEnabled = false;
                        CallLifecycle(b, "OnDisable");
                    }
                    b.StopAllCoroutines();
                    if (b._awoken)
                    {
                        CallLifecycle(b, "OnDestroy");
                    }
                    Behaviours.Remove(b);
                    Invokes.RemoveAll(i => i.Owner == b);
                }
                c._destroyed = true;
                c._gameObject?._components.Remove(c);
                return;
            }
            var so = obj as ScriptableObject;
            if (so != null)
            {
                // A destroyed ScriptableObject receives only OnDestroy here, unlike Unity, which
                // calls OnDisable on it first.
                var m = FindMethod(so.GetType(), "OnDestroy");
                if (m != null)
                {
                    Call(so, m, null);
                }
                ScriptableObjects.Remove(so);
            }
            obj._destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go._components.ToList())
            {
                var b = c as MonoBehaviour;
                if (b != null)
                {
                    b.StopAllCoroutines();
                    if (b._awoken && !b._destroyed)
                    {
                        CallLifecycle(b, "OnDestroy");
                    }
                    Behaviours.Remove(b);
                    Invokes.RemoveAll(i => i.Owner == b);
                }
            }
            foreach (var ch in go._transform._children.ToList())
            {
                DestroyTree(ch._gameObject);
            }
            go._destroyed = true;
            foreach (var c in go._components)
            {
                c._destroyed = true;
            }
            GameObjects.Remove(go);
        }

        // ---- coroutines ----
        internal static void Advance(Coroutine co)
        {
            while (!co._done)
            {
                var top = co._stack.Peek();
                bool more;
                CallbackDepth++;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.Stop();
                    return;
                }
                finally
                {
                    CallbackDepth--;
                }
                if (co._done)
                {
                    return;
                }
                if (!more)
                {
                    co._stack.Pop();
                    if (co._stack.Count == 0)
                    {
                        co.Stop();
                        return;
                    }
                    continue;
                }
                var y = top.Current;
                co._wait = Coroutine.WaitKind.Frame;
                co._resumeFrame = Time.frameCount + 1;
                if (y == null)
                {
                    return;
                }
                var ws = y as WaitForSeconds;
                if (ws != null)
                {
                    co._wait = Coroutine.WaitKind.Seconds;
                    co._resumeAt = Now + ws.m_Seconds;
                    return;
                }
                if (y is WaitForEndOfFrame)
                {
                    co._wait = Coroutine.WaitKind.EndOfFrame;
                    return;
                }
                var other = y as Coroutine;
                if (other != null)
                {
                    co._wait = Coroutine.WaitKind.Condition;
                    co._condition = () => other._done;
                    return;
                }
                var op = y as AsyncOperation;
                if (op != null)
                {
                    co._wait = Coroutine.WaitKind.Condition;
                    co._condition = () => op.isDone;
                    return;
                }
                var inner = y as IEnumerator;
                if (inner != null)
                {
                    co._stack.Push(inner);
                    continue;
                }
                return;
            }
        }

        internal static void RunCoroutines(bool endOfFrame)
        {
            var ready = new List<Coroutine>();
            foreach (var co in Coroutines)
            {
                if (co._done)
                {
                    continue;
                }
                bool go;
                switch (co._wait)
                {
                    case Coroutine.WaitKind.EndOfFrame:
                        go = endOfFrame;
                        break;
                    case Coroutine.WaitKind.Seconds:
                        go = !endOfFrame && Now >= co._resumeAt - 1e-6;
                        break;
                    case Coroutine.WaitKind.Condition:
                        go = !endOfFrame && ConditionMet(co);
                        break;
                    default:
                        go = !endOfFrame && Time.frameCount >= co._resumeFrame;
                        break;
                }
                if (go)
                {
                    ready.Add(co);
                }
            }
            foreach (var co in ready)
            {
                Advance(co);
            }
            Coroutines.RemoveAll(c => c._done);
        }

        static bool ConditionMet(Coroutine co)
        {
            try
            {
                return co._condition();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return true;
            }
        }

        internal static void RunInvokes()
        {
            foreach (var inv in Invokes.Where(i => Now >= i.Due - 1e-6).ToList())
            {
                if (!Invokes.Contains(inv))
                {
                    continue;
                }
                Invokes.Remove(inv);
                if (inv.Owner._destroyed)
                {
                    continue;
                }
                var m = FindMethod(inv.Owner.GetType(), inv.Method);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + inv.Owner.GetType().Name + "." + inv.Method + " couldn't be called.");
                    continue;
                }
                var r = Call(inv.Owner, m, null) as IEnumerator;
                if (r != null && inv.Owner.isActiveAndEnabled)
                {
                    inv.Owner.StartCoroutine(r);
                }
            }
        }

        internal static void RunStarts()
        {
            for (int pass = 0; pass < 16; pass++)
            {
                var pending = Behaviours.Where(b => !b._started && b._onEnabled && !b._destroyed).ToList();
                if (pending.Count == 0)
                {
                    return;
                }
                foreach (var b in pending)
                {
                    if (b._started || !b._onEnabled || b._destroyed)
                    {
                        continue;
                    }
                    b._started = true;
                    var r = CallLifecycle(b, "Start") as IEnumerator;
                    if (r != null && !b._destroyed && b._gameObject.activeInHierarchy)
                    {
                        b.StartCoroutine(r);
                    }
                }
            }
        }

        internal static void RunUpdate(string name)
        {
            foreach (var b in Behaviours.ToList())
            {
                if (b._started && b._onEnabled && !b._destroyed)
                {
                    var m = FindMethod(b.GetType(), name);
                    if (m != null)
                    {
                        Call(b, m, null);
                    }
                }
            }
        }

        internal static void RunDestroys()
        {
            for (int pass = 0; pass < 16; pass++)
            {
                var due = PendingDestroys.Where(p => Now >= p.Value - 1e-6).ToList();
                if (due.Count == 0)
                {
                    return;
                }
                PendingDestroys.RemoveAll(p => Now >= p.Value - 1e-6);
                foreach (var p in due)
                {
                    DestroyNow(p.Key);
                }
            }
        }
    }
}
