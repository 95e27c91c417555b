// Stand-in for Unity's Camera (a perspective projection over the screen), Renderer, MeshRenderer and
// Material: not the engine. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        static Camera cached;

        // Vertical, in degrees.
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;

        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                if (cached != null && cached.enabled && cached._go.Live && cached.tag == "MainCamera") return cached;
                cached = null;
                foreach (GameObject g in Engine._objects)
                {
                    if (g._destroyed || g.tag != "MainCamera" || !g.activeInHierarchy) continue;
                    Camera c = g.GetComponent<Camera>();
                    if (c != null && c.enabled) return cached = c;
                }
                return null;
            }
        }
        internal static void Reset() => cached = null;

        // Pixels per world unit at depth 1 is (height / 2) / tan(fov / 2); a screen point's z is the
        // distance along the camera's forward.
        float PixelsAt(float z) => Screen.height / 2f / (z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Quaternion q = t.rotation;
            Vector3 d = position - t.position;
            float z = Vector3.Dot(d, q * Vector3.forward), k = PixelsAt(z);
            return new Vector3(Screen.width / 2f + Vector3.Dot(d, q * Vector3.right) * k, Screen.height / 2f + Vector3.Dot(d, q * Vector3.up) * k, z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            Quaternion q = t.rotation;
            float k = 1 / PixelsAt(position.z);
            return t.position + q * new Vector3((position.x - Screen.width / 2f) * k, (position.y - Screen.height / 2f) * k, position.z);
        }

        // From the near plane through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 o = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(o, ScreenToWorldPoint(new Vector3(position.x, position.y, 1)) - transform.position);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors;

        internal Material() { name = "Default-Material"; colors = new Dictionary<string, Color> { ["_Color"] = Color.white }; }
        public Material(Material source) { name = source.name; colors = new Dictionary<string, Color>(source.colors); }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public bool HasProperty(string name) => colors.ContainsKey(name);
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : default;
        public void SetColor(string name, Color color) => colors[name] = color;
    }

    // material gives this renderer its own copy of the shared material on first use, as in Unity.
    public class Renderer : Component
    {
        Material shared = new Material();
        bool own;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial => shared;
        public Material material
        {
            get
            {
                if (!own && shared != null) shared = new Material(shared) { name = shared.name + " (Instance)" };
                own = true;
                return shared;
            }
            set { shared = value; own = true; }
        }
        internal override void Cloned() => own = false;
    }

    public class MeshRenderer : Renderer { }
}
