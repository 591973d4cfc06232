// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour and
// MonoBehaviour with Unity's null semantics for destroyed objects and its message methods found by
// name. Not the engine; the frame loop that sends the messages is in Host.cs.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => name;

        public static Object Instantiate(Object original) => Host.Clone(original);
        public static T Instantiate<T>(T original) where T : Object => (T)Host.Clone(original);
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Host.Destroy(obj);
        public static void DontDestroyOnLoad(Object target) => Host.Keep(target);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tf;
        internal bool active = true;
        internal bool asset;
        internal bool kept;
        string goName;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            goName = name;
            asset = Host.BuildingAssets;
            tf = new Transform();
            Attach(tf);
            Host.Register(this);
        }

        public override string name
        {
            get => goName;
            set { Host.Rename(this, goName, value); goName = value; }
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform => tf;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (tf.p == null || tf.p.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            Physics.Touch();
            Host.ActivityChanged(this, before);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            c.OnAttached();
        }

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            if (c is RectTransform rt)
            {
                rt.TakePlaceOf(tf);
                components.Remove(tf);
                tf = rt;
            }
            Attach(c);
            Host.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (var c in components) if (c is T t && !c.destroyed) found.Add(t);
            return found.ToArray();
        }

        /// <summary>
        /// Walks every parent whether active or not; Unity's GetComponentInParent without
        /// includeInactive passes over inactive objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = tf; t != null; t = t.p)
            {
                var c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>An active object by its name, found through an index.</summary>
        public static GameObject Find(string name) => Host.Find(name);
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.tf;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

        internal virtual void OnAttached() { }

        /// <summary>A field-by-field copy for Instantiate; reference fields are shared unless remapped.</summary>
        internal virtual Component CloneFor(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.id = ++nextId;
            c.go = owner;
            c.destroyed = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled here only stores the flag; Unity calls OnEnable or OnDisable as soon as
        /// the value changes.
        /// </summary>
        public bool enabled { get; set; } = true;
        internal bool isActiveAndEnabled => enabled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal Action awake, onEnable, start, fixedUpdate, update, lateUpdate, onGUI, onDisable, onDestroy;
        internal Action<Collider2D> triggerEnter, triggerStay, triggerExit;
        internal bool HasTriggers => triggerEnter != null || triggerStay != null || triggerExit != null;

        static readonly Dictionary<Type, MethodInfo[]> messages = new Dictionary<Type, MethodInfo[]>();
        static readonly string[] names = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnGUI", "OnDisable", "OnDestroy", "OnTriggerEnter2D", "OnTriggerStay2D", "OnTriggerExit2D" };

        internal override void OnAttached()
        {
            if (!messages.TryGetValue(GetType(), out var found))
            {
                found = new MethodInfo[names.Length];
                for (int i = 0; i < names.Length; i++)
                    for (var t = GetType(); t != typeof(MonoBehaviour) && found[i] == null; t = t.BaseType)
                        found[i] = t.GetMethod(names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                            null, i < 9 ? Type.EmptyTypes : new[] { typeof(Collider2D) }, null);
                messages[GetType()] = found;
            }
            // Each method found is bound as an Action or Action<Collider2D>, so a Start returning
            // IEnumerator makes CreateDelegate throw here, while Unity runs such a Start as a
            // coroutine.
            Action A(int i) => found[i] == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), this, found[i]);
            Action<Collider2D> T(int i) => found[i] == null ? null : (Action<Collider2D>)Delegate.CreateDelegate(typeof(Action<Collider2D>), this, found[i]);
            awake = A(0); onEnable = A(1); start = A(2); fixedUpdate = A(3); update = A(4); lateUpdate = A(5); onGUI = A(6); onDisable = A(7); onDestroy = A(8);
            triggerEnter = T(9); triggerStay = T(10); triggerExit = T(11);
        }

        internal override Component CloneFor(GameObject owner)
        {
            var c = (MonoBehaviour)base.CloneFor(owner);
            c.awoken = c.started = false;
            c.OnAttached();
            return c;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
