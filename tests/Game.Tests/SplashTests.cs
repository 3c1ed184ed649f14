/*
 * Tests the splash scene on a headless engine. Each test points persistent data at a new temp
 * folder, resets the engine, loads the splash scene and steps frames. It then checks the sign-in
 * message, the loading tip, the progress bar, which logo is shown and the switch to the main
 * scene.
 */
using System;
using System.IO;
using System.Linq;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class SplashTests
    {
        /// <summary>A fresh engine with the start's scenes and an empty persistent-data folder.</summary>
        internal static void Fresh()
        {
            // A new GUID folder on each call keeps saves from earlier tests out of this one.
            string folder = Path.Combine(Path.GetTempPath(), "pet-garden-tests", Guid.NewGuid().ToString());
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
            Engine.Reset();
            Scenes.Register();
        }

        static Splash StartGame()
        {
            SceneManager.LoadNow("splash");
            // One frame is stepped before the component is read, so the checks see its state after
            // a first update.
            Engine.Frame();
            return UnityEngine.Object.FindObjectOfType<Splash>();
        }

        [Fact]
        public void SplashSignsInThenLoadsMainWithTheBarFollowing()
        {
            Fresh();
            Splash splash = StartGame();
            Assert.Equal("Signed in.", splash.loginStateText.text);
            Assert.False(string.IsNullOrEmpty(splash.loadingTip.text));

            Engine.Frame();
            Assert.Equal("10%", splash.loadingPercentText.text);
            // After one more frame the bar shows 10%; fillAmount 0.1 is compared to 3 decimal
            // places.
            Assert.Equal(0.1f, splash.loadingBarImage.fillAmount, 3);

            // Three more frames must be enough for main to become active with the bar at 100%.
            Engine.Run(3);
            Assert.Equal("main", SceneManager.GetActiveScene().name);
            Assert.Equal("100%", splash.loadingPercentText.text);
            Assert.Equal(1f, splash.loadingBarImage.fillAmount);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<GameDataManager>());
        }

        [Fact]
        public void TipIsTheSaveTipInYellowOrARandomTip()
        {
            Fresh();
            bool sawSave = false, sawRandom = false;
            // Across ten seeded runs, both the save tip and a random tip must appear. The tip must
            // be yellow (r=1, g=1, b=0) exactly when it is the save tip.
            for (int seed = 0; seed < 10; seed++)
            {
                Engine.Reset();
                UnityEngine.Random.InitState(seed);
                Text tip = StartGame().loadingTip;
                bool save = tip.text == TextHelper.GetText("loadingTips_save");
                Assert.Equal(save, tip.color.b == 0f && tip.color.r == 1f && tip.color.g == 1f);
                Assert.StartsWith("Tip: ", tip.text);
                sawSave |= save;
                sawRandom |= !save;
            }
            Assert.True(sawSave && sawRandom);
        }

        [Fact]
        public void FailedSignInIsSkippedNextRun()
        {
            Fresh();
            Environment.SetEnvironmentVariable("SIGN_IN_REFUSE", "1");
            try
            {
                Assert.Equal("Sign-in failed. Playing offline.", StartGame().loginStateText.text);
            }
            finally
            {
                // Cleared in finally so that later runs do not inherit the refusal, even if the
                // assert throws.
                Environment.SetEnvironmentVariable("SIGN_IN_REFUSE", null);
            }
            Engine.Quit();

            // Resetting without Fresh keeps the same data folder. The second run therefore sees
            // what the failed run persisted and reports the sign-in as skipped.
            Engine.Reset();
            Splash splash = StartGame();
            Assert.Equal("Sign-in skipped. You can sign in from the settings.", splash.loginStateText.text);
            Engine.Run(3);
            Assert.Equal("main", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void OneLogoShowsForTheLanguageElseEnglish()
        {
            Fresh();
            TextHelper.SaveLanguageSetting(SystemLanguage.Korean);
            Assert.Equal(new[] { "Korean" }, ActiveLogos(StartGame()));

            Engine.Reset();
            TextHelper.SaveLanguageSetting(SystemLanguage.German);
            Assert.Equal(new[] { "English" }, ActiveLogos(StartGame()));
            TextHelper.SaveLanguageSetting(SystemLanguage.English);
        }

        static string[] ActiveLogos(Splash splash)
        {
            // Yields the names of the logo children whose own active flag is set, in child order.
            return Enumerable.Range(0, splash.logoTitleParent.childCount)
                .Select(i => splash.logoTitleParent.GetChild(i).gameObject)
                .Where(go => go.activeSelf).Select(go => go.name).ToArray();
        }
    }
}
