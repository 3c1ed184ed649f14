/*
 * Builds the achievement-related parts of the main scene from code: the menu buttons the tutorial
 * locks, the achievement window with its tabs, slots and trophy page, the main quest window, the
 * tutorial text, and the animal, environment-object and guide books. The game tables are read from
 * Data/gamedata.bytes first, because the environment-object sprite list is named after one table's
 * keys. Each controller is taken from the scene builder, gets a hidden window from
 * AchievementWindow, and has its fields pointed at children made under it. Repeated items get
 * prefabs from Engine.Asset builder delegates.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>The achievement screen, the main quest window, the tutorial locks over the menu buttons,
    /// the tutorial text and the three books.</summary>
    public static partial class MainScene
    {
        static partial void Achievements(SceneBuilder scene)
        {
            GameData tables = new GameData();
            // Reads the serialized tables from the Resources location into tables; below they
            // serve only for the environment-object keys.
            ES2Reader.Create("Data/gamedata.bytes", new ES2Settings { saveLocation = ES2Settings.SaveLocation.Resources }).Read(tables);

            // The menu buttons that the tutorial locks: each has a lock cover (a tap tells the player why).
            GameObject mainMenu = new GameObject("mainMenu");
            // Each key is both the child's name and its menuKey; the Find calls below depend on
            // those names.
            foreach (string key in new[] { "achievement", "activitiesSlot", "costumeShopMenu", "submenu_costume" })
            {
                GameObject button = SceneBuilder.Child(mainMenu.transform, key);
                button.AddComponent<Button>();
                TutorialLock tutorialLock = button.AddComponent<TutorialLock>();
                tutorialLock.menuKey = key;
                tutorialLock.lockGO = SceneBuilder.Child(button.transform, "lock");
                // The cover has its own Button, so a tap on the lock goes to OnClickLocked.
                tutorialLock.lockGO.AddComponent<Button>().onClick.AddListener(tutorialLock.OnClickLocked);
            }

            // Found by the child name given in the loop above.
            mainMenu.transform.Find("costumeShopMenu").GetComponent<Button>().onClick.AddListener(scene.Get<CostumeShopUIController>().open);

            var achievements = scene.Get<AchievementUIController>();
            Transform achievementButton = mainMenu.transform.Find("achievement");
            achievementButton.GetComponent<Button>().onClick.AddListener(achievements.Open);
            // The alarm hangs under the achievement menu button, not inside the window.
            achievements.noticeAlam = SceneBuilder.Child(achievementButton, "noticeAlam");
            achievements.achievementUI = AchievementWindow(achievements.transform, "achievementUI");
            // The tabs object carries the ToggleGroup and the TabUI, and tabMenuTransform points
            // at it as well.
            GameObject tabs = SceneBuilder.Child(achievements.achievementUI.transform, "tabs");
            tabs.AddComponent<ToggleGroup>();
            achievements.tabMenuTransform = tabs.transform;
            achievements.tabTypeTabUI = tabs.AddComponent<TabUI>();
            // One tab sprite per AchievementTabType name.
            achievements.achievementTabSpriteList = SceneBuilder.Sprites(Enum.GetNames(typeof(AchievementTabType)));
            // A tab is a Toggle with a thumbnail image and a label text.
            achievements.tabMenuPrefab = Engine.Asset(() =>
            {
                var go = new GameObject("tab");
                go.AddComponent<RectTransform>();
                go.AddComponent<Toggle>();
                SceneBuilder.Child<Image>(go.transform, "thumbnail");
                SceneBuilder.Child<Text>(go.transform, "label");
                return go;
            });
            achievements.tabNoticeAlamPrefab = Engine.Asset(() =>
            {
                var go = new GameObject("noticeAlam");
                go.AddComponent<RectTransform>();
                return go;
            });
            achievements.AchievementUIPannel = SceneBuilder.Child(achievements.achievementUI.transform, "AchievementUIPannel");
            achievements.achievementSlotParent = SceneBuilder.Child(achievements.AchievementUIPannel.transform, "slots").transform;
            // Made once outside the delegate, so every slot shares this list; its names are
            // ResourceType names, matching achievementSlotUI's lookup by rewardType.ToString().
            ScriptableObjectSpriteList rewardIcons = SceneBuilder.Sprites(Enum.GetNames(typeof(ResourceType)));
            achievements.achievementSlotPrefab = Engine.Asset(() =>
            {
                var go = new GameObject("achievementSlot");
                go.AddComponent<RectTransform>();
                var slot = go.AddComponent<achievementSlotUI>();
                slot.title = SceneBuilder.Child<Text>(go.transform, "title");
                slot.description = SceneBuilder.Child<Text>(go.transform, "description");
                slot.progressText = SceneBuilder.Child<Text>(go.transform, "progress");
                slot.progressGauge = SceneBuilder.Child<Image>(go.transform, "gauge");
                slot.rewardIcon = SceneBuilder.Child<Image>(go.transform, "rewardIcon");
                slot.rewardAmount = SceneBuilder.Child<Text>(go.transform, "rewardAmount");
                slot.rewardIconList = rewardIcons;
                // No listener is added here; achievementSlotUI.Set wires the button each time it
                // runs.
                slot.rewardBtn = SceneBuilder.Child<Button>(go.transform, "rewardBtn");
                slot.completeMark = SceneBuilder.Child(go.transform, "completeMark");
                return go;
            });
            achievements.TrophyUIPannel = SceneBuilder.Child(achievements.achievementUI.transform, "TrophyUIPannel");
            achievements.animalNamePlateListTrans = SceneBuilder.Child(achievements.TrophyUIPannel.transform, "namePlates").transform;
            achievements.trophyListTrans = SceneBuilder.Child(achievements.TrophyUIPannel.transform, "trophies").transform;
            achievements.leftBtn = SceneBuilder.Child(achievements.TrophyUIPannel.transform, "leftBtn");
            achievements.rightBtn = SceneBuilder.Child(achievements.TrophyUIPannel.transform, "rightBtn");
            achievements.animalNamePlatePrefab = Engine.Asset(() =>
            {
                var go = new GameObject("namePlate");
                go.AddComponent<RectTransform>();
                var tag = go.AddComponent<GraduationTrophyNameTag>();
                tag.animalName = SceneBuilder.Child<Text>(go.transform, "name");
                tag.graduateNumText = SceneBuilder.Child<Text>(go.transform, "graduateNum");
                return go;
            });
            string[] animals = Enum.GetNames(typeof(AnimalType));
            // Trophy sprites are named "trophy_" plus an AnimalType name.
            ScriptableObjectSpriteList trophies = SceneBuilder.Sprites(Array.ConvertAll(animals, a => "trophy_" + a));
            achievements.trophyPrefab = Engine.Asset(() =>
            {
                var go = new GameObject("trophy");
                go.AddComponent<RectTransform>();
                var slot = go.AddComponent<TrophySlot>();
                GameObject image = SceneBuilder.Child(go.transform, "trophyImage");
                slot.trophyImage = image.AddComponent<Image>();
                // The Image and its GrayImageUI share the trophyImage object.
                slot.trophyGrayImage = image.AddComponent<GrayImageUI>();
                slot.graduateNumText = SceneBuilder.Child<Text>(go.transform, "graduateNum");
                slot.trophySpriteList = trophies;
                return go;
            });

            var quests = scene.Get<MainQuestManager>();
            quests.questUI = AchievementWindow(quests.transform, "questUI");
            quests.titleText = SceneBuilder.Child<Text>(quests.questUI.transform, "title");
            quests.goalText = SceneBuilder.Child<Text>(quests.questUI.transform, "goal");
            quests.messageText = SceneBuilder.Child<Text>(quests.questUI.transform, "message");
            quests.progressText = SceneBuilder.Child<Text>(quests.questUI.transform, "progress");
            quests.rewardBtnGO = SceneBuilder.Child(quests.questUI.transform, "rewardBtn");
            // The quest reward button calls ReceiveReward directly.
            quests.rewardBtnGO.AddComponent<Button>().onClick.AddListener(quests.ReceiveReward);

            var tutorialText = scene.Get<TutorialTextUIcontroller>();
            tutorialText.tutorialTextUI = AchievementWindow(tutorialText.transform, "tutorialTextUI");
            tutorialText.tutorialText = SceneBuilder.Child<Text>(tutorialText.tutorialTextUI.transform, "text");

            var animalBook = scene.Get<AnimalBookUIController>();
            animalBook.animalBookUI = AchievementWindow(animalBook.transform, "animalBookUI");
            animalBook.slotParent = SceneBuilder.Child(animalBook.animalBookUI.transform, "slots").transform;
            animalBook.pageText = SceneBuilder.Child<Text>(animalBook.animalBookUI.transform, "page");
            animalBook.leftBtn = SceneBuilder.Child(animalBook.animalBookUI.transform, "leftBtn");
            animalBook.rightBtn = SceneBuilder.Child(animalBook.animalBookUI.transform, "rightBtn");
            // Portraits are named by AnimalType names and shared by every animal slot.
            ScriptableObjectSpriteList portraits = SceneBuilder.Sprites(animals);
            animalBook.animalSlotPrefab = Engine.Asset(() =>
            {
                var go = new GameObject("animalSlot");
                var slot = go.AddComponent<AnimalBookThumnailSlot>();
                slot.portrait = SceneBuilder.Child<Image>(go.transform, "portrait");
                slot.animalPortraitList = portraits;
                // The Button is on the portrait child, so only the portrait takes taps.
                slot.button = slot.portrait.gameObject.AddComponent<Button>();
                var cards = SceneBuilder.Child<CounterSliderUI>(go.transform, "cards");
                cards.countNum = SceneBuilder.Child<Text>(cards.transform, "count");
                cards.gauge_red = SceneBuilder.Child<Image>(cards.transform, "gauge_red");
                cards.gauge_green = SceneBuilder.Child<Image>(cards.transform, "gauge_green");
                // The invite-card slot sits on the slot root and points at the cards counter.
                go.AddComponent<AnimalBookInviteCardSlot>().counterSliderUI = cards;
                return go;
            });

            var envBook = scene.Get<EnvObjectBookUIController>();
            envBook.envObjectBookUI = AchievementWindow(envBook.transform, "envObjectBookUI");
            envBook.slotParent = SceneBuilder.Child(envBook.envObjectBookUI.transform, "slots").transform;
            // The sprite names come from the environment-object table read at the top.
            envBook.envObjectSpriteList = SceneBuilder.Sprites(tables.envObjectTable.Keys);
            // An environment slot is an Image and a Button with a price text; no behaviour fields
            // are set on it.
            envBook.envObjectSlotPrefab = Engine.Asset(() =>
            {
                var go = new GameObject("envObjectSlot");
                go.AddComponent<Image>();
                go.AddComponent<Button>();
                SceneBuilder.Child<Text>(go.transform, "price");
                return go;
            });

            var guideBook = scene.Get<GuidBookUIController>();
            guideBook.guideBookUI = AchievementWindow(guideBook.transform, "guideBookUI");
            guideBook.pageText = SceneBuilder.Child<Text>(guideBook.guideBookUI.transform, "page");
            guideBook.pageNumText = SceneBuilder.Child<Text>(guideBook.guideBookUI.transform, "pageNum");
            guideBook.leftBtn = SceneBuilder.Child(guideBook.guideBookUI.transform, "leftBtn");
            guideBook.rightBtn = SceneBuilder.Child(guideBook.guideBookUI.transform, "rightBtn");
        }

        /// <summary>A window under parent, closed until the code opens it.</summary>
        static GameObject AchievementWindow(Transform parent, string name)
        {
            GameObject window = SceneBuilder.Child(parent, name);
            // Like ContestBuild.Hidden, the window is inactive from the start.
            window.SetActive(false);
            return window;
        }
    }
}
