/*
 * Builds the platform scene in code: a camera, seven behaviours from a SceneBuilder, the system
 * message shared with the main scene, the platform menu with its buttons, notification-test
 * buttons and a store button. RegisterPlatform records BuildPlatform under the name "platform".
 * All wiring happens before scene.Fill, so Fill keeps every field set here and only fills the ones
 * still null.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Start
{
    /// <summary>The platform scene (opened from the debug menu): the platform menu with its achievement and leaderboard
    /// buttons, the test notification buttons, and the popups and sounds that they use.</summary>
    public static partial class Scenes
    {
        static partial void RegisterPlatform()
        {
            // BuildPlatform is handed over as the builder for the name "platform".
            SceneManager.Register("platform", BuildPlatform);
        }

        static void BuildPlatform()
        {
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            // Each type becomes its own object named after its class; Get looks up exactly these
            // seven types.
            var scene = new SceneBuilder().Add(typeof(Platform), typeof(PopupManager), typeof(SoundManager), typeof(msgPopupUIController),
                typeof(CentralSystemMessageUIcontroller), typeof(PlatformMenuUIController), typeof(PlatformTestLocalNotification));
            MainScene.FillSounds(scene.Get<SoundManager>());
            SettingsBuild.SystemMessage(scene.Get<CentralSystemMessageUIcontroller>());

            PlatformMenuUIController menu = scene.Get<PlatformMenuUIController>();
            menu.platformImage = SceneBuilder.Child<Image>(menu.transform, "platformBtn");
            // The Button goes on the image's own object, so tapping the platform image opens the
            // menu.
            menu.platformImage.gameObject.AddComponent<Button>().onClick.AddListener(menu.Open);
            menu.platformSubMenuUI = SceneBuilder.Child(menu.transform, "platformSubMenuUI");
            Transform sub = menu.platformSubMenuUI.transform;
            SceneBuilder.Child<Button>(sub, "achievementBtn").onClick.AddListener(menu.Onclick_achievement);
            SceneBuilder.Child<Button>(sub, "leaderboardBtn").onClick.AddListener(menu.Onclick_leaderboard);
            SceneBuilder.Child<Button>(sub, "closeBtn").onClick.AddListener(menu.Onclick_close);

            PlatformTestLocalNotification test = scene.Get<PlatformTestLocalNotification>();
            // The button names suggest 5, 30 and 120 seconds, but each listener simply calls the
            // matching method.
            SceneBuilder.Child<Button>(test.transform, "after5s").onClick.AddListener(test.ScheduleNotification5000ms);
            SceneBuilder.Child<Button>(test.transform, "after30s").onClick.AddListener(test.ScheduleNotification30000ms);
            SceneBuilder.Child<Button>(test.transform, "after120s").onClick.AddListener(test.ScheduleNotification120000ms);
            SceneBuilder.Child<Button>(test.transform, "clear").onClick.AddListener(test.ClearNotification);
            // A store button whose purchase results the shop logs.
            PlatformShop shop = new GameObject("PlatformShop").AddComponent<PlatformShop>();
            IAPButton iap = SceneBuilder.Child<IAPButton>(shop.transform, "buyBtn");
            iap.productId = "gem_pack";
            iap.onPurchaseComplete.AddListener(shop.OnPurchaseComplete);
            iap.onPurchaseFailed.AddListener(shop.OnPurchaseFailed);
            // Fill runs last so the fields assigned above, being non-null, stay as built.
            scene.Fill();
        }
    }
}
