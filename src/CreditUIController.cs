using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The credits panel, opened from the settings menu; it always opens scrolled to the top.
/// </summary>
public class CreditUIController : MonoBehaviour
{
    public static CreditUIController instance;

    public GameObject creditUI;
    public ScrollRect scrollRect;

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
        creditUI.SetActive(false);
    }

    public void Open()
    {
        creditUI.SetActive(true);
        scrollRect.normalizedPosition = new Vector2(0f, 1f);
    }

    public void Close()
    {
        creditUI.SetActive(false);
    }
}
