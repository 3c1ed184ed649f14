using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A system message in the middle of the screen (such as "please wait") that covers the screen
/// until close is called, or until the player taps it when it was opened closable.
/// </summary>
public class CentralSystemMessageUIcontroller : MonoBehaviour
{
    public static CentralSystemMessageUIcontroller instance;

    public GameObject centralSystemMessageUI;
    public Text messageText;
    public Button closeBtn;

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
        closeBtn.onClick.AddListener(close);
        centralSystemMessageUI.SetActive(false);
    }

    public void Open(string message, bool closable)
    {
        messageText.text = message;
        closeBtn.gameObject.SetActive(closable);
        centralSystemMessageUI.SetActive(true);
    }

    public void close()
    {
        centralSystemMessageUI.SetActive(false);
    }
}
