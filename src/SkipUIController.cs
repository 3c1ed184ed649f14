/*
 * Open stores the skip callback and shows the button; Skip hides the UI and then runs that
 * callback once, while Close only hides it and keeps the callback for a later Skip.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Skip button shown during a scripted scene (an animal arriving); a tap ends the scene at once.
/// </summary>
public class SkipUIController : MonoBehaviour
{
    public static SkipUIController instance;

    public GameObject skipUI;
    public Button skipBtn;

    UnityAction skipAction;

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
        skipUI.SetActive(false);
    }

    public void Open(UnityAction onSkip)
    {
        skipAction = onSkip;
        skipUI.SetActive(true);
        // Cleared first so that repeated Open calls leave a single Skip listener.
        skipBtn.onClick.RemoveAllListeners();
        skipBtn.onClick.AddListener(Skip);
    }

    public void Skip()
    {
        Close();
        if (skipAction != null)
        {
            // The callback is cleared before it runs, so it fires at most once and may itself call
            // Open to set a new one.
            UnityAction action = skipAction;
            skipAction = null;
            action();
        }
    }

    public void Close()
    {
        skipUI.SetActive(false);
    }
}
