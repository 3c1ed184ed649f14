using System;
using UnityEngine;

/// <summary>
/// Garden edit mode: environment objects can be dragged to new places, animals are hidden, and
/// Close (the done button or the back key) returns to normal play and saves the new layout.
/// </summary>
public class EditModeUIController : MonoBehaviour
{
    public static EditModeUIController instance;

    public GameObject editModeUI;

    /// <summary>Raised with true when edit mode starts and false when it ends.</summary>
    public static event Action<bool> EditModeEvent;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
        }
    }

    public void Open()
    {
        editModeUI.SetActive(true);
        ScreenEffectManager.instance.SetMainUICanvasGroup(0f, 0.3f, false, UI_hideMode.hideAll);
        InputManager.setMode(TouchMode.edit);
        if (EditModeEvent != null)
        {
            EditModeEvent(true);
        }
    }

    public void Close()
    {
        editModeUI.SetActive(false);
        ScreenEffectManager.instance.SetMainUICanvasGroup(1f, 0.3f, true, UI_hideMode.hideAll);
        InputManager.setMode(TouchMode.normal);
        if (EditModeEvent != null)
        {
            EditModeEvent(false);
        }
        GameManager.instance.BackUpSave(SaveLoadManager.SaveReason.AutoSave);
    }
}
