using System;
using UnityEngine;

/// <summary>
/// The garden calendar: year, month and season, moved on one month at a time, and the three daily
/// meal times that teachers feed animals at.
/// </summary>
public class ScheduleManager : MonoBehaviour
{
    public static ScheduleManager instance;

    public ScInt currentYear = 1;
    /// <summary>Zero-based: 0 is month 1.</summary>
    public ScInt currentMonthIndex = 2;
    public bool currentMonthGraduationFinished = false;

    SeasonType currentSeason = SeasonType.none;

    public static int MONTH_NUM = 12;
    public static float SEASON_FADE_TIME = 2f;
    /// <summary>Hours of the day at which meals are served.</summary>
    public static int[] MEAL_HOURS = new int[] { 7, 12, 18 };

    /// <summary>Raised with the new zero-based month index.</summary>
    public static event Action<int> monthChanged;
    /// <summary>Raised with the new season and the cross-fade time in seconds.</summary>
    public static event Action<SeasonType, float> seasonChangeEvent;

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
    }

    /// <summary>Season of a month numbered 1..12; winter months give none.</summary>
    public static SeasonType GetSeasonType(int month)
    {
        if (month >= 3 && month <= 5)
        {
            return SeasonType.spring;
        }
        else if (month >= 6 && month <= 8)
        {
            return SeasonType.summer;
        }
        else if (month >= 9 && month <= 11)
        {
            return SeasonType.autumn;
        }
        return SeasonType.none;
    }

    public SeasonType GetCurrentSeason()
    {
        return currentSeason;
    }

    public void SetSeason(SeasonType season, float fadeTime = 0f)
    {
        currentSeason = season;
        if (seasonChangeEvent != null)
        {
            seasonChangeEvent(season, fadeTime);
        }
    }

    /// <summary>Turns the calendar to the next month, and the year after month 12.</summary>
    public void MoveNextMonth()
    {
        currentMonthIndex += 1;
        if (currentMonthIndex >= MONTH_NUM)
        {
            currentMonthIndex = 0;
            currentYear += 1;
        }
        currentMonthGraduationFinished = false;
        Debug.Log("ScheduleManager: month " + (currentMonthIndex + 1) + " of year " + currentYear);

        if (monthChanged != null)
        {
            monthChanged(currentMonthIndex);
        }

        SeasonType season = GetSeasonType(currentMonthIndex + 1);
        if (season != currentSeason)
        {
            SetSeason(season, SEASON_FADE_TIME);
        }

        if (CenterTextUIcontroller.instance != null)
        {
            CenterTextUIcontroller.instance.OpenSeasonText();
        }
    }

    /// <summary>How many of the day's meal times are still to come after the given moment.</summary>
    public int GetTodayLeftMealTime(DateTime time)
    {
        int left = 0;
        foreach (int hour in MEAL_HOURS)
        {
            if (time < time.Date.AddHours(hour))
            {
                left++;
            }
        }
        return left;
    }

    /// <summary>The first meal time after the given moment (the next day's first one after the last).</summary>
    public DateTime GetNextMealTime(DateTime time)
    {
        foreach (int hour in MEAL_HOURS)
        {
            DateTime mealTime = time.Date.AddHours(hour);
            if (time < mealTime)
            {
                return mealTime;
            }
        }
        return time.Date.AddDays(1).AddHours(MEAL_HOURS[0]);
    }

    /// <summary>The first meal time the player missed after the last save.</summary>
    public DateTime GetNextMealTimeFromLastSaveTime(DateTime lastSaveTime)
    {
        return GetNextMealTime(lastSaveTime);
    }
}
