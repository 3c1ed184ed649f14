/*
 * Drives the garden screens of a freshly started game through the same buttons, popups and frame
 * steps a player would use. It checks prices, refusals, placement, harvest timing, level-ups, edit
 * mode, seasons and unlock conditions. NewGame resets state, loads the main scene and runs one
 * second so the managers are in place before any instance is read. Most purchases go through a
 * confirm popup: the test triggers an action, calls Yes, then reads the popup's message to tell a
 * refusal from a success. Two tests quit, reset and reload the scene to check that placed objects
 * persist.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class GardenTests
    {
        static void NewGame()
        {
            SplashTests.Fresh();
            SceneManager.LoadNow("main");
            Engine.Run(1);
        }

        /// <summary>
        /// The starting garden, looked up again on each access so it follows a reloaded scene.
        /// </summary>
        static Cage Garden0 { get { return CageManager.instance.CageArray[0]; } }

        /// <summary>
        /// Holds the reason text of the last refusal or the question of the last confirm popup; a
        /// refused purchase leaves its counts unchanged and shows up here.
        /// </summary>
        static string Message { get { return msgPopupUIController.instance.msgText.text; } }

        /// <summary>
        /// Confirms the pending popup by invoking the yes button's listeners directly, with no
        /// frame run in between.
        /// </summary>
        static void Yes() { msgPopupUIController.instance.yesBtn.onClick.Invoke(); }

        /// <summary>
        /// Runs half a second after the key press so the back action is handled before the next
        /// check.
        /// </summary>
        static void Back()
        {
            Input.PressKey(KeyCode.Escape);
            Engine.Run(0.5f);
        }

        /// <summary>Buys an env object from the object book opened from garden 0's popup.</summary>
        static EnvObject Place(string key)
        {
            CageInfoPopupUIController.instance.open();
            CageInfoPopupUIController.instance.buyEnvObject();
            EnvObjectBookUIController.instance.Buy(key);
            // One frame lets the bought object appear in the garden before it is looked up.
            Engine.Frame();
            // Last picks the newest object with that key, since a garden can hold several. When
            // the purchase is refused, this returns an earlier object, and with none at all Last
            // throws InvalidOperationException.
            return Garden0.GetAllEnvObjects().Last(e => e.data.key == key);
        }

        [Fact]
        public void MovingToALockedGardenShowsItsUnlockLevel()
        {
            NewGame();
            // Moving to garden 1 pans the camera to x 50 and turns on the desaturation blend.
            CageManager.instance.ChangeCurrentCage(1);
            Assert.Equal(50f, Camera.main.transform.position.x);
            Assert.True(CameraController.instance.desatuation_Lerp.enabled);

            Cage garden1 = CageManager.instance.CageArray[1];
            Assert.Equal("800", garden1.cagePrice.text);
            // Garden 1 shows its price of 800, yet pressing buy opens the lock-condition panel
            // rather than charging, because its level requirement is unmet.
            garden1.buyCageBtn.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.True(LockConditionUIController.instance.lockConditionUI.activeSelf);
            Assert.Equal("Unlocks at garden level 20.", LockConditionUIController.instance.conditionText.text);
        }

        [Fact]
        public void PopupBrowsesGardensAndOpensAnAnimal()
        {
            NewGame();
            CageInfoPopupUIController popup = CageInfoPopupUIController.instance;
            popup.open();
            Assert.Equal("Sunny Meadow", popup.gardenName.text);
            // Garden 0 has no garden to its left, so the left arrow is hidden.
            Assert.False(popup.leftBtn.activeSelf);
            var animalSlot = popup.animalListTransform.GetChild(0).GetComponent<AnimalThumnailSlotUI>();
            Assert.Equal(Garden0.GetNormalAnimalStats()[0].data.animalName, animalSlot.animalName.text);

            popup.rightBtn.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            // The 2.5 s run lets the move between gardens finish before the popup is read again.
            // Garden 1 shows its locked panel in place of the main info.
            Engine.Run(2.5f);
            Assert.Equal(1, CageManager.instance.currentCageIndex);
            Assert.Equal("Maple Hill", popup.gardenName.text);
            Assert.True(popup.lockedInfoGO.activeSelf);
            Assert.False(popup.mainInfoGO.activeSelf);

            popup.OnClicked_Left();
            Engine.Run(2.5f);
            // Fetched again after the trip to garden 1 and back, so the click uses the list as it
            // stands for garden 0. Opening an animal closes the garden popup and shows the
            // animal's info panel.
            animalSlot = popup.animalListTransform.GetChild(0).GetComponent<AnimalThumnailSlotUI>();
            animalSlot.thumnailBtn.onClick.Invoke();
            Assert.False(popup.CageInfoPopupUI.activeSelf);
            Assert.True(AnimalInfoUIController.instance.animalInfoUI.activeSelf);
        }

        [Fact]
        public void SlotsAreRefusedWithoutTheirPriceAndAtTheirCap()
        {
            NewGame();
            CageInfoPopupUIController popup = CageInfoPopupUIController.instance;
            ResourceManager resources = ResourceManager.instance;
            popup.open();
            // Garden 0 starts with 3 landscape slots, 4 animal slots and, as checked later, 3
            // harvest slots.
            Assert.Equal(3, (int)Garden0.availableLandScapeSlotNum);

            // With no gold yet, the landscape slot is refused. After 3000 gold the animal slot
            // still fails, since it is paid in gems, and its count stays 4.
            popup.OnClickedEnvLandScpaeSlotBuyButton(3);
            Yes();
            Assert.Equal("Not enough gold.", Message);
            resources.addMoney(3000);
            popup.OnClickedAnimalSlotBuyButton(4);
            Yes();
            Assert.Equal("Not enough gems.", Message);
            Assert.Equal(4, (int)Garden0.availableAnimalSlotNum);

            resources.AddGem(1000);
            // Of three animal-slot purchases only two succeed, taking the count from 4 to 6 and
            // costing 50 then 160 gems, which leaves 790. The third is refused at the cap.
            for (int i = 0; i < 3; i++) { popup.OnClickedAnimalSlotBuyButton(0); Yes(); }
            Assert.Equal(6, (int)Garden0.availableAnimalSlotNum);
            Assert.Equal(1000 - 50 - 160, (int)resources.gem);
            // A harvest slot costs 110 gems (790 to 680). A landscape slot costs 500 gold, so 3000
            // drops to 2500.
            popup.OnClickedEnvHavestSlotBuyButton(3);
            Yes();
            Assert.Equal(4, (int)Garden0.availableHarvestSlotNum);
            Assert.Equal(790 - 110, (int)resources.gem);
            popup.OnClickedEnvLandScpaeSlotBuyButton(3);
            Yes();
            Assert.Equal(4, (int)Garden0.availableLandScapeSlotNum);
            Assert.Equal(2500L, (long)resources.gold);
            // Buying another animal slot through the manager also reports false at 6.
            Assert.False(CageManager.instance.BuyAnimalSlot());
        }

        [Fact]
        public void AnEmptyHarvestSlotOfThePopupBuysAFieldIntoItsGarden()
        {
            NewGame();
            ResourceManager.instance.addMoney(100);
            CageInfoPopupUIController.instance.open();
            // The first empty harvest slot opens the object book. Its first entry is the carrot
            // field, priced at the 100 gold given above.
            CageInfoPopupUIController.instance.envHarvestListTransform.GetChild(0).GetComponent<EnvObjectSlot>().emptyBtn.onClick.Invoke();
            EnvObjectBookUIController.instance.slotParent.GetChild(0).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Equal("Buy Carrot field for 100?", Message);
            Yes();
            Engine.Frame();
            // The field is placed straight into garden 0, and nothing lands in the spare object
            // inventory.
            Assert.Equal(new[] { "carrotField" }, Garden0.GetAllEnvObjects().Select(e => (string)e.data.key).ToArray());
            Assert.Empty(ResourceManager.instance.ETC_EnvObject_Inventory);
        }

        [Fact]
        public void AFieldBeyondTheHarvestSlotsIsRefusedUnpaidUntilASlotIsBought()
        {
            NewGame();
            ResourceManager.instance.addMoney(400);
            // Each field costs 100, so three fill the three harvest slots and leave 100 of the 400
            // gold.
            for (int i = 0; i < 3; i++) Place("carrotField");
            // The fourth finds no free harvest slot. It offers a slot purchase instead, and the
            // gold and the field count stay unchanged.
            Place("carrotField");
            Assert.Equal("Buy one more object slot in this garden?", Message);
            Assert.Equal(100L, (long)ResourceManager.instance.gold);
            Assert.Equal(3, Garden0.GetEnvObjectNum(EnvObjType.harvest));

            // After a slot is bought for 110 gems, the same placement goes through and takes the
            // last 100 gold.
            ResourceManager.instance.AddGem(110);
            CageInfoPopupUIController.instance.OnClickedEnvHavestSlotBuyButton(3);
            Yes();
            Place("carrotField");
            Assert.Equal(4, Garden0.GetEnvObjectNum(EnvObjType.harvest));
            Assert.Equal(0L, (long)ResourceManager.instance.gold);
        }

        [Fact]
        public void PlacedObjectPleasesItsFanAndComesBackAfterARestart()
        {
            NewGame();
            AnimalStat animal = Garden0.GetNormalAnimalStats()[0];
            // Making flowerBed this animal's first favourite lets the placement set that favourite
            // record and add 10 to the garden's environment points.
            animal.baseStat.envObject[0] = "flowerBed";
            ResourceManager.instance.addMoney(250);
            // The flower bed costs 200, taking gold from 250 to 50.
            Place("flowerBed");
            Assert.Equal(50L, (long)ResourceManager.instance.gold);
            Assert.True(animal.data.animalRecord.gotfavorateEnvObject[0]);
            Assert.Equal(10, (int)Garden0.envPoint);

            // Quit, Reset and a reload simulate a restart, so the flower bed seen afterwards must
            // come from saved data.
            Engine.Quit();
            Engine.Reset();
            SceneManager.LoadNow("main");
            Engine.Run(1);
            Assert.Equal(new[] { "flowerBed" }, Garden0.GetAllEnvObjects().Select(e => (string)e.data.key).ToArray());
        }

        [Fact]
        public void HarvestGrowsOverTimeAndATapCreditsFoodAndGold()
        {
            NewGame();
            ResourceManager.instance.addMoney(100);
            EnvObject field = Place("carrotField");
            // A new field holds nothing, and 62 s of play grows the first carrot.
            Assert.False(field.ReadyHarvest());
            Engine.Run(62);
            Assert.Equal(1, (int)field.currentHarvestNum);

            // Time away: three minutes fill the field to its cap of three.
            field.lastHarvestTime = DateTime.Now.AddMinutes(-3);
            // Resuming counts growth from lastHarvestTime, so the rewound clock credits the time
            // away.
            Engine.Broadcast("OnApplicationPause", false);
            Assert.Equal(3, (int)field.currentHarvestNum);

            // A tap takes a single unit, adding one carrot to food and 100 gold, and leaves 2 in
            // the field. Gold was 0 after the field's purchase, so the 100 comes from the tap.
            field.OnTouch();
            Assert.Equal(1, (int)ResourceManager.instance.FoodInventory["carrot"]);
            Assert.Equal(100L, (long)ResourceManager.instance.gold);
            Assert.Equal(2, (int)field.currentHarvestNum);
        }

        [Fact]
        public void PausingAndResumingCreditNoHarvestBeforeItsTime()
        {
            NewGame();
            ResourceManager.instance.addMoney(100);
            EnvObject field = Place("carrotField");
            Engine.Run(50);
            // The clock agrees with the 50 s played.
            field.lastHarvestTime = DateTime.Now.AddSeconds(-50);
            // Two pause-and-resume pairs with the clock in step credit nothing. Then 12 more
            // seconds, 62 in all, grow the first carrot as in the test above.
            for (int i = 0; i < 2; i++)
            {
                Engine.Broadcast("OnApplicationPause", true);
                Engine.Broadcast("OnApplicationPause", false);
            }
            Assert.Equal(0, (int)field.currentHarvestNum);
            Engine.Run(12);
            Assert.Equal(1, (int)field.currentHarvestNum);
        }

        [Fact]
        public void LevelUpCostsGemsAndShowsTheGainJustEarned()
        {
            NewGame();
            ResourceManager.instance.addMoney(100);
            EnvObject field = Place("carrotField");
            // A new field is at level 1 and there are no gems, so the level-up is refused and the
            // level stays 1.
            field.OnClicked_LevelUp();
            Yes();
            Assert.Equal("Not enough gems.", Message);
            Assert.Equal(1, (int)field.level);

            ResourceManager.instance.AddGem(15);
            field.OnClicked_LevelUp();
            // The level-up prompt shows its price of 10 gems, so 15 gems leave 5 after the upgrade
            // to level 2.
            Assert.Equal("10", msgPopupUIController.instance.priceText.text);
            Yes();
            Assert.Equal(2, (int)field.level);
            Assert.Equal(5, (int)ResourceManager.instance.gem);
            // After 6.4 s the field's texts, hidden ones included, must show both gains of the
            // level just reached, +1 and +18.
            Engine.Run(6.4f);
            var shown = field.GetComponentsInChildren<UnityEngine.UI.Text>(true).Select(t => t.text).ToArray();
            Assert.Contains("+1", shown);
            Assert.Contains("+18", shown);
        }

        [Fact]
        public void KitchenLevelsUpForGoldUpToItsCap()
        {
            NewGame();
            KitchenManager kitchen = KitchenManager.instance;
            kitchen.OnClicked_LevelUp();
            // At the starting account level, the kitchen is locked behind garden level 7. Setting
            // 30 clears the lock, leaving gold as the only limit.
            Assert.Equal("Unlocks at garden level 7.", LockConditionUIController.instance.conditionText.text);

            ResourceManager.instance.accountLevel = 30;
            kitchen.OnClicked_LevelUp();
            Yes();
            Assert.Equal("Not enough gold.", Message);
            ResourceManager.instance.addMoney(1000000);
            // Six level-ups cost 423000 gold in total and reach level 6. A seventh is turned down
            // with the top-level message, with no confirm needed.
            for (int i = 0; i < 6; i++) { kitchen.OnClicked_LevelUp(); Yes(); }
            Assert.Equal(6, (int)kitchen.kitchenLevel);
            Assert.Equal(1000000L - 423000, (long)ResourceManager.instance.gold);
            kitchen.OnClicked_LevelUp();
            Assert.Equal("The kitchen is at its highest level.", Message);
        }

        [Fact]
        public void KitchenSellsOnlyTheMealsItsLevelMakesAndOnlyForTheirGold()
        {
            NewGame();
            KitchenManager.instance.OnClicked_BuyMeal("meal_stew");
            Assert.Equal("Unlocks at kitchen level 1.", LockConditionUIController.instance.conditionText.text);
            KitchenManager.instance.OnClicked_BuyMeal("meal_pumpkin");
            Assert.Equal("Not enough gold.", Message);
            // Stew is locked until kitchen level 1 and pumpkin lacks gold, so neither meal reaches
            // the inventory.
            Assert.Equal(0, (int)ResourceManager.instance.MealInventory["meal_stew"] + ResourceManager.instance.MealInventory["meal_pumpkin"]);
        }

        [Fact]
        public void EditModeHidesAnimalsAndTheBackKeyLeavesIt()
        {
            NewGame();
            ResourceManager.instance.addMoney(200);
            EnvObject bed = Place("flowerBed");
            BoxCollider touch = bed.GetComponentInChildren<BoxCollider>();
            GameObject animal = Garden0.GetNormalAnimalStats()[0].gameObject;
            // Outside edit mode, the placed object's touch collider is off.
            Assert.False(touch.enabled);
            // The back key closes the new game's open popups first.
            for (int i = 0; i < 5 && PopupManager.instance.GetPopupCount() > 0; i++) Back();

            // Edit mode turns that collider on and hides the animal's first child. Back then
            // returns the touch mode to normal and shows the child again.
            EditModeUIController.instance.Open();
            Assert.True(EditModeUIController.instance.editModeUI.activeSelf);
            Assert.True(touch.enabled);
            Assert.False(animal.transform.GetChild(0).gameObject.activeSelf);

            Back();
            Assert.Equal(TouchMode.normal, InputManager.touchMode);
            Assert.False(EditModeUIController.instance.editModeUI.activeSelf);
            Assert.True(animal.transform.GetChild(0).gameObject.activeSelf);
        }

        [Fact]
        public void SeasonChangeSwapsTheGroundArt()
        {
            NewGame();
            // A one-second fade to autumn, run for 1.5 s, ends with the ground material using the
            // autumn texture.
            ScheduleManager.instance.SetSeason(SeasonType.autumn, 1f);
            Engine.Run(1.5f);
            Renderer ground = Garden0.groundMeshCollider.GetComponent<MeshRenderer>();
            Assert.Equal("ground_autumn", ground.material.GetTexture("_MainTex").name);

            // A fade cut short by hiding the ground does not block the next change.
            ScheduleManager.instance.SetSeason(SeasonType.none, 1f);
            Engine.Run(0.5f);
            // The ground is hidden for one frame half a second into a one-second fade, then shown
            // again before spring is set.
            ground.gameObject.SetActive(false);
            Engine.Frame();
            ground.gameObject.SetActive(true);
            ScheduleManager.instance.SetSeason(SeasonType.spring, 1f);
            Engine.Run(1.5f);
            Assert.Equal("ground_spring", ground.material.GetTexture("_MainTex").name);
        }

        [Fact]
        public void ConditionsThatUnlockGardensAndSlots()
        {
            NewGame();
            // Values are passed as text. Account level 1 meets "1" but not "2", and a non-number
            // such as "two" returns false instead of throwing.
            Assert.True(CheckCondition.Check(CheckType.accountLevel, "1"));
            Assert.False(CheckCondition.Check(CheckType.accountLevel, "2"));
            Assert.False(CheckCondition.Check(CheckType.accountLevel, "two"));
            // Slot names are matched with their case. "AnimalSlot" with 4 passes, "HarvestSlot"
            // with 4 fails with 3 harvest slots, and lower-case "animalSlot" fails even at 1.
            Assert.True(CheckCondition.Check(CheckType.CageSlotNum, "AnimalSlot", "4"));
            Assert.False(CheckCondition.Check(CheckType.CageSlotNum, "HarvestSlot", "4"));
            Assert.False(CheckCondition.Check(CheckType.CageSlotNum, "animalSlot", "1"));
            Assert.False(CheckCondition.Check(CheckType.kitchenLevel, "1"));
            Assert.False(CheckCondition.Check(CheckType.gotEnvObject, "flowerBed"));
            Assert.Equal("Unlocks at kitchen level 1.", CheckCondition.GetConditionText(CheckType.kitchenLevel, "1"));
            Assert.Equal("Unlocks when you own a Flower bed.", CheckCondition.GetConditionText(CheckType.gotEnvObject, "flowerBed"));

            // Letter tiers: 0 is the hardest goal, as for every other record.
            var data = new AnimalSaveData { animalRecord = new AnimalRecord() };
            data.animalRecord.letters.AddRange(Enumerable.Repeat("letter", 3));
            // Three letters rate tier 2, and ten letters rate tier 0.
            Assert.Equal(2, CheckCondition.CheckAnimalAchievement(data, AnimalCheckType.letterNum));
            data.animalRecord.letters.AddRange(Enumerable.Repeat("letter", 7));
            Assert.Equal(0, CheckCondition.CheckAnimalAchievement(data, AnimalCheckType.letterNum));
        }
    }
}
