/*
 * Tracks wall-clock time for two purposes: offline elapsed time and a daily 6 AM alarm. On Start
 * and on every resume, it sets elapsedTime to the seconds since lastSavedTime and raises
 * elaspedTimeEvent. Pausing records the current time. A coroutine checks every 3 s and raises
 * am6Event once the alarm time has passed, then schedules the next one. SetLastSavedTime must be
 * called before Start if saved time should count, since a default value resets the clock instead.
 */
using UnityEngine;
using System;
using System.Collections;

public class TimeChecker : MonoBehaviour
{
    public static TimeChecker instance = null;
    public DateTime alamTime;
    DateTime lastSavedTime;

    public delegate void TimeAlarm();

    public static event TimeAlarm am6Event;
    public static event TimeAlarm elaspedTimeEvent;

    bool finishedStartFunc = false;
    public float elapsedTime = 0;
    public float MAX_ELAPSED_TIME
    {
        get
        {
            // 4 × 3600 = 14400 seconds, or four hours.
            return 4 * 3600;
        }

    }

    public void SetLastSavedTime(DateTime dt)
    {
        lastSavedTime = dt;
    }
    public DateTime GetLastSavedTime()
    {
        return lastSavedTime;
    }

    public double GetLastSavedTimeTotalSeconds()
    {
        DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        return (lastSavedTime - epoch).TotalSeconds;
    }

    void Awake()
    {

        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // Only this component is destroyed, not its GameObject.
            Destroy(this);
        }
    }

    public void Reset()
    {
        lastSavedTime = DateTime.Now;
        setNewAlarm();
    }

    void Start()
    {
        finishedStartFunc = true;
        // A default value means no saved time was set, so no elapsed event is sent.
        if (lastSavedTime == default(DateTime))
        {
            Reset();
        }
        else
        {

            SendElaspedTimeEvent();
        }

        DateTime curTime = DateTime.Now;
        // An alarm more than a day ahead cannot come from setNewAlarm under a steady clock, so it
        // is rebuilt from the current time.
        if (curTime.AddDays(1) < alamTime)
        {
            Debug.LogError("TimeChecke에서 알람을 잘못 설정한것 같습니다. (디바이스 시간을 수정한듯?):" + alamTime);
            setNewAlarm();
        }

        StartCoroutine("OneDayTimer");
    }

    void OnApplicationPause(bool pauseStatus) //핸드폰이 잠수할때랑 돌아올때 확인
    {

        if (finishedStartFunc)
        {
            if (pauseStatus)
            {

                // Pausing records the time, and resuming measures from it.
                lastSavedTime = DateTime.Now;
            }
            else
            {
                SendElaspedTimeEvent();
            }
        }
    }



    void SendElaspedTimeEvent()
    {
        DateTime curTime = DateTime.Now;
        // Negative if the device clock moved backwards since the save.
        elapsedTime = (float)(curTime - lastSavedTime).TotalSeconds;
        if (elaspedTimeEvent != null)
            elaspedTimeEvent();

    }

    public void admin_elaspedTimeEvent(float seconds)
    {
        elapsedTime = seconds;
        if (elaspedTimeEvent != null)
            elaspedTimeEvent();

    }
    public void setNewAlarm()
    {
        // Today at 6:00, or tomorrow if that has passed. At 7:30 it gives the next day's 6:00, and
        // at 5:00 it gives today's 6:00.
        alamTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day
              , 06, 00, 00);
        if (DateTime.Now > alamTime)
        {
            alamTime = alamTime.AddDays(1);
        }
    }

    /// <summary>
    /// 매일 오전 6시마다 alarm이 울리는 타이머구현
    /// </summary>
    /// <returns></returns>
    IEnumerator OneDayTimer()
    {
        while (true)
        {
            // Because of the 3 s polling, the event can fire up to 3 s late. After days away it
            // fires only once, since the next alarm is computed from now.
            if (DateTime.Now > alamTime)
            {
                if (am6Event != null)
                    am6Event();
                setNewAlarm();
            }
            yield return new WaitForSeconds(3f);
        }
    }
}
