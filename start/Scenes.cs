using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Start
{
    /// <summary>The scenes that the game loads by name, built in code.</summary>
    public static partial class Scenes
    {
        /// <summary>The languages that the splash has a logo for, one child each under logoTitleParent.</summary>
        static readonly SystemLanguage[] logoLanguages = { SystemLanguage.English, SystemLanguage.Korean, SystemLanguage.Japanese };

        public static void Register()
        {
            SceneManager.Register("splash", BuildSplash);
            SceneManager.Register("main", BuildMain);
            RegisterContest();
            RegisterPlatform();
        }

        /// <summary>The contest scene (in ContestScene.cs) and the platform scene (in PlatformScene.cs).</summary>
        static partial void RegisterContest();
        static partial void RegisterPlatform();

        static void BuildSplash()
        {
            var scene = new SceneBuilder().Add(typeof(GameDataManager), typeof(Platform), typeof(Splash)).Fill();
            foreach (SystemLanguage language in logoLanguages)
                SceneBuilder.Child<UnityEngine.UI.Image>(scene.Get<Splash>().logoTitleParent, language.ToString());
        }

        /// <summary>The behaviours of the main scene, in the order their objects are made (and so woken and started):
        /// GameManager starts first, since its Start loads the save that the others' Starts read.</summary>
        static readonly Type[] mainBehaviours =
        {
            typeof(GameManager), typeof(GameDataManager), typeof(PopupManager), typeof(SoundManager), typeof(ResourceManager),
            typeof(TimeChecker), typeof(ScheduleManager), typeof(TicketManager), typeof(TutorialManager), typeof(MainQuestManager),
            typeof(AchievementManager), typeof(GraduationDataManager), typeof(DanceTimeManager), typeof(ContestManager),
            typeof(MusicBoxManager), typeof(EventManager), typeof(AnimalQuestManager), typeof(TeacherManager), typeof(KitchenManager),
            typeof(CameraController), typeof(CageManager), typeof(ShopManager), typeof(DailyRewardManager), typeof(GoogleAdsManager),
            typeof(BG_FX_Manager), typeof(InputManager), typeof(TouchInputManager), typeof(ScreenEffectManager),
            typeof(msgPopupUIController), typeof(CentralSystemMessageUIcontroller), typeof(HoldDownUIController),
            typeof(SubMenuUIController), typeof(NoticeUIController), typeof(CreditUIController), typeof(AdminCommand),
            typeof(SettingMenuUIController), typeof(CageInfoPopupUIController), typeof(AnimalInfoUIController),
            typeof(ItemSelectDropUIController), typeof(SelectAnimalUIController), typeof(LetterUIController),
            typeof(DragDropUIController), typeof(EditModeUIController), typeof(LockConditionUIController),
            typeof(RewardBoxRenderUIController), typeof(RewardDropUIController), typeof(ShopUIController),
            typeof(CostumeShopUIController), typeof(AchievementUIController), typeof(AnimalQuestUIController),
            typeof(MusicBoxUIController), typeof(ScheduleUI), typeof(ExploreAndContestSelectUIController),
            typeof(ExploreSelectUIController), typeof(ExplorePopupUIController), typeof(MoveNextUIController),
            typeof(SkipUIController), typeof(CenterTextUIcontroller), typeof(TutorialTextUIcontroller),
            typeof(AnimalBookUIController), typeof(EnvObjectBookUIController), typeof(GuidBookUIController), typeof(TestSave),
        };

        static void BuildMain()
        {
            var scene = new SceneBuilder().Add(mainBehaviours);
            MainScene.Build(scene);
            scene.Fill();
        }
    }
}
