/*
 * Fires a long-press callback once the pointer has stayed down on this object for half a second;
 * lifting or leaving earlier cancels it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Event_LongPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler,IPointerExitHandler
{
    public event VoidCall event_longpree;
    public void AddCall(VoidCall call)
    {
        event_longpree += call;
    }

    /// <summary>
    /// Countdown in seconds: 0.5 on press, -1 once cancelled. Update counts down only while it is
    /// positive, so the event fires once per press.
    /// </summary>
    public float _time = 0;

    public void Update()
    {
        if (_time > 0)
        {
            _time -= Time.deltaTime;
            if (_time <= 0 && event_longpree != null)
            {
                event_longpree();
            }
        }
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        _time = 0.5f;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _time = -1;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        _time = -1;
    }
}
