// Stand-in for Unity's player loop (lifecycle calls, coroutines, end-of-frame destroys), Time, Screen and
// Input: not the engine. Engine is the host-facing part (not Unity's): the host calls Frame once a frame
// and sets the input through Input's Set/Press methods.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Frame runs one frame for the host's given step: Start for scripts still waiting on it, then
    /// Update, coroutine steps and LateUpdate, then queued destroys, then pruning of destroyed
    /// entries and the end of this frame's input edges. Time stands still between Frame calls,
    /// because every clock here moves only by the step the host passes in.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> _objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> _colliders = new List<Collider>();
        internal static readonly List<Rigidbody> _bodies = new List<Rigidbody>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly HashSet<Object> marked = new HashSet<Object>(ReferenceEqualityComparer.Instance);
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static bool dirty;

        public static void Frame(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // realtimeSinceStartup only advances by the host's step in this stub, unlike Unity,
            // where it follows the real clock whatever the frame's deltaTime.
            Time.realtimeSinceStartup += deltaTime;

            foreach (MonoBehaviour mb in pendingStart.ToArray())
            {
                if (mb._started || !Runs(mb)) continue;
                mb._started = true;
                if (Call(mb, Messages.Of(mb).Start) is IEnumerator e) StartCoroutine(mb, e);
            }
            pendingStart.RemoveAll(mb => mb._started || mb._destroyed);

            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                MethodInfo m = Messages.Of(mb).Update;
                if (m != null && mb._started && Runs(mb)) Call(mb, m);
            }
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner.gameObject.Live || c.owner._destroyed) c.done = true;
                else if (Ready(c)) Step(c);
            }
            routines.RemoveAll(c => c.done);
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                MethodInfo m = Messages.Of(mb).LateUpdate;
                if (m != null && mb._started && Runs(mb)) Call(mb, m);
            }
            Physics.Contacts();
            while (toDestroy.Count > 0)
            {
                Object[] list = toDestroy.ToArray();
                toDestroy.Clear();
                marked.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            if (dirty)
            {
                dirty = false;
                _objects.RemoveAll(g => g._destroyed);
                _behaviours.RemoveAll(c => c._destroyed);
                _colliders.RemoveAll(c => c._destroyed);
                _bodies.RemoveAll(c => c._destroyed);
            }
            Input.EndFrame();
        }

        // Destroys every scene object at once (no callbacks) and clears the engine's state, so a test starts afresh.
        public static void Reset()
        {
            foreach (GameObject g in _objects)
            {
                g._destroyed = true;
                foreach (Component c in g._comps) c._destroyed = true;
            }
            _objects.Clear(); _behaviours.Clear(); _colliders.Clear(); _bodies.Clear();
            pendingStart.Clear(); toDestroy.Clear(); marked.Clear(); routines.Clear();
            dirty = false;
            Time.Reset();
            Screen.SetResolution(1136, 640, true);
            Input.Reset();
            Physics.Reset();
            Resources.Reset();
            Camera.Reset();
            Application.isQuitting = false;
            GUIUtility.systemCopyBuffer = "";
            PlayerPrefs.Reset();
            Resetting?.Invoke();
        }

        // Raised by Reset, for engine parts kept elsewhere (the event system) to clear their state.
        internal static event System.Action Resetting;

        static bool Runs(MonoBehaviour mb) => !mb._destroyed && mb._enabled && mb._go.Live;

        internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args = null)
        {
            if (m == null) return null;
            try { return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogException(e); return null; }
        }

        internal static void Added(Component c)
        {
            if (c._go._asset) return;
            if (c is MonoBehaviour mb) _behaviours.Add(mb);
            else if (c is Collider col) _colliders.Add(col);
            else if (c is Rigidbody rb) _bodies.Add(rb);
        }

        // Awake, then OnEnable when enabled; Start comes on the next frame.
        internal static void Wake(MonoBehaviour mb)
        {
            mb._awoken = true;
            pendingStart.Add(mb);
            Call(mb, Messages.Of(mb).Awake);
            if (mb._enabled && !mb._destroyed && mb._go.Live) Call(mb, Messages.Of(mb).OnEnable);
        }

        // The object (and what under it is active) became active or inactive in the hierarchy.
        internal static void ActiveChanged(GameObject g, bool active)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            Scripts(g.transform, list, true);
            foreach (MonoBehaviour mb in list)
            {
                if (mb._destroyed) continue;
                if (active)
                {
                    if (!mb._go.Live) continue;
                    if (!mb._awoken) Wake(mb);
                    else if (mb._enabled) Call(mb, Messages.Of(mb).OnEnable);
                }
                else
                {
                    if (mb._awoken && mb._enabled) Call(mb, Messages.Of(mb).OnDisable);
                    StopCoroutines(mb);
                }
            }
        }

        static void Scripts(Transform t, List<MonoBehaviour> l, bool self)
        {
            if (!self && !t._go._active) return;
            foreach (Component c in t._go._comps) if (c is MonoBehaviour mb) l.Add(mb);
            foreach (Transform ch in t._children) Scripts(ch, l, false);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb._awoken && mb._go.Live) Call(mb, mb._enabled ? Messages.Of(mb).OnEnable : Messages.Of(mb).OnDisable);
        }

        internal static void MarkDestroy(Object o)
        {
            if ((o as GameObject ?? (o as Component)?._go)?._asset == true) Debug.LogError("Destroying assets is not permitted to avoid data loss.");
            else if (marked.Add(o)) toDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o._destroyed) return;
            dirty = true;
            if (o is GameObject g)
            {
                List<GameObject> all = new List<GameObject>();
                Tree(g.transform, all);
                foreach (GameObject x in all)
                    foreach (Component c in x._comps.ToArray())
                        if (c is MonoBehaviour mb) Gone(mb);
                g.transform._parent?._children.Remove(g.transform);
                g.transform._parent = null;
                foreach (GameObject x in all)
                {
                    x._destroyed = true;
                    foreach (Component c in x._comps) c._destroyed = true;
                }
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb) Gone(mb);
                c._go._comps.Remove(c);
                c._destroyed = true;
            }
            else o._destroyed = true;
        }

        static void Gone(MonoBehaviour mb)
        {
            if (!mb._awoken) return;
            if (mb._enabled && mb._go.Live) Call(mb, Messages.Of(mb).OnDisable);
            Call(mb, Messages.Of(mb).OnDestroy);
            StopCoroutines(mb);
        }

        static void Tree(Transform t, List<GameObject> l)
        {
            l.Add(t._go);
            foreach (Transform c in t._children) Tree(c, l);
        }

        // Runs the routine to its first yield at once, as Unity does.
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!mb._go.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = mb, routine = routine };
            routines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in routines) if (ReferenceEquals(c.owner, mb)) c.done = true;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { c.done = true; return; }
            c.wait = c.routine.Current;
            c.frame = Time.frameCount;
            if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
            else if (c.wait is IEnumerator nested) c.wait = StartCoroutine(c.owner, nested);
        }

        // null or a number waits a frame; WaitForSeconds its time; WWW, ResourceRequest and Coroutine until done.
        static bool Ready(Coroutine c)
        {
            if (Time.frameCount <= c.frame) return false;
            switch (c.wait)
            {
                case WaitForSeconds _: return Time.time >= c.until;
                case WWW w: return w.isDone;
                case ResourceRequest r: return r.isDone;
                case Coroutine x: return x.done;
            }
            return true;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        internal static void Reset() { deltaTime = 0; time = 0; realtimeSinceStartup = 0; frameCount = 0; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1136;
        public static int height { get; private set; } = 640;
        /// <summary>
        /// This stub ignores the fullscreen argument and changes the size at once, unlike Unity,
        /// which applies the fullscreen mode and switches resolution only when the current frame
        /// has finished.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    // Input as the host sets it. Button and key edges last for the next frame only. Touches stay as set,
    // Began and Moved turning Stationary and Ended or Canceled ones going after a frame; the first touch
    // also moves the mouse and presses button 0, as Unity's simulateMouseWithTouches does.
    public static class Input
    {
        static Vector3 mouse;
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static Touch[] touches = new Touch[0];
        static float wheel;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static float GetAxis(string axisName)
        {
            if (axisName == "Mouse ScrollWheel") return wheel;
            throw new ArgumentException("Input Axis " + axisName + " is not setup.");
        }

        public static void SetMousePosition(Vector3 position) => mouse = position;
        public static void SetMouseButton(int button, bool isDown)
        {
            if (held[button] == isDown) return;
            held[button] = isDown;
            if (isDown) down[button] = true; else up[button] = true;
        }
        public static void SetTouches(params Touch[] list)
        {
            touches = list ?? new Touch[0];
            if (touches.Length == 0) return;
            mouse = touches[0].position;
            if (touches[0].phase == TouchPhase.Began) SetMouseButton(0, true);
            else if (touches[0].phase == TouchPhase.Ended || touches[0].phase == TouchPhase.Canceled) SetMouseButton(0, false);
        }
        public static void SetScrollWheel(float delta) => wheel = delta;
        public static void PressKey(KeyCode key) => keys.Add(key);

        internal static void EndFrame()
        {
            Array.Clear(down); Array.Clear(up);
            wheel = 0;
            keys.Clear();
            List<Touch> left = new List<Touch>();
            foreach (Touch t in touches)
                if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                    left.Add(new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Stationary });
            touches = left.ToArray();
        }

        internal static void Reset()
        {
            mouse = Vector3.zero;
            Array.Clear(held);
            touches = new Touch[0];
            EndFrame();
        }
    }
}
