// Stand-in for the Unity engine (objects, components, transforms and the frame loop): not the
// engine. It renders nothing and has no physics, audio or animation; Engine.Step runs one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the frames that Unity would run: Start, FixedUpdate, Update, coroutines, tweens,
    /// LateUpdate, then deferred destroys and a pending scene load.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        internal static readonly List<Action> NextFrame = new List<Action>();
        internal static string PendingScene;

        /// <summary>
        /// The project's Script Execution Order setting (stand-in only): on an object's activation,
        /// behaviours with a lower number wake first. Scripts not named keep their component order.
        /// </summary>
        public static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();

        internal static int OrderOf(Component c)
        {
            return ExecutionOrder.TryGetValue(c.GetType(), out int order) ? order : 0;
        }

        /// <summary>Exceptions that scripts threw in the frame loop: logged and passed over, as in Unity.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static void LogException(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        /// <summary>Set by Application.Quit: whoever runs the frames stops.</summary>
        public static bool QuitRequested { get; internal set; }

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;

            var queued = NextFrame.ToList();
            NextFrame.Clear();
            foreach (var action in queued)
                action();

            var behaviours = LiveBehaviours();
            foreach (var b in behaviours)
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            // FixedUpdate runs exactly once per frame here, with no fixed timestep. Unity runs it
            // on a fixed step, zero or several times in one frame.
            foreach (var b in behaviours)
            {
                if (b.started && b.isActiveAndEnabled)
                    b.Call("FixedUpdate");
            }
            foreach (var b in behaviours)
            {
                if (b.started && b.isActiveAndEnabled)
                    b.Call("Update");
            }
            foreach (var b in LiveBehaviours())
                b.RunCoroutines();
            try
            {
                DG.Tweening.TweenRunner.Update(Time.deltaTime);
            }
            catch (Exception e)
            {
                LogException(e);
            }
            foreach (var b in LiveBehaviours())
            {
                if (b.started && b.isActiveAndEnabled)
                    b.Call("LateUpdate");
            }
            FlushDestroys();
            LoadPendingScene();
        }

        /// <summary>Steps frames of 1/60 s until the condition holds, at most maxFrames.</summary>
        public static bool StepUntil(Func<bool> condition, int maxFrames = 6000)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
                Step(1 / 60f);
            return condition();
        }

        /// <summary>Destroys every object and clears the loop, for a new start in the same process.</summary>
        public static void Reset()
        {
            foreach (var go in Objects.ToList())
                Object.DestroyNow(go);
            Objects.Clear();
            PendingDestroy.Clear();
            NextFrame.Clear();
            DG.Tweening.TweenRunner.Clear();
            Errors.Clear();
            PendingScene = null;
            QuitRequested = false;
            Time.time = 0;
            Time.timeScale = 1;
            Input.ReleaseAll();
            SceneManagement.SceneManager.Reset();
        }

        internal static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in Objects.ToList())
            {
                if (go.destroyed)
                    continue;
                foreach (var c in go.components)
                {
                    if (c is MonoBehaviour mb && !mb.destroyed)
                        list.Add(mb);
                }
            }
            return list;
        }

        internal static void FlushDestroys()
        {
            while (PendingDestroy.Count > 0)
            {
                var list = PendingDestroy.ToList();
                PendingDestroy.Clear();
                foreach (var o in list)
                    Object.DestroyNow(o);
            }
        }

        private static void LoadPendingScene()
        {
            if (PendingScene == null)
                return;
            string name = PendingScene;
            PendingScene = null;
            foreach (var go in Objects.ToList())
            {
                if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad)
                    Object.DestroyNow(go);
            }
            SceneManagement.SceneManager.Activate(name);
        }

        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
                if (found != null)
                    break;
            }
            methods[(type, name)] = found;
            return found;
        }
    }

    public class Object
    {
        internal bool destroyed;
        private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed)
                return;
            if (!Engine.PendingDestroy.Contains(obj))
                Engine.PendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList())
                    DestroyNow(child.gameObject);
                bool wasActive = go.activeInHierarchy;
                foreach (var c in go.components.ToList())
                    c.Teardown(wasActive);
                go.transform.SetParentRaw(null);
                go.destroyed = true;
                Engine.Objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                    return;
                c.Teardown(c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null)
                go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, position, rotation);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        private bool _activeSelf = true;

        /// <summary>
        /// Any string can be assigned as a tag in this stub, while Unity throws when the tag is not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Engine.Objects.Add(this);
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components)
                AddComponent(t);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed)
                    return false;
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject._activeSelf)
                        return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value || destroyed)
                return;
            if (value)
            {
                _activeSelf = true;
                if (activeInHierarchy)
                    Lifecycle.Activate(this);
            }
            else
            {
                if (activeInHierarchy)
                    Lifecycle.Deactivate(this);
                _activeSelf = false;
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
                return ToRectTransform();
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && GetComponent(t) == null)
                        AddComponent(t);
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            if (activeInHierarchy)
                Lifecycle.Wake(c);
            return c;
        }

        /// <summary>A UI object's Transform is a RectTransform, as when made with typeof(RectTransform).</summary>
        private RectTransform ToRectTransform()
        {
            if (transform is RectTransform existing)
                return existing;
            var old = transform;
            var rect = new RectTransform();
            rect.Attach(this);
            rect.localPosition = old.localPosition;
            rect.localRotation = old.localRotation;
            rect.localScale = old.localScale;
            var parent = old.parent;
            int index = parent == null ? -1 : parent.children.IndexOf(old);
            foreach (var child in old.children.ToList())
                child.SetParentRaw(rect);
            old.SetParentRaw(null);
            if (parent != null)
            {
                rect.SetParentRaw(parent);
                parent.children.Remove(rect);
                parent.children.Insert(index, rect);
            }
            components[0] = rect;
            transform = rect;
            return rect;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            list.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.children)
                Collect(child.gameObject, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default(T);
        }

        /// <summary>Calls the named method on every enabled behaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
                return;
            // A method name that no behaviour has is silently passed over here, whereas Unity's
            // SendMessage reports an error by default when nothing receives it.
            foreach (var c in components.ToList())
            {
                if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed)
                    mb.Call(methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            // Only an exact name is matched here. Unity's GameObject.Find also accepts a path with
            // '/' through the hierarchy.
            foreach (var go in Engine.Objects)
            {
                if (go.name == name && go.activeInHierarchy)
                    return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        private GameObject _gameObject;

        internal virtual void Attach(GameObject go)
        {
            _gameObject = go;
        }

        internal virtual void Teardown(bool wasActive)
        {
            destroyed = true;
        }

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public bool TryGetComponent<T>(out T component) { return _gameObject.TryGetComponent(out component); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
        public void SendMessage(string methodName, object value = null) { _gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool _enabled = true;
        internal bool awoken;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                if (this is MonoBehaviour mb && awoken && gameObject.activeInHierarchy)
                    mb.Call(value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled { get { return !destroyed && _enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        private readonly List<Coroutine> coroutines = new List<Coroutine>();
        private readonly List<(string name, float at)> invokes = new List<(string, float)>();

        internal object Call(string methodName, object value = null)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            if (m == null)
                return null;
            var args = m.GetParameters().Length == 0 ? null : new[] { value };
            try
            {
                return m.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Engine.LogException(e.InnerException);
                return null;
            }
        }

        internal override void Teardown(bool wasActive)
        {
            if (awoken && wasActive && enabled)
                Call("OnDisable");
            coroutines.Clear();
            invokes.Clear();
            if (awoken)
                Call("OnDestroy");
            base.Teardown(wasActive);
        }

        internal void StopAll()
        {
            coroutines.Clear();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The routine runs to its first yield even on an inactive object in this stub, while
            // Unity refuses to start a coroutine on an inactive GameObject and logs an error.
            var co = new Coroutine(routine);
            coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add((methodName, Time.time + time));
        }

        internal void RunCoroutines()
        {
            if (!gameObject.activeInHierarchy)
                return;
            foreach (var co in coroutines.ToList())
            {
                if (destroyed || !gameObject.activeInHierarchy)
                    return;
                // A null Current is always ready, so a coroutine that Start or Update has just
                // begun with yield return null resumes again later in that same frame. Unity
                // resumes it on the next frame.
                if (!co.done && co.Ready())
                    co.Advance();
                if (co.done)
                    coroutines.Remove(co);
            }
            foreach (var inv in invokes.ToList())
            {
                if (Time.time >= inv.at && isActiveAndEnabled)
                {
                    invokes.Remove(inv);
                    Call(inv.name);
                }
            }
        }
    }

    /// <summary>Awake, OnEnable and OnDisable as Unity sends them on activation changes.</summary>
    internal static class Lifecycle
    {
        internal static void Wake(Component c)
        {
            if (c is Behaviour b && !b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour mb)
                {
                    mb.Call("Awake");
                    if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                        mb.Call("OnEnable");
                }
            }
            else if (c is MonoBehaviour mb && mb.enabled)
            {
                mb.Call("OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.OrderBy(Engine.OrderOf).ToList())
            {
                if (!go.activeInHierarchy)
                    return;
                if (!c.destroyed)
                    Wake(c);
            }
            foreach (var child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                    Activate(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                    Deactivate(child.gameObject);
            }
            foreach (var c in go.components.ToList())
            {
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled && !mb.destroyed)
                {
                    mb.Call("OnDisable");
                    mb.StopAll();
                }
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object current;
        internal bool done;

        internal Coroutine(IEnumerator routine)
        {
            if (routine != null)
                stack.Push(routine);
            else
                done = true;
        }

        internal bool Ready()
        {
            switch (current)
            {
                case WaitForSeconds w:
                    return Time.time >= w.until;
                case AsyncOperation op:
                    return op.isDone;
                case Coroutine co:
                    return co.done;
                default:
                    return true;
            }
        }

        internal void Advance()
        {
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                    stack.Clear();
                    break;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds w)
                    w.until = Time.time + w.seconds;
                return;
            }
            done = true;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        internal float until;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>Clones a hierarchy as Instantiate does and points inner references at the clones.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            if (parent != null)
                copy.transform.SetParentRaw(parent);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            }
            if (copy.activeInHierarchy)
                Lifecycle.Activate(copy);
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name + (map.Count == 0 ? "(Clone)" : ""));
            map[source] = go;
            map[source.transform] = go.transform;
            go.tag = source.tag;
            go.transform.CopyRect(source.transform);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (!source.activeSelf)
                go.SetActive(false);
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.Attach(go);
                go.components.Add(n);
                map[c] = n;
            }
            foreach (var child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParentRaw(go.transform);
            return go;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Serialized(f))
                        f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        /// <summary>What Unity's serializer keeps: public or [SerializeField] fields of serializable types.</summary>
        private static bool Serialized(FieldInfo f)
        {
            if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.IsNotSerialized || f.IsInitOnly)
                return false;
            Type type = f.FieldType;
            if (type.IsArray)
                type = type.GetElementType();
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                type = type.GetGenericArguments()[0];
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
                return true;
            return type.Namespace != "System" && !typeof(Delegate).IsAssignableFrom(type) && (type.IsValueType || type.IsSerializable);
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var clone) ? clone : o;
                case Array array:
                    var newArray = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++)
                        newArray.SetValue(Remap(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                        newList.Add(Remap(item, map));
                    return newList;
            }
            Type type = value.GetType();
            if (type.IsClass && type != typeof(string) && type.IsSerializable)
            {
                var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, Remap(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal virtual void CopyRect(Transform source)
        {
        }

        public Transform parent
        {
            get { return _parent; }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t._parent != null)
                    t = t._parent;
                return t;
            }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            SetParentRaw(parent);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
            bool isActive = gameObject.activeInHierarchy;
            if (!wasActive && isActive)
                Lifecycle.Activate(gameObject);
            else if (wasActive && !isActive)
                Lifecycle.Deactivate(gameObject);
        }

        internal void SetParentRaw(Transform parent)
        {
            if (_parent != null)
                _parent.children.Remove(this);
            _parent = parent;
            if (parent != null)
                parent.children.Add(this);
        }

        public Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            return position + rotation * Vector3.Scale(lossyScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        public void Rotate(float x, float y, float z)
        {
            Rotate(new Vector3(x, y, z));
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition;

        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }

        internal override void CopyRect(Transform source)
        {
            if (source is RectTransform r)
                sizeDelta = r.sizeDelta;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Reading fixedDeltaTime gives the frame's deltaTime and setting it does nothing in this
        /// stub, while Unity keeps a separate, settable fixed step.
        /// </summary>
        public static float fixedDeltaTime { get { return deltaTime; } set { } }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Application
    {
        private static string _streamingAssetsPath;
        private static string _persistentDataPath;

        public static int targetFrameRate { get; set; }

        public static string streamingAssetsPath
        {
            get { return _streamingAssetsPath ?? System.IO.Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
            set { _streamingAssetsPath = value; }
        }

        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    // The default is a fixed folder under the user's local application data,
                    // created on every read. Unity builds this path from the company and product
                    // names in the player settings.
                    _persistentDataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Bomber");
                }
                System.IO.Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
            set { _persistentDataPath = value; }
        }

        /// <summary>Sends OnApplicationQuit to every behaviour and ends the frame loop.</summary>
        public static void Quit()
        {
            foreach (var b in Engine.LiveBehaviours())
                b.Call("OnApplicationQuit");
            Engine.QuitRequested = true;
        }

        /// <summary>Stand-in only: sends OnApplicationPause as the device would.</summary>
        public static void Pause(bool pause)
        {
            foreach (var b in Engine.LiveBehaviours())
            {
                if (b.isActiveAndEnabled)
                    b.Call("OnApplicationPause", pause);
            }
        }
    }

    public enum KeyCode
    {
        None,
        Escape,
        LeftArrow,
        RightArrow,
        Space
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<KeyCode, int> upFrame = new Dictionary<KeyCode, int>();

        public static bool multiTouchEnabled { get; set; }

        /// <summary>Stand-in only: the key goes down for the next frame.</summary>
        public static void Press(KeyCode key)
        {
            held.Add(key);
            downFrame[key] = Time.frameCount + 1;
        }

        /// <summary>Stand-in only: the key comes up for the next frame.</summary>
        public static void Release(KeyCode key)
        {
            held.Remove(key);
            upFrame[key] = Time.frameCount + 1;
        }

        internal static void ReleaseAll()
        {
            held.Clear();
            downFrame.Clear();
            upFrame.Clear();
        }

        public static bool GetKeyDown(KeyCode key) { return downFrame.TryGetValue(key, out int f) && f == Time.frameCount; }
        public static bool GetKeyUp(KeyCode key) { return upFrame.TryGetValue(key, out int f) && f == Time.frameCount; }
    }

    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static float Range(float min, float max)
        {
            // The maximum is never returned here, since NextDouble stays below 1. Unity's float
            // Range includes both ends.
            return min + (float)rng.NextDouble() * (max - min);
        }

        /// <summary>The maximum is exclusive, as in Unity.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : rng.Next(min, max);
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This stub always gives a fixed string, while Unity reports the real device's model.
        /// </summary>
        public static string deviceModel { get { return "Standalone PC"; } }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public static class Resources
    {
        /// <summary>A blank placeholder named by the path; there is no art here.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Every path, even one with no asset behind it, gives a new blank object here, never
            // null. Unity's Resources.Load returns null when nothing is found at the path.
            var o = (T)Activator.CreateInstance(typeof(T), true);
            o.name = path;
            return o;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>A placeholder sprite is one unit square.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, sprite == null ? Vector3.zero : new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0));
            }
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play only records isPlaying when a clip is set, and isPlaying then stays true until
        /// Stop, because no clip ever ends here. In Unity, a non-looping clip stops playing when it
        /// finishes.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;

        public bool IsName(string name) { return state == name; }
    }

    /// <summary>Stores parameters and reports the state that Play set; no animation runs.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private AnimatorStateInfo info;

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        /// <summary>
        /// Parameters are only stored here, so a trigger stays set forever, while Unity resets a
        /// trigger once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            // normalizedTime keeps the value Play was given and never advances in this stub, while
            // in Unity it grows as the state plays.
            info = new AnimatorStateInfo { state = stateName, normalizedTime = normalizedTime };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return info; }
    }

    /// <summary>An orthographic camera over a screen of pixelWidth by pixelHeight.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// aspect is a plain field that does not follow pixelWidth and pixelHeight, while Unity
        /// derives a camera's aspect from its screen size unless it is set.
        /// </summary>
        public float aspect = 9f / 16f;
        public int pixelWidth = 1080;
        public int pixelHeight = 1920;

        public static Camera main
        {
            get
            {
                foreach (var go in Engine.Objects)
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        var c = go.GetComponent<Camera>();
                        if (c != null)
                            return c;
                    }
                }
                return null;
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * aspect;
            Vector3 c = transform.position;
            // The camera's rotation is ignored here. Only its position and orthographic size place
            // the point, while Unity also applies the camera's orientation.
            return new Vector3(c.x + (p.x * 2 - 1) * w, c.y + (p.y * 2 - 1) * h, c.z + p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * aspect;
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / w / 2 + 0.5f, (p.y - c.y) / h / 2 + 0.5f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z));
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public class Canvas : Behaviour
    {
    }
}
