using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Taps on animals fill the happy gauge. When it is full, a bonus popup offers dance time: the
/// dance track plays, the current garden's animals dance to its beat, and when the track ends each
/// animal gets bonusPoint exp.
/// </summary>
public class DanceTimeManager : MonoBehaviour
{
    public static DanceTimeManager instance;

    public enum danceState
    {
        normal,
        danceTime
    }

    public static event Action dancetimeStartEvent;
    public static event Action dancetimeEndEvent;

    public ScInt currentHappyPoint = 0;
    public int happyPointMax = 300;
    /// <summary>Share of the gathered happy points each animal gets as exp when the dance ends.</summary>
    public float bonusRatio = 0.1f;
    public float bonusPoint;

    public string danceMusic = "BGM_dance";
    public float beatInterval = 0.6f;

    /// <summary>Holds back the bonus popup at scene start (set while contest rewards are handed out).</summary>
    public bool doNotOpenBonusPopup = false;

    public Image happyPointGauge;

    danceState currentDanceState = danceState.normal;
    AnimalController[] dancingAnimals;

    void Awake()
    {
        instance = this;
    }

    IEnumerator Start()
    {
        // One frame later, so the save has been loaded into currentHappyPoint.
        yield return null;
        UpdateGauge();
        if (IsDanceTimeReady() && !doNotOpenBonusPopup)
        {
            OpenBonusPopup();
        }
        doNotOpenBonusPopup = false;
    }

    public danceState GetCurrentDanceState()
    {
        return currentDanceState;
    }

    public bool IsDanceTimeReady()
    {
        return currentHappyPoint >= happyPointMax;
    }

    public void AddHappyPoint(int point)
    {
        if (currentDanceState == danceState.danceTime || IsDanceTimeReady())
        {
            return;
        }
        currentHappyPoint = Mathf.Min(currentHappyPoint + point, happyPointMax);
        UpdateGauge();
        if (IsDanceTimeReady())
        {
            OpenBonusPopup();
        }
    }

    /// <summary>The gauge button: reopens the bonus popup while dance time is ready.</summary>
    public void OnClicked_HappyGauge()
    {
        if (currentDanceState == danceState.normal && IsDanceTimeReady())
        {
            OpenBonusPopup();
        }
    }

    void OpenBonusPopup()
    {
        msgPopupUIController.instance.openYesNoPopup(TextHelper.GetText("DanceTime_bonus", Mathf.FloorToInt(currentHappyPoint * bonusRatio)), StartDanceTime);
    }

    public void StartDanceTime()
    {
        if (currentDanceState == danceState.danceTime || !IsDanceTimeReady())
        {
            return;
        }
        currentDanceState = danceState.danceTime;
        bonusPoint = currentHappyPoint * bonusRatio;
        currentHappyPoint = 0;
        UpdateGauge();
        StartCoroutine(DanceTimeSequence());
    }

    IEnumerator DanceTimeSequence()
    {
        dancingAnimals = CageManager.instance.GetCurrentCageAnimalControllers();
        foreach (AnimalController animal in dancingAnimals)
        {
            animal.StartDanceTime();
        }
        if (dancetimeStartEvent != null)
        {
            dancetimeStartEvent();
        }
        SoundManager.instance.PlayMusic(danceMusic, SoundManager.StartMode.Immediately);

        // The dance lasts as long as the track; each beat the animals pick a move.
        float musicLength = SoundManager.instance.GetMusicPlayLength(danceMusic);
        float elapsedTime = 0f;
        while (elapsedTime < musicLength)
        {
            foreach (AnimalController animal in dancingAnimals)
            {
                animal.OnDanceBit();
            }
            yield return new WaitForSeconds(beatInterval);
            elapsedTime += beatInterval;
        }
        EndDanceTime();
    }

    void EndDanceTime()
    {
        currentDanceState = danceState.normal;
        foreach (AnimalController animal in dancingAnimals)
        {
            animal.EndDanceTime();
        }
        dancingAnimals = null;
        if (dancetimeEndEvent != null)
        {
            dancetimeEndEvent();
        }
        MusicBoxManager.instance.PlayBGM();
        GameManager.instance.BackUpSave(SaveLoadManager.SaveReason.AutoSave);
    }

    void UpdateGauge()
    {
        happyPointGauge.fillAmount = (float)currentHappyPoint / happyPointMax;
    }
}
