using UnityEngine;
using UnityEngine.SceneManagement;

namespace Start
{
    /// <summary>The scenes that the game loads by name, built in code.</summary>
    public static class Scenes
    {
        /// <summary>The languages that the splash has a logo for, one child each under logoTitleParent.</summary>
        static readonly SystemLanguage[] logoLanguages = { SystemLanguage.English, SystemLanguage.Korean, SystemLanguage.Japanese };

        public static void Register()
        {
            SceneManager.Register("splash", BuildSplash);
            SceneManager.Register("main", BuildMain);
        }

        static void BuildSplash()
        {
            var scene = new SceneBuilder().Add(typeof(GameDataManager), typeof(Platform), typeof(Splash)).Fill();
            foreach (SystemLanguage language in logoLanguages)
                SceneBuilder.Child(scene.Get<Splash>().logoTitleParent, language.ToString()).AddComponent<UnityEngine.UI.Image>();
        }

        static void BuildMain()
        {
            new SceneBuilder().Add(typeof(GameDataManager)).Fill();
        }
    }
}
