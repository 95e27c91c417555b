// The host: plays the engine's part, it is not Unity's player. It builds what the app's scene holds
// (Canvas_UI, role_mode/change_mode, the Main Camera, the object carrying Main), runs frames through
// the engine stand-in and turns typed commands into input. Tests use this same class.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Host
{
    public const float FrameTime = 1 / 30f;

    /// <summary>When true each frame takes 1/30 s of real time (the program); tests leave it off.</summary>
    public bool Paced;

    /// <summary>Set by the quit command or by the app's Application.Quit; the program then ends.</summary>
    public bool Quit
    {
        get { return quit || Application.isQuitting; }
    }
    bool quit;

    public GameObject Canvas, Role, ChangeMode, CameraObject, MainObject;

    /// <summary>Frames run so far.</summary>
    public int FrameCount;

    readonly Stopwatch clock = Stopwatch.StartNew();
    double next;

    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>
    /// Builds the scene as the app's scene file would hold it. Main's Awake runs at its activation,
    /// after its fields are set, as it does when Unity loads a scene; Start follows on the first frame.
    /// </summary>
    public static Host Build(bool paced = false)
    {
        Host host = new Host { Paced = paced };

        // The UI root: a screen-space canvas scaled to a 640-high layout, centred on the screen.
        host.Canvas = new GameObject("Canvas_UI");
        RectTransform rt = host.Canvas.AddComponent<RectTransform>();
        float scale = (float)Screen.height / GameConfig.UI_Height;
        rt.sizeDelta = new Vector2(Screen.width / scale, GameConfig.UI_Height);
        rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        rt.localScale = Vector3.one * scale;

        host.Role = new GameObject("role_mode");
        host.ChangeMode = new GameObject("change_mode");
        host.ChangeMode.transform.SetParent(host.Role.transform);

        host.CameraObject = new GameObject("Main Camera");
        host.CameraObject.tag = "MainCamera";
        Camera camera = host.CameraObject.AddComponent<Camera>();
        camera.fieldOfView = GameConfig.CameraFieldView;
        host.CameraObject.transform.position = new Vector3(-GameConfig.CameraDistance, 0, 0);
        host.CameraObject.transform.rotation = Quaternion.LookRotation(Vector3.right);

        host.MainObject = new GameObject("Main");
        host.MainObject.SetActive(false);
        Main main = host.MainObject.AddComponent<Main>();
        main.mItemNameInfo = Resources.Load<GameObject>("Prefabs/item_name_info");
        main.mItemZhen = Resources.Load<GameObject>("Prefabs/zhen");
        host.MainObject.SetActive(true);
        return host;
    }

    /// <summary>Runs one frame of 1/30 s (and, when paced, waits out its real time).</summary>
    public void Frame()
    {
        Engine.Frame(FrameTime);
        FrameCount++;
        if (!Paced) return;
        next += FrameTime;
        double wait = next - clock.Elapsed.TotalSeconds;
        if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
        else if (wait < -0.5) next = clock.Elapsed.TotalSeconds;
    }

    /// <summary>Runs frames for that many seconds, at least one.</summary>
    public void Frames(float seconds)
    {
        int n = Math.Max(1, (int)Math.Round(seconds / FrameTime));
        for (int i = 0; i < n && !Quit; i++) Frame();
    }

    /// <summary>
    /// Runs one command (see README); returns what it prints, "" when nothing. Every command runs at
    /// least one frame; blank lines and lines starting with # are skipped.
    /// </summary>
    public string Execute(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line[0] == '#') return "";
        int before = FrameCount;
        string output = Run(line);
        if (FrameCount == before && !Quit) Frame();
        return output;
    }

    string Run(string line)
    {
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float x, y;
        try
        {
            switch (a[0])
            {
                case "click": return Click(Rest(line, 1));
                case "hold": return Hold(string.Join(" ", a, 1, a.Length - 2), F(a[a.Length - 1]));
                case "type": return Type(a[1], Rest(line, 2));
                case "set": return Set(a[1], F(a[2]));
                case "tap":
                    if (a.Length == 3 && float.TryParse(a[1], NumberStyles.Float, Inv, out x) && float.TryParse(a[2], NumberStyles.Float, Inv, out y))
                        return Tap(new Vector3(x, y, 0));
                    GameObject go = GameObject.Find(Rest(line, 1));
                    if (go == null) return Missing("scene object", Rest(line, 1));
                    Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
                    return Tap(new Vector3(p.x, p.y, 0));
                case "drag": return Drag(new Vector3(F(a[1]), F(a[2]), 0), new Vector3(F(a[3]), F(a[4]), 0));
                case "wheel":
                    Input.SetScrollWheel(F(a[1]));
                    Frame();
                    return "";
                case "key":
                    if (a[1] != "escape") return "unknown key: " + a[1];
                    Input.PressKey(KeyCode.Escape);
                    Frame();
                    return "";
                case "send": return Send(a[1], a[2], a.Length > 3 ? Rest(line, 3) : null);
                case "wait":
                    Frames(F(a[1]));
                    return "";
                case "show":
                    Frame();
                    return Show();
                case "quit":
                    quit = true;
                    return "";
            }
            return "unknown command: " + a[0];
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentOutOfRangeException)
        {
            return "missing argument: " + line;
        }
        catch (FormatException)
        {
            return "not a number: " + line;
        }
    }

    /// <summary>Press and release on a UI object: pointer handlers, then the button's click or the toggle's flip.</summary>
    public string Click(string name)
    {
        GameObject obj = FindUI(name);
        if (obj == null) return Missing("UI object", name);
        EventSystem.current.PointerDown(obj);
        Frame();
        EventSystem.current.PointerUp(true);
        Frame();
        return "";
    }

    /// <summary>
    /// A long press: the press stays on the object (Event_LongPress fires after 0.5 s), then the mouse
    /// button is released over it as a real press ends: pointer up and click with the button's up edge
    /// in the same frame, which clears Item_Model_Node's long-press mark after its click is ignored.
    /// </summary>
    public string Hold(string name, float seconds)
    {
        GameObject obj = FindUI(name);
        if (obj == null) return Missing("UI object", name);
        Input.SetMousePosition(obj.transform.position);
        Input.SetMouseButton(0, true);
        EventSystem.current.PointerDown(obj);
        Frames(seconds);
        Input.SetMouseButton(0, false);
        EventSystem.current.PointerUp(true);
        Frame();
        return "";
    }

    public string Type(string name, string text)
    {
        GameObject obj = FindUI(name, typeof(InputField));
        if (obj == null) return Missing("input field", name);
        obj.GetComponent<InputField>().text = text;
        Frame();
        return "";
    }

    public string Set(string name, float value)
    {
        GameObject obj = FindUI(name, typeof(Slider), typeof(Scrollbar));
        if (obj == null) return Missing("slider or scrollbar", name);
        Slider slider = obj.GetComponent<Slider>();
        if (slider != null) slider.value = value;
        else obj.GetComponent<Scrollbar>().value = value;
        Frame();
        return "";
    }

    /// <summary>Mouse press and release at a screen point.</summary>
    public string Tap(Vector3 pos)
    {
        Input.SetMousePosition(pos);
        Input.SetMouseButton(0, true);
        Frame();
        Input.SetMouseButton(0, false);
        Frame();
        return "";
    }

    /// <summary>Mouse down at from, ten frames of movement to to, then up there.</summary>
    public string Drag(Vector3 from, Vector3 to)
    {
        Input.SetMousePosition(from);
        Input.SetMouseButton(0, true);
        Frame();
        for (int i = 1; i <= 10; i++)
        {
            Input.SetMousePosition(Vector3.Lerp(from, to, i / 10f));
            Frame();
        }
        Input.SetMouseButton(0, false);
        Frame();
        return "";
    }

    /// <summary>What a native plug-in does: UnitySendMessage(object, method, arg).</summary>
    public string Send(string name, string method, string arg)
    {
        GameObject obj = GameObject.Find(name);
        if (obj == null) return Missing("scene object", name);
        if (arg == null) obj.SendMessage(method);
        else obj.SendMessage(method, arg);
        Frame();
        return "";
    }

    /// <summary>
    /// The newest active object of that name under Canvas_UI (optionally one having one of the
    /// components); when none has that name, the newest active Text showing it (list rows share their
    /// object names, so a person names a row by its text; the press goes up from the text to the row).
    /// </summary>
    public GameObject FindUI(string name, params System.Type[] types)
    {
        GameObject found = null;
        FindUI(Canvas.transform, name, types, false, ref found);
        if (found == null && types.Length == 0) FindUI(Canvas.transform, name, types, true, ref found);
        return found;
    }

    static void FindUI(Transform tf, string name, System.Type[] types, bool byText, ref GameObject found)
    {
        for (int i = 0; i < tf.childCount; i++)
        {
            Transform child = tf.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            if (byText)
            {
                Text text = child.GetComponent<Text>();
                if (text != null && text.text == name) found = child.gameObject;
            }
            else if (child.name == name && (types.Length == 0 || Array.Exists(types, t => child.GetComponent(t) != null)))
                found = child.gameObject;
            FindUI(child, name, types, byText, ref found);
        }
    }

    /// <summary>
    /// The screen: every active object under Canvas_UI (open screens and hints), indented, with its
    /// texts and values; then the structures shown on the model with their screen positions.
    /// </summary>
    public string Show()
    {
        StringBuilder sb = new StringBuilder();
        Dump(Canvas.transform, 0, sb);
        if (MainManager.mModeRole != null)
        {
            sb.Append("model:").Append(MainManager.mNodeList.Count == 0 ? " nothing shown\n" : "\n");
            foreach (NodeInfo node in MainManager.mNodeList)
            {
                if (node == null) continue;
                Vector3 p = node.GetScreenPos();
                Item_NodeInfo label = LabelField == null ? null : (Item_NodeInfo)LabelField.GetValue(node);
                sb.AppendFormat(Inv, "  {0} {1} ({2}, {3}){4}{5}\n", node.db_node.ID, node.db_node.Name,
                    Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y),
                    label != null && label.gameObject.activeSelf ? " label" : "", node.IsShow ? "" : " hidden");
            }
        }
        return sb.ToString().TrimEnd('\n');
    }

    /// <summary>NodeInfo's own (private) name label, read as the engine reads private members.</summary>
    static readonly FieldInfo LabelField = Array.Find(typeof(NodeInfo).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic),
        f => f.FieldType == typeof(Item_NodeInfo));

    static void Dump(Transform tf, int depth, StringBuilder sb)
    {
        for (int i = 0; i < tf.childCount; i++)
        {
            Transform child = tf.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            sb.Append(' ', depth * 2).Append(Describe(child.gameObject)).Append('\n');
            Dump(child, depth + 1, sb);
        }
    }

    static string Describe(GameObject obj)
    {
        string s = obj.name;
        Text text = obj.GetComponent<Text>();
        if (text != null) s += " \"" + Escape(text.text) + "\"";
        InputField input = obj.GetComponent<InputField>();
        if (input != null) s += " input \"" + Escape(input.text) + "\"";
        Toggle toggle = obj.GetComponent<Toggle>();
        if (toggle != null) s += toggle.isOn ? " [on]" : " [off]";
        Slider slider = obj.GetComponent<Slider>();
        if (slider != null) s += " [slider " + slider.value.ToString("0.##", Inv) + "]";
        Scrollbar bar = obj.GetComponent<Scrollbar>();
        if (bar != null) s += " [scrollbar " + bar.value.ToString("0.##", Inv) + "]";
        if (obj.GetComponent<Button>() != null) s += " [button]";
        return s;
    }

    static string Escape(string s)
    {
        return s == null ? "" : s.Replace("\r", "").Replace("\n", "\\n");
    }

    static string Missing(string what, string name)
    {
        return "no active " + what + " named " + name;
    }

    static float F(string s)
    {
        return float.Parse(s, Inv);
    }

    /// <summary>The line after its first n words.</summary>
    static string Rest(string line, int n)
    {
        int i = 0;
        for (int w = 0; w < n; w++)
        {
            while (i < line.Length && line[i] == ' ') i++;
            while (i < line.Length && line[i] != ' ') i++;
        }
        if (i < line.Length) i++;
        return i <= line.Length ? line.Substring(i) : "";
    }
}
