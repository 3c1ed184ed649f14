/*
 * Drives the candy-started gag, love and invent events, animal quests, dance time and the music
 * box in the main scene. TwoAnimals builds a new game with a second pomeranian, sets the first
 * animal's skill through baseStat and stocks two activity candies. GiveCandy and DropOnto repeat
 * what the player's candy pick and drag do, and Engine.Run spans decide how far an event has gone
 * before its state, scores and exp are checked. Success rolls are forced with WithRatio, which
 * sets a static ratio on AnimalEventMaker and restores it afterwards, so the forced value does not
 * reach later tests.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class EventTests
    {
        static ResourceManager Res { get { return ResourceManager.instance; } }

        /// <summary>A new game with a second animal spawned as the debug option does, the two animals, and the
        /// first's skill set to skill (the table is shared by both, as both are pomeranians).</summary>
        static AnimalStat[] TwoAnimals(SkillType skill)
        {
            SplashTests.Fresh();
            SceneManager.LoadNow("main");
            Engine.Run(1.5f);
            CageManager.instance.SpawnAnimalWithCageIndex(0, AnimalType.pomeranian, AnimalInviteType.normal);
            Engine.Run(1f);
            AnimalStat[] animals = CageManager.instance.CageArray[0].GetNormalAnimalStats();
            animals[0].baseStat.skillType = skill;
            // Two candies let a test give one and then see whether a second is taken or refused.
            Res.AddETC_Item(ResourceManager.etc_item_type.activitiesCandy, 2);
            return animals;
        }

        static AnimalEventMaker Maker(AnimalStat a) { return a.GetComponent<AnimalEventMaker>(); }
        static AnimalCommonObjectHolder Ui(AnimalStat a) { return a.GetComponent<AnimalFXrender>().animalCommonObjectHolder; }

        /// <summary>Picks the activity candy and gives it to the animal, as the player does.</summary>
        static void GiveCandy(AnimalStat a)
        {
            ItemSelectDropUIController.instance.open(ItemType.candy);
            ItemSelectDropUIController.instance.itemSlotParent.Find("activitiesCandy").GetComponent<Toggle>().isOn = true;
            // OnTouchedCandy uses the picked slot; with nothing picked no candy is taken, as
            // CandyIsTakenOnlyWhenOneIsPicked shows.
            a.GetComponent<AnimalController>().OnTouchedCandy();
        }

        /// <summary>Drops animal onto target, as a drag does: it is put there and checks for an event.</summary>
        static void DropOnto(AnimalStat animal, AnimalStat target)
        {
            // The animal is moved onto the target's exact position before OnCheckEvent, so the
            // check finds the two together.
            animal.transform.position = target.transform.position;
            Maker(animal).OnCheckEvent();
        }

        /// <summary>
        /// Read again on each use, so it shows the count after the latest give.
        /// </summary>
        static int Candy { get { return Res.GetETC_ItemNum(ResourceManager.etc_item_type.activitiesCandy); } }

        [Fact]
        public void GagWatcherJoinsAndBothArePaidThenTheCooldownHolds()
        {
            AnimalStat[] a = TwoAnimals(SkillType.gag);
            // One candy is taken, leaving 1; after 3 s the first animal is in gag state and one
            // event is running.
            GiveCandy(a[0]);
            Assert.Equal(1, Candy);
            Engine.Run(3f);
            Assert.Equal(AnimalEventState.gag, Maker(a[0]).animalEventState);
            Assert.Equal(1, EventManager.Instance.onGoingEventNum);

            // The second animal is dropped on the performer and becomes its watcher.
            DropOnto(a[1], a[0]);
            Assert.Equal(AnimalEventState.gagWatching, Maker(a[1]).animalEventState);
            // 40 s end the event: gagScore goes from 5 to 6.1, the performer gets 60 exp and the
            // watcher 30.
            Engine.Run(40f);
            Assert.Equal(0, EventManager.Instance.onGoingEventNum);
            Assert.Equal(AnimalEventState.none, Maker(a[0]).animalEventState);
            Assert.Equal(5f + 1.1f, a[0].data.gagScore, 3);
            Assert.Equal(60, (int)a[0].data.animalExp);
            Assert.Equal(30, (int)a[1].data.animalExp);

            // A candy right after the event is refused by the cooldown, so 1 candy remains.
            GiveCandy(a[0]);
            Assert.Equal(1, Candy);
        }

        /// <summary>Runs body with the event's success ratio set, so that the roll always (1) or never (0) succeeds.</summary>
        static void WithRatio(ref ScFloat ratio, float value, Action body)
        {
            // ref makes the static field itself change. ScFloat is converted to float for the copy
            // and assigned back from float, and the finally restores it even when an assertion
            // inside body throws.
            float kept = ratio;
            ratio = value;
            try { body(); }
            finally { ratio = kept; }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void LovePairSucceedsWithExpInPartsAndDateScoreOrFailsWithTheSadBuff(bool success)
        {
            // After 3 s the first animal is in love, the second is its target, and the target
            // shows Trigger_M.
            AnimalStat[] a = TwoAnimals(SkillType.love);
            GiveCandy(a[0]);
            Engine.Run(3f);
            Assert.Equal(AnimalEventState.love, Maker(a[0]).animalEventState);
            Assert.Equal(AnimalEventState.loveTarget, Maker(a[1]).animalEventState);
            Assert.True(Ui(a[1]).Trigger_M.activeSelf);

            // Ratio 1 forces success and 0 failure; the drop gives loveResult at once, and 10 s
            // later the result state.
            WithRatio(ref AnimalEventMaker.loveSucessRatio, success ? 1f : 0f, () =>
            {
                DropOnto(a[0], a[1]);
                Assert.Equal(AnimalEventState.loveResult, Maker(a[0]).animalEventState);
                Engine.Run(10f);
            });
            // Success gives loveBuf and failure sad; either way the event count is back to 0.
            Assert.Equal(success ? AnimalEventState.loveBuf : AnimalEventState.sad, Maker(a[0]).animalEventState);
            Assert.Equal(0, EventManager.Instance.onGoingEventNum);
            // After 30 s more the state is none. loveScore is 4.1 (3 + 1.1) in both cases; exp is
            // 60 and 30 on success and 0 on failure.
            Engine.Run(30f);
            Assert.Equal(AnimalEventState.none, Maker(a[0]).animalEventState);
            Assert.Equal(3f + 1.1f, a[0].data.loveScore, 3);
            Assert.Equal(success ? 60 : 0, (int)a[0].data.animalExp);
            Assert.Equal(success ? 30 : 0, (int)a[1].data.animalExp);
        }

        [Fact]
        public void TapsDuringTheLoveBuffLetItEndAndFreeBothForDragging()
        {
            AnimalStat[] a = TwoAnimals(SkillType.love);
            GiveCandy(a[0]);
            Engine.Run(3f);
            // 12 s after a forced success the animal is in its love buff when the taps come.
            WithRatio(ref AnimalEventMaker.loveSucessRatio, 1f, () =>
            {
                DropOnto(a[0], a[1]);
                Engine.Run(12f);
            });
            a[0].GetComponent<AnimalController>().OnSimpleTouch(); // the first tap takes the animal's interaction
            a[0].GetComponent<AnimalController>().OnSimpleTouch();
            // After 30 s the buff has ended and neither animal's lockDrag is set, so both can be
            // dragged.
            Engine.Run(30f);
            Assert.Equal(AnimalEventState.none, Maker(a[0]).animalEventState);
            Assert.False(a[0].GetComponentInChildren<CommonTouchInput>().lockDrag);
            Assert.False(a[1].GetComponentInChildren<CommonTouchInput>().lockDrag);
        }

        [Fact]
        public void UnansweredLoveTimesOutAndTheCooldownGatesTheNextCandy()
        {
            AnimalStat[] a = TwoAnimals(SkillType.love);
            GiveCandy(a[0]);
            // Without a drop, 35 s time the love out: both states none, no event, the target
            // marker hidden and loveScore still 3.
            Engine.Run(35f);
            Assert.Equal(AnimalEventState.none, Maker(a[0]).animalEventState);
            Assert.Equal(AnimalEventState.none, Maker(a[1]).animalEventState);
            Assert.Equal(0, EventManager.Instance.onGoingEventNum);
            Assert.False(Ui(a[1]).Trigger_M.activeSelf);
            Assert.Equal(3f, a[0].data.loveScore, 3);

            // A candy right away is refused (1 left); 50 s later the cooldown is over and the next
            // candy is taken (0 left).
            GiveCandy(a[0]);
            Assert.Equal(1, Candy);
            Engine.Run(50f);
            GiveCandy(a[0]);
            Assert.Equal(0, Candy);
        }

        [Fact]
        public void CandyIsTakenOnlyWhenOneIsPicked()
        {
            AnimalStat[] a = TwoAnimals(SkillType.gag);
            // Nothing is picked here, so both candies remain and no event starts.
            a[0].GetComponent<AnimalController>().OnTouchedCandy();
            Assert.Equal(2, Candy);
            Engine.Run(3f);
            Assert.Equal(AnimalEventState.none, Maker(a[0]).animalEventState);
        }

        [Fact]
        public void InventionFailsWithPoopThenSucceedsWithAGiftAndTheWatcherReactsOncePerResult()
        {
            // A third animal invents second, and an invent teacher adds its bonus to each invent score.
            AnimalStat[] a = TwoAnimals(SkillType.invent);
            CageManager.instance.SpawnAnimalWithCageIndex(0, AnimalType.pomeranian, AnimalInviteType.normal);
            // The teacher owl's skill is set to invent so that its bonus applies to invent scores.
            CageManager.instance.SpawnAnimalWithCageIndex(0, AnimalType.owl, AnimalInviteType.teacher).GetComponent<AnimalStat>().baseStat.skillType = SkillType.invent;
            Engine.Run(1f);
            // The third pomeranian is taken as index 2 of the normal animals.
            AnimalStat inventor2 = CageManager.instance.CageArray[0].GetNormalAnimalStats()[2];
            // Expected score: base 2 plus 1.1 raised by the teacher's ratio, 2 + 1.1 × (1 +
            // teacher_add_ration).
            float score = 2f + 1.1f * (1f + AnimalStat.teacher_add_ration);

            // Ratio 0: the invention fails, a poop object appears, the score still rises, neither
            // animal gets exp and the watcher returns to none.
            WithRatio(ref AnimalEventMaker.inventSucessRatio, 0f, () =>
            {
                GiveCandy(a[0]);
                Engine.Run(3f);
                Assert.Equal(AnimalEventState.invent, Maker(a[0]).animalEventState);
                DropOnto(a[1], a[0]);
                Assert.Equal(AnimalEventState.inventWatching, Maker(a[1]).animalEventState);
                Engine.Run(40f);
            });
            Assert.NotNull(GameObject.Find("poop(Clone)"));
            Assert.Equal(score, a[0].data.inventScore, 3);
            Assert.Equal(0, (int)a[0].data.animalExp);
            Assert.Equal(0, (int)a[1].data.animalExp);
            Assert.Equal(AnimalEventState.none, Maker(a[1]).animalEventState);

            // Ratio 1, the third animal inventing with the same watcher: a gift box appears, the
            // same score, 60 exp to the inventor and 30 to the watcher, who earned nothing for the
            // failure.
            WithRatio(ref AnimalEventMaker.inventSucessRatio, 1f, () =>
            {
                GiveCandy(inventor2);
                Engine.Run(3f);
                DropOnto(a[1], inventor2);
                Engine.Run(40f);
            });
            Assert.NotNull(GameObject.Find("giftBox(Clone)"));
            Assert.Equal(score, inventor2.data.inventScore, 3);
            Assert.Equal(60, (int)inventor2.data.animalExp);
            Assert.Equal(30, (int)a[1].data.animalExp);
        }

        static AnimalQuest Quest(AnimalStat a, AnimalQuestGoalType goal)
        {
            AnimalQuestManager.Instance.MakeAnimalQuest(a, goal);
            // One frame passes before the animal's currentAnimalQuest is read.
            Engine.Frame();
            return a.currentAnimalQuest;
        }

        /// <summary>Clicks the newest quest slot, which accepts its quest and opens the quest popup.</summary>
        static void Accept()
        {
            // Last() takes the most recently added slot; clicking an accepted quest's slot again
            // opens its popup, with the reward button once the goal is met.
            AnimalQuestManager.Instance.AnimalQuestUIParent.GetComponentsInChildren<AnimalQuestSlotUI>().Last().btn.onClick.Invoke();
        }

        [Fact]
        public void AcceptedPetQuestIsMetByPettingAndPaysOnTheRewardButton()
        {
            AnimalStat[] a = TwoAnimals(SkillType.gag);
            AnimalQuest quest = Quest(a[0], AnimalQuestGoalType.pet);
            Assert.Equal(QuestPhase.ready, quest.questPhase);
            // Ten pets before accepting must leave the quest ready.
            for (int i = 0; i < 10; i++) a[0].GetComponent<AnimalController>().PetSuccess();
            Assert.Equal(QuestPhase.ready, quest.questPhase); // petting before accepting does not count
            Accept();
            Assert.Equal(QuestPhase.open, quest.questPhase);
            Assert.True(AnimalQuestUIController.instance.AnimalQuestUI.activeSelf);
            Assert.Equal("Pet me!", AnimalQuestUIController.instance.questGoalText.text);

            // Ten pets after accepting meet the goal.
            for (int i = 0; i < 10; i++) a[0].GetComponent<AnimalController>().PetSuccess();
            Assert.Equal(QuestPhase.achievedGoal, quest.questPhase);
            Accept();
            Assert.True(AnimalQuestUIController.instance.rewardBtn.activeSelf);
            int exp = Res.accountLevelExp;
            AnimalQuestUIController.instance.OnClicked_Reward();
            // The reward is a fifth of GetLevelUpSuccessUserEXP in integer division; it also
            // counts a quest success, starts the happy buff and clears the quest and its popup.
            Assert.Equal(exp + a[0].GetLevelUpSuccessUserEXP() / 5, (int)Res.accountLevelExp);
            Assert.Equal(1, a[0].data.animalRecord.animalQuestSuccess);
            Assert.True(a[0].IsHappyBufTime());
            Assert.Null(a[0].currentAnimalQuest);
            Assert.False(AnimalQuestUIController.instance.AnimalQuestUI.activeSelf);
        }

        [Fact]
        public void QuestGoalsMatchOnlyTheirAnimalAndTrack()
        {
            AnimalStat[] a = TwoAnimals(SkillType.gag);
            AnimalQuest pet = Quest(a[0], AnimalQuestGoalType.pet);
            Accept();
            AnimalQuest music = Quest(a[1], AnimalQuestGoalType.music);
            Accept();
            // The second animal's pet timer is cleared so its petting goes through; the first
            // animal's pet quest must stay open.
            a[1].data.petRemainTime = 0;
            for (int i = 0; i < 10; i++) a[1].GetComponent<AnimalController>().PetSuccess();
            Assert.Equal(QuestPhase.open, pet.questPhase);

            // Play another unlocked track, then the asked one, from the music box.
            MusicBoxUIController box = MusicBoxUIController.instance;
            // goalValue is a text key, so the title the box shows is compared with its translated
            // text.
            string goal = TextHelper.GetText(music.currentQuestData.goalValue);
            box.open();
            while (box.musicTitleText.text == goal) box.OnClicked_Right();
            box.OnClicked_Play();
            // Playing another track leaves the music quest open; only the asked title meets the
            // goal.
            Assert.Equal(QuestPhase.open, music.questPhase);
            while (box.musicTitleText.text != goal) box.OnClicked_Right();
            box.OnClicked_Play();
            Assert.Equal(QuestPhase.achievedGoal, music.questPhase);
        }

        [Fact]
        public void UnacceptedQuestTimesOutUnpaidAndTheOpenQuestCapHolds()
        {
            AnimalStat[] a = TwoAnimals(SkillType.gag);
            Assert.NotEqual(MainQuestPhase.close, MainQuestManager.Instance.questPhase);
            Quest(a[0], AnimalQuestGoalType.pet);
            // After one quest another may still be made; after a second the cap is reached.
            Assert.True(AnimalQuestManager.Instance.IsAnimalQuestEnable());
            Quest(a[1], AnimalQuestGoalType.gift);
            Assert.False(AnimalQuestManager.Instance.IsAnimalQuestEnable());

            // 62 s without accepting: the quest is gone, unpaid, with no success and no happy
            // buff, and new quests are allowed again.
            Engine.Run(62f);
            Assert.Null(a[0].currentAnimalQuest);
            Assert.Equal(0, a[0].data.animalRecord.animalQuestSuccess);
            Assert.False(a[0].IsHappyBufTime());
            Assert.True(AnimalQuestManager.Instance.IsAnimalQuestEnable());
        }

        [Fact]
        public void TapsFeedDanceTimeWhichEndsWithTheMusicAndPaysEachAnimal()
        {
            AnimalStat[] a = TwoAnimals(SkillType.gag);
            DanceTimeManager dance = DanceTimeManager.instance;
            a[0].GetComponent<AnimalController>().OnSimpleTouch();
            // One tap adds 1 happy point.
            Assert.Equal(1, (int)dance.currentHappyPoint);

            // Filling to happyPointMax shows a message naming 30 exp; its yes starts dance time
            // with BGM_dance.
            dance.AddHappyPoint(dance.happyPointMax);
            Assert.Contains("30 exp", msgPopupUIController.instance.msgText.text);
            msgPopupUIController.instance.yesBtn.onClick.Invoke();
            Assert.Equal(DanceTimeManager.danceState.danceTime, dance.GetCurrentDanceState());
            Assert.Equal("BGM_dance", SoundManager.instance.GetCurrentBGMname());
            // Running the dance track's length plus 5 s returns to normal and to the music box's
            // selected track; each animal got 30 exp, the tapped one 1 + 30.
            Engine.Run(SoundManager.instance.GetMusicPlayLength("BGM_dance") + 5f);
            Assert.Equal(DanceTimeManager.danceState.normal, dance.GetCurrentDanceState());
            Assert.Equal(MusicBoxManager.instance.selectedMusic, SoundManager.instance.GetCurrentBGMname());
            Assert.Equal(1 + 30, (int)a[0].data.animalExp);
            Assert.Equal(30, (int)a[1].data.animalExp);
        }

        [Fact]
        public void MusicBoxLevelsUpWithGoldPlaysItsTrackAndKeepsBothAfterARestart()
        {
            SplashTests.Fresh();
            SceneManager.LoadNow("main");
            Engine.Run(1.5f);
            MusicBoxUIController box = MusicBoxUIController.instance;
            box.open();
            // Two steps right reach a track that needs music box level 2, so Play shows Lv.2 in
            // the message.
            box.OnClicked_Right();
            box.OnClicked_Right();
            box.OnClicked_Play();
            Assert.Contains("Lv.2", msgPopupUIController.instance.msgText.text);
            msgPopupUIController.instance.okBtn.onClick.Invoke();

            // Gold is topped up to exactly the first level-up price, so the confirmed level-up
            // leaves 0.
            Res.addMoney(MusicBoxManager.levelUpPrice[0] - (int)(long)Res.gold);
            box.OnClicked_LevelUp();
            msgPopupUIController.instance.yesBtn.onClick.Invoke();
            Assert.Equal(0, (int)Res.gold);
            box.OnClicked_Play();
            Assert.Equal("BGM_waltz", SoundManager.instance.GetCurrentBGMname());
            Engine.Quit();

            // After quit and reset the reloaded game must keep level 2 and start with BGM_waltz.
            Engine.Reset();
            SceneManager.LoadNow("main");
            Engine.Run(2f);
            Assert.Equal(2, (int)MusicBoxManager.instance.musicBoxLevel);
            Assert.Equal("BGM_waltz", SoundManager.instance.GetCurrentBGMname());
        }
    }
}
