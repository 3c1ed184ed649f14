using UnityEngine;

/// <summary>
/// The sub menu unfolded from the main menu button; any popup that opens folds it.
/// </summary>
public class SubMenuUIController : MonoBehaviour
{
    public static SubMenuUIController instance;

    public GameObject subMenuUI;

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
        subMenuUI.SetActive(false);
    }

    public void Open()
    {
        subMenuUI.SetActive(true);
    }

    public void Close()
    {
        subMenuUI.SetActive(false);
    }
}
