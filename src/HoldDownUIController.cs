using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ring shown under a finger held on an object; in lock mode it shows a lock, as the object
/// cannot be dragged.
/// </summary>
public class HoldDownUIController : MonoBehaviour
{
    public static HoldDownUIController instance;

    public GameObject holdDownUI;
    public Image circleImage;
    public GameObject lockIcon;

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
        holdDownUI.SetActive(false);
    }

    /// <summary>Opens the ring with the lock at a screen position, such as the first touch point.</summary>
    public void openLockMode(Vector3 screenPosition)
    {
        holdDownUI.transform.position = screenPosition;
        lockIcon.SetActive(true);
        holdDownUI.SetActive(true);
    }

    public void setCircleFillamount(float amount)
    {
        circleImage.fillAmount = amount;
    }

    public void ClosePanel()
    {
        holdDownUI.SetActive(false);
    }
}
