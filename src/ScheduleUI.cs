using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The month's schedule: the explore ticket, one ticket per contest and the "next month" ticket.
/// While tutorialLock is on (until the schedule tutorial is finished) the month cannot be moved on.
/// Once a free explore or contest ticket runs out, its ad link offers the day's ad tickets.
/// Once a month, animals of GraduationDataManager.GRADUATION_LEVEL or more may graduate: a ceremony in the
/// contest scene, after which ContestManager pays their gems and trophies.
/// </summary>
public class ScheduleUI : MonoBehaviour
{
    public static ScheduleUI instance;

    public GameObject scheduleUI;
    public Text monthText;
    public TicketUI exploreTicketUI;
    public AdsTicketLink exploreAdsLink;
    /// <summary>Parallel to SCHEDULE_CONTESTS.</summary>
    public ContestScheduleSlot[] contestSlots;
    public TicketUI[] contestTicketUIs;
    public AdsTicketLink[] contestAdsLinks;
    public TicketUI moveNextMonthTicketUI;
    public Button graduationBtn;

    public bool tutorialLock = true;

    public static ContestType[] SCHEDULE_CONTESTS = new ContestType[] { ContestType.weight, ContestType.love, ContestType.gag, ContestType.invent };

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
            return;
        }
        graduationBtn.onClick.AddListener(OnClicked_Graduation);
    }

    void Update()
    {
        if (scheduleUI.activeSelf)
        {
            exploreTicketUI.UpdateUI();
            exploreAdsLink.adsTicketUI.UpdateUI();
            for (int i = 0; i < contestTicketUIs.Length; i++)
            {
                contestTicketUIs[i].UpdateUI();
                contestAdsLinks[i].adsTicketUI.UpdateUI();
            }
            moveNextMonthTicketUI.UpdateUI();
        }
    }

    public void Open()
    {
        if (tutorialLock && TutorialManager.instance.finished_scheduleTutorial)
        {
            tutorialLock = false;
        }
        scheduleUI.SetActive(true);
        monthText.text = TextHelper.GetText("month_" + (ScheduleManager.instance.currentMonthIndex + 1).ToString()) + "," + TimeHelper.ToTwoDigitNumber(ScheduleManager.instance.currentYear);

        exploreTicketUI.Set_scheduleTicket("explore", OnClicked_Explore);
        exploreAdsLink.SetAdsLink(RewardedAdType.add_exploreTicket.ToString(), () => ShopUIController.instance.WatchAds(RewardedAdType.add_exploreTicket));
        for (int i = 0; i < SCHEDULE_CONTESTS.Length; i++)
        {
            ContestType contestType = SCHEDULE_CONTESTS[i];
            contestSlots[i].Set(contestType);
            contestTicketUIs[i].Set_scheduleTicket(contestType.ToString(), () => OnClicked_Contest(contestType));
            // The contest's ad ticket has the contest's name.
            RewardedAdType adType = (RewardedAdType)Enum.Parse(typeof(RewardedAdType), contestType.ToString());
            contestAdsLinks[i].SetAdsLink(adType.ToString(), () => ShopUIController.instance.WatchAds(adType));
        }
        moveNextMonthTicketUI.Set_scheduleTicket("moveNextMonth", OnClicked_MoveNextMonth);
    }

    public void Close()
    {
        scheduleUI.SetActive(false);
    }

    void OnClicked_Explore()
    {
        Close();
        ExploreSelectUIController.instance.OpenExploreField();
    }

    void OnClicked_Contest(ContestType contestType)
    {
        Close();
        ExploreAndContestSelectUIController.instance.OpenContestLevels(contestType);
    }

    void OnClicked_Graduation()
    {
        if (ScheduleManager.instance.currentMonthGraduationFinished)
        {
            LockConditionUIController.instance.OpenLockMode(TextHelper.GetText("graduationFinished"));
            return;
        }
        Close();
        ContestManager.instance.CurrentContest = ContestType.graduation;
        ContestManager.instance.CurrentContestLevel = 0;
        SelectAnimalUIController.instance.OpenContestMode(1, GraduateSelectedAnimals, AnimalSortingType.level, true, ContestType.graduation, 0);
    }

    /// <summary>ContestManager then refuses a graduation that would take every animal.</summary>
    void GraduateSelectedAnimals()
    {
        foreach (AnimalStat animal in SelectAnimalUIController.instance.selectedAnimal)
        {
            if (animal.data.animalLevel < GraduationDataManager.GRADUATION_LEVEL)
            {
                LockConditionUIController.instance.OpenLockMode(TextHelper.GetText("graduationLevelLock", GraduationDataManager.GRADUATION_LEVEL));
                return;
            }
        }
        ContestManager.instance.LoadContestScene();
    }

    void OnClicked_MoveNextMonth()
    {
        if (tutorialLock)
        {
            LockConditionUIController.instance.OpenLockMode(TextHelper.GetText("scheduleTutorialLock"));
            return;
        }
        TicketManager.instance.scheduleTicketData["moveNextMonth"].UseTicket();
        Close();
        ScheduleManager.instance.MoveNextMonth();
        GameManager.instance.BackUpSave(SaveLoadManager.SaveReason.AutoSave);
    }
}
