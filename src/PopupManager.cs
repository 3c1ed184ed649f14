/*
 * Singleton that keeps open popups in a stack with the newest on top; CloseTopPopup asks the top
 * one to close itself.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PopupManager : MonoBehaviour
{
    public static PopupManager instance;

    public Stack<Popup> popupStack;

    private void Awake()
    {
        if (instance == null) 
        { 
            instance = this; 
        } 
        else if (instance != this) 
        { 
            Destroy(this); 
        }

        popupStack = new Stack<Popup>();
    }

    public void Push(Popup popup)
    {
        popupStack.Push(popup);
    }

    /// <summary>
    /// Where walks from top to bottom and the Stack constructor pushes in order, so Reverse
    /// restores it: top C,B,A minus B becomes A,C, leaving C on top.
    /// </summary>
    public void Pop(Popup popup)
    {
        // Removes that popup wherever it sits, so closing a lower popup leaves the top one in place.
        popupStack = new Stack<Popup>(popupStack.Where(p => p != popup).Reverse());
    }

    public void CloseTopPopup()
    {
        if (popupStack.Count > 0)
        {
            // Only peeks; the stack shrinks only through Pop.
            Popup topPopup = popupStack.Peek();
            topPopup.ClosedByBackKeyInput();
        }
    }

    public int GetPopupCount()
    {
        return popupStack.Count;
    }

}
