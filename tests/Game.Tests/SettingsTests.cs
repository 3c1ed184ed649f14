/*
 * Drives the settings menu of a running game through xUnit facts, checking game state, PlayerPrefs
 * or the captured console log after each change. Most facts start in main with the menu open, flip
 * toggles or invoke buttons and popups, and advance the engine by a time span or a single frame.
 * Restart quits, resets and reloads main without calling SplashTests.Fresh, so a fact can prove a
 * setting survived a restart. Menu and Popup read the current singletons on every access, so they
 * follow the instances of whichever scene was loaded last. Log swaps Console.Out so that output
 * written inside its action can be asserted on.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using PlatformServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Evaluated on each access rather than cached, so after Restart it returns the reloaded
        /// scene's instance.
        /// </summary>
        static SettingMenuUIController Menu { get { return SettingMenuUIController.instance; } }
        static msgPopupUIController Popup { get { return msgPopupUIController.instance; } }

        /// <summary>A new game from the splash (which signs in), or main again after a restart, with the settings menu open.</summary>
        static void StartMain(bool fresh = true)
        {
            // Only a fresh start clears state and goes through splash, which is given four times
            // the run of a direct load of main to get there.
            if (fresh) SplashTests.Fresh();
            SceneManager.LoadNow(fresh ? "splash" : "main");
            Engine.Run(fresh ? 4 : 1);
            Menu.Open();
        }

        static void Restart()
        {
            // Quit comes before Reset and the reload; the facts rely on settings surviving this
            // sequence.
            Engine.Quit();
            Engine.Reset();
            StartMain(false);
        }

        /// <summary>The game's log while run runs.</summary>
        static string Log(Action run)
        {
            TextWriter console = Console.Out;
            var log = new StringWriter();
            // The finally puts the previous writer back even when run throws, so later tests never
            // keep writing into this StringWriter.
            Console.SetOut(log);
            try { run(); }
            finally { Console.SetOut(console); }
            return log.ToString();
        }

        /// <summary>tests/Game.Tests/web: files.example/stringSheet.xlsx, a small sheet whose notice differs.</summary>
        static string WebRoot([CallerFilePath] string here = "")
        {
            // The caller-file-path attribute supplies this source's own path, so the folder
            // resolves next to the test source whatever the working directory is.
            return Path.Combine(Path.GetDirectoryName(here), "web");
        }

        static Toggle LanguageSlot(SystemLanguage language)
        {
            // Picks the toggle whose label starts with that language's display name; First throws
            // when no slot matches, which fails the fact.
            return Menu.languageSelectList.GetComponentsInChildren<Toggle>().First(t => t.GetComponentInChildren<Text>().text.StartsWith(TextHelper.GetText("ui_localLanguageDisplay", language)));
        }

        [Fact]
        public void SoundTogglesSwitchMusicAndEffectsAndAreKept()
        {
            StartMain();
            // Assigning isOn raises the toggle's change event, so music and effects switch off at
            // once without a frame.
            Menu.bgmToggle.isOn = false;
            Menu.fxSoundToggle.isOn = false;
            Assert.False(SoundManager.instance.musicSource.enabled);
            // With effects off, playing an effect must write no Sound line.
            Assert.DoesNotContain("Sound:", Log(() => SoundManager.instance.PlayFx("fx_levelup")));
            Restart();
            Assert.False(Menu.bgmToggle.isOn);
            Assert.False(SoundManager.instance.musicSource.enabled);
            Menu.bgmToggle.isOn = true;
            Menu.fxSoundToggle.isOn = true;
            // After re-enabling, two seconds of running must be enough for a background track to
            // start and be logged.
            Assert.Contains("Sound: BGM_", Log(() => Engine.Run(2)));
            Assert.Contains("Sound: fx_levelup", Log(() => SoundManager.instance.PlayFx("fx_levelup")));
        }

        [Fact]
        public void MusicStoppedDuringItsFadeInStaysStopped()
        {
            StartMain();
            MusicBoxManager.instance.PlayBGM();
            Engine.Run(0.5f);
            // Stops the music half a second into a fade-in; the next two seconds must neither log
            // a new track nor leave the volume above zero.
            SoundManager.instance.StopMusic(0.5f);
            Assert.DoesNotContain("Sound: BGM_", Log(() => Engine.Run(2)));
            Assert.Equal(0f, SoundManager.instance.musicSource.volume);
        }

        [Fact]
        public void SettingTogglesAreSavedAndLoaded()
        {
            StartMain();
            Menu.alamToggle.isOn = false;
            Menu.giveMealOnPlayToggle.isOn = false;
            Menu.batterySaveModeToggle.isOn = true;
            // Battery save caps the frame rate at 24, and turning it off sets it to 40.
            Assert.Equal(24, Application.targetFrameRate);
            Restart();
            Assert.False(Menu.alamOn);
            // Switching the alarm toggle off clears alamOn but leaves the morning flag set.
            Assert.True(Menu.alamOn_morning);
            Assert.False(Menu.giveMealOnPlay);
            Assert.True(Menu.batterySaveModeToggle.isOn);
            Menu.batterySaveModeToggle.isOn = false;
            Assert.Equal(40, Application.targetFrameRate);
        }

        [Fact]
        public void ChosenLanguageChangesTextsAndIsKept()
        {
            StartMain();
            // The finally saves English again so that later facts comparing texts are not run in
            // Korean or German.
            try
            {
                // One slot per available language plus one per beta language.
                Assert.Equal(TextHelper.availableLanguage.Length + TextHelper.betaLanguage.Length, Menu.languageSelectList.childCount);
                LanguageSlot(SystemLanguage.Korean).isOn = true;
                Assert.Equal(TextHelper.GetText("notice", SystemLanguage.Korean), NoticeUIController.instance.noticeText.text);
                LanguageSlot(SystemLanguage.German).isOn = true;
                Assert.Equal(SystemLanguage.German, TextHelper.currentLanguage);
                // German is reached through the beta list, so choosing it also shows the beta
                // popup, whose text GetText now returns in German.
                Assert.Equal(TextHelper.GetText("betaLanguagePopupMsg"), Popup.msgText.text);
                Engine.Quit();
                Engine.Reset();
                // The language is stored under the enum's name and must be readable after the
                // engine is quit and reset.
                Assert.Equal("German", PlayerPrefs.GetString("languageSetting"));
            }
            finally { TextHelper.SaveLanguageSetting(SystemLanguage.English); }
        }

        [Fact]
        public void CloudSaveComesBackOnCloudLoad()
        {
            StartMain();
            // With gold g, the save holds g + 1234; spending 1234 brings it back to g, and the
            // load must restore g + 1234.
            long gold = ResourceManager.instance.gold;
            ResourceManager.instance.addMoney(1234);
            Platform.CloudSave();
            Assert.Equal(TextHelper.GetText("platform_cloud_save_done"), Popup.msgText.text);
            // OK closes the save-done popup so that the load's confirmation is the popup answered
            // next.
            Popup.okBtn.onClick.Invoke();
            ResourceManager.instance.spendGold(1234);
            Platform.CloudLoad();
            Popup.yesBtn.onClick.Invoke();
            Engine.Run(1);
            Assert.Equal(gold + 1234, (long)ResourceManager.instance.gold);
        }

        /// <summary>
        /// Opens the coupon popup, types the code and confirms; the short run lets the redemption
        /// finish before the message is read.
        /// </summary>
        static void Redeem(string code)
        {
            Menu.couponBtn.onClick.Invoke();
            Popup.inputField.text = code;
            Popup.yesBtn.onClick.Invoke();
            Engine.Run(0.1f);
        }

        [Fact]
        public void CouponPaysAKnownCodeOnceAndRefusesOthers()
        {
            StartMain();
            // A code of only whitespace is reported as empty rather than invalid.
            Redeem(" ");
            Assert.Equal(TextHelper.GetText("platform_coupon_empty"), Popup.msgText.text);
            Redeem("NOPE");
            Assert.Equal(TextHelper.GetText("platform_coupon_invalid"), Popup.msgText.text);
            // The code exists only once registered; redeeming it pays 50 gems and records it in
            // RedeemedCouponCode.
            CouponServer.AddCode("GIFT50", "coupon_welcome");
            int gem = ResourceManager.instance.gem;
            Redeem("GIFT50");
            Assert.Equal(gem + 50, (int)ResourceManager.instance.gem);
            Assert.True(ResourceManager.instance.RedeemedCouponCode.ContainsKey("GIFT50"));
            // The redeemed record survives a restart, so the same code is refused afterwards.
            Restart();
            Redeem("GIFT50");
            Assert.Equal(TextHelper.GetText("platform_coupon_already_used"), Popup.msgText.text);
        }

        [Fact]
        public void ReportsReachTheirStandIns()
        {
            StartMain();
            string log = Log(() =>
            {
                Menu.reviewBtn.onClick.Invoke();
                Menu.creditBtn.onClick.Invoke();
                // The bug report asks for confirmation first; yes sends it, logging a subject and
                // an attachment.
                Menu.OnClick_bugReport();
                Popup.yesBtn.onClick.Invoke();
            });
            Assert.Contains("StoreReview: in-app review requested", log);
            Assert.True(CreditUIController.instance.creditUI.activeSelf);
            // The attachment size must be a positive number with no leading zero.
            Assert.Matches("subject: Bug report[\\s\\S]*attachment: [1-9][0-9]* bytes", log);

            string folder = Path.Combine(Application.persistentDataPath, "reports");
            // With WEB_ROOT unset the corrupt-save report is not sent, and a frame is run before
            // the log is read.
            Assert.Contains("Corrupt save report not sent", Log(() => { Menu.ReportCorruptSaveFile(); Engine.Frame(); }));
            using (var server = new SaveReportServer(folder))
            {
                // Pointing WEB_ROOT at the local server makes the same call deliver; the finally
                // clears it for other facts.
                Environment.SetEnvironmentVariable("WEB_ROOT", server.Address);
                try { Menu.ReportCorruptSaveFile(); Engine.Frame(); }
                finally { Environment.SetEnvironmentVariable("WEB_ROOT", null); }
            }
            // Single requires exactly one report file, whose data field must be the base64 of the
            // current serialized save.
            JsonElement report = JsonDocument.Parse(File.ReadAllText(Directory.GetFiles(folder).Single())).RootElement;
            Assert.Equal(Convert.ToBase64String(PlatformSaveUtil.SerializeSaveData()), report.GetProperty("data").GetString());
        }

        [Fact]
        public void StringSheetFromTheWebReplacesTheTexts()
        {
            StartMain();
            Menu.loadStringSheetBtn.onClick.Invoke();
            Engine.Run(0.1f);
            // Without WEB_ROOT the load fails and shows an error message.
            Assert.StartsWith("Error:", Menu.loadStringSheetMSG.text);
            Environment.SetEnvironmentVariable("WEB_ROOT", WebRoot());
            try
            {
                Menu.loadStringSheetBtn.onClick.Invoke();
                Engine.Run(0.1f);
            }
            finally { Environment.SetEnvironmentVariable("WEB_ROOT", null); }
            Assert.Equal("StringSheet Parse Finished", Menu.loadStringSheetMSG.text);
            // The sheet served from the web folder replaces the notice text.
            Assert.Equal("Notice from the web sheet: the summer festival starts today.", NoticeUIController.instance.noticeText.text);
        }

        [Fact]
        public void PlatformSceneSignsInAndSchedulesTestNotifications()
        {
            SplashTests.Fresh();
            // SIGN_IN_REFUSE makes sign-in fail, so achievements ask for a login and the retry
            // after yes fails too.
            Environment.SetEnvironmentVariable("SIGN_IN_REFUSE", "1");
            try
            {
                SceneManager.LoadNow("platform");
                Engine.Frame();
                Platform.StartAuthAsync(null);
                PlatformMenuUIController.instance.Open();
                PlatformMenuUIController.instance.Onclick_achievement();
                Assert.Equal(TextHelper.GetText("platform_login_required_popup"), Popup.msgText.text);
                Popup.yesBtn.onClick.Invoke();
                Assert.Equal(TextHelper.GetText("platform_login_failed_popup"), Popup.msgText.text);
            }
            finally { Environment.SetEnvironmentVariable("SIGN_IN_REFUSE", null); }
            // Once the variable is cleared, retrying through yes signs in and shows the
            // leaderboards.
            Assert.Contains("Social: leaderboards shown", Log(() =>
            {
                PlatformMenuUIController.instance.Onclick_leaderboard();
                Popup.yesBtn.onClick.Invoke();
            }));

            var test = UnityEngine.Object.FindObjectOfType<PlatformTestLocalNotification>();
            test.ClearNotification();
            test.ScheduleNotification5000ms();
            test.ScheduleNotification120000ms();
            // Pending keeps the order of scheduling; the ranges allow for the time spent between
            // scheduling and the check.
            Assert.InRange((LocalNotifications.Pending[0].fireTime - DateTime.Now).TotalSeconds, 4, 5);
            Assert.InRange((LocalNotifications.Pending[1].fireTime - DateTime.Now).TotalSeconds, 119, 120);
            test.ClearNotification();
            Assert.Empty(LocalNotifications.Pending);
        }

        [Fact]
        public void BackKeyClosesThePopupElseLeavesEditModeElseAsksToQuit()
        {
            StartMain();
            Menu.OnClick_bugReport();
            // Back closes an open popup first; the half second lets it finish closing.
            Input.PressKey(KeyCode.Escape);
            Engine.Run(0.5f);
            Assert.False(Popup.gameObject.activeSelf);
            EditModeUIController.instance.Open();
            // With no popup open, back leaves edit mode and returns touch to normal.
            Input.PressKey(KeyCode.Escape);
            Engine.Frame();
            Assert.Equal(TouchMode.normal, InputManager.touchMode);
            // With nothing else to close, back asks to quit.
            Input.PressKey(KeyCode.Escape);
            Engine.Frame();
            Assert.True(Popup.gameObject.activeSelf);
            Assert.Equal(TextHelper.GetText("QuitGameMSG"), Popup.msgText.text);
        }

        [Fact]
        public void DebugMenuSpawnsTheChosenAnimalAndShowsTheAdminButton()
        {
            StartMain();
            var panel = UnityEngine.Object.FindObjectOfType<SRDebugger.OptionsPanel>();
            // Counts the normal animals in the first cage; spawning an owl must add exactly one.
            int animals = CageManager.instance.CageArray[0].GetNormalAnimalStats().Length;
            panel.Set("selectAnimalType", "owl");
            panel.Run("spawnAnimal");
            Assert.Equal(animals + 1, CageManager.instance.CageArray[0].GetNormalAnimalStats().Length);
            panel.Run("OpenAdmin");
            Assert.True(AdminCommand.instance.adminBtn.activeSelf);
            // The scene change shows as active only after a frame.
            panel.Run("OpenPlatformScene");
            Engine.Frame();
            Assert.Equal("platform", SceneManager.GetActiveScene().name);
        }
    }
}
