/*
 * Shows one animal quest in a slot. Init sets the face, name and click callback. SetReady or
 * SetOpen sets the phase length and its mark. Each frame Update draws the quest's time left as
 * MM:SS and as a gauge of that time over the phase length. PlayClose detaches the quest, plays the
 * close animation and destroys the slot half a second later.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On-screen slot of one animal quest: the animal's face and name, the phase mark and the time
/// left. Clicking it opens the quest popup.
/// </summary>
public class AnimalQuestSlotUI : MonoBehaviour
{
    public Image animalThumnail;
    public ScriptableObjectSpriteList animalThumnailSpriteList;
    public Text animalNameText;
    public Text remainTimeText;
    public Image remainTimeGauge;
    public GameObject readyMark;
    public GameObject openMark;
    public GameObject achievedGoalMark;
    public Button btn;
    public Animator animator;

    AnimalQuest animalQuest;
    Action clickAction;
    /// <summary>
    /// Length of the current phase in seconds, e.g. 90 seconds left of 180 fills half the gauge.
    /// </summary>
    float phaseTime;

    public void Init(string animalType, Action onClicked, AnimalQuest quest, string animalName)
    {
        animalThumnail.sprite = animalThumnailSpriteList.get(animalType);
        animalNameText.text = animalName;
        animalQuest = quest;
        clickAction = onClicked;
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(OnClicked);
    }

    void OnClicked()
    {
        clickAction();
    }

    void Update()
    {
        if (animalQuest == null)
        {
            return;
        }
        // Negative time left shows as 0, so an overdue quest reads 00:00 with an empty gauge.
        float remainTime = Mathf.Max(0f, animalQuest.remainTime);
        remainTimeText.text = TimeHelper.SecondToColonMM_SS(remainTime);
        remainTimeGauge.fillAmount = remainTime / phaseTime;
    }

    /// <summary>The animal waits for the player to accept, for waitTime seconds.</summary>
    public void SetReady(float waitTime)
    {
        phaseTime = waitTime;
        SetMark(readyMark);
    }

    public void SetOpen(float remainTime)
    {
        phaseTime = remainTime;
        SetMark(openMark);
    }

    /// <summary>
    /// Leaves phaseTime as it was, so the gauge keeps measuring against the last phase.
    /// </summary>
    public void SetAchievedGoal()
    {
        SetMark(achievedGoalMark);
    }

    public void PlayClose()
    {
        // With the quest cleared, Update stops drawing during the close animation; with no
        // listeners, a closing slot cannot be clicked.
        animalQuest = null;
        btn.onClick.RemoveAllListeners();
        StartCoroutine(CloseSequence());
    }

    IEnumerator CloseSequence()
    {
        animator.Play("Close");
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }

    void SetMark(GameObject mark)
    {
        // Exactly one of the three marks is shown and the other two are hidden.
        readyMark.SetActive(mark == readyMark);
        openMark.SetActive(mark == openMark);
        achievedGoalMark.SetActive(mark == achievedGoalMark);
    }
}
