// Stand-in of the Unity engine for running the game's scripts without Unity: objects, the hierarchy,
// Instantiate/Destroy and the behaviour lifecycle (Awake, OnEnable, Start, Update, OnDisable, called by
// reflection on methods of any access level, as the engine does).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        string m_Name;
        internal bool destroyed;

        public virtual string name { get => m_Name; set => m_Name = value; }

        // A destroyed object compares equal to null and is false as a bool.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) { bool an = !a, bn = !b; return an || bn ? an && bn : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        // Destroyed at the end of the frame (or t seconds later).
        public static void Destroy(Object o) { if (o) Hierarchy.destroyQueue.Add(o); }
        public static void Destroy(Object o, float t) { if (o) Hierarchy.delayed.Add((o, Time.time + t)); }
        /// <summary>
        /// Empty here, as this stub never loads another scene; Unity marks the root object so it
        /// survives a scene load.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { }

        // Copies are always activated: a prefab here is an object kept inactive (the engine's prefab asset is active).
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Hierarchy.Clone(original, parent, false, null);
        /// <summary>
        /// The rotation argument is ignored here, and the copy has no rotation; Unity applies the
        /// rotation to the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Hierarchy.Clone(original, null, true, position);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Hierarchy.Clone(original, parent, true, position);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool m_Active = true, dying;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool root)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            if (root) Hierarchy.roots.Add(this);
        }

        public Transform transform { get; internal set; }
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => !destroyed && !dying && m_Active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // A destroyed object is silently ignored here; Unity throws a
            // MissingReferenceException when a destroyed GameObject is used.
            if (m_Active == value || destroyed) return;
            m_Active = value;
            Hierarchy.Sync(this);
        }

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component
        {
            // A RectTransform replaces the Transform; UI components get one as in the engine.
            if (typeof(Transform).IsAssignableFrom(typeof(T))) return (T)(object)(typeof(T) == typeof(RectTransform) ? Hierarchy.ToRect(this) : transform);
            if (typeof(UI.Graphic).IsAssignableFrom(typeof(T)) || typeof(UI.Selectable).IsAssignableFrom(typeof(T))) Hierarchy.ToRect(this);
            var c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            if (c is Behaviour b) b.Sync();
            return c;
        }
        internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t && !c.destroyed) return t; return default; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in components) if (c is T t && !c.destroyed) l.Add(t); return l.ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            var t = GetComponent<T>();
            if (t != null) return t;
            foreach (var child in transform.children) if ((t = child.gameObject.GetComponentInChildren<T>(includeInactive)) != null) return t;
            return default;
        }

        // The first active object of that name, in scene order.
        public static GameObject Find(string name)
        {
            // Only whole names are compared here; Unity also reads a name that contains '/' as a
            // path through the hierarchy.
            GameObject found = null;
            Hierarchy.Walk(g => { if (found is null && g.name == name) found = g; });
            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
    }

    // Positions only (no rotation or scale): world position = parent's world position + local position.
    public class Transform : Component
    {
        [SerializeField] Vector3 m_Local;
        internal Transform parentT;
        internal List<Transform> children = new();

        public Vector3 localPosition { get => m_Local; set => m_Local = value; }
        public Vector3 position
        {
            get => parentT == null ? m_Local : parentT.position + m_Local;
            set => m_Local = parentT == null ? value : value - parentT.position;
        }
        public Transform parent { get => parentT; set => SetParent(value, true); }
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            var world = position;
            Hierarchy.Link(gameObject, p);
            if (worldPositionStays) position = world;
            Hierarchy.Sync(gameObject);
        }
    }

    // UI position in screen pixels; anchoredPosition is the position relative to the parent's.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 offsetMax;   // kept only: no layout is done
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal bool awoken, live, started;   // live: OnEnable called and OnDisable not yet

        public bool enabled { get => m_Enabled; set { m_Enabled = value; Sync(); } }

        // Brings the callbacks in line with the state: Awake once when first active, OnEnable/OnDisable on change.
        internal void Sync()
        {
            bool on = !destroyed && gameObject.activeInHierarchy;
            if (on && !awoken) { awoken = true; Hierarchy.Call(this, "Awake"); on = !destroyed && gameObject.activeInHierarchy; }
            bool want = on && m_Enabled;
            if (want == live) return;
            live = want;
            Hierarchy.Call(this, want ? "OnEnable" : "OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour { }

    // The scene: root objects in creation order, children in order.
    internal static class Hierarchy
    {
        internal static readonly List<GameObject> roots = new();
        internal static readonly List<Object> destroyQueue = new();
        internal static readonly List<(Object o, float t)> delayed = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void Call(Behaviour b, string name)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = key.Item1; m == null && t != typeof(Behaviour); t = t.BaseType)
                    m = t.GetMethod(name, Members, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            // An exception thrown by the message reaches the caller here, whether AddComponent,
            // SetActive or the frame, and stops the work after it; Unity logs an exception thrown
            // in a message method and carries on.
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static void Sync(GameObject g)
        {
            foreach (var c in g.components.ToArray()) if (c is Behaviour b) b.Sync();
            foreach (var t in g.transform.children.ToArray()) Sync(t.gameObject);
        }

        // Active objects in scene order, with their paths when asked.
        internal static void Walk(Action<GameObject> f) { foreach (var r in roots.ToArray()) Visit(r, null, (g, _) => f(g)); }
        internal static void Walk(Action<GameObject, string> f) { foreach (var r in roots.ToArray()) Visit(r, r.name, f); }
        static void Visit(GameObject g, string path, Action<GameObject, string> f)
        {
            if (!g.m_Active || g.destroyed || g.dying) return;
            f(g, path);
            foreach (var t in g.transform.children.ToArray()) Visit(t.gameObject, path == null ? null : path + "/" + t.name, f);
        }

        internal static void Link(GameObject g, Transform p)
        {
            var old = g.transform.parentT;
            if (old != null) old.children.Remove(g.transform); else roots.Remove(g);
            g.transform.parentT = p;
            if (p != null) p.children.Add(g.transform); else roots.Add(g);
        }

        internal static RectTransform ToRect(GameObject g)
        {
            if (g.transform is RectTransform rt) return rt;
            var old = g.transform;
            var r = new RectTransform { gameObject = g, localPosition = old.localPosition, parentT = old.parentT, children = old.children };
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = r;
            foreach (var c in r.children) c.parentT = r;
            g.components[g.components.IndexOf(old)] = r;
            g.transform = r;
            old.destroyed = true;
            return r;
        }

        internal static void EndOfFrame()
        {
            for (int i = delayed.Count - 1; i >= 0; i--)
                if (delayed[i].t <= Time.time) { destroyQueue.Add(delayed[i].o); delayed.RemoveAt(i); }
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (!o) continue;
                if (o is GameObject g)
                {
                    g.dying = true;
                    // Unity also calls OnDestroy on each behaviour it has woken; this stub never
                    // sends OnDestroy, here or for a destroyed component.
                    Sync(g);   // OnDisable
                    var p = g.transform.parentT;
                    if (p != null) p.children.Remove(g.transform); else roots.Remove(g);
                    MarkDestroyed(g);
                }
                else if (o is Component c)
                {
                    // Destroying a Transform is silently skipped here; Unity also refuses it, but
                    // logs an error.
                    if (c is Transform) continue;
                    c.destroyed = true;
                    if (c is Behaviour b) b.Sync();
                    c.gameObject.components.Remove(c);
                }
                else o.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
            foreach (var t in g.transform.children) MarkDestroyed(t.gameObject);
        }

        internal static void Clear()
        {
            foreach (var r in roots) MarkDestroyed(r);
            roots.Clear();
            destroyQueue.Clear();
            delayed.Clear();
        }

        // Instantiate: copies the whole hierarchy; references into it point at the copies.
        internal static T Clone<T>(T original, Transform parent, bool worldStays, Vector3? position) where T : Object
        {
            var src = original is Component oc ? oc.gameObject : original as GameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            var g = Copy(src, map, pairs);
            foreach (var (a, b) in pairs) CopyFields(a, b, map);
            g.name = src.name + "(Clone)";
            Link(g, parent);
            if (position.HasValue) g.transform.position = position.Value;
            else if (worldStays) g.transform.position = src.transform.position;
            g.m_Active = true;
            Sync(g);
            return (T)map[original];
        }

        static GameObject Copy(GameObject s, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(s.name, false) { tag = s.tag, m_Active = s.m_Active };
            if (s.transform is RectTransform) ToRect(g);
            map[s] = g;
            foreach (var c in s.components)
            {
                if (c.destroyed) continue;
                var d = c is Transform ? g.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform)) g.Attach(d);
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (var t in s.transform.children)
            {
                var child = Copy(t.gameObject, map, pairs);
                child.transform.parentT = g.transform;
                g.transform.children.Add(child.transform);
            }
            return g;
        }

        // Serialized fields only (public or [SerializeField]), as the engine copies them; events start empty.
        static void CopyFields(Component a, Component b, Dictionary<Object, Object> map)
        {
            for (var t = a.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(Members))
                    if (Serialized(f) && !typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType))
                        f.SetValue(b, Remap(f.GetValue(a), map));
        }
        internal static bool Serialized(FieldInfo f) => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly;

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out var n) ? n : o;
                case Array arr:
                    var copy = (Array)arr.Clone();
                    for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
                    return copy;
                case IList list when v.GetType().IsGenericType:
                    var l = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in list) l.Add(Remap(e, map));
                    return l;
                // Any other reference is shared with the original here, even a dictionary or a
                // plain [Serializable] class. Unity gives the copy its own instance of a
                // serializable class and does not copy a dictionary, so the copy's field keeps
                // what its initializer set.
                default: return v;
            }
        }
    }
}
