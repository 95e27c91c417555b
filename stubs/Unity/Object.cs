// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour, coroutines,
// Instantiate): not the engine. Lifecycle calls and the frame loop are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        static int ids;
        readonly int id = ++ids;
        string _name = "";
        internal bool _destroyed;

        public virtual string name { get => _name; set => _name = value; }
        public int GetInstanceID() => id;

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o._destroyed;
        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!Alive(a) && !Alive(b));
        /// <summary>
        /// Through ==, two different destroyed objects compare equal here because neither is alive,
        /// whereas Unity compares their instance IDs and finds them unequal.
        /// </summary>
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => o == null ? !Alive(this) : o is Object x && this == x;
        public override int GetHashCode() => id;
        public override string ToString() => Alive(this) ? name + " (" + GetType().FullName + ")" : "null";

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) { if (Alive(obj)) Engine.MarkDestroy(obj); }
        public static Object Instantiate(Object original) => Cloner.Copy(original);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Copy(original);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _comps = new List<Component>();
        internal bool _active = true, _asset;

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when a tag not defined in the
        /// project's tag list is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            _asset = asset;
            _comps.Add(new Transform { _go = this });
            if (!asset) Engine._objects.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)_comps[0];
        public bool activeSelf => _active;
        public bool activeInHierarchy
        {
            get { for (Transform t = transform; t != null; t = t._parent) if (!t._go._active) return false; return true; }
        }
        internal bool Live => !_asset && !_destroyed && activeInHierarchy;

        /// <summary>
        /// The whole name is compared as one string, so a name with '/' only matches an object
        /// literally named that way, unlike Unity, which treats '/' as a path through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine._objects)
                if (!g._destroyed && g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool was = activeInHierarchy;
            _active = value;
            if (!_asset && !_destroyed && was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) { ToRect(); return transform; }
                return null;
            }
            // UI components require a RectTransform, as Unity's RequireComponent makes them.
            if (type.Namespace == "UnityEngine.UI") ToRect();
            Component c = (Component)Activator.CreateInstance(type, true);
            c._go = this;
            _comps.Add(c);
            Engine.Added(c);
            if (c is MonoBehaviour mb && Live) Engine.Wake(mb);
            return c;
        }

        internal void ToRect()
        {
            Transform old = transform;
            if (old is RectTransform) return;
            RectTransform rt = new RectTransform { _go = this, _lr = old._lr, _ls = old._ls };
            rt._parent = old._parent;
            if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = rt;
            foreach (Transform c in old._children) { c._parent = rt; rt._children.Add(c); }
            _comps[0] = rt;
            old._destroyed = true;
            rt.localPosition = old._lp;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _comps) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in _comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> l = new List<T>();
            foreach (Component c in _comps) if (c is T t) l.Add(t);
            return l.ToArray();
        }

        // Active objects only, self included, depth first.
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }
        public T[] GetComponentsInChildren<T>()
        {
            List<T> l = new List<T>();
            if (activeInHierarchy) Collect(transform, l);
            return l.ToArray();
        }
        static void Collect<T>(Transform t, List<T> l)
        {
            foreach (Component c in t._go._comps) if (c is T x) l.Add(x);
            foreach (Transform ch in t._children) if (ch._go._active) Collect(ch, l);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t._parent)
            {
                if (!t._go.activeInHierarchy) continue;
                T c = t._go.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        // Calls the method of that name (private ones too) on every script of the object, as Unity does.
        public void SendMessage(string methodName) => Send(methodName, null, false);
        public void SendMessage(string methodName, object value) => Send(methodName, value, true);
        void Send(string method, object value, bool hasArg)
        {
            bool found = false;
            if (Live)
                foreach (Component c in _comps.ToArray())
                {
                    if (!(c is MonoBehaviour mb)) continue;
                    MethodInfo m = Messages.Find(mb.GetType(), method, value, hasArg);
                    if (m == null) continue;
                    found = true;
                    Engine.Call(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
                }
            if (!found) Debug.LogError("SendMessage " + method + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject _go;

        public GameObject gameObject => _go;
        public Transform transform => _go.transform;
        public override string name { get => _go.name; set => _go.name = value; }
        public string tag { get => _go.tag; set => _go.tag = value; }

        public T GetComponent<T>() => _go.GetComponent<T>();
        public Component GetComponent(Type type) => _go.GetComponent(type);
        public T GetComponentInChildren<T>() => _go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => _go.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => _go.GetComponentInParent<T>();
        public void SendMessage(string methodName) => _go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => _go.SendMessage(methodName, value);

        // Fix-ups after Instantiate copied the fields.
        internal virtual void Cloned() { }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;
    }

    // The messages Unity sends by name, found by reflection on the script's class and its bases.
    sealed class Messages
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnCollisionEnter, OnCollisionExit;

        public static Messages Of(MonoBehaviour mb)
        {
            Type t = mb.GetType();
            if (cache.TryGetValue(t, out Messages m)) return m;
            m = new Messages
            {
                Awake = Find(t, "Awake"), OnEnable = Find(t, "OnEnable"), Start = Find(t, "Start"), Update = Find(t, "Update"),
                LateUpdate = Find(t, "LateUpdate"), OnDisable = Find(t, "OnDisable"), OnDestroy = Find(t, "OnDestroy"),
                OnCollisionEnter = Find(t, "OnCollisionEnter", typeof(Collision)), OnCollisionExit = Find(t, "OnCollisionExit", typeof(Collision)),
            };
            cache[t] = m;
            return m;
        }

        static MethodInfo Find(Type t, string name, Type arg = null)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo none = null;
                foreach (MethodInfo m in t.GetMethods(All))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] p = m.GetParameters();
                    if (p.Length == 1 && arg != null && p[0].ParameterType == arg) return m;
                    if (p.Length == 0) none = m;
                }
                if (none != null) return none;
            }
            return null;
        }

        // SendMessage: a one-parameter method that takes the value, else one without parameters.
        public static MethodInfo Find(Type t, string name, object value, bool hasArg)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo none = null;
                foreach (MethodInfo m in t.GetMethods(All))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] p = m.GetParameters();
                    if (hasArg && p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))) return m;
                    if (p.Length == 0) none = m;
                }
                if (none != null) return none;
            }
            return null;
        }
    }

    // Instantiate: a deep copy of the hierarchy. Engine components copy every field; app scripts are new
    // instances with their serialized fields copied, as Unity's serializer would. References into the
    // copied hierarchy point at the copies; events are fresh, so listeners added at run time are not copied.
#pragma warning disable SYSLIB0050 // the [Serializable] and [NonSerialized] flags, as Unity's serializer reads them
    static class Cloner
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly EngineAssembly = typeof(Object).Assembly;

        public static Object Copy(Object original)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?._go;
            // Only a GameObject or a Component can be copied here; any other Object throws, while
            // Unity's Instantiate also copies other kinds of Object.
            if (src == null) throw new ArgumentException("Instantiate: cannot copy " + original);
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> comps = new List<Component>();
            GameObject dst = Make(src, null, map, comps);
            dst.name = src.name + "(Clone)";
            foreach (Component c in comps) Fields((Component)map[c], c, map);
            if (dst.Live) Engine.ActiveChanged(dst, true);
            return (Object)map[original];
        }

        static GameObject Make(GameObject s, GameObject parent, Dictionary<object, object> map, List<Component> comps)
        {
            GameObject d = new GameObject(s.name) { _active = s._active, tag = s.tag };
            if (s.transform is RectTransform) d.ToRect();
            d.transform.CopyFrom(s.transform);
            if (parent != null) d.transform.Attach(parent.transform);
            map[s] = d;
            map[s.transform] = d.transform;
            for (int i = 1; i < s._comps.Count; i++)
            {
                Component c = (Component)Activator.CreateInstance(s._comps[i].GetType(), true);
                c._go = d;
                d._comps.Add(c);
                map[s._comps[i]] = c;
                comps.Add(s._comps[i]);
            }
            foreach (Transform ch in s.transform._children) Make(ch._go, d, map, comps);
            foreach (Component c in d._comps) Engine.Added(c);
            return d;
        }

        static void Fields(Component d, Component s, Dictionary<object, object> map)
        {
            for (Type t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All))
                {
                    if (f.DeclaringType.Assembly == EngineAssembly) f.SetValue(d, Dup(f.GetValue(s), map));
                    else if (Serialized(f)) f.SetValue(d, Ser(f.GetValue(s), f.FieldType, map, 0));
                }
            if (s is Behaviour b) ((Behaviour)d)._enabled = b._enabled;
            d.Cloned();
        }

        static object Dup(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out object m) ? m : o;
                case UnityEventBase e: return Activator.CreateInstance(e.GetType());
                case Array a:
                    Array n = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) n.SetValue(Dup(a.GetValue(i), map), i);
                    return n;
                case IList l when IsList(v.GetType()):
                    IList nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l) nl.Add(Dup(x, map));
                    return nl;
            }
            return v;
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static bool Serialized(FieldInfo f) =>
            (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && (f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && Serializable(f.FieldType);

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsValueType && t.Assembly == EngineAssembly) return true;
            if (t.IsArray || IsList(t))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                return (!t.IsArray || t.GetArrayRank() == 1) && !e.IsArray && !IsList(e) && Serializable(e);
            }
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsGenericType && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t)
                && !t.Assembly.GetName().Name.StartsWith("System") && t.Assembly != typeof(object).Assembly;
        }

        static object Ser(object v, Type t, Dictionary<object, object> map, int depth)
        {
            if (t.IsPrimitive || t.IsEnum) return v;
            if (t == typeof(string)) return v ?? "";
            if (typeof(Object).IsAssignableFrom(t)) return v != null && map.TryGetValue(v, out object m) ? m : v;
            if (typeof(UnityEventBase).IsAssignableFrom(t)) return v != null ? Activator.CreateInstance(v.GetType()) : t.IsAbstract ? null : Activator.CreateInstance(t);
            if (t.IsValueType && t.Assembly == EngineAssembly) return v;
            if (t.IsArray || IsList(t))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList src = (IList)v ?? Array.Empty<object>();
                if (t.IsArray)
                {
                    Array a = Array.CreateInstance(e, src.Count);
                    for (int i = 0; i < src.Count; i++) a.SetValue(Ser(src[i], e, map, depth + 1), i);
                    return a;
                }
                IList l = (IList)Activator.CreateInstance(t);
                foreach (object x in src) l.Add(Ser(x, e, map, depth + 1));
                return l;
            }
            // A [Serializable] class or struct, field by field; Unity stops nesting at depth 10.
            if (depth > 10) return null;
            object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            if (v == null) return n;
            for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(All))
                    if (Serialized(f)) f.SetValue(n, Ser(f.GetValue(v), f.FieldType, map, depth + 1));
            return n;
        }
    }
}
