using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Letter-writing popup: the player types a letter of limited length and sends it, or cancels.
/// The text stays in inputField after sending, for the animal to read.
/// </summary>
public class LetterUIController : MonoBehaviour
{
    public static LetterUIController instance;

    public GameObject letterUI;
    public InputField inputField;
    public Button sendBtn;
    public Button cancelBtn;

    UnityAction sendAction;
    UnityAction cancelAction;

    void Awake()
    {
        instance = this;
        letterUI.SetActive(false);
        sendBtn.onClick.AddListener(Send);
        cancelBtn.onClick.AddListener(Cancel);
    }

    public void Open(int maxLength, UnityAction onSend, UnityAction onCancel)
    {
        sendAction = onSend;
        cancelAction = onCancel;
        inputField.characterLimit = maxLength;
        inputField.text = string.Empty;
        letterUI.SetActive(true);
    }

    public void Send()
    {
        letterUI.SetActive(false);
        sendAction();
    }

    public void Cancel()
    {
        letterUI.SetActive(false);
        cancelAction();
    }
}
