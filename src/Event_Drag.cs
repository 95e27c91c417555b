/*
 * Turns a press on this object into drag callbacks. OnPointerDown sets _is_select, stores the
 * mouse position and fires the start event. Update then reports the movement since the previous
 * frame while selected. OnPointerUp clears the flag and fires the end event with the last stored
 * position.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Event_Drag : MonoBehaviour, IPointerDownHandler, IPointerUpHandler,IPointerExitHandler
{
    public bool _is_select;
    public event VoidCall<Vector3> event_start_drag;
    public event VoidCall<Vector3> event_end_drag;
    public event VoidCall<Vector3> event_drag;

    private Vector3 _last_pos;

    public void AddCall(VoidCall<Vector3> call_start, VoidCall<Vector3> call, VoidCall<Vector3> call_end)
    {
        event_start_drag += call_start;
        event_drag += call;
        event_end_drag += call_end;
    }

    public void Update()
    {
        if (_is_select == true && event_drag != null)
        {
            // Fires every frame while held, even with a zero delta. _last_pos is updated after the
            // call, so each delta covers one frame only.
            event_drag(Input.mousePosition - _last_pos);
            _last_pos = Input.mousePosition;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _is_select = true;
        _last_pos = Input.mousePosition;
        if (event_start_drag != null) event_start_drag(_last_pos);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _is_select = false;
        if (event_end_drag != null) event_end_drag(_last_pos);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }
}
