// Stand-in for Unity's Transform and RectTransform: not the engine. World values compose through the
// parents; a RectTransform's local position follows its anchors, pivot and the parent's rect as in Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _lp;
        internal Quaternion _lr = Quaternion.identity;
        internal Vector3 _ls = Vector3.one;
        // Bumped by every change of any transform, so colliders can keep their world shape until then.
        internal static int version;

        public virtual Vector3 localPosition { get => _lp; set { _lp = value; version++; } }
        public Quaternion localRotation { get => _lr; set { _lr = value; version++; } }
        public Vector3 localScale { get => _ls; set { _ls = value; version++; } }
        public Vector3 localEulerAngles { get => _lr.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent == null ? _lr : _parent.rotation * _lr;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        /// <summary>
        /// Each axis here is the parent's world scale times the local scale, whatever the rotation.
        /// Unity reads lossyScale from the world matrix, so under a rotated parent with non-uniform
        /// scale its value differs from this product.
        /// </summary>
        public Vector3 lossyScale => _parent == null ? _ls : Vector3.Scale(_parent.lossyScale, _ls);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + _lr * Vector3.Scale(_ls, p);
            return _parent == null ? v : _parent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent != null) p = _parent.InverseTransformPoint(p);
            return Unscale(Quaternion.Inverse(_lr) * (p - localPosition));
        }
        public Vector3 TransformVector(Vector3 v)
        {
            v = _lr * Vector3.Scale(_ls, v);
            return _parent == null ? v : _parent.TransformVector(v);
        }
        Vector3 Unscale(Vector3 v) => new Vector3(Div(v.x, _ls.x), Div(v.y, _ls.y), Div(v.z, _ls.z));
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        // Space.Self, as Unity's default.
        public void Rotate(Vector3 axis, float angle) => localRotation = _lr * Quaternion.AngleAxis(angle, axis);

        public Transform parent { get => _parent; set => SetParent(value); }
        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == _parent) return;
            for (Transform t = parent; t != null; t = t._parent)
                if (t == this) { Debug.LogError("Cannot parent " + name + " under itself."); return; }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool was = _go.activeInHierarchy;
            _parent?._children.Remove(this);
            _parent = null;
            version++;
            if (parent != null) Attach(parent);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (!_go._asset && !_go._destroyed && was != _go.activeInHierarchy) Engine.ActiveChanged(_go, !was);
        }
        internal void Attach(Transform parent) { _parent = parent; parent._children.Add(this); version++; }

        internal virtual void CopyFrom(Transform s) { _lp = s._lp; _lr = s._lr; _ls = s._ls; version++; }

        public int childCount => _children.Count;
        /// <summary>
        /// An index outside 0 to childCount - 1 throws the list's ArgumentOutOfRangeException here,
        /// where Unity throws a UnityException saying the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) => _children[index];
        // A path of child names ("a/b"); inactive children are found too.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t._children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) => Find(name);
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 _ap, _sd = new Vector2(100, 100), _amin = new Vector2(0.5f, 0.5f), _amax = new Vector2(0.5f, 0.5f), _pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition { get => _ap; set { _ap = value; version++; } }
        public Vector2 sizeDelta { get => _sd; set { _sd = value; version++; } }
        public Vector2 anchorMin { get => _amin; set { _amin = value; version++; } }
        public Vector2 anchorMax { get => _amax; set { _amax = value; version++; } }
        public Vector2 pivot { get => _pivot; set { _pivot = value; version++; } }

        public Vector2 offsetMin
        {
            get => _ap - Vector2.Scale(_sd, _pivot);
            set { Vector2 o = value - offsetMin; _sd -= o; _ap += Vector2.Scale(o, Vector2.one - _pivot); version++; }
        }
        public Vector2 offsetMax
        {
            get => _ap + Vector2.Scale(_sd, Vector2.one - _pivot);
            set { Vector2 o = value - offsetMax; _sd += o; _ap += Vector2.Scale(o, _pivot); version++; }
        }

        // Size from the anchors over the parent's rect plus sizeDelta; a parent without a rect counts as zero size.
        Vector2 Size => _parent is RectTransform p ? Vector2.Scale(p.Size, _amax - _amin) + _sd : _sd;
        public Rect rect { get { Vector2 s = Size; return new Rect(-_pivot.x * s.x, -_pivot.y * s.y, s.x, s.y); } }

        // Where anchoredPosition is measured from, in the parent's local space (its pivot is the origin).
        Vector2 AnchorRef
        {
            get
            {
                if (!(_parent is RectTransform p)) return Vector2.zero;
                Vector2 a = _amin + Vector2.Scale(_amax - _amin, _pivot);
                return Vector2.Scale(p.Size, a - p._pivot);
            }
        }
        public override Vector3 localPosition
        {
            get { Vector2 r = AnchorRef; return new Vector3(r.x + _ap.x, r.y + _ap.y, _lp.z); }
            set { Vector2 r = AnchorRef; _ap = new Vector2(value.x - r.x, value.y - r.y); _lp.z = value.z; version++; }
        }

        internal override void CopyFrom(Transform s)
        {
            base.CopyFrom(s);
            if (s is RectTransform r) { _ap = r._ap; _sd = r._sd; _amin = r._amin; _amax = r._amax; _pivot = r._pivot; }
        }
    }
}
