// Stand-in for the Unity engine's scene and script runtime (UnityEngine): a plain object tree that runs
// the scripts' messages by reflection, coroutines and deferred destroys in a fixed-step frame loop.
// It renders nothing. Engine is the host's side: the frame call and a fresh scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object o) => Engine.destroys.Add(o);

        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() =>
            Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();

        /// <summary>Copies the whole tree of the original with every component's fields; references
        /// inside the tree point at the copies. Awake and OnEnable run on the copy.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Clone(source, map);
            // Every instance field is copied here, including private ones without
            // [SerializeField], whereas Unity copies only serialized fields. Events come back with
            // no listeners, whereas Unity keeps the ones set in the inspector.
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (var type = pair.Key.GetType(); type.Assembly != typeof(Object).Assembly || type.Namespace != "UnityEngine"; type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent);
            copy.SetActive(source.activeSelf);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { activeSelf = false };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            copy.transform.localScale = source.transform.localScale;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var c = (Component)Activator.CreateInstance(component.GetType(), true);
                if (c is Behaviour b) b.enabledField = ((Behaviour)component).enabledField;
                copy.Attach(c);
                map[component] = c;
            }
            foreach (var child in source.transform.children.ToList())
            {
                var childCopy = Clone(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform);
                childCopy.activeSelf = child.gameObject.activeSelf;
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case UnityEvent e: return Activator.CreateInstance(e.GetType());
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) array.SetValue(Remap(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(Remap(item, map));
                    return copy;
                default: return value;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
    public class ExecuteInEditMode : Attribute { }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Changed(!was);
        }

        internal void Changed(bool active)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                if (active) behaviour.Activated(); else behaviour.Deactivated();
            foreach (var child in transform.children.ToList())
                if (child.gameObject.activeSelf) child.gameObject.Changed(active);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b) Engine.behaviours.Add(b);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (var required in type.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(required.type) == null) AddComponent(required.type);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy && c is MonoBehaviour b) b.Activated();
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy) return new T[0];
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        /// <summary>Host: the first live object of that name.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

        /// <summary>Host: calls the named method, public or private, on every script of the object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                // An object with no receiver passes silently here, whereas Unity by default logs
                // an error. The value is converted to the parameter type, whereas Unity passes it
                // as is.
                var method = Engine.FindMethod(behaviour.GetType(), methodName, value == null ? 0 : 1);
                if (method == null) continue;
                var parameters = method.GetParameters();
                Engine.Call(behaviour, method, value == null ? null : new[] { Convert.ChangeType(value, parameters[0].ParameterType) });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public new string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy) b.Message(value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabledField && !destroyed && gameObject.activeInHierarchy;
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal float waitUntil;
        internal Coroutine waitFor;
        internal bool done;

        internal void Step()
        {
            try
            {
                while (stack.Count > 0)
                {
                    var top = stack.Peek();
                    if (!top.MoveNext()) { stack.Pop(); continue; }
                    switch (top.Current)
                    {
                        case IEnumerator nested: stack.Push(nested); continue;
                        case WaitForSeconds wait: waitUntil = Time.time + wait.seconds; return;
                        case Coroutine other: waitFor = other; return;
                        default: return;
                    }
                }
            }
            catch (Exception e) { Debug.LogException(e); stack.Clear(); }
            done = true;
        }

        /// <summary>
        /// A coroutine whose object goes inactive waits here and resumes once the object is active
        /// again, whereas Unity stops it.
        /// </summary>
        internal bool Ready => !owner.destroyed && owner.gameObject.activeInHierarchy && Time.time >= waitUntil && (waitFor == null || waitFor.done);
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Message(string name, params object[] args)
        {
            var method = Engine.FindMethod(GetType(), name, args.Length);
            if (method != null) Engine.Call(this, method, args);
        }

        internal void Activated()
        {
            if (!awoken) { awoken = true; Message("Awake"); }
            if (enabledField && gameObject.activeInHierarchy) Message("OnEnable");
        }

        internal void Deactivated()
        {
            if (awoken && enabledField) Message("OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this };
            coroutine.stack.Push(routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Engine.coroutines.Where(c => c.owner == this)) c.done = true;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => parent == null ? 0 : parent.children.IndexOf(this);
        public void Rotate(Vector3 eulers) => localEulerAngles = localEulerAngles + eulers;

        public void SetSiblingIndex(int index)
        {
            // A root transform throws here because its parent is null; Unity reorders the scene
            // roots instead.
            parent.children.Remove(this);
            parent.children.Insert(Math.Min(index, parent.children.Count), this);
        }

        public void SetParent(Transform newParent)
        {
            bool was = gameObject.activeInHierarchy;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (was != gameObject.activeInHierarchy) gameObject.Changed(!was);
        }
    }

    /// <summary>Host side of the engine: the frame loop and a fresh scene.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroys = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            if (methods.TryGetValue((type, name, parameterCount), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
            return methods[(type, name, parameterCount)] = found;
        }

        internal static void Call(object target, MethodInfo method, object[] args)
        {
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        /// <summary>One frame of Time.deltaTime: pending Starts, the host's input (a click, a drag),
        /// Updates, coroutines, the audio step, then the deferred destroys. Scripts enabled during the
        /// frame start before the next Update pass, as the engine's delayed start does.</summary>
        public static void Frame(Action input = null)
        {
            Time.time += Time.deltaTime;
            RunStarts();
            if (input != null)
                try { input(); } catch (Exception e) { Debug.LogException(e); }
            RunStarts();
            foreach (var b in behaviours.ToList())
                if (b.started && b.isActiveAndEnabled) b.Message("Update");
            RunStarts();
            foreach (var c in coroutines.ToList())
                if (!c.done && c.Ready) c.Step();
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            AudioStep();
            foreach (var o in destroys.ToList()) DestroyNow(o);
            destroys.Clear();
        }

        static void RunStarts()
        {
            foreach (var b in behaviours.ToList())
                if (!b.started && b.awoken && b.isActiveAndEnabled) { b.started = true; b.Message("Start"); }
        }

        static void AudioStep()
        {
            foreach (var source in Object.FindObjectsOfType<AudioSource>())
            {
                // Filters run once per frame on 2048 floats as 2 channels, whereas Unity calls
                // OnAudioFilterRead on the audio thread at the mixer's buffer size.
                var data = new float[2048];
                foreach (var b in source.gameObject.components.OfType<MonoBehaviour>())
                    if (b.isActiveAndEnabled) b.Message("OnAudioFilterRead", data, 2);
                source.lastBuffer = data;
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (var b in go.components.OfType<MonoBehaviour>())
                {
                    if (active) b.Deactivated();
                    if (b.awoken) b.Message("OnDestroy");
                    b.destroyed = true;
                    behaviours.Remove(b);
                }
                go.transform.SetParent(null);
                objects.Remove(go);
            }
            o.destroyed = true;
        }

        /// <summary>Destroys every object at once, for a fresh scene.</summary>
        public static void Reset()
        {
            foreach (var go in objects.Where(go => go.transform.parent == null).ToList()) DestroyNow(go);
            coroutines.Clear();
            destroys.Clear();
            Time.time = 0;
        }
    }
}
