/*
 * Plays each contest from the level picker through the contest scene and back to main, and checks
 * level locks, the reward table and each contest's scoring. Play builds a new game with a second
 * pomeranian, picks level 0, selects pets, confirms and runs the contest scene; the given action
 * plays it, then up to 40 s are run until the result UI shows. On return to main it checks what
 * the result changes: the ticket is spent, gold rises, some animal holds a record with the user's
 * place, and that place is stored as the level's best score.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ContestTests
    {
        static void NewGame()
        {
            SplashTests.Fresh();
            SceneManager.LoadNow("main");
            Engine.Run(1);
        }

        static Button LevelSlot(ContestType type, int level)
        {
            // The slot is read after OpenContestLevels runs; child index level of SelectSlotParent
            // is that level's button, so level 0 is the first child.
            ExploreAndContestSelectUIController.instance.OpenContestLevels(type);
            return ExploreAndContestSelectUIController.instance.SelectSlotParent.GetChild(level).GetComponent<Button>();
        }

        /// <summary>Picks level 0 of the contest and the first pets, enters, and runs the contest scene to its
        /// start; `during` plays it; then back to main. Returns the user's place.</summary>
        static int Play(ContestType type, Action during)
        {
            NewGame();
            CageManager.instance.SpawnAnimalWithCageIndex(0, AnimalType.pomeranian, AnimalInviteType.normal);
            Engine.Run(0.5f);
            LevelSlot(type, 0).onClick.Invoke();
            SelectAnimalUIController select = SelectAnimalUIController.instance;
            // The weight contest takes two pets and the others one; thumbnails are clicked in
            // child order, so the first pets are chosen.
            for (int i = 0; i < (type == ContestType.weight ? 2 : 1); i++)
                select.animalSlotParent.GetChild(i).GetComponent<AnimalThumnailSlotUI>().thumnailBtn.onClick.Invoke();
            select.confirmBtn.onClick.Invoke();
            Engine.Run(1);
            Assert.Equal("contest", SceneManager.GetActiveScene().name);
            // The contest object is found by the type's name plus "Contest(Clone)", for example
            // "weightContest(Clone)" for ContestType.weight.
            Assert.NotNull(GameObject.Find(type + "Contest(Clone)"));
            during();
            // Up to 40 one-second runs wait for the result UI; the assertion after reports a
            // contest that never ended.
            for (int i = 0; i < 40 && !ContestUIController.instance.ContestUI.activeSelf; i++) Engine.Run(1);
            Assert.True(ContestUIController.instance.ContestUI.activeSelf);
            int place = ContestManager.instance.CurrentContestResult;
            Assert.InRange(place, 1, 3);

            long gold = ResourceManager.instance.gold;
            ContestUIController.instance.returnToMain();
            Engine.Run(1);
            Assert.Equal("main", SceneManager.GetActiveScene().name);
            // The contest's schedule ticket is keyed by the type's name and must be 0 after one
            // play.
            Assert.Equal(0, (int)TicketManager.instance.scheduleTicketData[type.ToString()].currentRemainTicket);
            Assert.True(ResourceManager.instance.gold > gold);
            // Records of all normal animals in all cages are flattened; one must match both the
            // contest type and the place.
            Assert.Contains(CageManager.instance.GetAllCageNormalAnimalStats().SelectMany(a => a.data.animalRecord.contestRecords),
                r => r.contestType == type && r.record == place);
            // A new game has no earlier result, so the best score of level 0 equals this place.
            Assert.Equal(place, (int)ContestManager.instance.contestResultDataArray[(int)type, 0].bestScore);
            return place;
        }

        [Fact]
        public void LevelPickerLocksLevelsByAccountLevelThenByAWinBelow()
        {
            NewGame();
            // At the default account level, level 1 of love shows its lock message, and the picker
            // lists 9 levels.
            LevelSlot(ContestType.love, 1).onClick.Invoke();
            Assert.Equal(9, ExploreAndContestSelectUIController.instance.SelectSlotParent.childCount);
            Assert.Equal("Unlocks at garden level 7.", LockConditionUIController.instance.conditionText.text);

            // Account level 7 meets the first condition, so the message moves on to winning level
            // 0.
            ResourceManager.instance.accountLevel = 7;
            LevelSlot(ContestType.love, 1).onClick.Invoke();
            Assert.Equal("Unlocks after winning the Beginner Love Contest.", LockConditionUIController.instance.conditionText.text);

            // A first place, then a third: bestScore stays 1, so a worse place does not replace a
            // better one, and level 1 now opens animal selection for one pet.
            ContestManager.instance.SaveContestResult(ContestType.love, 0, 1, true);
            ContestManager.instance.SaveContestResult(ContestType.love, 0, 3, false);
            Assert.Equal(1, (int)ContestManager.instance.contestResultDataArray[(int)ContestType.love, 0].bestScore);
            LevelSlot(ContestType.love, 1).onClick.Invoke();
            Assert.True(SelectAnimalUIController.instance.selectAnimalUI.activeSelf);
            Assert.Equal("0/1", SelectAnimalUIController.instance.selectCountText.text);

            // A locked slot set again for the open level leaves its lock behind.
            SelectAnimalUIController.instance.close();
            // Slot 2, built locked, is set again for the now open level 1; clicking it must open
            // animal selection, not the lock message.
            Button reused = LevelSlot(ContestType.love, 2);
            reused.GetComponent<ContestLevelSelectSlot>().Set(ContestType.love, 1);
            reused.onClick.Invoke();
            Assert.True(SelectAnimalUIController.instance.selectAnimalUI.activeSelf);
        }

        [Fact]
        public void RewardFollowsPlaceLevelAndBoss()
        {
            NewGame();
            // With activitiesSlot unlocked, level 2, first place and the last flag set give 240
            // exp, 1560 gold, 3 cards, 30 gems and 1 candy.
            TutorialManager.instance.MenuOpenDataDictionary["activitiesSlot"].isLocked = false;
            RewardBox first = ContestManager.MakeContestRewardBox(AnimalType.pomeranian, ContestType.gag, 2, 1, true);
            Assert.Equal((240, 1560, 3, 30, 1), ((int)first.accountExp, (int)first.gold, (int)first.card[AnimalType.pomeranian], (int)first.gem, (int)first.candy));
            // Locked again, level 0, third place and the flag clear give 100 exp, 600 gold, 1 card
            // and no gems or candy.
            TutorialManager.instance.MenuOpenDataDictionary["activitiesSlot"].isLocked = true;
            RewardBox third = ContestManager.MakeContestRewardBox(AnimalType.pomeranian, ContestType.love, 0, 3, false);
            Assert.Equal((100, 600, 1, 0, 0), ((int)third.accountExp, (int)third.gold, (int)third.card[AnimalType.pomeranian], (int)third.gem, (int)third.candy));
        }

        [Fact]
        public void WeightContestTapsAddToTheUserScale()
        {
            Play(ContestType.weight, () =>
            {
                // The move-next button starts play; after 5 s, 40 taps one frame apart go to the
                // user's scale, scales[0].
                MoveNextUIController.instance.moveNextUI.GetComponentInChildren<Button>().onClick.Invoke();
                Engine.Run(5);
                for (int i = 0; i < 40; i++) { ContestManager.instance.Touched(); Engine.Frame(); }
                ScaleController user = WeightContestManager.instance.scales[0];
                Assert.EndsWith(" Kg", user.weightText.text);
                // The user's scale must pass 1.5 times the summed weight of the contest animals,
                // so taps add beyond the pets' own weight.
                Assert.True(user.weightSum > (float)ContestManager.instance.contestAnimalDatas.Sum(a => (float)a.weight) * 1.5f);
            });
        }
    
        [Fact]
        public void LoveContestAnswersOnTheBeatWinAgainstTheNpcs()
        {
            int place = Play(ContestType.love, () =>
            {
                // asked keeps the answer time of the last problem answered, so each problem is
                // answered once; -1 matches none.
                float asked = -1;
                // 40 s at 30 frames each, checking every frame for a shown problem and pressing
                // the button at the index of the right answer.
                for (int frame = 0; frame < 40 * 30; frame++)
                {
                    Engine.Frame();
                    LoveContestManager love = LoveContestManager.instance;
                    if (love.problemImage.enabled && love.currentAnswerTime != asked)
                    {
                        asked = love.currentAnswerTime;
                        LoveContestBtnUIController.instance.answerBtns[love.currentAnswer].onClick.Invoke();
                    }
                }
            });
            // Answering every problem right must give first place and clear the boss.
            Assert.Equal(1, place);
            Assert.True(ContestManager.instance.IsCurrentBossClear());
        }

        [Fact]
        public void InventContestStingsStopTheMeterAndSwattedBeesStingNoMore()
        {
            Play(ContestType.invent, () =>
            {
                InventContestManager invent = InventContestManager.instance;
                BumpMark pet = invent.animalPositions[0].GetComponentInChildren<BumpMark>();
                ContestMeter[] meters = invent.contestMeters;
                // The first bee reaches the user's pet within 17 s: a bump mark, and the crying pet earns nothing.
                Engine.Run(3.5f);
                // Up to 17 s at 30 frames each, stopping at the first bump mark.
                for (int frame = 0; frame < 17 * 30 && !pet.bumpMark[0].activeSelf; frame++) Engine.Frame();
                // The meter has points by the sting; 1.5 s later it must hold the same value, so
                // the stung pet earns nothing meanwhile.
                float stung = meters[0].currentPoint;
                Assert.True(stung > 0);
                Engine.Run(1.5f);
                Assert.True(pet.bumpMark[0].activeSelf);
                Assert.Equal(stung, meters[0].currentPoint);

                // Bumps are counted before swatting; any bee found in a frame gets OnMouseDown,
                // and the active bump count must not grow afterwards.
                int bumps = pet.bumpMark.Count(b => b.activeSelf), swatted = 0;
                while (!ContestUIController.instance.ContestUI.activeSelf)
                {
                    GameObject bee = GameObject.Find("bee(Clone)");
                    if (bee != null) { bee.SendMessage("OnMouseDown"); swatted++; }
                    Engine.Frame();
                }
                Assert.True(swatted > 0);
                Assert.Equal(bumps, pet.bumpMark.Count(b => b.activeSelf));
                // The place must be 1 plus the number of meters ahead of the user's meter,
                // meters[0].
                Assert.Equal(1 + meters.Count(m => m.currentPoint > meters[0].currentPoint), (int)ContestManager.instance.CurrentContestResult);
            });
        }

        [Fact]
        public void GagContestTapsFillTheUserMeterPastTheLaughsAlone()
        {
            Play(ContestType.gag, () =>
            {
                Engine.Run(4);
                // After 4 s, 60 taps 0.2 s apart must lift the user's meter above 15 times the
                // first contest animal's gagScore.
                for (int i = 0; i < 60; i++) { GagContestManager.instance.gagBtn.onClick.Invoke(); Engine.Run(0.2f); }
                ContestMeter user = GagContestManager.instance.contestMeters[0];
                float gag = ContestManager.instance.contestAnimalDatas[0].gagScore;
                Assert.True(user.currentPoint > gag * 15);
            });
        }
    }
}
