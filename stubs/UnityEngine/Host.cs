// Stand-in for the Unity engine (UnityEngine): the part of the player that owns the objects of the
// loaded scene, builds scenes and prefabs for the host program, and runs frames:
// Start (before the first update), FixedUpdate, one trigger pass, Update, LateUpdate, OnGUI, then the
// destroys asked for during the frame (OnDisable, OnDestroy), then a scene load asked for by Application.LoadLevel.
// Not the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static bool BuildingAssets;
        static bool loading;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, List<GameObject>> byName = new Dictionary<string, List<GameObject>>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders2D = new List<Collider2D>();
        internal static readonly List<BoxCollider> colliders3D = new List<BoxCollider>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<Type, FieldInfo[]> objectFields = new Dictionary<Type, FieldInfo[]>();
        static string nextScene;

        /// <summary>Scene builders by scene name, filled by the host program.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string SceneName { get; private set; }
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Forgets every object, prefab, scene, input and time state (a fresh player).</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToList()) if (g.tf.p == null) Destroy(g);
            ProcessDestroys();
            objects.Clear(); byName.Clear(); behaviours.Clear(); colliders2D.Clear(); colliders3D.Clear();
            Physics2D.Reset();
            Resources.prefabs.Clear();
            Scenes.Clear();
            nextScene = null; SceneName = null; QuitRequested = false;
            Input.Reset();
            Time.Reset();
        }

        /// <summary>Makes a prefab: an object kept out of the scene, cloned by Instantiate.</summary>
        public static GameObject Prefab(string path, Action<GameObject> build)
        {
            BuildingAssets = true;
            try
            {
                var g = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                build(g);
                Resources.prefabs[path] = g;
                return g;
            }
            finally { BuildingAssets = false; }
        }

        /// <summary>Unloads the scene (objects kept by DontDestroyOnLoad stay) and builds another.</summary>
        public static void LoadScene(string name)
        {
            foreach (var g in objects.ToList()) if (g.tf.p == null && !g.kept) Destroy(g);
            ProcessDestroys();
            PlayerPrefs.Save();
            SceneName = name;
            Time.timeSinceLevelLoad = 0;
            loading = true;
            try { Scenes[name](); }
            finally { loading = false; }
            foreach (var mb in behaviours.ToArray()) if (!mb.awoken && mb.go.activeInHierarchy) Wake(mb);
        }

        internal static void RequestScene(string name) => nextScene = name;

        public static void Frame()
        {
            Time.Advance();
            RunStarts();
            // FixedUpdate goes out exactly once each frame here, whereas Unity runs it zero or
            // more times a frame so that it keeps a fixed timestep apart from the frame rate.
            Send(b => b.fixedUpdate);
            Physics2D.TriggerPass();
            Send(b => b.update);
            Send(b => b.lateUpdate);
            Event.current = new Event { mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) };
            // OnGUI is sent once a frame here, whereas Unity sends it once per GUI event, which
            // usually means several calls a frame.
            Send(b => b.onGUI);
            ProcessDestroys();
            Input.EndFrame();
            if (nextScene != null)
            {
                var n = nextScene;
                nextScene = null;
                LoadScene(n);
            }
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var b in behaviours.ToArray())
                {
                    if (b.started || !b.awoken || b.destroyed || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    any = true;
                    Call(b.start);
                }
            }
        }

        static void Send(Func<MonoBehaviour, Action> message)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (!b.started || b.destroyed || !b.isActiveAndEnabled) continue;
                Call(message(b));
            }
        }

        /// <summary>As in Unity, an exception in one script's message is logged and the frame goes on.</summary>
        public static void Call(Action message)
        {
            try { message?.Invoke(); }
            catch (Exception e) { Debug.Log(e); }
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b.awake);
            }
            if (b.enabled && !b.destroyed) Call(b.onEnable);
        }

        internal static void Register(GameObject g)
        {
            if (g.asset) return;
            objects.Add(g);
            Index(g, g.name);
        }

        static void Index(GameObject g, string name)
        {
            if (!byName.TryGetValue(name, out var list)) byName[name] = list = new List<GameObject>();
            list.Add(g);
        }

        internal static void Rename(GameObject g, string old, string name)
        {
            if (g.asset || g.destroyed || old == name) return;
            byName[old].Remove(g);
            Index(g, name);
        }

        internal static GameObject Find(string name)
        {
            if (name == null || !byName.TryGetValue(name, out var list)) return null;
            foreach (var g in list) if (!g.destroyed && g.activeInHierarchy) return g;
            return null;
        }

        /// <summary>For the host: an object by name, active or not.</summary>
        public static GameObject FindAny(string name)
        {
            if (name == null || !byName.TryGetValue(name, out var list)) return null;
            foreach (var g in list) if (!g.destroyed) return g;
            return null;
        }

        internal static IEnumerable<T> All<T>() where T : Component
        {
            foreach (var g in objects)
                if (!g.destroyed && g.GetComponent<T>() is T c) yield return c;
        }

        internal static void Added(Component c)
        {
            if (c.go.asset) return;
            Track(c);
            if (c is MonoBehaviour b && !loading && c.go.activeInHierarchy) Wake(b);
        }

        static void Track(Component c)
        {
            Physics.Touch();
            if (c is MonoBehaviour b) behaviours.Add(b);
            if (c is Collider2D c2) colliders2D.Add(c2);
            if (c is BoxCollider c3) colliders3D.Add(c3);
        }

        /// <summary>Sends OnEnable or OnDisable through a subtree whose activity changed.</summary>
        internal static void ActivityChanged(GameObject g, bool before)
        {
            if (g.asset || loading || g.destroyed || before == g.activeInHierarchy) return;
            bool now = g.activeInHierarchy;
            void Walk(Transform t)
            {
                if (!t.go.active) return;
                foreach (var c in t.go.components.ToArray())
                {
                    if (!(c is MonoBehaviour b) || b.destroyed) continue;
                    if (now) Wake(b);
                    else if (b.awoken && b.enabled) Call(b.onDisable);
                }
                foreach (var k in t.kids.ToArray()) Walk(k);
            }
            Walk(g.tf);
        }

        internal static Object Clone(Object original)
        {
            var src = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<Object, Object>();
            bool building = BuildingAssets;
            BuildingAssets = false;
            GameObject copy;
            try { copy = CloneTree(src, map); }
            finally { BuildingAssets = building; }
            copy.tf.localPosition = src.tf.position;
            copy.tf.localRotation = src.tf.rotation;
            copy.tf.localScale = src.tf.localScale;
            copy.name = src.name + "(Clone)";
            var made = map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList();
            foreach (var c in made)
            {
                Remap(c, map);
                Track(c);
            }
            foreach (var c in made) if (c is MonoBehaviour b && c.go.activeInHierarchy) Wake(b);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneTree(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name) { tag = s.tag, active = s.active };
            map[s] = g;
            if (s.tf is RectTransform srt)
            {
                var rt = new RectTransform { sizeDelta = srt.sizeDelta, pivot = srt.pivot, go = g };
                g.components[0] = rt;
                g.tf = rt;
            }
            g.tf.CopyFrom(s.tf);
            map[s.tf] = g.tf;
            foreach (var c in s.components)
            {
                if (c is Transform) continue;
                var copy = c.CloneFor(g);
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (var k in s.tf.kids)
            {
                var child = CloneTree(k.go, map);
                child.tf.p = g.tf;
                g.tf.kids.Add(child.tf);
            }
            return g;
        }

        /// <summary>References into the cloned hierarchy are pointed at the copies, as Unity does.</summary>
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            var type = c.GetType();
            if (!objectFields.TryGetValue(type, out var fields))
            {
                var found = new List<FieldInfo>();
                for (var t = type; t != typeof(Component) && t != null; t = t.BaseType)
                    found.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => typeof(Object).IsAssignableFrom(f.FieldType)));
                objectFields[type] = fields = found.ToArray();
            }
            // Every instance field that holds an Object is remapped here, private fields included,
            // whereas Unity copies and remaps only serialized fields and leaves the clone's
            // non-serialized fields at their initial values.
            foreach (var f in fields)
                if (f.GetValue(c) is Object o && map.TryGetValue(o, out var copy)) f.SetValue(c, copy);
        }

        internal static void Destroy(Object o)
        {
            if (o == null) return;
            pendingDestroy.Add(o);
        }

        internal static void Keep(Object o)
        {
            var g = o as GameObject ?? (o as Component)?.go;
            if (g == null) return;
            while (g.tf.p != null) g = g.tf.p.go;
            g.kept = true;
        }

        static void ProcessDestroys()
        {
            if (pendingDestroy.Count == 0) return;
            for (int i = 0; i < pendingDestroy.Count; i++)
            {
                var o = pendingDestroy[i];
                if (o.destroyed) continue;
                // A Transform in the list is passed over silently, whereas Unity refuses to
                // destroy a Transform and logs an error.
                if (o is GameObject g)
                {
                    if (g.activeInHierarchy) Disable(g.tf);
                    g.tf.p?.kids.Remove(g.tf);
                    MarkDestroyed(g.tf);
                }
                else if (o is Component c && !(c is Transform))
                {
                    if (c is MonoBehaviour b && b.awoken)
                    {
                        if (b.isActiveAndEnabled) Call(b.onDisable);
                        Call(b.onDestroy);
                    }
                    c.destroyed = true;
                    c.go.components.Remove(c);
                }
            }
            pendingDestroy.Clear();
            Physics.Touch();
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            colliders2D.RemoveAll(c => c.destroyed);
            colliders3D.RemoveAll(c => c.destroyed);
        }

        static void Disable(Transform t)
        {
            if (!t.go.active) return;
            foreach (var c in t.go.components)
                if (c is MonoBehaviour b && b.awoken && b.enabled && !b.destroyed) Call(b.onDisable);
            foreach (var k in t.kids.ToArray()) Disable(k);
        }

        static void MarkDestroyed(Transform t)
        {
            var g = t.go;
            foreach (var k in t.kids) MarkDestroyed(k);
            foreach (var c in g.components)
            {
                if (c is MonoBehaviour b && b.awoken && !b.destroyed) Call(b.onDestroy);
                c.destroyed = true;
            }
            if (byName.TryGetValue(g.name, out var list)) list.Remove(g);
            g.destroyed = true;
        }
    }
}
