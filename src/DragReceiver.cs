/*
 * Forwards pointer-down, drag-begin and drag events to assignable callbacks, so the manipulation
 * UIs can handle input caught on this object.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class DragReceiver : MonoBehaviour, IDragHandler, IBeginDragHandler, IPointerDownHandler
{
    /// <summary>
    /// These are plain delegate fields, so assigning one replaces any earlier handler, and a null
    /// field makes that event do nothing.
    /// </summary>
    public UnityAction<PointerEventData> OnDragEvent;
    public UnityAction<PointerEventData> OnBeginDragEvent;
    public UnityAction<PointerEventData> OnPointerDownEvent;

    public void OnDrag(PointerEventData eventData)
    {
        if (OnDragEvent != null)
        {
            OnDragEvent(eventData);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (OnBeginDragEvent != null)
        {
            OnBeginDragEvent(eventData);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnPointerDownEvent != null)
        {
            OnPointerDownEvent(eventData);
        }
    }
}
