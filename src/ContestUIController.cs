/*
 * Runs the contest screen's UI: it shows or hides the contest and countdown panels, switches one
 * display between a number and a sprite banner with matching sound effects, and shows a teacher
 * portrait with a talk balloon. The teacher checks read ContestManager.instance, so it must exist
 * by Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContestUIController : MonoBehaviour
{
    /// <summary>
    /// The first copy to wake sets this; later copies destroy only their own component, not their
    /// GameObject.
    /// </summary>
    public static ContestUIController instance;

    public GameObject ContestUI;

    public GameObject CounDownUI;
    public Text CountDownText;
    public Image ImageText;
    /// <summary>
    /// Indexed by the ImageTextType value, so the order must match that enum.
    /// </summary>
    public Sprite[] TextSprites;
    
    public GameObject teacherUI;
    public Image teacherThumnail;
    public ScriptableObjectSpriteList animalThumnail;
    public Text teacherTalkBalloonText;
    public GameObject talkballoonGO;

    private void Awake()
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

    void Start()
    {
        SetTeacherUI();
    }


    public void OpenContestUI()
    {
        ContestUI.SetActive(true);
    }

    public void CloseContestUI()
    {
        ContestUI.SetActive(false);
    }

   
    public void OpenCounDownUI()
    {
        CounDownUI.SetActive(true);
    }

    public void CloseCounDownUI()
    {
        CounDownUI.SetActive(false);
    }

    public void OpenImageText(ImageTextType text)
    {
        if (text == ImageTextType.start)
            SoundManager.instance.PlayFx("fx_aniaml_start");
        else if(text == ImageTextType.finish)
            SoundManager.instance.PlayFx("fx_contest_end");

        // Only one of the countdown number and the banner is visible at a time; SetCountDown swaps
        // them back.
        CountDownText.enabled = false;
        ImageText.enabled = true;
        ImageText.sprite = TextSprites[(int)text];
        // Resizes the Image to the new sprite's pixel size, since banners can differ.
        ImageText.SetNativeSize();
    }


    public void CloseImageText()
    {
        ImageText.enabled = false;
    }

    public void SetCountDown(int num)
    {
        // Only 1, 2 and 3 play a sound; other numbers show silently.
        if(num == 1)
            SoundManager.instance.PlayFx("fx_aniaml_count1");
        else if(num == 2)
            SoundManager.instance.PlayFx("fx_aniaml_count2");
        else if(num == 3)
            SoundManager.instance.PlayFx("fx_aniaml_count3");

        CountDownText.enabled = true;
        ImageText.enabled = false;
        CountDownText.text = num.ToString();
    }

    public void returnToMain()
    {
        ContestManager.instance.LoadMainScene();
    }


    public void SetTeacherUI()
    {
        // SetTeacherTalk repeats these three conditions before it touches the balloon.
        if(ContestManager.instance.autoMode && ContestManager.instance.hasTeacher && ContestManager.instance.CurrentContest != ContestType.graduation)
        {
            teacherUI.SetActive(true);
            // The sprite is looked up by the teacher type's enum name.
            teacherThumnail.sprite = animalThumnail.get(ContestManager.instance.teacherType.ToString());
            teacherTalkBalloonText.text = TextHelper.GetText("contest_teacher_ment");
            // The balloon starts closed until SetTeacherTalk(true).
            talkballoonGO.SetActive(false);
        }
        else
        {
            teacherUI.SetActive(false);
        }
    }

    public void SetTeacherTalk(bool bopen)
    {
        if(ContestManager.instance.autoMode && ContestManager.instance.hasTeacher && ContestManager.instance.CurrentContest != ContestType.graduation)
        {
            talkballoonGO.SetActive(bopen);
        }
    }
}
