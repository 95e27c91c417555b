// Stand-in for Unity's UnityEngine.EventSystems (EventSystem, pointer events and handler interfaces): not the engine.
// There is no raycasting: the host names the UI object under the pointer (PointerDown/PointerUp,
// host-facing members that are not Unity's). Handlers are found as Unity's ExecuteEvents finds them.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => enabled && gameObject.activeInHierarchy;
    }

    // Not a scene object here: there is always exactly one, cleared by Engine.Reset.
    public class EventSystem
    {
        static readonly EventSystem s_Current = new EventSystem();
        static EventSystem() { Engine.Resetting += ResetState; }
        public static EventSystem current => s_Current;

        PointerEventData data;

        // A press on a UI object (from PointerDown until PointerUp).
        public bool IsPointerOverGameObject() => data != null;

        // Host: the pointer goes down on target (a UI object). OnPointerDown goes to the nearest object from
        // target up its parents that has a handler; that object (else the nearest click handler) is the pressed one.
        public void PointerDown(GameObject target)
        {
            if (data != null) PointerUp(false);
            Vector2 pos = Input.mousePosition;
            data = new PointerEventData(this) { position = pos, pressPosition = pos, pointerEnter = target };
            GameObject pressed = ExecuteHierarchy<IPointerDownHandler>(target, data, (h, d) => h.OnPointerDown(d));
            data.pointerPress = pressed != null ? pressed : GetEventHandler<IPointerClickHandler>(target);
        }

        // Host: the pointer goes up. OnPointerUp goes to the pressed object; with click, OnPointerClick goes to it
        // when it is also the nearest click handler from the object still under the pointer (as Unity decides a click).
        public void PointerUp(bool click)
        {
            PointerEventData d = data;
            if (d == null) return;
            d.position = Input.mousePosition;
            Execute<IPointerUpHandler>(d.pointerPress, d, (h, e) => h.OnPointerUp(e));
            if (click && d.pointerPress != null && d.pointerPress == GetEventHandler<IPointerClickHandler>(d.pointerEnter))
                Execute<IPointerClickHandler>(d.pointerPress, d, (h, e) => h.OnPointerClick(e));
            data = null;
        }

        // Clears the press; Engine.Reset calls it.
        public static void ResetState() { s_Current.data = null; }

        static List<T> Handlers<T>(GameObject go)
        {
            List<T> l = new List<T>();
            if (go == null || !go.Live) return l;
            foreach (Component c in go.GetComponents<Component>())
                if (c is T h && Object.Alive(c) && (!(c is Behaviour b) || b.enabled)) l.Add(h);
            return l;
        }

        static GameObject GetEventHandler<T>(GameObject root)
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        static GameObject ExecuteHierarchy<T>(GameObject root, PointerEventData d, Action<T, PointerEventData> f)
        {
            GameObject go = GetEventHandler<T>(root);
            Execute(go, d, f);
            return go;
        }

        // Calls every active and enabled handler on the object; an exception is logged, as Unity does.
        static void Execute<T>(GameObject go, PointerEventData d, Action<T, PointerEventData> f)
        {
            foreach (T h in Handlers<T>(go))
                try { f(h, d); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}
