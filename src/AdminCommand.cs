using UnityEngine;

/// <summary>
/// Holds the hidden admin button, shown from the debug options.
/// </summary>
public class AdminCommand : MonoBehaviour
{
    public static AdminCommand instance;

    public GameObject adminBtn;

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
        adminBtn.SetActive(false);
    }

    public void SetAdminBtn(bool show)
    {
        adminBtn.SetActive(show);
    }
}
