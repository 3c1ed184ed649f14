/*
 * Drives the game through its achievement, main-quest, tutorial, pet-hint and book screens, and
 * checks the results against the shared singleton managers and the UI objects they hold. Each test
 * starts with NewGame, which begins from SplashTests.Fresh, signs in the Social user, empties the
 * reported progress and score lists and loads the main scene. Small helpers then pet an animal,
 * read an achievement's state, list the achievement slots, check a menu's lock and press the quest
 * reward button. Some tests also quit and reload the engine to see that state is kept.
 */
using System.Linq;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class AchievementTests
    {
        static AchievementManager Achievements { get { return AchievementManager.instance; } }

        /// <summary>A new game in the main scene, signed in, nothing reported yet.</summary>
        static void NewGame()
        {
            SplashTests.Fresh();
            // The Social lists are emptied after sign-in, so the later Contains and Single checks
            // see only what this test reported.
            Social.localUser.Authenticate((ok, reason) => { });
            Social.reportedProgress.Clear();
            Social.reportedScores.Clear();
            SceneManager.LoadNow("main");
            // Lets 1.5 seconds of engine time pass after the scene loads, before the test acts on
            // it.
            Engine.Run(1.5f);
        }

        /// <summary>One full petting of the first animal (its recharge skipped).</summary>
        static void Pet()
        {
            AnimalStat stat = Object.FindObjectOfType<AnimalStat>();
            // Zeroing the remaining recharge lets PetSuccess be called again at once. The loop
            // keeps calling it until it returns true, and would not end if it never did.
            stat.data.petRemainTime = 0f;
            while (!stat.PetSuccess()) { }
        }

        static AchievementState State(string id) { return Achievements.achievementResultDictionary[id]; }

        static achievementSlotUI[] Slots()
        {
            // GetComponentsInChildren returns the slots in hierarchy order, which the tests take
            // as the display order: index 0 is the top and Last() the bottom.
            return AchievementUIController.instance.achievementSlotParent.GetComponentsInChildren<achievementSlotUI>();
        }

        /// <summary>
        /// A menu counts as locked while its lock child is active itself. If the path is missing,
        /// Find gives null and reading .gameObject throws.
        /// </summary>
        static bool Locked(string menu) { return GameObject.Find("mainMenu").transform.Find(menu + "/lock").gameObject.activeSelf; }

        static void ClaimQuest()
        {
            // Invoking onClick directly skips the IsActive and IsInteractable checks that
            // OnPointerClick makes, so this pays out even when the button is hidden.
            MainQuestManager.Instance.rewardBtnGO.GetComponent<Button>().onClick.Invoke();
        }

        [Fact]
        public void PettingMeetsTheGoalThenClaimingPaysOnce()
        {
            NewGame();
            Pet();
            Assert.Equal(AchievementState.complete_readyReward, State("achievement_pet_1"));
            Assert.Equal(AchievementState.onGoing, State("achievement_pet_2"));
            // Each reported entry pairs an achievement id with a percent, and 100.0 means the
            // first pet goal was reported as fully met.
            Assert.Contains(("ANDROID_ACHIEVEMENT_ID_PET_1", 100.0), Social.reportedProgress);
            Assert.False(AchievementUIController.instance.noticeAlam.activeSelf); // menu still locked
            ClaimQuest(); // the first tutorial quest opens the achievement menu
            Assert.True(AchievementUIController.instance.noticeAlam.activeSelf);

            int gem = ResourceManager.instance.gem;
            AchievementUIController.instance.Open();
            achievementSlotUI first = Slots()[0];
            Assert.Equal("First pet", first.title.text);
            // The reward button is pressed twice, but the 5 gems must arrive only once: gem + 5,
            // not gem + 10.
            first.rewardBtn.onClick.Invoke();
            first.rewardBtn.onClick.Invoke();
            Assert.Equal(gem + 5, (int)ResourceManager.instance.gem);
            Assert.Equal(AchievementState.complete_gotReward, State("achievement_pet_1"));
            // Once claimed, the slot moves to the end of the list and shows its complete mark.
            achievementSlotUI last = Slots().Last();
            Assert.Equal("First pet", last.title.text);
            Assert.True(last.completeMark.activeSelf);
            Assert.False(AchievementUIController.instance.noticeAlam.activeSelf);
        }

        [Fact]
        public void GoalsCountByTheirOwnRules()
        {
            NewGame();
            // taps are checked only on multiples of 40
            Achievements.UpdateRecord(QuestGoalType.simpleTouch, 39);
            Assert.Equal(AchievementState.onGoing, State("achievement_touch_1"));
            Achievements.UpdateRecord(QuestGoalType.simpleTouch, 1);
            Assert.Equal(AchievementState.complete_readyReward, State("achievement_touch_1"));
            // the account level is absolute, goes to its leaderboard, and a met goal stays met
            Achievements.Check_accountLevel_Absolute(5);
            // Reporting 5 and then 3 leaves the record at 3, not 8. The last report also goes to
            // the leaderboard as 3.
            Achievements.Check_accountLevel_Absolute(3);
            Assert.Equal(3, (int)Achievements.achievementRecord[QuestGoalType.accountLevel]);
            Assert.Equal(AchievementState.complete_readyReward, State("achievement_level_1"));
            Assert.Equal(("ANDROID_LEADERBOARD_ID_ACCOUNT_LEVEL", 3L), Social.reportedScores.Last());
            Assert.Single(Social.reportedProgress, p => p.achievementID == "ANDROID_ACHIEVEMENT_ID_LEVEL_1");
            // a costume set counts per set, even one the table lacks
            Achievements.CostumeSetGifted("someSet");
            // One gift of a set unknown to the table still counts 1 and meets the first
            // costume-set goal.
            Assert.Equal(1, (int)Achievements.giftedCostumesetDic["someSet"]);
            Assert.Equal(AchievementState.complete_readyReward, State("achievement_costumeset_1"));
        }

        [Fact]
        public void AchievementTabShowsReadyOngoingClaimedAndTrophyTabShowsAnimals()
        {
            NewGame();
            Achievements.UpdateRecord(QuestGoalType.pet_animal, 10); // both pet goals ready: one slot
            Achievements.UpdateRecord(QuestGoalType.eat_animal, 3);
            Achievements.UpdateAchievementRecordToGotReward(GameDataManager.Instance.gameData.AchievementTable["achievement_eat_1"]);
            AchievementUIController.instance.Open();
            string[] titles = Slots().Select(s => s.title.text).ToArray();
            // Because both pet goals share one slot, the slot count is the table's row count minus
            // one.
            Assert.Equal(GameDataManager.Instance.gameData.AchievementTable.Count - 1, titles.Length);
            Assert.Equal("First pet", titles[0]);
            // The claimed eat goal is listed last, after the ready and ongoing slots.
            Assert.Equal("Good appetite", titles.Last());
            // Only the ready slot's reward button is interactable; the ongoing one's is not.
            Assert.True(Slots()[0].rewardBtn.interactable);
            Assert.False(Slots()[1].rewardBtn.interactable);

            Toggle[] tabs = AchievementUIController.instance.tabMenuTransform.GetComponentsInChildren<Toggle>();
            // Turning on the second tab switches to the trophy view and hides the achievement
            // panel.
            tabs[1].isOn = true;
            Assert.False(AchievementUIController.instance.AchievementUIPannel.activeSelf);
            int normal = GameDataManager.Instance.gameData.animalBaseStatTable.Values.Count(a => a.animalInviteType == AnimalInviteType.Normal);
            // The trophy page holds one entry per Normal-invite animal, at most 15. The left arrow
            // is hidden on the first page.
            Assert.Equal(Mathf.Min(normal, 15), AchievementUIController.instance.trophyListTrans.childCount);
            Assert.False(AchievementUIController.instance.leftBtn.activeSelf);
        }

        [Fact]
        public void MainQuestOpensCountsPaysThenTheNextOpensAndIsSaved()
        {
            NewGame();
            MainQuestManager quests = MainQuestManager.Instance;
            Assert.Equal("Hello, gardener", quests.titleText.text);
            Assert.False(quests.rewardBtnGO.activeSelf);
            Pet();
            Assert.Equal(MainQuestPhase.achieved, quests.questPhase);
            Assert.Equal("1/1", quests.progressText.text);
            RewardBox box;
            long gold = ResourceManager.instance.gold;
            // The expected pay is the gold of the mainQuest_1 box, or 0 when the table has no such
            // box, so the check holds either way.
            int paid = GameDataManager.Instance.gameData.rewardBoxTable.TryGetValue("mainQuest_1", out box) ? (int)box.gold : 0;
            ClaimQuest();
            Assert.Equal(gold + paid, (long)ResourceManager.instance.gold);
            Assert.False(quests.questUI.activeSelf);
            // After 2.5 seconds, the second quest's title is expected to be showing.
            Engine.Run(2.5f);
            Assert.Equal("Meal time", quests.titleText.text);

            // Quitting, resetting and reloading the scene checks that quest index 2, its ongoing
            // phase and its title are restored from saved data.
            Engine.Quit();
            Engine.Reset();
            SceneManager.LoadNow("main");
            Engine.Run(1);
            Assert.Equal(2, (int)MainQuestManager.Instance.currentQuestIndex);
            Assert.Equal(MainQuestPhase.onGoing, MainQuestManager.Instance.questPhase);
            Assert.Equal("Meal time", MainQuestManager.Instance.titleText.text);
        }

        [Fact]
        public void TutorialUnlocksMenusStepByStepAndSettingsUnlockAll()
        {
            NewGame();
            Assert.True(Locked("achievement") && Locked("activitiesSlot"));
            Pet();
            ClaimQuest();
            // Claiming the first quest unlocks only the achievement menu; the activities slot
            // stays locked until the tutorial ends.
            Assert.False(Locked("achievement"));
            Assert.True(Locked("activitiesSlot"));
            Engine.Run(2.5f);
            Object.FindObjectOfType<AnimalStat>().eat("meal");
            ClaimQuest(); // the next quest is no tutorial quest: the tutorial is over
            Assert.True(TutorialManager.instance.finished_wholeTutorial);
            Assert.False(Locked("activitiesSlot"));
            Assert.True(Locked("costumeShopMenu"));
            Assert.Equal(AchievementState.complete_readyReward, State("achievement_tutorial_1"));

            // Three calls leave the costume shop locked, and the fourth unlocks it.
            for (int i = 0; i < 3; i++) SettingMenuUIController.instance.OnClick_OpenAllmenu();
            Assert.True(Locked("costumeShopMenu"));
            SettingMenuUIController.instance.OnClick_OpenAllmenu();
            Assert.False(Locked("costumeShopMenu"));
        }

        [Fact]
        public void PetHintShowsInStrokeModeUntilThreePettings()
        {
            NewGame();
            PetTutorial hint = Object.FindObjectOfType<AnimalCommonObjectHolder>().petTutorial;
            // The hint shows only in stroke mode and hides again when the mode returns to normal.
            InputManager.setMode(TouchMode.stroke);
            hint.StartTutorial();
            Assert.True(hint.PetTutorialGO.activeSelf);
            InputManager.setMode(TouchMode.normal);
            Assert.False(hint.PetTutorialGO.activeSelf);
            // After PET_TUTORIAL_NUM pettings, StartTutorial no longer shows the hint, even in
            // stroke mode.
            for (int i = 0; i < TutorialManager.PET_TUTORIAL_NUM; i++) Pet();
            InputManager.setMode(TouchMode.stroke);
            hint.StartTutorial();
            Assert.False(hint.PetTutorialGO.activeSelf);
        }

        [Fact]
        public void BooksOpenFromTheGardenPopupAndTheSettings()
        {
            NewGame();
            GameData tables = GameDataManager.Instance.gameData;
            CageInfoPopupUIController.instance.OnClicked_EmptyAnimalThumnail();
            AnimalBookUIController book = AnimalBookUIController.instance;
            Assert.True(book.animalBookUI.activeSelf);
            // The first slot belongs to the lowest-tier animal, and its counter reads cards owned
            // over the cards needed.
            AnimalType first = tables.animalBaseStatTable.OrderBy(a => (int)a.Value.tier).First().Key;
            CounterSliderUI cards = book.slotParent.GetChild(0).GetComponentInChildren<CounterSliderUI>();
            Assert.Equal(ResourceManager.instance.animalCardInven[first] + "/" + tables.animalBaseStatTable[first].cardNum, cards.countNum.text);
            // There is one book page per distinct tier, so with three tiers openAtLastPage shows
            // 3/3.
            int pages = tables.animalBaseStatTable.Values.Select(a => (int)a.tier).Distinct().Count();
            book.openAtLastPage();
            Assert.Equal(pages + "/" + pages, book.pageText.text);

            CageInfoPopupUIController.instance.buyEnvObject();
            // The environment-object book gets one slot per row of its table.
            Assert.Equal(tables.envObjectTable.Count, EnvObjectBookUIController.instance.slotParent.childCount);

            SettingMenuUIController.instance.OnClick_GuideBookMenu();
            GuidBookUIController guide = GuidBookUIController.instance;
            // One next step gives page 2 of 4. On a middle page both arrows show.
            guide.OnClicked_next();
            Assert.Equal("2/4", guide.pageNumText.text);
            Assert.StartsWith("Meals:", guide.pageText.text);
            Assert.True(guide.leftBtn.activeSelf && guide.rightBtn.activeSelf);
        }
    }
}
