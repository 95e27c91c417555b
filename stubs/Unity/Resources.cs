// Stand-in for Unity's Resources (Load, LoadAsync), TextAsset, Sprite and the prefab asset loader: not the
// engine. Assets are read from Resources/ beside the game assembly (AppContext.BaseDirectory/Resources):
// a TextAsset from <path>.txt, a Sprite from <path>.png (a blank placeholder: only its pixel size, read from
// the PNG header, is kept as its rect), a GameObject from <path>.prefab in this plain text format:
//
//   # comment; blank lines ignored. Indent = 2 spaces per level. The first object line (indent 0) is the root.
//   name Comp1 Comp2 ...      object line: name (no spaces) then component type names
//     .key value              setting line: applies to the nearest object line above with smaller indent
//     child Comp ...          child object line (one level deeper)
//
// Component names are Unity types by short name (RectTransform, Image, Text, Button, InputField, Toggle,
// Slider, Scrollbar, ScrollRect, Shadow, MeshRenderer, BoxCollider, SphereCollider, Rigidbody, Camera, ...),
// else an app class of that name found by type name in the loaded assemblies. An object gets a RectTransform
// when it lists RectTransform or any UI component, or its parent has a RectTransform.
// Settings (each optional), applied in file order once the whole tree is built:
//   .active false
//   .pos x y z  localPosition;  .rot x y z  localEulerAngles;  .scale x y z  localScale
//   .size w h  RectTransform.sizeDelta;  .anchored x y  anchoredPosition;  .anchors minX minY maxX maxY
//   .text rest of line  Text.text or InputField.text (the sequence \n becomes a newline)
//   .fontSize n;  .color r g b a (0..1; Graphic colour, else the renderer's material colour)
//   .value f, .min f, .max f (Slider/Scrollbar);  .isOn true|false (Toggle);  .interactable false
//   .content childName, .scrollbar childName (ScrollRect: content and verticalScrollbar, found by name below it)
//   .group name (Toggle: the ToggleGroup on that object of the prefab)
//   .textComponent childName (InputField's Text)
//   .center x y z, .radius r (SphereCollider; .center also BoxCollider), .boxsize x y z (BoxCollider size)
// UI settings are set by property name on the object's first component that has that property.
// A loaded prefab is an asset outside the scene: nothing of it runs or is found until Instantiate copies it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; internal set; }
    }

    // Loads at once; reports done from the next frame on.
    public class ResourceRequest : YieldInstruction
    {
        readonly int frame = Time.frameCount;
        internal ResourceRequest(Object asset) { this.asset = asset; }
        public bool isDone => Time.frameCount > frame;
        public float progress => isDone ? 1 : 0;
        public Object asset { get; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest(Load(path, typeof(T)));

        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (cache.TryGetValue(key, out Object o) && o != null) return o;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (type == typeof(TextAsset) && File.Exists(file + ".txt")) o = new TextAsset(File.ReadAllText(file + ".txt"));
            else if (type == typeof(Sprite) && File.Exists(file + ".png")) o = ReadSprite(file + ".png");
            else if (type == typeof(GameObject) && File.Exists(file + ".prefab")) o = Prefab.Read(file + ".prefab");
            else return null;
            o.name = Path.GetFileName(path);
            cache[key] = o;
            return o;
        }

        static Sprite ReadSprite(string file)
        {
            byte[] b = new byte[24];
            using (FileStream f = File.OpenRead(file)) if (f.Read(b, 0, 24) < 24) throw new FormatException(file + ": not a PNG");
            int w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19], h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
            return new Sprite { rect = new Rect(0, 0, w, h) };
        }

        internal static void Reset() => cache.Clear();
    }

    static class Prefab
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly Dictionary<string, string> members = new Dictionary<string, string>
        {
            ["text"] = "text", ["fontSize"] = "fontSize", ["value"] = "value", ["min"] = "minValue", ["max"] = "maxValue",
            ["isOn"] = "isOn", ["interactable"] = "interactable", ["content"] = "content", ["scrollbar"] = "verticalScrollbar",
            ["textComponent"] = "textComponent", ["group"] = "group", ["center"] = "center", ["radius"] = "radius",
        };

        public static GameObject Read(string file)
        {
            GameObject root = null;
            List<(int indent, GameObject go)> open = new List<(int, GameObject)>();
            List<(GameObject go, string key, string value, int line)> settings = new List<(GameObject, string, string, int)>();
            string[] lines = File.ReadAllLines(file);
            for (int i = 0; i < lines.Length; i++)
            {
                string t = lines[i].TrimEnd('\r').TrimStart(' ');
                if (t.Length == 0 || t[0] == '#') continue;
                int indent = (lines[i].Length - lines[i].TrimStart(' ').Length) / 2;
                string where = file + ":" + (i + 1) + ": ";
                if (t[0] == '.')
                {
                    int j = open.Count - 1;
                    while (j >= 0 && open[j].indent >= indent) j--;
                    if (j < 0) throw new FormatException(where + "a setting before any object");
                    int sp = t.IndexOf(' ');
                    settings.Add((open[j].go, sp < 0 ? t.Substring(1) : t.Substring(1, sp - 1), sp < 0 ? "" : t.Substring(sp + 1), i + 1));
                    continue;
                }
                while (open.Count > 0 && open[open.Count - 1].indent >= indent) open.RemoveAt(open.Count - 1);
                if (open.Count == 0 && root != null) throw new FormatException(where + "a second root object");
                string[] words = t.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                GameObject parent = open.Count > 0 ? open[open.Count - 1].go : null;
                GameObject go = new GameObject(words[0], true);
                List<Type> comps = new List<Type>();
                bool rect = parent != null && parent.transform is RectTransform;
                for (int k = 1; k < words.Length; k++)
                {
                    if (words[k] == "RectTransform") { rect = true; continue; }
                    Type type = Find(words[k]) ?? throw new FormatException(where + "no component type " + words[k]);
                    rect |= type.Namespace == "UnityEngine.UI";
                    comps.Add(type);
                }
                if (rect) go.ToRect();
                if (parent != null) go.transform.Attach(parent.transform);
                foreach (Type type in comps) go.AddComponent(type);
                root ??= go;
                open.Add((indent, go));
            }
            if (root == null) throw new FormatException(file + ": no object");
            foreach (var s in settings) Apply(s.go, s.key, s.value, file + ":" + s.line + ": ");
            return root;
        }

        static Type Find(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            List<Assembly> list = new List<Assembly> { typeof(Object).Assembly };
            try { list.Add(Assembly.Load("Assembly-CSharp")); } catch (Exception) { }
            list.AddRange(AppDomain.CurrentDomain.GetAssemblies());
            foreach (Assembly a in list)
            {
                if (a.IsDynamic) continue;
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types; }
                foreach (Type x in all)
                    if (x != null && x.Name == name && !x.IsAbstract && typeof(Component).IsAssignableFrom(x)) return types[name] = x;
            }
            return null;
        }

        static void Apply(GameObject go, string key, string value, string where)
        {
            string[] a = value.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (key)
                {
                    case "active": go.SetActive(bool.Parse(value)); return;
                    case "pos": go.transform.localPosition = V3(a); return;
                    case "rot": go.transform.localEulerAngles = V3(a); return;
                    case "scale": go.transform.localScale = V3(a); return;
                    case "size": Rect(go).sizeDelta = new Vector2(F(a[0]), F(a[1])); return;
                    case "anchored": Rect(go).anchoredPosition = new Vector2(F(a[0]), F(a[1])); return;
                    case "anchors":
                        Rect(go).anchorMin = new Vector2(F(a[0]), F(a[1]));
                        Rect(go).anchorMax = new Vector2(F(a[2]), F(a[3]));
                        return;
                    case "boxsize": (go.GetComponent<BoxCollider>() ?? throw new FormatException("no BoxCollider")).size = V3(a); return;
                    case "color":
                        if (Set(go, "color", value)) return;
                        (go.GetComponent<Renderer>() ?? throw new FormatException("nothing takes a colour")).sharedMaterial.color = Col(a);
                        return;
                }
                if (!members.TryGetValue(key, out string member)) throw new FormatException("unknown setting ." + key);
                if (!Set(go, member, value)) throw new FormatException("no component has " + member);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                throw new FormatException(where + go.name + ": " + e.Message, e);
            }
        }

        static RectTransform Rect(GameObject go) => go.transform as RectTransform ?? throw new FormatException("no RectTransform");

        // Sets the named property or field on the first component that has it.
        static bool Set(GameObject go, string member, string value)
        {
            foreach (Component c in go._comps)
            {
                PropertyInfo p = c.GetType().GetProperty(member, BindingFlags.Instance | BindingFlags.Public);
                if (p != null && p.CanWrite) { p.SetValue(c, Convert(go, value, p.PropertyType)); return true; }
                FieldInfo f = c.GetType().GetField(member, BindingFlags.Instance | BindingFlags.Public);
                if (f != null) { f.SetValue(c, Convert(go, value, f.FieldType)); return true; }
            }
            return false;
        }

        static object Convert(GameObject go, string value, Type t)
        {
            string[] a = value.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (t == typeof(string)) return value.Replace("\\n", "\n");
            if (t == typeof(int)) return int.Parse(value, Inv);
            if (t == typeof(float)) return F(value);
            if (t == typeof(bool)) return bool.Parse(value);
            if (t == typeof(Vector3)) return V3(a);
            if (t == typeof(Color)) return Col(a);
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                Transform found = Below(go.transform, value) ?? Below(Root(go.transform), value) ?? throw new FormatException("no object " + value + " in the prefab");
                object r = t == typeof(GameObject) ? found.gameObject : (object)found.GetComponent(t);
                return r ?? throw new FormatException(value + " has no " + t.Name);
            }
            throw new FormatException("cannot set a " + t.Name);
        }

        static Transform Root(Transform t) => t.parent == null ? t : Root(t.parent);

        static Transform Below(Transform t, string name)
        {
            foreach (Transform c in t._children)
            {
                if (c.name == name) return c;
                Transform r = Below(c, name);
                if (r != null) return r;
            }
            return null;
        }

        static float F(string s) => float.Parse(s, Inv);
        static Vector3 V3(string[] a) => new Vector3(F(a[0]), F(a[1]), F(a[2]));
        static Color Col(string[] a) => new Color(F(a[0]), F(a[1]), F(a[2]), a.Length > 3 ? F(a[3]) : 1);
    }
}
