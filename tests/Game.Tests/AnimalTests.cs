/*
 * Exercises one animal's life in the main scene through the calls that player input reaches: taps,
 * meals and snacks, teacher feeding, petting, card gifts and letters, level-ups and the info
 * popup. Each test starts from NewGame, which calls SplashTests.Fresh, loads the main scene, runs
 * 1.5 s and takes the first normal animal of cage 0. Game state sits in singletons such as
 * ResourceManager, CageManager and the UI controllers, so tests set it through their instance
 * members. Results that arrive over time are asserted only after engine time is advanced with
 * Engine.Run or Engine.Frame.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class AnimalTests
    {
        /// <summary>
        /// Both are getters, so they read the instance again on each use and follow whichever scene
        /// was loaded last.
        /// </summary>
        static ResourceManager Res { get { return ResourceManager.instance; } }
        static msgPopupUIController Popup { get { return msgPopupUIController.instance; } }

        /// <summary>A new game in the main scene; its first animal.</summary>
        static AnimalStat NewGame()
        {
            SplashTests.Fresh();
            SceneManager.LoadNow("main");
            // The 1.5 s run comes before CageArray[0] is read, so the start-up that spawns the
            // first animal has had time to run; index 0 relies on a new game holding one normal
            // animal.
            Engine.Run(1.5f);
            return CageManager.instance.CageArray[0].GetNormalAnimalStats()[0];
        }

        /// <summary>
        /// Name plate, talk balloon and trigger objects are reached through the holder on
        /// AnimalFXrender, not through AnimalStat itself.
        /// </summary>
        static AnimalCommonObjectHolder Ui(AnimalStat a) { return a.GetComponent<AnimalFXrender>().animalCommonObjectHolder; }

        /// <summary>Opens the item picker and picks the item, as the player does.</summary>
        static void Pick(ItemType type, string key)
        {
            ItemSelectDropUIController.instance.open(type);
            // Slots are found by a child name equal to the item key, so a key that open did not
            // create makes Find return null and this line throws. Turning the Toggle on is the
            // selection that the following OnTouchedEat or OnTouchedGift uses.
            ItemSelectDropUIController.instance.itemSlotParent.Find(key).GetComponent<Toggle>().isOn = true;
        }

        [Fact]
        public void NewAnimalSpawnsWandersAndShowsItsNamePlate()
        {
            AnimalStat a = NewGame();
            Assert.Equal(AnimalType.pomeranian, a.data.animalType);
            Assert.Equal(a.data.animalName, Ui(a).namePlateUI.nameText.text);
            // A fresh animal is level 1, shown as the text "1".
            Assert.Equal("1", Ui(a).namePlateUI.levelText.text);
            Vector3 start = a.transform.position;
            // The test needs only a different position after 20 s, not any particular route.
            Engine.Run(20f);
            Assert.NotEqual(start, a.transform.position);
        }

        [Fact]
        public void TapGivesExpAndALine()
        {
            AnimalStat a = NewGame();
            a.GetComponent<AnimalController>().OnSimpleTouch();
            // One tap on a fresh animal is worth exactly 1 exp.
            Assert.Equal(1, (int)a.data.animalExp);
            Assert.True(Ui(a).talkBalloonUI.TalkBalloonUI.activeSelf);
            Assert.False(string.IsNullOrEmpty(Ui(a).talkBalloonUI.message.text));
        }

        [Fact]
        public void KitchenMealIsEatenFromStockAndRefusedWithoutStockOrByATeacher()
        {
            AnimalStat a = NewGame();
            var controller = a.GetComponent<AnimalController>();
            // The 10 gold pay for one carrot meal exactly, since gold is 0 after the purchase.
            Res.addMoney(10);
            KitchenManager.instance.OnClicked_BuyMeal("meal_carrot");
            Assert.Equal(0, (int)Res.gold);
            Pick(ItemType.meal, "meal_carrot");
            // The meal leaves stock at once, but the 10 exp are checked only after 3 s.
            controller.OnTouchedEat();
            Assert.Equal(0, (int)Res.MealInventory["meal_carrot"]);
            Engine.Run(3f);
            Assert.Equal(10, (int)a.data.animalExp);

            // Stock is now 0, so this second attempt must leave exp at 10.
            Pick(ItemType.meal, "meal_carrot");
            controller.OnTouchedEat();
            Engine.Run(3f);
            Assert.Equal(10, (int)a.data.animalExp);

            // The teacher owl gets one frame to start before it is fed.
            AnimalStat teacher = CageManager.instance.CageArray[0].SpawnAnimal(AnimalType.owl, AnimalInviteType.teacher).GetComponent<AnimalStat>();
            Engine.Frame();
            // Stock is set straight to 1, so only the teacher's refusal can leave it at 1.
            Res.MealInventory["meal_carrot"] = 1;
            Pick(ItemType.meal, "meal_carrot");
            teacher.GetComponent<AnimalController>().OnTouchedEat();
            Assert.Equal(1, (int)Res.MealInventory["meal_carrot"]);
        }

        [Fact]
        public void MealSlotShownEmptyIsDraggableAgainOnceMealsAreBought()
        {
            AnimalStat a = NewGame();
            // Picked with no meals bought, the slot shows its drag image disabled.
            Pick(ItemType.meal, "meal_carrot");
            ItemSlotUI slot = ItemSelectDropUIController.instance.selectedItemSlotUI;
            Assert.False(slot.dragableItemImage.enabled);
            Res.addMoney(20);
            KitchenManager.instance.OnClicked_BuyMeal("meal_carrot");
            KitchenManager.instance.OnClicked_BuyMeal("meal_carrot");
            // The slot object captured before the two purchases is checked after one meal is
            // eaten, so it must update in place to "x1" and become draggable again.
            a.GetComponent<AnimalController>().OnTouchedEat();
            Assert.Equal("x1", slot.remainText.text);
            Assert.True(slot.dragableItemImage.enabled);
        }

        [Fact]
        public void WantedSnackSetPaysItsRewardAndNextSetWaits()
        {
            AnimalStat a = NewGame();
            var controller = a.GetComponent<AnimalController>();
            // One of each snack of the set is stocked; the loop picks and feeds them in order,
            // with 6 s each to be eaten.
            Res.SnackInventory["snack_apple"] = 1;
            Res.SnackInventory["snack_cookie"] = 1;
            float weight = a.data.weight;
            controller.StartSnackWait();
            foreach (string snack in new[] { "snack_apple", "snack_cookie" })
            {
                ItemSelectDropUIController.instance.itemSlotParent.Find(snack).GetComponent<Toggle>().isOn = true;
                controller.OnTouchedEat();
                Engine.Run(6f);
            }
            // The full set adds 0.2 to weight (compared to 3 decimals), pays
            // GetEatSnackSetAnimalExp as exp and moves currentSnackSetIndex to 1, after which
            // snack_berry is not wanted.
            Assert.Equal(weight + 0.2f, a.data.weight, 3);
            Assert.Equal(a.GetEatSnackSetAnimalExp(), (int)a.data.animalExp);
            Assert.Equal(1, (int)a.data.currentSnackSetIndex);
            Assert.False(a.CheckWantedSnack("snack_berry"));
        }

        [Fact]
        public void TeacherFeedsHungryAnimalsNowAndForTheTimeAway()
        {
            AnimalStat a = NewGame();
            CageManager.instance.CageArray[0].SpawnAnimal(AnimalType.owl, AnimalInviteType.teacher);
            // A last meal a day ago makes the animal hungry. With a teacher in the cage and 2
            // carrots, 20 s must use exactly one carrot and reset the condition to none.
            a.data.lastMealTime = DateTime.Now.AddDays(-1);
            Assert.Equal(MealCondition.hungry, a.GetCurrentMealCondition());
            Res.MealInventory["meal_carrot"] = 2;
            Engine.Run(20f);
            Assert.Equal(1, (int)Res.MealInventory["meal_carrot"]);
            Assert.Equal(MealCondition.none, a.GetCurrentMealCondition());

            // away for ten days: at most 21 meals, each one counted
            Res.MealInventory["meal_carrot"] = 30;
            // Last meal 11 days ago and last save 10 days ago: the handler is expected to count 21
            // meals and take them from 30 carrots, leaving 9.
            a.data.lastMealTime = DateTime.Now.AddDays(-11);
            TimeChecker.instance.SetLastSavedTime(DateTime.Now.AddDays(-10));
            // the elapsed-time handler itself: animals of earlier tests still listen to the static event
            typeof(TeacherManager).GetMethod("check_elapsedTimeAndGiveMeal", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(TeacherManager.instance, null);
            Assert.Equal(21, TeacherManager.instance.totalConsumedMeal);
            Assert.Equal(9, (int)Res.MealInventory["meal_carrot"]);
        }

        [Fact]
        public void PettingFillsTheGaugeThenRecharges()
        {
            AnimalStat a = NewGame();
            var controller = a.GetComponent<AnimalController>();
            int exp = Res.accountLevelExp;
            // Ten successful pets empty the gauge and turn petting off.
            for (int i = 0; i < 10; i++) controller.PetSuccess();
            Assert.False(a.IsPetEnable());
            Assert.Equal(0f, a.GetCurrentPetGauge(), 3);
            Engine.Run(5f);
            // Either check can hold because a level-up can lower accountLevelExp to its remainder.
            Assert.True(Res.accountLevelExp > exp || Res.accountLevel > 1);
            // The gauge refills linearly over 1800 s, so 5 s gives 5 / 1800, about 0.0028.
            Assert.Equal(5f / 1800f, a.GetCurrentPetGauge(), 3);
            controller.PetSuccess();
            // One more PetSuccess on the barely refilled gauge leaves petGuageAmount at 0.
            Assert.Equal(0f, (float)a.data.petGuageAmount);
        }

        [Fact]
        public void CardGiftAndOneLetterADayGiveExp()
        {
            AnimalStat a = NewGame();
            // One pomeranian card is stocked and given; after 1 s the card is gone and exp equals
            // GetCardEXP.
            Res.animalCardInven[AnimalType.pomeranian] = 1;
            Pick(ItemType.gift, "pomeranian");
            a.GetComponent<AnimalController>().OnTouchedGift();
            Engine.Run(1f);
            Assert.Equal(0, (int)Res.animalCardInven[AnimalType.pomeranian]);
            Assert.Equal(a.GetCardEXP(), (int)a.data.animalExp);

            var letter = LetterUIController.instance;
            a.GetComponent<AnimalTouchAction>().OpenLetter();
            // "Hi" is too short: the popup shows Too_short_letter and no letter is recorded.
            letter.inputField.text = "Hi";
            letter.sendBtn.onClick.Invoke();
            Assert.Equal(TextHelper.GetText("Too_short_letter"), Popup.msgText.text);
            Assert.Empty(a.data.animalRecord.letters);
            a.GetComponent<AnimalTouchAction>().OpenLetter();
            letter.inputField.text = "Hello friend";
            letter.sendBtn.onClick.Invoke();
            Engine.Run(2f);
            // The accepted letter adds 60 exp on top of the card exp within 2 s and is stored as
            // the only letter.
            Assert.Equal(a.GetCardEXP() + 60, (int)a.data.animalExp);
            Assert.Equal(new[] { "Hello friend" }, a.data.animalRecord.letters);

            a.GetComponent<AnimalTouchAction>().OpenLetter();
            // A second letter on the same day does not open the letter UI; the animal says
            // letter_alreadyToday instead.
            Assert.False(letter.letterUI.activeSelf);
            Assert.Equal(TextHelper.GetText("letter_alreadyToday"), Ui(a).talkBalloonUI.message.text);
        }

        [Fact]
        public void TapDuringALevelUpLetsItFinishAndPayItsUserExp()
        {
            AnimalStat a = NewGame();
            var controller = a.GetComponent<AnimalController>();
            controller.OnSimpleTouch(); // the first tap takes the animal's interaction
            // 150 exp is exactly what level 1 needs, so a level-up sequence starts.
            a.AddAnimalExp(150);
            Engine.Run(0.5f);
            System.Threading.Thread.Sleep(310); // taps 0.3 s apart on the real clock count
            controller.OnSimpleTouch();
            // After 6 s the sequence must be over and the account exp must equal
            // GetLevelUpSuccessUserEXP, so the tap neither cut it off nor lost its pay.
            Engine.Run(6f);
            Assert.False(controller.OnGoingSequence);
            Assert.Equal(a.GetLevelUpSuccessUserEXP(), (int)Res.accountLevelExp);
        }

        [Fact]
        public void DropSoonAfterAPickUpKeepsItsOwnClip()
        {
            AnimalStat a = NewGame();
            var controller = a.GetComponent<AnimalController>();
            // Pick-up, 0.2 s, drop, then 0.5 s: at 0.7 s layer 0 of the Animator must still be in
            // the state named pop.
            controller.OnHoldUp();
            Engine.Run(0.2f);
            controller.OnHoldDown();
            Engine.Run(0.5f); // past the pick-up's pop clip, before the drop's ends
            Assert.True(a.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("pop"));
        }

        [Fact]
        public void ExpPastTheLevelsNeedLevelsUpWithStatRewards()
        {
            AnimalStat a = NewGame();
            // Level 1 needs 150 exp and level 2 needs 200.
            Assert.Equal(150, a.getCurrentLevelExp(1));
            Assert.Equal(200, a.getCurrentLevelExp(2));
            // 149 of 150 keeps level 1; 11 more make 160, so level 2 is reached with 160 - 150 =
            // 10 exp carried over.
            a.AddAnimalExp(149);
            Engine.Run(1f);
            Assert.Equal(1, (int)a.data.animalLevel);
            a.AddAnimalExp(11);
            Engine.Run(5f);
            Assert.Equal(2, (int)a.data.animalLevel);
            Assert.Equal(10, (int)a.data.animalExp);
            // The test expects weight 12, written as 10 + 2, and the name plate updated to "2".
            Assert.Equal(10f + 2f, a.data.weight, 3);
            Assert.Equal("2", Ui(a).namePlateUI.levelText.text);
        }

        [Fact]
        public void InfoPopupRenamesForTenGemsMovesAndLevelsUp()
        {
            AnimalStat a = NewGame();
            var info = AnimalInfoUIController.instance;
            info.open(a, AnimalInfoUIController.AnimalInfoUIMode.happiness);
            // A fresh animal's first mood slot reads mealCondition_none, and its garden-exit
            // button is off.
            Assert.Equal(TextHelper.GetText("mealCondition_none"), info.conditionSliderParent.GetComponentsInChildren<MoodSlotUI>()[0].discription.text);
            Assert.False(info.animalExitGardenBtn.interactable);

            // Renaming costs 10 gems. Without them, yes leads to NotEnough_gem; with 10, the first
            // yes opens the name input and the second confirms it.
            info.EditName();
            Popup.yesBtn.onClick.Invoke();
            Assert.Equal(TextHelper.GetText("NotEnough_gem"), Popup.msgText.text);
            Res.AddGem(10);
            info.EditName();
            Popup.yesBtn.onClick.Invoke();
            Popup.inputField.text = "Biscuit123";
            Popup.yesBtn.onClick.Invoke();
            // "Biscuit123" is stored as its first 8 characters, "Biscuit1", and all 10 gems are
            // spent.
            Assert.Equal("Biscuit1", a.data.animalName);
            Assert.Equal(0, (int)Res.gem);

            // MoveToCage reparents the animal under the target cage's animalParent; the move back
            // happens after switching to cage 1 and reopening the popup in info mode.
            info.MoveToCage(1);
            Assert.Same(CageManager.instance.CageArray[1].animalParent, a.transform.parent);
            CageManager.instance.ChangeCurrentCage(1);
            info.open(a, AnimalInfoUIController.AnimalInfoUIMode.info);
            info.MoveToCage(0);
            Assert.Same(CageManager.instance.CageArray[0].animalParent, a.transform.parent);

            // Exp set straight to 150, then levelUp, gives level 2 within 5 s.
            a.data.animalExp = 150;
            info.levelUp();
            Engine.Run(5f);
            Assert.Equal(2, (int)a.data.animalLevel);
        }
    }
}
