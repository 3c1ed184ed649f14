/*
 * Raises the static GroundClickEvent when the mouse is pressed on this object's collider, unless
 * the current EventSystem's raycasters report something under the pointer, such as UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class GroundClickChecker : MonoBehaviour
{
    public static event Action GroundClickEvent;

    void Start()
    {
        
    }

    private void OnMouseDown()
    {
        if (IsPointerOverUIObject() == false)
        {
            // The null check skips raising the event when nothing has subscribed.
            if (GroundClickEvent != null)
                GroundClickEvent();
        }
    }

    /// <summary>
    /// Casts from the mouse position through all raycasters of EventSystem.current; any single hit
    /// counts as blocked.
    /// </summary>
    private bool IsPointerOverUIObject()
    {
        //We need to actually hit an object
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }
}
