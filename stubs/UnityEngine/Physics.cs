// Stand-in for the Unity engine (UnityEngine): 2D colliders whose world bounds (offset, size or
// radius, scaled and turned) overlap send OnTriggerEnter2D/Stay2D/Exit2D once a frame, and 3D box
// colliders that Physics.Raycast finds along a ray, nearest first. Colliders of one body (an object
// and the children below it) don't meet each other. Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal virtual void Bounds(out float x0, out float y0, out float x1, out float y1) { x0 = y0 = x1 = y1 = 0; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        internal override void Bounds(out float x0, out float y0, out float x1, out float y1)
        {
            var t = transform;
            Vector3 c = t.TransformPoint(offset), s = t.lossyScale;
            Quaternion q = t.rotation;
            Vector3 ex = q * new Vector3(s.x * size.x / 2, 0, 0), ey = q * new Vector3(0, s.y * size.y / 2, 0);
            float hx = Math.Abs(ex.x) + Math.Abs(ey.x), hy = Math.Abs(ex.y) + Math.Abs(ey.y);
            x0 = c.x - hx; x1 = c.x + hx; y0 = c.y - hy; y1 = c.y + hy;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public Vector2 offset;
        public float radius = 0.5f;

        internal override void Bounds(out float x0, out float y0, out float x1, out float y1)
        {
            var c = transform.TransformPoint(offset);
            var s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            x0 = c.x - r; x1 = c.x + r; y0 = c.y - r; y1 = c.y + r;
        }
    }

    public static class Physics2D
    {
        const float Cell = 2f;
        static Dictionary<(int, int), (Collider2D, Collider2D)> previous = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        internal static void Reset() => previous.Clear();

        /// <summary>
        /// Any two overlapping colliders count here, with no isTrigger flag and no Rigidbody2D,
        /// which Unity requires, and a collider's enabled flag is not checked; overlap is tested on
        /// axis-aligned bounds, so a turned box or a circle reaches further than its real shape.
        /// </summary>
        internal static void TriggerPass()
        {
            // Only colliders whose object has a trigger message go into the grid; every collider is
            // then looked up against them.
            var listeners = new List<(Collider2D c, float x0, float y0, float x1, float y1)>();
            var grid = new Dictionary<(int, int), List<int>>();
            foreach (var c in Host.colliders2D)
            {
                if (c.destroyed || !c.go.activeInHierarchy || !Listens(c.go)) continue;
                c.Bounds(out var x0, out var y0, out var x1, out var y1);
                for (int gx = (int)Math.Floor(x0 / Cell); gx <= (int)Math.Floor(x1 / Cell); gx++)
                    for (int gy = (int)Math.Floor(y0 / Cell); gy <= (int)Math.Floor(y1 / Cell); gy++)
                    {
                        if (!grid.TryGetValue((gx, gy), out var list)) grid[(gx, gy)] = list = new List<int>();
                        list.Add(listeners.Count);
                    }
                listeners.Add((c, x0, y0, x1, y1));
            }

            var current = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            if (listeners.Count > 0)
                foreach (var c in Host.colliders2D)
                {
                    if (c.destroyed || !c.go.activeInHierarchy) continue;
                    c.Bounds(out var x0, out var y0, out var x1, out var y1);
                    for (int gx = (int)Math.Floor(x0 / Cell); gx <= (int)Math.Floor(x1 / Cell); gx++)
                        for (int gy = (int)Math.Floor(y0 / Cell); gy <= (int)Math.Floor(y1 / Cell); gy++)
                            if (grid.TryGetValue((gx, gy), out var list))
                                foreach (int j in list)
                                {
                                    var b = listeners[j];
                                    if (b.c == c || x0 >= b.x1 || b.x0 >= x1 || y0 >= b.y1 || b.y0 >= y1 || Body(b.c) == Body(c)) continue;
                                    var (p, q) = c.id < b.c.id ? (c, b.c) : (b.c, c);
                                    current[(p.id, q.id)] = (p, q);
                                }
                }

            foreach (var kv in previous)
                if (!current.ContainsKey(kv.Key)) Both(kv.Value, b => b.triggerExit);
            foreach (var kv in current)
                if (!previous.ContainsKey(kv.Key)) Both(kv.Value, b => b.triggerEnter);
            foreach (var kv in current)
                if (previous.ContainsKey(kv.Key)) Both(kv.Value, b => b.triggerStay);
            previous = current;
        }

        static bool Listens(GameObject g)
        {
            foreach (var c in g.components) if (c is MonoBehaviour b && b.HasTriggers) return true;
            return false;
        }

        /// <summary>The topmost object with a 2D collider from c up through its parents.</summary>
        static GameObject Body(Collider2D c)
        {
            var body = c.go;
            for (var t = c.go.tf.p; t != null; t = t.p)
                if (t.go.GetComponent<Collider2D>() != null) body = t.go;
            return body;
        }

        static void Both((Collider2D a, Collider2D b) pair, Func<MonoBehaviour, Action<Collider2D>> message)
        {
            Send(pair.a, pair.b, message);
            Send(pair.b, pair.a, message);
        }

        static void Send(Collider2D self, Collider2D other, Func<MonoBehaviour, Action<Collider2D>> message)
        {
            if (self.destroyed || !self.go.activeInHierarchy) return;
            foreach (var c in self.go.components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed && message(b) is Action<Collider2D> m) Host.Call(() => m(other));
        }
    }

    /// <summary>
    /// Collider has no enabled property here, unlike Unity's.
    /// </summary>
    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    /// <summary>
    /// Carries only the collider; Unity's RaycastHit also gives the point, normal and distance.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        // Every change of a transform, of activity or of the collider list bumps the version, and
        // the bounds are gathered again before the next raycast.
        internal static int version;
        static int indexed = -1;
        static readonly List<(BoxCollider c, Vector3 min, Vector3 max)> boxes = new List<(BoxCollider, Vector3, Vector3)>();
        static readonly Dictionary<(int, int), List<int>> grid = new Dictionary<(int, int), List<int>>();

        internal static void Touch() => version++;

        static void Index()
        {
            if (indexed == version) return;
            indexed = version;
            boxes.Clear();
            grid.Clear();
            foreach (var c in Host.colliders3D)
            {
                if (c.destroyed || !c.go.activeInHierarchy) continue;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = min * -1;
                for (int i = 0; i < 8; i++)
                {
                    var p = c.transform.TransformPoint(c.center + new Vector3((i & 1) == 0 ? -c.size.x : c.size.x, (i & 2) == 0 ? -c.size.y : c.size.y, (i & 4) == 0 ? -c.size.z : c.size.z) / 2);
                    min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                    max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
                }
                int n = boxes.Count;
                boxes.Add((c, min, max));
                for (int gx = (int)Math.Floor(min.x); gx <= (int)Math.Floor(max.x); gx++)
                    for (int gy = (int)Math.Floor(min.y); gy <= (int)Math.Floor(max.y); gy++)
                    {
                        if (!grid.TryGetValue((gx, gy), out var list)) grid[(gx, gy)] = list = new List<int>();
                        list.Add(n);
                    }
            }
        }

        /// <summary>The nearest box the ray meets, with no length limit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            Index();
            hitInfo = default;
            float best = float.MaxValue;
            IEnumerable<int> candidates;
            if (direction.x == 0 && direction.y == 0)
                candidates = grid.TryGetValue(((int)Math.Floor(origin.x), (int)Math.Floor(origin.y)), out var list) ? list : (IEnumerable<int>)Array.Empty<int>();
            else
                candidates = System.Linq.Enumerable.Range(0, boxes.Count);
            foreach (int i in candidates)
            {
                var (c, min, max) = boxes[i];
                if (Slab(origin, direction, min, max, out float t) && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c };
                }
            }
            return best < float.MaxValue;
        }

        static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float hit)
        {
            float t0 = 0, t1 = float.MaxValue;
            hit = 0;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int k = 0; k < 3; k++)
            {
                if (ds[k] == 0)
                {
                    if (os[k] < lo[k] || os[k] > hi[k]) return false;
                    continue;
                }
                float a = (lo[k] - os[k]) / ds[k], b = (hi[k] - os[k]) / ds[k];
                if (a > b) (a, b) = (b, a);
                t0 = Math.Max(t0, a);
                t1 = Math.Min(t1, b);
                if (t0 > t1) return false;
            }
            // A box that holds the ray's origin is hit at distance 0; Unity's raycast does not
            // detect a collider it starts inside.
            hit = t0;
            return true;
        }
    }
}
