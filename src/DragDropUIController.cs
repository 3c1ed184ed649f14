using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Yes/no buttons that follow an object being dragged, to confirm or cancel where it is put.
/// </summary>
public class DragDropUIController : MonoBehaviour
{
    public static DragDropUIController instance;

    public GameObject dragDropUI;
    public RectTransform buttonsTransform;
    public Button yesBtn;
    public Button noBtn;

    void Awake()
    {
        instance = this;
        dragDropUI.SetActive(false);
    }

    /// <summary>Moves the buttons to the pointer's screen position.</summary>
    public void setPosition(Vector3 screenPosition)
    {
        buttonsTransform.position = screenPosition;
    }

    /// <summary>Each button runs its action once and hides the buttons.</summary>
    public void OpenYesNoBtn(UnityAction yesEvent, UnityAction noEvent)
    {
        dragDropUI.SetActive(true);
        yesBtn.onClick.RemoveAllListeners();
        noBtn.onClick.RemoveAllListeners();
        yesBtn.onClick.AddListener(() => { Close(); yesEvent(); });
        noBtn.onClick.AddListener(() => { Close(); noEvent(); });
    }

    public void Close()
    {
        dragDropUI.SetActive(false);
    }
}
