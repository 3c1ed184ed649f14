// The test edits the game's binary save with the game's own formatter.
#pragma warning disable SYSLIB0011
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Saves sit in Application.persistentDataPath: the main save is save.gd and a backup is
        /// save_backup plus the index kept in PlayerPrefs under BACKUP_INDEX.
        /// </summary>
        static string SavePath(string name) { return Path.Combine(Application.persistentDataPath, name); }

        /// <summary>Builds the main scene (in the persistent-data folder as it is) and runs its first second.</summary>
        static void StartMain()
        {
            SceneManager.LoadNow("main");
            Engine.Run(1);
        }

        /// <summary>
        /// Only cage 0's normal animals are read.
        /// </summary>
        static AnimalStat[] Animals() { return CageManager.instance.CageArray[0].GetNormalAnimalStats(); }

        [Fact]
        public void NewGameIsSavedAndComesBackWithTheTimeAway()
        {
            SplashTests.Fresh();
            StartMain();
            // A new game holds one animal and writes both the main save and the backup whose index
            // PlayerPrefs holds.
            Assert.Single(Animals());
            Assert.True(File.Exists(SavePath("save.gd")));
            Assert.True(File.Exists(SavePath("save_backup" + PlayerPrefs.GetInt("BACKUP_INDEX"))));

            // Each value set here is checked again after the restart.
            ResourceManager.instance.addMoney(500);
            ResourceManager.instance.AddGem(7);
            ResourceManager.instance.AddFood("carrot", 3);
            AnimalStat animal = Animals()[0];
            animal.data.animalName = "Bori";
            animal.data.animalLevel = 4;
            animal.data.costumeSetName = "set1";
            DateTime installTime = GameManager.instance.installTime;
            Engine.Quit();

            // An hour away: the saved time is put back an hour in the file itself.
            var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            SaveData saved;
            using (FileStream fs = File.OpenRead(SavePath("save.gd"))) saved = (SaveData)formatter.Deserialize(fs);
            saved.lastSavedTime = DateTime.Now.AddHours(-1);
            using (FileStream fs = File.Create(SavePath("save.gd"))) formatter.Serialize(fs, saved);
            // Listeners left by scenes that Engine.Reset dropped without disabling them are cleared first.
            typeof(TimeChecker).GetField("elaspedTimeEvent", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            // raised counts elapsed-time events; the reload must fire exactly one.
            int raised = 0;
            TimeChecker.TimeAlarm onElapsed = () => raised++;
            TimeChecker.elaspedTimeEvent += onElapsed;
            Engine.Reset();
            StartMain();
            // The listener is removed right after loading, so later tests do not raise this
            // counter.
            TimeChecker.elaspedTimeEvent -= onElapsed;

            Assert.Equal(500L, (long)ResourceManager.instance.gold);
            Assert.Equal(7, (int)ResourceManager.instance.gem);
            Assert.Equal(3, (int)ResourceManager.instance.FoodInventory["carrot"]);
            Assert.Equal(installTime, GameManager.instance.installTime);
            animal = Assert.Single(Animals());
            Assert.Equal(("Bori", 4, "set1"), (animal.data.animalName, (int)animal.data.animalLevel, (string)animal.data.costumeSetName));
            Assert.Equal(1, raised);
            // One hour is 3600 s; the range 3590 to 3700 leaves room for the time the restart
            // takes.
            Assert.InRange(TimeChecker.instance.elapsedTime, 3590, 3700);
        }

        [Fact]
        public void DamagedSaveLoadsTheNewestBackup()
        {
            SplashTests.Fresh();
            StartMain();
            ResourceManager.instance.addMoney(500);
            // The backup holds 500 gold; the 100 added after it exist only in save.gd, which is
            // then overwritten with text that cannot be read as a save.
            GameManager.instance.BackUpSave(SaveLoadManager.SaveReason.AutoSave);
            ResourceManager.instance.addMoney(100);
            Engine.Quit();
            File.WriteAllText(SavePath("save.gd"), "damaged");

            Engine.Reset();
            StartMain();
            // 500 rather than 600: state comes from the newest backup.
            Assert.Equal(500L, (long)ResourceManager.instance.gold);
            Assert.Single(Animals());
        }

        [Fact]
        public void LoadThatFailsEverywhereShowsTheErrorAndKeepsTheFile()
        {
            SplashTests.Fresh();
            // File.WriteAllText does not create folders, so the directory is made first; the
            // unreadable save.gd is then the only save the load finds.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(SavePath("save.gd"), "damaged");
            SceneManager.LoadNow("main");
            Engine.Frame();

            Assert.True(msgPopupUIController.instance.gameObject.activeSelf);
            Assert.Equal(TextHelper.GetText("Error_restart"), msgPopupUIController.instance.msgText.text);
            Engine.Quit();
            // After quitting, the unreadable file is still there as written, not replaced by a new
            // save.
            Assert.Equal("damaged", File.ReadAllText(SavePath("save.gd")));
        }

        [Fact]
        public void SpendingMoreThanHeldIsRefused()
        {
            SplashTests.Fresh();
            StartMain();
            ResourceManager resources = ResourceManager.instance;
            resources.AddGem(10);
            // Spending more than held returns false and keeps the balance; spending exactly all
            // returns true and leaves 0.
            Assert.False(resources.SpendGem(11));
            Assert.True(resources.SpendGem(10));
            Assert.Equal(0, (int)resources.gem);

            resources.addMoney(100);
            Assert.False(resources.spendGold(101));
            Assert.Equal(100L, (long)resources.gold);
            // No sandglass is held, so removing 1 fails; after 2 are added, removing 2 succeeds
            // and leaves 0.
            Assert.False(resources.MinusETC_Item(ResourceManager.etc_item_type.sandglass, 1));
            resources.AddETC_Item(ResourceManager.etc_item_type.sandglass, 2);
            Assert.True(resources.MinusETC_Item(ResourceManager.etc_item_type.sandglass, 2));
            Assert.Equal(0, resources.GetETC_ItemNum(ResourceManager.etc_item_type.sandglass));
        }

        [Fact]
        public void ContestSaveReadsBackTheSameNumbersUnderACommaDecimalLocale()
        {
            SplashTests.Fresh();
            StartMain();
            AnimalSaveData data = Animals()[0].data;
            data.weight = 2.5f;
            // The contest data is written under the current culture and read under de-DE, where
            // the decimal separator is a comma; 2.5 must come back unchanged.
            ContestManager.instance.contestAnimalDatas = new[] { data };
            ContestManager.instance.SaveToLocal();
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try { ContestManager.instance.LoadFromLocal(); }
            finally { CultureInfo.CurrentCulture = culture; }
            Assert.Equal(2.5f, (float)ContestManager.instance.contestAnimalDatas[0].weight);
        }

        [Fact]
        public void AccountExpRaisesTheLevelByStepsOfLevelTimes100()
        {
            SplashTests.Fresh();
            StartMain();
            ResourceManager resources = ResourceManager.instance;
            // Level n needs n × 100 exp: 99 stays at level 1; 99 + 301 = 400 pays 100 for level 1
            // and 200 for level 2, leaving level 3 with 100.
            resources.AddAccountExp(99);
            Assert.Equal(1, (int)resources.accountLevel);
            resources.AddAccountExp(301);
            Assert.Equal(3, (int)resources.accountLevel);
            Assert.Equal(100, (int)resources.accountLevelExp);
        }

        [Fact]
        public void PopupPushesOnOpenPopsOnCloseAndTheBackKeyClosesIt()
        {
            SplashTests.Fresh();
            StartMain();
            msgPopupUIController popup = msgPopupUIController.instance;
            int answered = 0;
            // A yes/no popup pushes one entry and hides OK; yes runs the callback once and pops
            // the entry.
            popup.openYesNoPopup("Sure?", () => answered++);
            Assert.Equal(1, PopupManager.instance.GetPopupCount());
            Assert.False(popup.okBtn.gameObject.activeSelf);
            popup.yesBtn.onClick.Invoke();
            Assert.Equal(1, answered);
            Assert.Equal(0, PopupManager.instance.GetPopupCount());

            popup.open("Hello");
            Assert.True(popup.okBtn.gameObject.activeSelf);
            // A plain message shows OK; Escape closes it within 0.5 s and empties the popup stack.
            Input.PressKey(KeyCode.Escape);
            Engine.Run(0.5f);
            Assert.False(popup.gameObject.activeSelf);
            Assert.Equal(0, PopupManager.instance.GetPopupCount());
        }

        [Fact]
        public void ClosingTheLowerPopupLeavesTheBackKeyToTheTopOne()
        {
            SplashTests.Fresh();
            StartMain();
            // The start-up message is closed first; the cage popup then opens, slot 1's buy button
            // is pressed, and the cage popup below is closed. Escape must then close the message
            // popup and leave no popups.
            msgPopupUIController.instance.ClosePanel();
            CageInfoPopupUIController.instance.open();
            CageInfoPopupUIController.instance.OnClickedAnimalSlotBuyButton(1);
            CageInfoPopupUIController.instance.Close();
            Input.PressKey(KeyCode.Escape);
            Engine.Run(0.5f);
            Assert.False(msgPopupUIController.instance.gameObject.activeSelf);
            Assert.Equal(0, PopupManager.instance.GetPopupCount());
        }

        [Fact]
        public void PopupOpenedRightAfterABackKeyCloseStaysOpen()
        {
            SplashTests.Fresh();
            StartMain();
            msgPopupUIController popup = msgPopupUIController.instance;
            popup.open("Hello");
            Input.PressKey(KeyCode.Escape);
            Engine.Frame();
            // This yes/no popup opens one frame after Escape started closing the first; 0.5 s
            // later it must still be open and counted once.
            popup.openYesNoPopup("Send a report?", null);
            Engine.Run(0.5f);
            Assert.True(popup.gameObject.activeSelf);
            Assert.Equal(1, PopupManager.instance.GetPopupCount());
        }
    }
}
