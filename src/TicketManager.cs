/*
 * Keeps two string-keyed ticket tables, one for schedule actions and one for rewarded ads. Init
 * fills them from fixed defaults, choosing the tutorial or normal set from
 * TutorialManager.finished_scheduleTutorial, and SaveLoadManagerNew.Load then assigns the saved
 * tables over them. A coroutine started in Start calls CheckEnableTicket on every ticket once a
 * second. A monthChanged subscription resets the schedule tickets each time the month changes. The
 * moveNextMonth entry is skipped by every schedule reset and use-all loop, so those bulk
 * operations leave it alone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TicketManager : MonoBehaviour
{
    /// <summary>
    /// Both tables are null until Init, Reset, ResetToNormalSchedule or the loader assigns them.
    /// StartCoroutine runs CheckTime's first pass immediately inside Start, so the tables must be
    /// set by then.
    /// </summary>
    public Dictionary<string, TicketData> scheduleTicketData = null;
    public Dictionary<string, TicketData> adsTicketData = null;

    /// <summary>
    /// The enumerator is created once in Awake so that Start can run that same instance.
    /// </summary>
    IEnumerator CheckTimeCoroutine = null;

    public static TicketManager instance = null;

    #region initialize

    /// <summary>
    /// The first instance claims the static reference. A later one destroys only this component,
    /// not its GameObject, because Destroy is given this.
    /// </summary>
    void Awake()
    {
        //instance
        if (instance == null) {
            instance = this;
        }
        else if(instance != this) {
            Destroy(this);
        }

        CheckTimeCoroutine = CheckTime();

    }

    /// <summary>
    /// The finished_scheduleTutorial flag alone picks the default set, so this must run after that
    /// flag is final; the loader calls it right after restoring the flag.
    /// </summary>
    public void Init() {
        if(TutorialManager.instance.finished_scheduleTutorial == false) {
            Init_tutorialTickets();
        } else {
            Init_normalScheduleTickets();
        }
    }

    void Start() {
        
        StartCoroutine(CheckTimeCoroutine);
    }

    /// <summary>
    /// Restores the tutorial defaults, then resets every schedule ticket except moveNextMonth and
    /// every ads ticket. ResetToNormalSchedule does the same with the normal defaults.
    /// </summary>
    public void Reset() {
        Init_tutorialTickets();
        ResetScheduleTicket();
        ResetAdsTicket();
    }

    public void ResetToNormalSchedule() {
        Init_normalScheduleTickets();
        ResetScheduleTicket();
        ResetAdsTicket();
    }


    /// <summary>
    /// Tutorial schedule tickets use RegenType.none, except moveNextMonth. The ads table matches
    /// Init_normalScheduleTickets entry for entry.
    /// </summary>
    void Init_tutorialTickets() {
        scheduleTicketData = new Dictionary<string, TicketData>();
        //schedule
        scheduleTicketData.Add("explore", new TicketData(2, 60, TicketData.RegenType.none));
        scheduleTicketData.Add(ContestType.love.ToString(), new TicketData(1, 0, TicketData.RegenType.none));
        scheduleTicketData.Add(ContestType.weight.ToString(), new TicketData(1, 0, TicketData.RegenType.none));
        scheduleTicketData.Add(ContestType.gag.ToString(), new TicketData(1, 0, TicketData.RegenType.none));
        scheduleTicketData.Add(ContestType.invent.ToString(), new TicketData(1, 0, TicketData.RegenType.none));
        scheduleTicketData.Add("moveNextMonth", new TicketData(1, 0, TicketData.RegenType.dailyMorning));

        //ads
        adsTicketData = new Dictionary<string, TicketData>();
        adsTicketData.Add(RewardedAdType.weight.ToString(), new TicketData(3, 60, TicketData.RegenType.dailyMorning));
        adsTicketData.Add(RewardedAdType.gag.ToString(), new TicketData(3, 60, TicketData.RegenType.dailyMorning));
        adsTicketData.Add(RewardedAdType.love.ToString(), new TicketData(3, 60, TicketData.RegenType.dailyMorning));
        adsTicketData.Add(RewardedAdType.invent.ToString(), new TicketData(3, 60, TicketData.RegenType.dailyMorning));
        adsTicketData.Add(RewardedAdType.add_exploreTicket.ToString(), new TicketData(5, 50, TicketData.RegenType.dailyMorning));
        adsTicketData.Add(RewardedAdType.food.ToString(), new TicketData(4, 1, TicketData.RegenType.dailyMorning));
        adsTicketData.Add(RewardedAdType.freeCard.ToString(), new TicketData(1, 0, TicketData.RegenType.daily_12h));
        adsTicketData.Add(RewardedAdType.freeCostume.ToString(), new TicketData(1, 0, TicketData.RegenType.after2dayMorning));

        // UseTicket is applied once right after adding, so a fresh table starts with this ticket
        // already used.
        adsTicketData.Add("LetterFromGraduate", new TicketData(1, 0, TicketData.RegenType.daily_18h));
        adsTicketData["LetterFromGraduate"].UseTicket();
    }

    void Init_normalScheduleTickets() {
        scheduleTicketData = new Dictionary<string, TicketData>();
        scheduleTicketData.Add("explore", new TicketData(2, 60, TicketData.RegenType.twoTimesInSameDay));
        scheduleTicketData.Add(ContestType.love.ToString(), new TicketData(1, 60, TicketData.RegenType.twoTimesInSameDay));
        scheduleTicketData.Add(ContestType.weight.ToString(), new TicketData(1, 60, TicketData.RegenType.twoTimesInSameDay));
        scheduleTicketData.Add(ContestType.gag.ToString(), new TicketData(1, 60, TicketData.RegenType.twoTimesInSameDay));
        scheduleTicketData.Add(ContestType.invent.ToString(), new TicketData(1, 60, TicketData.RegenType.twoTimesInSameDay));
        scheduleTicketData.Add("moveNextMonth", new TicketData(1, 0, TicketData.RegenType.dailyMorning));

        //ads
        adsTicketData = new Dictionary<string, TicketData>();
        adsTicketData.Add(RewardedAdType.weight.ToString(), new TicketData(3, 60, TicketData.RegenType.dailyMorning));
        adsTicketData.Add(RewardedAdType.gag.ToString(), new TicketData(3, 60, TicketData.RegenType.dailyMorning));
        adsTicketData.Add(RewardedAdType.love.ToString(), new TicketData(3, 60, TicketData.RegenType.dailyMorning));
        adsTicketData.Add(RewardedAdType.invent.ToString(), new TicketData(3, 60, TicketData.RegenType.dailyMorning));
        adsTicketData.Add(RewardedAdType.add_exploreTicket.ToString(), new TicketData(5, 50, TicketData.RegenType.dailyMorning));
        adsTicketData.Add(RewardedAdType.food.ToString(), new TicketData(4, 1, TicketData.RegenType.dailyMorning));
        adsTicketData.Add(RewardedAdType.freeCard.ToString(), new TicketData(1, 0, TicketData.RegenType.daily_12h));
        adsTicketData.Add(RewardedAdType.freeCostume.ToString(), new TicketData(1, 0, TicketData.RegenType.after2dayMorning));

        adsTicketData.Add("LetterFromGraduate", new TicketData(1, 0, TicketData.RegenType.daily_18h));
        adsTicketData["LetterFromGraduate"].UseTicket();
    }

    #endregion

    #region reset tickets

    void OnEnable()
    {
        // The handler is attached on enable and detached on disable, so the static event does not
        // call into a disabled or destroyed manager.
        ScheduleManager.monthChanged += OnMonthChanged;
    }

    void OnDisable()
    {
        ScheduleManager.monthChanged -= OnMonthChanged;
    }

    public void OnMonthChanged(int month)
    {
        ResetNormalTicket();
    }

    /// <summary>
    /// Resets every schedule ticket except moveNextMonth. This is the method that runs on each
    /// month change.
    /// </summary>
    public void ResetNormalTicket() {
        foreach (KeyValuePair<string, TicketData> ticketPair in scheduleTicketData)
        {
            if(ticketPair.Key != "moveNextMonth") {
                ticketPair.Value.ResetTicket();
            }
        }
    }

    public void ResetScheduleTicket() {
        foreach (KeyValuePair<string, TicketData> ticketPair in scheduleTicketData)
        {
            if(ticketPair.Key != "moveNextMonth") {
                ticketPair.Value.ResetTicket();
            }
        }
    }

    /// <summary>
    /// The ticket is always added. If currentRemainTicket is 5 or more afterwards, an error is
    /// logged with the shop's selected item (or "null") and the current ad; for example, 4 plus 1
    /// logs. A contestType without a table key makes the indexer throw KeyNotFoundException.
    /// </summary>
    public void Add_ContestTickets(ContestType contestType, int num) {
        bool bTooManyTickets = false;
        scheduleTicketData[contestType.ToString()].AddTicket(num);


        if(scheduleTicketData[contestType.ToString()].currentRemainTicket >= 5)
        {
            bTooManyTickets = true;
        }

        if(bTooManyTickets)
        {

            string outputString;
            if (ShopUIController.instance.selectedShopItem == null)
            {
                outputString = "null";
            }
            else
            {
                outputString = ShopUIController.instance.selectedShopItem.ToString();
            }

            string error_message = "Add_ContestTickets:Too ManyContestTicketsTicket!!!   ShopUIController.instance.selectedShopItem:" + outputString + "currentSelectedAds: " + ShopUIController.instance.currentSelectedAds.ToString();
            Debug.LogError(error_message);
        }

    }

    public void Add_ExploreTickets(int num) {
        scheduleTicketData["explore"].AddTicket(num);
    }

    public void ResetAdsTicket() {
        foreach (KeyValuePair<string, TicketData> ticketPair in adsTicketData)
        {
            ticketPair.Value.ResetTicket();
        }
    }

    /// <summary>
    /// Uses up every schedule ticket except moveNextMonth, which is left untouched.
    /// </summary>
    public void UseAllTicket_schedule() {
        foreach (KeyValuePair<string, TicketData> ticketPair in scheduleTicketData)
        {
            if(ticketPair.Key != "moveNextMonth") {
                ticketPair.Value.UseAllTicket();
            }
            
        }
    }

    public void UseAllTicket_ads() {
        foreach (KeyValuePair<string, TicketData> ticketPair in adsTicketData)
        {
            ticketPair.Value.UseAllTicket();
        }
    }

    /// <summary>
    /// Each ticket checks its own state. CheckTime calls this once a second.
    /// </summary>
    public void CheckEnalbleTickets() {
        foreach (KeyValuePair<string, TicketData> ticketPair in scheduleTicketData)
        {
            ticketPair.Value.CheckEnableTicket();
        }

        foreach (KeyValuePair<string, TicketData> ticketPair in adsTicketData)
        {
            ticketPair.Value.CheckEnableTicket();
        }

    }
    #endregion

    #region check time

    /// <summary>
    /// WaitForSeconds follows Time.timeScale, so these checks stop while timeScale is 0. The loop
    /// ends only when the coroutine is stopped or the object is disabled or destroyed.
    /// </summary>
    private IEnumerator CheckTime()
    {
        while (true)
        {
            CheckEnalbleTickets();
            yield return new WaitForSeconds(1);
        }
    }

    #endregion



}
