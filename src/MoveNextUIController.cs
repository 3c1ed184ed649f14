using UnityEngine;

/// <summary>
/// "Tap to continue" prompt of the contest scene; ContestManager.MoveNextTouched hides it.
/// </summary>
public class MoveNextUIController : MonoBehaviour
{
    public static MoveNextUIController instance;

    public GameObject moveNextUI;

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
        moveNextUI.SetActive(true);
    }

    public void Close()
    {
        moveNextUI.SetActive(false);
    }
}
