using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The notice board. It opens by itself at start unless the player ticked "no more today"; the
/// tick is saved and cleared at 6 am, when a new day of the game begins. A change of language (or
/// of the text tables) shows the notice anew.
/// </summary>
public class NoticeUIController : MonoBehaviour
{
    public static NoticeUIController instance;

    public GameObject noticeUI;
    public Text noticeText;
    public Toggle noMoreNoticeTodayToggle;

    public bool bNoMoreNoticeToday = false;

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
        noticeUI.SetActive(false);
    }

    void OnEnable()
    {
        TimeChecker.am6Event += ClearNoMoreNoticeToday;
        TextHelper.languageChangeEvent += ShowNoticeText;
    }

    void OnDisable()
    {
        TimeChecker.am6Event -= ClearNoMoreNoticeToday;
        TextHelper.languageChangeEvent -= ShowNoticeText;
    }

    // Runs after GameManager has loaded the save, so the saved tick is known.
    void Start()
    {
        if (!bNoMoreNoticeToday)
        {
            Open();
        }
    }

    void ClearNoMoreNoticeToday()
    {
        bNoMoreNoticeToday = false;
    }

    void ShowNoticeText()
    {
        noticeText.text = TextHelper.GetText("notice");
    }

    public void Open()
    {
        ShowNoticeText();
        noMoreNoticeTodayToggle.isOn = bNoMoreNoticeToday;
        noticeUI.SetActive(true);
    }

    public void Close()
    {
        bNoMoreNoticeToday = noMoreNoticeTodayToggle.isOn;
        noticeUI.SetActive(false);
    }
}
