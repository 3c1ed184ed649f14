using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small message saying why something is locked (unlock condition, next ticket time), shown in the
/// middle of the screen or beside the item that was tapped.
/// </summary>
public class LockConditionUIController : MonoBehaviour
{
    public static LockConditionUIController instance;

    public GameObject lockConditionUI;
    public Transform messageBox;
    public Text conditionText;

    Vector3 defaultPosition;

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
        defaultPosition = messageBox.position;
    }

    public void OpenLockMode(string conditionMessage)
    {
        OpenLockMode(conditionMessage, defaultPosition);
    }

    public void OpenLockMode(string conditionMessage, Vector3 position)
    {
        SoundManager.instance.PlayFx("fx_UI_btn_006");
        lockConditionUI.SetActive(true);
        messageBox.position = position;
        conditionText.text = conditionMessage;
        Debug.Log("Locked: " + conditionMessage);
    }

    public void Close()
    {
        lockConditionUI.SetActive(false);
    }
}
