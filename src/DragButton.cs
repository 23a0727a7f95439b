/*
 * Relays UI pointer input on this object to subscribers: press and release raise
 * OnPointerPressEvent with true or false, and each drag step raises OnDragEvent with the pointer
 * movement since the previous drag event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public partial class DragButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public event PressDelegate OnPointerPressEvent;
    public delegate void DragDelegate(GameObject _source, Vector2 _delta);
    public event DragDelegate OnDragEvent;

    void IDragHandler.OnDrag(PointerEventData eData)
    {
        if (OnDragEvent != null) 
            OnDragEvent(gameObject, eData.delta);
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eData)
    {
        // Press passes true and release passes false, so one handler can track whether the button
        // is held.
        if (OnPointerPressEvent != null)
            OnPointerPressEvent(gameObject, true);
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eData)
    {
        if (OnPointerPressEvent != null) 
            OnPointerPressEvent(gameObject, false);
    }
}
