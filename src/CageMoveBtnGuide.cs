/*
 * Shows a notice effect while the current cage is not active, rechecking at start and whenever
 * CageManager raises its move-guide event.
 */
using UnityEngine;

public class CageMoveBtnGuide : MonoBehaviour {

    public GameObject noticeFX;


    /// <summary>
    /// Subscribes only while enabled, so a disabled guide ignores the event until it is enabled
    /// again.
    /// </summary>
    void OnEnable()
    {
        CageManager.CageMoveGuideEvent += Refresh;
    }

    void OnDisable()
    {
        CageManager.CageMoveGuideEvent -= Refresh;
    }

    void Start ()
    {
        Refresh();
    }

    void Refresh()
    {
        if (CageManager.instance.GetCurrentCage().isActiveCage)
        {
            noticeFX.SetActive(false);
        }
        else
        {
            noticeFX.SetActive(true);
        }
    }
}
