// Stand-in for Unity's physics (Ray, RaycastHit, Physics.Raycast/RaycastAll, sphere and box colliders,
// Rigidbody, collision messages): not the engine. Rays and contacts are tested against the colliders'
// world shapes; nothing moves by itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 o, d;
        public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
        public Vector3 origin { get => o; set => o = value; }
        public Vector3 direction { get => d; set => d = value.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        /// <summary>
        /// Carries only the other collider: no contact points, impulse, relative velocity or
        /// rigidbody, unlike Unity's Collision.
        /// </summary>
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    /// <summary>
    /// Has no members here: no mass, velocity, gravity or forces, unlike Unity's Rigidbody.
    /// </summary>
    public class Rigidbody : Component { }

    // A collider's world shape: a sphere (c, r) or a box (centre c, half-edges e, face normals n scaled so
    // that Dot(n[i], p - c) is p's box coordinate, inside when all are within -1..1).
    struct Shape
    {
        public Vector3 c;
        public float r, bound;
        public Vector3[] e, n;
    }

    public class Collider : Component
    {
        int ver = -1;
        Shape shape;
        /// <summary>
        /// There is no isTrigger, so no collider can be a trigger and no OnTrigger messages are
        /// ever sent, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
        internal bool Usable => !_destroyed && enabled && _go.Live;
        internal Shape World()
        {
            if (ver != Transform.version) { shape = Make(); ver = Transform.version; }
            return shape;
        }
        internal virtual Shape Make() => default;
        internal override void Cloned() => ver = -1;
    }

    public class SphereCollider : Collider
    {
        Vector3 _center;
        float _radius = 0.5f;
        public Vector3 center { get => _center; set { _center = value; Transform.version++; } }
        public float radius { get => _radius; set { _radius = value; Transform.version++; } }
        internal override Shape Make()
        {
            Vector3 s = transform.lossyScale;
            float r = _radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            return new Shape { c = transform.TransformPoint(_center), r = r, bound = r };
        }
    }

    public class BoxCollider : Collider
    {
        Vector3 _center, _size = Vector3.one;
        public Vector3 center { get => _center; set { _center = value; Transform.version++; } }
        public Vector3 size { get => _size; set { _size = value; Transform.version++; } }
        internal override Shape Make()
        {
            Transform t = transform;
            Vector3[] e = { t.TransformVector(new Vector3(_size.x / 2, 0, 0)), t.TransformVector(new Vector3(0, _size.y / 2, 0)), t.TransformVector(new Vector3(0, 0, _size.z / 2)) };
            Vector3[] n = { Vector3.Cross(e[1], e[2]), Vector3.Cross(e[2], e[0]), Vector3.Cross(e[0], e[1]) };
            float det = Vector3.Dot(e[0], n[0]);
            if (det == 0) return new Shape { c = t.TransformPoint(_center), r = -1 };
            for (int i = 0; i < 3; i++) n[i] /= det;
            return new Shape { c = t.TransformPoint(_center), e = e, n = n, bound = e[0].magnitude + e[1].magnitude + e[2].magnitude };
        }
    }

    public static class Physics
    {
        // Nearest first. As in Unity, a collider the ray starts inside is not hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            // Takes no layer mask or trigger option, unlike Unity's overloads of Raycast and
            // RaycastAll, so every usable collider is tested.
            List<RaycastHit> l = Cast(ray, maxDistance, true);
            hitInfo = l.Count > 0 ? l[0] : default;
            return l.Count > 0;
        }
        // As in Unity, the hits come in no set order (here the colliders' order).
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity) => Cast(ray, maxDistance, false).ToArray();

        static List<RaycastHit> Cast(Ray ray, float max, bool nearestFirst)
        {
            List<RaycastHit> l = new List<RaycastHit>();
            Vector3 o = ray.origin, d = ray.direction;
            foreach (Collider c in Engine._colliders)
                if (c.Usable && Hit(c.World(), o, d, out float t) && t <= max)
                    l.Add(new RaycastHit { collider = c, distance = t, point = o + d * t });
            if (nearestFirst) l.Sort((a, b) => a.distance.CompareTo(b.distance));
            return l;
        }

        static bool Hit(Shape s, Vector3 o, Vector3 d, out float t)
        {
            t = 0;
            Vector3 oc = o - s.c;
            if (s.e == null)
            {
                float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - s.r * s.r, disc = b * b - cc;
                if (s.r < 0 || cc <= 0 || b > 0 || disc < 0) return false;
                t = -b - Mathf.Sqrt(disc);
                return true;
            }
            float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                float lo = Vector3.Dot(s.n[i], oc), ld = Vector3.Dot(s.n[i], d);
                if (Math.Abs(lo) > 1) inside = false;
                if (Math.Abs(ld) < 1e-12f) { if (Math.Abs(lo) > 1) return false; continue; }
                float a = (-1 - lo) / ld, b = (1 - lo) / ld;
                if (a > b) (a, b) = (b, a);
                t0 = Math.Max(t0, a);
                t1 = Math.Min(t1, b);
                if (t0 > t1) return false;
            }
            if (inside || t0 < 0) return false;
            t = t0;
            return true;
        }

        // Contacts, once a frame: a Rigidbody's colliders (its object and children) against every other
        // active collider. OnCollisionEnter/OnCollisionExit go to the scripts on the Rigidbody's object.
        // As in Unity, a contact whose collider is disabled, deactivated or destroyed ends without OnCollisionExit.
        static Dictionary<(Collider, Collider), Rigidbody> touching = new Dictionary<(Collider, Collider), Rigidbody>();

        internal static void Contacts()
        {
            if (Engine._bodies.Count == 0 && touching.Count == 0) return;
            Dictionary<(Collider, Collider), Rigidbody> now = new Dictionary<(Collider, Collider), Rigidbody>();
            foreach (Rigidbody rb in Engine._bodies)
            {
                if (rb._destroyed || !rb._go.Live) continue;
                Collider[] own = rb.GetComponentsInChildren<Collider>();
                foreach (Collider a in own)
                {
                    if (!a.Usable) continue;
                    Shape sa = a.World();
                    foreach (Collider b in Engine._colliders)
                        if (b.Usable && Array.IndexOf(own, b) < 0 && Overlap(sa, b.World())) now[(a, b)] = rb;
                }
            }
            Dictionary<(Collider, Collider), Rigidbody> before = touching;
            touching = now;
            // Only enter and exit are sent: no OnCollisionStay each frame while two colliders keep
            // touching, unlike Unity.
            foreach (var p in now) if (!before.ContainsKey(p.Key)) Send(p.Value, p.Key.Item2, true);
            foreach (var p in before)
                if (!now.ContainsKey(p.Key) && !p.Value._destroyed && p.Value._go.Live && p.Key.Item1.Usable && p.Key.Item2.Usable)
                    Send(p.Value, p.Key.Item2, false);
        }

        // Unity sends collision messages to disabled scripts too.
        static void Send(Rigidbody rb, Collider other, bool enter)
        {
            foreach (Component c in rb._go._comps.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !mb._awoken || mb._destroyed) continue;
                Messages m = Messages.Of(mb);
                var method = enter ? m.OnCollisionEnter : m.OnCollisionExit;
                if (method != null) Engine.Call(mb, method, method.GetParameters().Length == 1 ? new object[] { new Collision { collider = other } } : null);
            }
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (a.r < 0 || b.r < 0) return false;
            Vector3 d = b.c - a.c;
            if (d.magnitude > a.bound + b.bound) return false;
            if (a.e == null && b.e == null) return d.magnitude <= a.r + b.r;
            if (a.e == null || b.e == null)
            {
                Shape s = a.e == null ? a : b, box = a.e == null ? b : a;
                Vector3 q = box.c;
                for (int i = 0; i < 3; i++) q += box.e[i] * Mathf.Clamp(Vector3.Dot(box.n[i], s.c - box.c), -1, 1);
                return (s.c - q).magnitude <= s.r;
            }
            // Separating axes: the faces of each box and the cross products of their edges.
            List<Vector3> axes = new List<Vector3>(a.n);
            axes.AddRange(b.n);
            foreach (Vector3 ea in a.e) foreach (Vector3 eb in b.e) axes.Add(Vector3.Cross(ea, eb));
            foreach (Vector3 l in axes)
            {
                if (l.sqrMagnitude < 1e-20f) continue;
                float ra = 0, rb = 0;
                for (int i = 0; i < 3; i++) { ra += Math.Abs(Vector3.Dot(a.e[i], l)); rb += Math.Abs(Vector3.Dot(b.e[i], l)); }
                if (Math.Abs(Vector3.Dot(d, l)) > ra + rb) return false;
            }
            return true;
        }

        internal static void Reset() => touching.Clear();
    }
}
