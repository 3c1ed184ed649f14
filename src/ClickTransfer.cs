/*
 * Forwards mouse-down clicks on this object's collider to the callback passed to Set.
 */
using System;
using UnityEngine;

public class ClickTransfer : MonoBehaviour
{
    Action onClick;
    
    
    public ClickTransfer() { }
    public void Set(Action onClick)
    {
        this.onClick = onClick;
    }


    private void OnMouseDown()
    {
        onClick();
    }


}
