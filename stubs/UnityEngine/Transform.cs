// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform. World values come from
// the parent chain (position, rotation, scale); setting the parent keeps the world position, and
// Translate and Rotate work in the object's own space. Not the engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        /// <summary>The children.</summary>
        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        internal Transform p;
        internal readonly List<Transform> kids = new List<Transform>();

        public Transform parent { get => p; set => SetParent(value, true); }
        public void SetParent(Transform t) => SetParent(t, true);

        public void SetParent(Transform t, bool worldPositionStays)
        {
            if (t == p) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool before = go.activeInHierarchy;
            Physics.Touch();
            p?.kids.Remove(this);
            p = t;
            t?.kids.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                var ps = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(ws.x / ps.x, ws.y / ps.y, ws.z / ps.z);
            }
            Host.ActivityChanged(go, before);
        }

        public Vector3 localPosition { get => lp; set { lp = value; Physics.Touch(); } }
        /// <summary>
        /// localRotation and lossyScale are internal here, while Unity makes them public.
        /// </summary>
        internal Quaternion localRotation { get => lr; set { lr = value; Physics.Touch(); } }
        public Vector3 localScale { get => ls; set { ls = value; Physics.Touch(); } }
        internal Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);

        public Vector3 position
        {
            get => p == null ? lp : p.TransformPoint(lp);
            set { lp = p == null ? value : p.InverseTransformPoint(value); Physics.Touch(); }
        }

        public Quaternion rotation
        {
            get => p == null ? lr : p.rotation * lr;
            set { lr = p == null ? value : Quaternion.Inverse(p.rotation) * value; Physics.Touch(); }
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        internal Vector3 TransformPoint(Vector3 v) => position + rotation * Vector3.Scale(lossyScale, v);

        internal Vector3 InverseTransformPoint(Vector3 w)
        {
            var v = Quaternion.Inverse(rotation) * (w - position);
            var s = lossyScale;
            return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
        }

        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];

        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = lr * Quaternion.Euler(xAngle, yAngle, zAngle);

        /// <summary>Turns the z axis to the target; a target on the object itself changes nothing.</summary>
        public void LookAt(Vector3 target)
        {
            var d = target - position;
            if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d);
        }

        internal void CopyFrom(Transform t)
        {
            lp = t.lp; lr = t.lr; ls = t.ls;
            Physics.Touch();
        }

        /// <summary>A RectTransform taking the place of a plain Transform.</summary>
        internal void TakePlaceOf(Transform t)
        {
            CopyFrom(t);
            p = t.p;
            if (p != null) p.kids[p.kids.IndexOf(t)] = this;
            foreach (var k in t.kids) { k.p = this; kids.Add(k); }
        }
    }

    /// <summary>UI transform; in the stand-in UI positions are screen pixels.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Here anchoredPosition is just the local x and y, with anchors and pivot left out; Unity
        /// measures it from the anchors to the pivot.
        /// </summary>
        public Vector2 anchoredPosition { get => lp; set => localPosition = new Vector3(value.x, value.y, lp.z); }
    }
}
