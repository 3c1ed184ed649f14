/*
 * Displays an animal's name plate: its name, a mark for its invite type, its level and, briefly,
 * its remaining invite time. Start finds the AnimalStat on a parent and opens the plate. While
 * enabled, the plate reopens whenever InputManager raises touchModeEvent with eat or pet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NamePlateUI : MonoBehaviour
{
    public GameObject normalMark;
    public GameObject graduationMark;
    public GameObject teacherMark;
    public Text nameText;
    public Text levelText;
    public Text remainInviteTime;

    private AnimalStat animalstat;
    public CanvasGroup canvasGroup;
    public GameObject parentGO;
    private IEnumerator WaitAndDisableRemainTimeCoroutine;
    private IEnumerator smoothAlpha;


    private float elaspedTime;

    // Use this for initialization
    void Start()
    {
        // Every later method reads animalstat, so they all need Start to have run first.
        animalstat = gameObject.GetComponentInParent<AnimalStat>();
        open();
        WaitAndDisableRemainTimeCoroutine = WaitAndDisableRemainTime();
        smoothAlpha = SmoothAlpha(2f);

    }

    void OnEnable()
    {
        InputManager.touchModeEvent += open;
    }

    void OnDisable()
    {
        InputManager.touchModeEvent -= open;
    }


    public void open()
    {
        remainInviteTime.enabled = false;
        parentGO.SetActive(true);
        canvasGroup.alpha = 1;
        UpdateInfo();
    }

    public void open(TouchMode touchMode)
    {
        // Stops the fade enumerator created in Start, so a fade run from it cannot hide the plate
        // again.
        StopCoroutine(smoothAlpha);
        if (touchMode == TouchMode.eat || touchMode == TouchMode.pet)
        {
            parentGO.SetActive(true);
            canvasGroup.alpha = 1;
            UpdateInfo();
        }
    }

    public void UpdateInfo()
    {
        nameText.text = animalstat.data.animalName;

        if (animalstat.animalInviteType == AnimalInviteType.hatchedAnimal)
        {
			normalMark.SetActive(true);
			graduationMark.SetActive(false);
			teacherMark.SetActive(false);
			levelText.text = animalstat.data.animalLevel.ToString();
        }
        else if (animalstat.animalInviteType == AnimalInviteType.graduatedAnimalInvite)
        {
            normalMark.SetActive(false);
            graduationMark.SetActive(true);
            teacherMark.SetActive(false);

            levelText.text = animalstat.data.animalLevel.ToString();
        }
        else if (animalstat.animalInviteType == AnimalInviteType.teacher)
        {
            normalMark.SetActive(false);
            graduationMark.SetActive(false);
            teacherMark.SetActive(true);

            // Teachers show no level text.
            levelText.enabled = false;
        }
    }

    public void UpdateRemainTime()
    {
        remainInviteTime.enabled = true;

        // StopAllCoroutines also stops any fade running here, so a restarted countdown never
        // overlaps an older one.
        StopAllCoroutines();
        StartCoroutine(WaitAndDisableRemainTime());
    }

    public void close()
    {
        parentGO.SetActive(false);
    }

    public IEnumerator SmoothAlpha(float time)
    {
        float MaxTime = Mathf.Max(time, 0.1f);
        elaspedTime = 0;

        while (elaspedTime < time)
        {
            // Alpha falls linearly: with time 2, alpha is 0.5 after 1 second, and the plate is
            // deactivated once elapsed reaches time.
            canvasGroup.alpha = 1 - elaspedTime / time;
            elaspedTime += Time.deltaTime;
            yield return null;
        }

        parentGO.SetActive(false);
    }

    public IEnumerator WaitAndDisableRemainTime()
    {
        float time = 0;

        // Refreshes while the counter is 0, 0.5, 1, 1.5 and 2, which is five updates over about
        // 2.5 seconds before the text is hidden.
        while (time <= 2)
        {
            remainInviteTime.text = TimeHelper.SecondToColonMM_SS(animalstat.data.remainInviteTime);
            time = time + 0.5f;
            yield return new WaitForSeconds(0.5f);
        }

        remainInviteTime.enabled = false;
    }
}
