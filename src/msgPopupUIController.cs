using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The message popup: a message with an OK button, a yes/no question (optionally with a price), or
/// a question with an input field. As a Popup it is pushed when it opens and popped when it closes.
/// </summary>
public class msgPopupUIController : Popup
{
    public static msgPopupUIController instance;

    public Text msgText;
    public Button okBtn;
    public Button yesBtn;
    public Button noBtn;

    [Header("Price")]
    public GameObject resourceUI;
    public Image resourceTypeIcon;
    public Text priceText;
    public ScriptableObjectSpriteList resourceIconList;

    [Header("Input")]
    public InputField inputField;

    UnityAction yesFunc;
    UnityAction noFunc;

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

        okBtn.onClick.AddListener(ClosePanel);
        yesBtn.onClick.AddListener(OnClick_yes);
        noBtn.onClick.AddListener(OnClick_no);

        // Hidden before OnEnable can run, so the popup is not on the popup stack until it opens.
        gameObject.SetActive(false);
    }

    /// <summary>A message with an OK button that only closes it.</summary>
    public void open(string msg)
    {
        Show(msg, false, false, false, null, null);
    }

    /// <summary>A question; yes or no closes the popup, then runs its function (none for null).</summary>
    public void openYesNoPopup(string msg, UnityAction yesFunc, UnityAction noFunc = null)
    {
        Show(msg, true, false, false, yesFunc, noFunc);
    }

    /// <summary>A question that shows what yes costs: the resource's icon and the price.</summary>
    public void openYesNoResourcePopup(string msg, ResourceType resourceType, int price, UnityAction yesFunc, UnityAction noFunc = null)
    {
        resourceTypeIcon.sprite = resourceIconList.get(resourceType.ToString());
        priceText.text = price.ToString();
        Show(msg, true, true, false, yesFunc, noFunc);
    }

    /// <summary>
    /// A question with an input field that starts with defaultText and takes at most
    /// characterLimit characters; yesFunc reads the typed text from inputField.
    /// </summary>
    public void OpenInputFieldPopup(string msg, string defaultText, int characterLimit, UnityAction yesFunc, UnityAction noFunc)
    {
        inputField.characterLimit = characterLimit;
        inputField.text = defaultText;
        Show(msg, true, false, true, yesFunc, noFunc);
    }

    void Show(string msg, bool yesNo, bool price, bool input, UnityAction yesFunc, UnityAction noFunc)
    {
        this.yesFunc = yesFunc;
        this.noFunc = noFunc;

        msgText.text = msg;
        okBtn.gameObject.SetActive(!yesNo);
        yesBtn.gameObject.SetActive(yesNo);
        noBtn.gameObject.SetActive(yesNo);
        resourceUI.SetActive(price);
        inputField.gameObject.SetActive(input);

        // Opening cancels a close still pending (the back key's Close hides the popup 0.25 s later).
        StopAllCoroutines();
        gameObject.SetActive(true);
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }

    // The popup closes before the function runs, so the function may open the popup again.
    void OnClick_yes()
    {
        UnityAction func = yesFunc;
        ClosePanel();
        if (func != null)
            func();
    }

    void OnClick_no()
    {
        UnityAction func = noFunc;
        ClosePanel();
        if (func != null)
            func();
    }
}
