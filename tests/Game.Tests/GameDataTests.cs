/*
 * Checks the shipped text tables through TextHelper. Each test selects a language with
 * SaveLanguageSetting and reads keys, expecting English strings, a Korean lookup of a key that
 * falls back to English text, and an unknown key returned unchanged.
 */
using Start;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GameDataTests
    {
        static void LoadTables()
        {
            SplashTests.Fresh();
            // Only GameDataManager is added, so the tables are read without loading the main
            // scene.
            new SceneBuilder().Add(typeof(GameDataManager));
        }

        [Fact]
        public void ShippedTablesGiveTextsInTheCurrentLanguage()
        {
            LoadTables();
            TextHelper.SaveLanguageSetting(SystemLanguage.English);
            Assert.Equal("Signing in...", TextHelper.GetText("platform_splash_google_login_started"));
            Assert.StartsWith("Tip: ", TextHelper.GetRandomText("loadingTips"));
        }

        [Fact]
        public void MissingTextsFallBack()
        {
            LoadTables();
            TextHelper.SaveLanguageSetting(SystemLanguage.Korean);
            Assert.Equal("Signed in.", TextHelper.GetText("platform_splash_google_login_success"));
            Assert.Equal("no_such_key", TextHelper.GetText("no_such_key"));
            // Restores English because the language choice is saved and would otherwise carry into
            // later tests.
            TextHelper.SaveLanguageSetting(SystemLanguage.English);
        }
    }
}
