/*
 * Tracks a refillable count of uses with a per-use cool-down and a refill on a daily clock.
 * UseTicket spends one, sets nextTicketOpenTime for the cool-down, and on the first drop schedules
 * one refill moment through ScheduleRegen and SetRegenAt. CheckEnableTicket applies a refill that
 * has come due through ResetTicket, which sets nextRegenTimeDesc back to none so that a later use
 * can schedule the next refill. A nextRegenTimeDesc of none is the shared sign that no refill is
 * pending.
 */
using System;
using UnityEngine;

/// <summary>
/// A refillable ticket count: using one starts a cool-down of intervalTime seconds, and an empty or
/// partly used stock refills to maxTicket at the next regen moment of its RegenType.
/// </summary>
[Serializable]
public class TicketData
{
    public enum RegenType
    {
        none,
        twoTimesInSameDay,
        dailyMorning,
        daily_12h,
        daily_18h,
        after2dayMorning
    }

    /// <summary>When the next refill comes, as a text key suffix ("nextRegenTimeDesc_" + name).</summary>
    public enum RegenTimeDescription
    {
        none,
        todayMorning,
        today12h,
        today18h,
        tomorrowMorning,
        tomorrow12h,
        tomorrow18h,
        after2dayMorning
    }

    public static int MORNING_HOUR = 6;
    public static int NOON_HOUR = 12;
    public static int EVENING_HOUR = 18;

    public ScInt maxTicket;
    public ScInt currentRemainTicket;
    public ScInt intervalTime;
    public RegenType regenType;

    public bool isEnable;
    /// <summary>
    /// While this is none, no refill is pending; ScheduleRegen sets a refill only while it is none,
    /// and ResetTicket sets it back.
    /// </summary>
    public RegenTimeDescription nextRegenTimeDesc = RegenTimeDescription.none;
    public DateTime nextTicketOpenTime;
    public DateTime nextTicketRegenTime;

    public TicketData(int maxTicket, int intervalTime, RegenType regenType)
    {
        this.maxTicket = maxTicket;
        this.intervalTime = intervalTime;
        this.regenType = regenType;
        // The stock starts full, and an open time of now means no cool-down.
        currentRemainTicket = maxTicket;
        nextTicketOpenTime = DateTime.Now;
        isEnable = true;
    }

    public void UseTicket()
    {
        // With no tickets left, nothing changes and no cool-down starts.
        if (currentRemainTicket <= 0)
        {
            Debug.LogWarning("TicketData.UseTicket: no ticket left");
            return;
        }
        currentRemainTicket -= 1;
        // For example, with intervalTime 30 the ticket stays unusable for 30 seconds, even with
        // tickets left.
        nextTicketOpenTime = DateTime.Now.AddSeconds(intervalTime);
        ScheduleRegen();
        CheckEnableTicket();
    }

    public void UseAllTicket()
    {
        currentRemainTicket = 0;
        // Using all tickets starts no cool-down, so the only wait is for the refill.
        nextTicketOpenTime = DateTime.Now;
        ScheduleRegen();
        CheckEnableTicket();
    }

    public void AddTicket(int num)
    {
        // The count may go above maxTicket here, and ResetTicket keeps such extra tickets.
        currentRemainTicket += num;
        CheckEnableTicket();
    }

    /// <summary>Refills to maxTicket (bought extra tickets above it are kept) and clears the cool-down.</summary>
    public void ResetTicket()
    {
        if (currentRemainTicket < maxTicket)
        {
            currentRemainTicket = maxTicket;
        }
        nextRegenTimeDesc = RegenTimeDescription.none;
        nextTicketOpenTime = DateTime.Now;
        isEnable = true;
    }

    /// <summary>Applies a due refill, then says whether a ticket can be used now.</summary>
    public bool CheckEnableTicket()
    {
        DateTime now = DateTime.Now;
        // A refill is applied only when this check runs, so a refill time passed while nothing
        // checked is applied at the next check.
        if (regenType != RegenType.none && nextRegenTimeDesc != RegenTimeDescription.none && now >= nextTicketRegenTime)
        {
            ResetTicket();
        }
        isEnable = currentRemainTicket > 0 && DateTime.Now >= nextTicketOpenTime;
        return isEnable;
    }

    public int GetRemainRegenTime()
    {
        // Rounding up shows 59.3 seconds as 60, and a time already passed gives 0.
        return Mathf.Max(0, (int)Math.Ceiling((nextTicketRegenTime - DateTime.Now).TotalSeconds));
    }

    public int GetRemainIntervalTime()
    {
        return Mathf.Max(0, (int)Math.Ceiling((nextTicketOpenTime - DateTime.Now).TotalSeconds));
    }

    /// <summary>How far the current wait has run: the cool-down while tickets remain, else the wait for the refill.</summary>
    public float GetGaugeRatio()
    {
        if (isEnable)
        {
            return 1f;
        }
        DateTime now = DateTime.Now;
        // The use time is rebuilt from the open time. For example, with intervalTime 60 and an
        // open time of 10:01, the gauge reads 0.5 at 10:00:30.
        DateTime lastUseTime = nextTicketOpenTime.AddSeconds(-intervalTime);
        // The wait ends at the cool-down while tickets remain or no refill is pending, and
        // otherwise at the refill time.
        DateTime end = currentRemainTicket > 0 || nextRegenTimeDesc == RegenTimeDescription.none ? nextTicketOpenTime : nextTicketRegenTime;
        double total = (end - lastUseTime).TotalSeconds;
        // A zero span, as with intervalTime 0, would divide by zero, so the gauge shows full.
        if (total <= 0)
        {
            return 1f;
        }
        return Mathf.Clamp01((float)((now - lastUseTime).TotalSeconds / total));
    }

    /// <summary>Sets the next refill moment, once, when the stock first drops below maxTicket.</summary>
    void ScheduleRegen()
    {
        // A refill already scheduled stays as it is, so later uses do not push it back.
        if (regenType == RegenType.none || nextRegenTimeDesc != RegenTimeDescription.none)
        {
            return;
        }
        DateTime now = DateTime.Now;
        DateTime today = now.Date;
        if (regenType == RegenType.dailyMorning)
        {
            // For example, a use at 03:00 gives 06:00 today, and a use at 07:00 gives 06:00
            // tomorrow.
            SetRegenAt(now, today.AddHours(MORNING_HOUR), RegenTimeDescription.todayMorning, RegenTimeDescription.tomorrowMorning);
        }
        else if (regenType == RegenType.daily_12h)
        {
            SetRegenAt(now, today.AddHours(NOON_HOUR), RegenTimeDescription.today12h, RegenTimeDescription.tomorrow12h);
        }
        else if (regenType == RegenType.daily_18h)
        {
            SetRegenAt(now, today.AddHours(EVENING_HOUR), RegenTimeDescription.today18h, RegenTimeDescription.tomorrow18h);
        }
        else if (regenType == RegenType.twoTimesInSameDay)
        {
            // Refills at noon and in the evening.
            if (now < today.AddHours(NOON_HOUR))
            {
                nextTicketRegenTime = today.AddHours(NOON_HOUR);
                nextRegenTimeDesc = RegenTimeDescription.today12h;
            }
            else
            {
                // From noon to 18:00 the refill is at 18:00 today. At or after 18:00, SetRegenAt
                // gives 18:00 tomorrow with the tomorrow12h description, and the next step moves
                // the time to noon tomorrow to match that description.
                SetRegenAt(now, today.AddHours(EVENING_HOUR), RegenTimeDescription.today18h, RegenTimeDescription.tomorrow12h);
                if (nextRegenTimeDesc == RegenTimeDescription.tomorrow12h)
                {
                    nextTicketRegenTime = today.AddDays(1).AddHours(NOON_HOUR);
                }
            }
        }
        else if (regenType == RegenType.after2dayMorning)
        {
            // The refill comes at 06:00 two calendar days ahead; a use on Monday at 23:00 refills
            // on Wednesday at 06:00.
            nextTicketRegenTime = today.AddDays(2).AddHours(MORNING_HOUR);
            nextRegenTimeDesc = RegenTimeDescription.after2dayMorning;
        }
    }

    void SetRegenAt(DateTime now, DateTime todayTime, RegenTimeDescription todayDesc, RegenTimeDescription tomorrowDesc)
    {
        // A use exactly at todayTime counts as past it, so the refill moves to tomorrow.
        if (now < todayTime)
        {
            nextTicketRegenTime = todayTime;
            nextRegenTimeDesc = todayDesc;
        }
        else
        {
            nextTicketRegenTime = todayTime.AddDays(1);
            nextRegenTimeDesc = tomorrowDesc;
        }
    }
}
