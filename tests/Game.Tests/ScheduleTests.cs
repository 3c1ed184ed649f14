/*
 * Checks the monthly schedule of a fresh game. It covers the tickets that gate the next-month,
 * explore and graduation actions, and the calendar that turns months, years and seasons. It also
 * covers meal times and the explore and graduation flows that pay out gold, gems, cards and
 * trophies. Tests press the schedule UI's buttons and read the lock panel's text to learn why an
 * action was refused. Until TutorialManager.FinishWholeTutorial is called, tickets follow tutorial
 * rules, so most tests finish it first. The graduation test reloads the main scene to show that
 * its record and payout are saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class ScheduleTests
    {
        static void NewGame()
        {
            SplashTests.Fresh();
            SceneManager.LoadNow("main");
            Engine.Run(1);
        }

        /// <summary>
        /// Reads the live ticket for a key, so assertions see its counts after each use or refill.
        /// </summary>
        static TicketData Ticket(string key) { return TicketManager.instance.scheduleTicketData[key]; }

        /// <summary>
        /// Text of the lock panel that a refused schedule action fills in.
        /// </summary>
        static string LockText() { return LockConditionUIController.instance.conditionText.text; }

        [Fact]
        public void NextMonthTicketTurnsTheMonthShowsTheBannerAndRefillsTheMonthsTickets()
        {
            NewGame();
            ScheduleUI ui = ScheduleUI.instance;
            ui.Open();
            // Before the tutorial ends, the move is refused with the tutorial lock text and the
            // month index stays 2.
            ui.moveNextMonthTicketUI.btn.onClick.Invoke();
            Assert.Equal(2, (int)ScheduleManager.instance.currentMonthIndex);
            Assert.Equal(TextHelper.GetText("scheduleTutorialLock"), LockText());

            TutorialManager.instance.FinishWholeTutorial();
            // One explore ticket is spent here so the test can check that turning the month
            // refills it.
            Ticket("explore").UseTicket();
            ui.Open();
            Assert.Equal("March,01", ui.monthText.text);
            // Index 2 reads March and index 3 reads April. The move closes the schedule and shows
            // the banner half a second later, and the banner is gone 4 s after the move.
            ui.moveNextMonthTicketUI.btn.onClick.Invoke();
            Assert.Equal(3, (int)ScheduleManager.instance.currentMonthIndex);
            Assert.False(ui.scheduleUI.activeSelf);
            Engine.Run(0.5f);
            Assert.True(CenterTextUIcontroller.instance.centerTextUI.activeSelf);
            Assert.Equal("April,01", CenterTextUIcontroller.instance.seasonText.text);
            Engine.Run(3.5f);
            Assert.False(CenterTextUIcontroller.instance.centerTextUI.activeSelf);

            ui.Open();
            // Explore is back to 2 of 2 while the next-month ticket is spent at 0 of 1, so a
            // second move is refused with its regen-time text.
            Assert.Equal("2/2", ui.exploreTicketUI.remainTicket.text);
            Assert.Equal("0/1", ui.moveNextMonthTicketUI.remainTicket.text);
            ui.moveNextMonthTicketUI.btn.onClick.Invoke();
            Assert.Equal(3, (int)ScheduleManager.instance.currentMonthIndex);
            Assert.Equal(TextHelper.GetText("nextRegenTimeDesc_" + Ticket("moveNextMonth").nextRegenTimeDesc), LockText());
        }

        [Fact]
        public void YearTurnsAfterDecemberAndSeasonsFollowTheMonths()
        {
            NewGame();
            var seasons = new List<SeasonType>();
            // Records every season change, including the one that SetSeason itself sends.
            Action<SeasonType, float> record = (season, fade) => seasons.Add(season);
            ScheduleManager.seasonChangeEvent += record;
            try
            {
                ScheduleManager calendar = ScheduleManager.instance;
                calendar.SetSeason(SeasonType.summer);
                calendar.currentMonthIndex = 7;
                // Starting at index 7, six moves pass 8 to 11, then wrap to 0 and 1 and add a
                // year. The summer set above is followed only by autumn and none.
                for (int i = 0; i < 6; i++) calendar.MoveNextMonth();
                Assert.Equal(1, (int)calendar.currentMonthIndex);
                Assert.Equal(2, (int)calendar.currentYear);
                Assert.Equal(new[] { SeasonType.summer, SeasonType.autumn, SeasonType.none }, seasons);
                Assert.Equal(SeasonType.none, calendar.GetCurrentSeason());
            }
            finally
            {
                // Unsubscribing in finally keeps this static handler from outliving the test, even
                // when an assertion fails.
                ScheduleManager.seasonChangeEvent -= record;
            }
        }

        [Fact]
        public void MealsAreAtSevenNoonAndSix()
        {
            NewGame();
            ScheduleManager calendar = ScheduleManager.instance;
            DateTime day = new DateTime(2024, 5, 1);
            // Meals fall at 7, 12 and 18. At 6.9 h three are left, and at exactly 7 h two are
            // left, since a meal is counted as passed once its hour is reached. At 18 h none are
            // left.
            Assert.Equal(3, calendar.GetTodayLeftMealTime(day.AddHours(6.9)));
            Assert.Equal(2, calendar.GetTodayLeftMealTime(day.AddHours(7)));
            Assert.Equal(0, calendar.GetTodayLeftMealTime(day.AddHours(18)));
            // From 7:00 the next meal is noon, and a save made at 18:30 points to 7:00 the next
            // day.
            Assert.Equal(day.AddHours(12), calendar.GetNextMealTime(day.AddHours(7)));
            Assert.Equal(day.AddDays(1).AddHours(7), calendar.GetNextMealTimeFromLastSaveTime(day.AddHours(18.5)));
        }

        [Fact]
        public void TutorialTicketsComeFirstThenTicketsRegenerateKeepingBoughtOnes()
        {
            NewGame();
            // During the tutorial the explore ticket does not regenerate. Finishing the tutorial
            // switches it to two refills in the same day.
            Assert.Equal(TicketData.RegenType.none, Ticket("explore").regenType);
            TutorialManager.instance.FinishWholeTutorial();
            TicketData explore = Ticket("explore");
            Assert.Equal(TicketData.RegenType.twoTimesInSameDay, explore.regenType);

            // Right after a use, the ticket is disabled with 60 s left on its interval.
            explore.UseTicket();
            Assert.False(explore.CheckEnableTicket());
            Assert.Equal(60, explore.GetRemainIntervalTime());
            explore.UseAllTicket();
            // Adding three tickets by hand sets a regen time. When that time passes the count
            // stays 3, so the refill does not cut added tickets.
            explore.AddTicket(3);
            Assert.NotEqual(TicketData.RegenTimeDescription.none, explore.nextRegenTimeDesc);
            explore.nextTicketRegenTime = DateTime.Now.AddSeconds(-1);
            Engine.Run(1.1f);
            Assert.Equal(3, (int)explore.currentRemainTicket);
            Assert.True(explore.isEnable);

            // Once drained again, the refill gives 2 and the regen description returns to none.
            explore.UseAllTicket();
            explore.nextTicketRegenTime = DateTime.Now.AddSeconds(-1);
            Engine.Run(1.1f);
            Assert.Equal(2, (int)explore.currentRemainTicket);
            Assert.Equal(TicketData.RegenTimeDescription.none, explore.nextRegenTimeDesc);
        }

        [Fact]
        public void EmptyExploreTicketIsRefusedAndItsAdLinkAddsOne()
        {
            NewGame();
            TutorialManager.instance.FinishWholeTutorial();
            ScheduleUI ui = ScheduleUI.instance;
            ui.Open();
            Assert.False(ui.exploreAdsLink.adsLink.activeSelf);
            // With every schedule ticket spent, the explore button is refused, its window stays
            // shut and the ad link appears.
            TicketManager.instance.UseAllTicket_schedule();
            Engine.Run(1.1f);
            ui.exploreTicketUI.btn.onClick.Invoke();
            Assert.False(ExploreSelectUIController.instance.SelectWindowUI.activeSelf);
            Assert.Equal(TextHelper.GetText("nextRegenTimeDesc_" + Ticket("explore").nextRegenTimeDesc), LockText());

            Assert.True(ui.exploreAdsLink.adsLink.activeSelf);
            // Confirming the ad and running 2 s adds one explore ticket, uses one of five ad
            // tickets and hides the link again.
            ui.exploreAdsLink.adsTicketUI.btn.onClick.Invoke();
            msgPopupUIController.instance.yesBtn.onClick.Invoke();
            Engine.Run(2);
            Assert.Equal(1, (int)Ticket("explore").currentRemainTicket);
            Assert.Equal("4/5", ui.exploreAdsLink.adsTicketUI.remainTicket.text);
            Assert.False(ui.exploreAdsLink.adsLink.activeSelf);
        }

        [Fact]
        public void ExploringAFieldSpendsTicketAndGoldAndGivesTheCardOfTheAnimalMet()
        {
            NewGame();
            ResourceManager.instance.addMoney(100);
            ScheduleUI.instance.Open();
            ScheduleUI.instance.exploreTicketUI.btn.onClick.Invoke();
            Transform fields = ExploreSelectUIController.instance.ExploreSlotParent;
            // The second field is locked behind a graduation tier condition.
            fields.GetChild(1).GetComponentInChildren<ExploreSlot>().BtnClicked();
            Assert.Equal(TextHelper.GetText("checkCondition_graduate01Tier", "1", "5"), ExploreSelectUIController.instance.descriptionText.text);

            // The locked slot set again for the open field leaves its lock behind.
            ExploreSlot reused = fields.GetChild(1).GetComponentInChildren<ExploreSlot>();
            // The click then opens animal selection instead of showing the condition.
            reused.Set(GameDataManager.Instance.gameData.fieldDataTable["exploreField_1"]);
            reused.BtnClicked();
            Assert.True(SelectAnimalUIController.instance.selectAnimalUI.activeSelf);

            fields.GetChild(0).GetComponentInChildren<ExploreSlot>().BtnClicked();
            SelectAnimalUIController select = SelectAnimalUIController.instance;
            select.animalSlotParent.GetChild(0).GetComponent<AnimalThumnailSlotUI>().thumnailBtn.onClick.Invoke();
            select.confirmBtn.onClick.Invoke();
            // The trip takes 10 of the 100 gold and one explore ticket, leaving 1.
            Assert.Equal(90, (long)ResourceManager.instance.gold);
            Assert.Equal(1, (int)Ticket("explore").currentRemainTicket);
            ExplorePopupUIController explore = ExplorePopupUIController.instance;
            // Each of the four steps needs half a second before the event takes the next touch,
            // and after the last step the event ends.
            for (int step = 0; step < 4; step++)
            {
                Engine.Run(0.5f);
                Assert.True(explore.isOngoingExploreEvent);
                explore.MoveNextTouched();
            }
            Engine.Run(0.5f);
            Assert.False(explore.isOngoingExploreEvent);
            // Exactly one card of a tier-1 animal is gained, summed across the card inventory, and
            // the field is recorded as the last one explored.
            Assert.Equal(1, ResourceManager.instance.animalCardInven.Where(c => GameDataManager.Instance.gameData.animalBaseStatTable[c.Key].tier == 1).Sum(c => (int)c.Value));
            Assert.Equal("exploreField_1", AchievementManager.instance.GetLastExploreFieldKey());
        }

        [Fact]
        public void GraduationFromTheScheduleRunsItsCeremonyThenPaysGemsAndTrophyKeepsTheRecordOnceAMonth()
        {
            NewGame();
            CageManager.instance.SpawnAnimalWithCageIndex(0, AnimalType.pomeranian, AnimalInviteType.normal);
            Engine.Run(0.5f);
            AnimalStat graduate = CageManager.instance.GetAllCageNormalAnimalStats()[0];
            // The animal is set to the graduation level with a letter already received today, and
            // is given a name so it can be found after the restart.
            graduate.data.animalLevel = GraduationDataManager.GRADUATION_LEVEL;
            graduate.data.getLetterToday = true;
            string name = graduate.data.animalName = "Graduate";
            long gem = ResourceManager.instance.gem;

            ScheduleUI.instance.Open();
            ScheduleUI.instance.graduationBtn.onClick.Invoke();
            SelectAnimalUIController select = SelectAnimalUIController.instance;
            select.animalSlotParent.GetChild(0).GetComponent<AnimalThumnailSlotUI>().thumnailBtn.onClick.Invoke();
            select.confirmBtn.onClick.Invoke();
            // Confirming loads the contest scene. Its graduation button returns to main, leaving
            // one animal and 25 more gems.
            Engine.Run(1);
            Assert.Equal("contest", SceneManager.GetActiveScene().name);
            GameObject.Find("graduation(Clone)").GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
            Engine.Run(1);
            Assert.Equal("main", SceneManager.GetActiveScene().name);
            Assert.Equal(1, CageManager.instance.GetTotalAnimalNum());
            Assert.Equal(gem + 25, (long)ResourceManager.instance.gem);
            // Rendering the next reward shows the pomeranian trophy, and the graduate count for
            // that type becomes 1.
            RewardBoxRenderUIController.instance.renderNextRewardWrapper();
            Assert.Equal("trophy_pomeranian", RewardBoxRenderUIController.instance.TrophyGO.GetComponentInChildren<TrophySlot>().trophyImage.sprite.name);
            Assert.Equal(1, GraduationDataManager.instance.graduatedAnimalDic[AnimalType.pomeranian]);

            ScheduleUI.instance.Open();
            // A second graduation in the same month is refused.
            ScheduleUI.instance.graduationBtn.onClick.Invoke();
            Assert.Equal(TextHelper.GetText("graduationFinished"), LockText());

            Engine.Quit();
            Engine.Reset();
            SceneManager.LoadNow("main");
            Engine.Run(1);
            // After the restart, the month's flag, a single record for month 3 holding the
            // graduate's saved data, and the gem total all persist. The 25 gems are paid only
            // once.
            Assert.True(ScheduleManager.instance.currentMonthGraduationFinished);
            GraduationData record = Assert.Single(GraduationDataManager.instance.graduationDataList);
            Assert.Equal(3, record.graduationMonth);
            AnimalSaveData saved = Assert.Single(record.graduationAnimalDataList);
            Assert.Equal(name, saved.animalName);
            Assert.True(saved.getLetterToday);
            Assert.Equal(gem + 25, (long)ResourceManager.instance.gem);
        }
    }
}
