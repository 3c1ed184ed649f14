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
            ES2Reader.Create("Data/gamedata.bytes", new ES2Settings { saveLocation = ES2Settings.SaveLocation.Resources }).Read(tables);

            // The menu buttons that the tutorial locks: each has a lock cover (a tap tells the player why).
            GameObject mainMenu = new GameObject("mainMenu");
            foreach (string key in new[] { "achievement", "activitiesSlot", "costumeShopMenu", "submenu_costume" })
            {
                GameObject button = SceneBuilder.Child(mainMenu.transform, key);
                button.AddComponent<Button>();
                TutorialLock tutorialLock = button.AddComponent<TutorialLock>();
                tutorialLock.menuKey = key;
                tutorialLock.lockGO = SceneBuilder.Child(button.transform, "lock");
                tutorialLock.lockGO.AddComponent<Button>().onClick.AddListener(tutorialLock.OnClickLocked);
            }

            var achievements = scene.Get<AchievementUIController>();
            Transform achievementButton = mainMenu.transform.Find("achievement");
            achievementButton.GetComponent<Button>().onClick.AddListener(achievements.Open);
            achievements.noticeAlam = SceneBuilder.Child(achievementButton, "noticeAlam");
            achievements.achievementUI = AchievementWindow(achievements.transform, "achievementUI");
            GameObject tabs = SceneBuilder.Child(achievements.achievementUI.transform, "tabs");
            tabs.AddComponent<ToggleGroup>();
            achievements.tabMenuTransform = tabs.transform;
            achievements.tabTypeTabUI = tabs.AddComponent<TabUI>();
            achievements.achievementTabSpriteList = AchievementSprites(Enum.GetNames(typeof(AchievementTabType)));
            achievements.tabMenuPrefab = Engine.Asset(() =>
            {
                var go = new GameObject("tab");
                go.AddComponent<RectTransform>();
                go.AddComponent<Toggle>();
                SceneBuilder.Child(go.transform, "thumbnail").AddComponent<Image>();
                SceneBuilder.Child(go.transform, "label").AddComponent<Text>();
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
            ScriptableObjectSpriteList rewardIcons = AchievementSprites(Enum.GetNames(typeof(ResourceType)));
            achievements.achievementSlotPrefab = Engine.Asset(() =>
            {
                var go = new GameObject("achievementSlot");
                go.AddComponent<RectTransform>();
                var slot = go.AddComponent<achievementSlotUI>();
                slot.title = SceneBuilder.Child(go.transform, "title").AddComponent<Text>();
                slot.description = SceneBuilder.Child(go.transform, "description").AddComponent<Text>();
                slot.progressText = SceneBuilder.Child(go.transform, "progress").AddComponent<Text>();
                slot.progressGauge = SceneBuilder.Child(go.transform, "gauge").AddComponent<Image>();
                slot.rewardIcon = SceneBuilder.Child(go.transform, "rewardIcon").AddComponent<Image>();
                slot.rewardAmount = SceneBuilder.Child(go.transform, "rewardAmount").AddComponent<Text>();
                slot.rewardIconList = rewardIcons;
                slot.rewardBtn = SceneBuilder.Child(go.transform, "rewardBtn").AddComponent<Button>();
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
                tag.animalName = SceneBuilder.Child(go.transform, "name").AddComponent<Text>();
                tag.graduateNumText = SceneBuilder.Child(go.transform, "graduateNum").AddComponent<Text>();
                return go;
            });
            string[] animals = Enum.GetNames(typeof(AnimalType));
            ScriptableObjectSpriteList trophies = AchievementSprites(Array.ConvertAll(animals, a => "trophy_" + a));
            achievements.trophyPrefab = Engine.Asset(() =>
            {
                var go = new GameObject("trophy");
                go.AddComponent<RectTransform>();
                var slot = go.AddComponent<TrophySlot>();
                GameObject image = SceneBuilder.Child(go.transform, "trophyImage");
                slot.trophyImage = image.AddComponent<Image>();
                slot.trophyGrayImage = image.AddComponent<GrayImageUI>();
                slot.graduateNumText = SceneBuilder.Child(go.transform, "graduateNum").AddComponent<Text>();
                slot.trophySpriteList = trophies;
                return go;
            });

            var quests = scene.Get<MainQuestManager>();
            quests.questUI = AchievementWindow(quests.transform, "questUI");
            quests.titleText = SceneBuilder.Child(quests.questUI.transform, "title").AddComponent<Text>();
            quests.goalText = SceneBuilder.Child(quests.questUI.transform, "goal").AddComponent<Text>();
            quests.messageText = SceneBuilder.Child(quests.questUI.transform, "message").AddComponent<Text>();
            quests.progressText = SceneBuilder.Child(quests.questUI.transform, "progress").AddComponent<Text>();
            quests.rewardBtnGO = SceneBuilder.Child(quests.questUI.transform, "rewardBtn");
            quests.rewardBtnGO.AddComponent<Button>().onClick.AddListener(quests.ReceiveReward);

            var tutorialText = scene.Get<TutorialTextUIcontroller>();
            tutorialText.tutorialTextUI = AchievementWindow(tutorialText.transform, "tutorialTextUI");
            tutorialText.tutorialText = SceneBuilder.Child(tutorialText.tutorialTextUI.transform, "text").AddComponent<Text>();

            var animalBook = scene.Get<AnimalBookUIController>();
            animalBook.animalBookUI = AchievementWindow(animalBook.transform, "animalBookUI");
            animalBook.slotParent = SceneBuilder.Child(animalBook.animalBookUI.transform, "slots").transform;
            animalBook.pageText = SceneBuilder.Child(animalBook.animalBookUI.transform, "page").AddComponent<Text>();
            animalBook.leftBtn = SceneBuilder.Child(animalBook.animalBookUI.transform, "leftBtn");
            animalBook.rightBtn = SceneBuilder.Child(animalBook.animalBookUI.transform, "rightBtn");
            ScriptableObjectSpriteList portraits = AchievementSprites(animals);
            animalBook.animalSlotPrefab = Engine.Asset(() =>
            {
                var go = new GameObject("animalSlot");
                var slot = go.AddComponent<AnimalBookThumnailSlot>();
                slot.portrait = SceneBuilder.Child(go.transform, "portrait").AddComponent<Image>();
                slot.animalPortraitList = portraits;
                slot.button = slot.portrait.gameObject.AddComponent<Button>();
                var cards = SceneBuilder.Child(go.transform, "cards").AddComponent<CounterSliderUI>();
                cards.countNum = SceneBuilder.Child(cards.transform, "count").AddComponent<Text>();
                cards.gauge_red = SceneBuilder.Child(cards.transform, "gauge_red").AddComponent<Image>();
                cards.gauge_green = SceneBuilder.Child(cards.transform, "gauge_green").AddComponent<Image>();
                go.AddComponent<AnimalBookInviteCardSlot>().counterSliderUI = cards;
                return go;
            });

            var envBook = scene.Get<EnvObjectBookUIController>();
            envBook.envObjectBookUI = AchievementWindow(envBook.transform, "envObjectBookUI");
            envBook.slotParent = SceneBuilder.Child(envBook.envObjectBookUI.transform, "slots").transform;
            envBook.envObjectSpriteList = AchievementSprites(new System.Collections.Generic.List<string>(tables.envObjectTable.Keys).ToArray());
            envBook.envObjectSlotPrefab = Engine.Asset(() =>
            {
                var go = new GameObject("envObjectSlot");
                go.AddComponent<Image>();
                go.AddComponent<Button>();
                SceneBuilder.Child(go.transform, "price").AddComponent<Text>();
                return go;
            });

            var guideBook = scene.Get<GuidBookUIController>();
            guideBook.guideBookUI = AchievementWindow(guideBook.transform, "guideBookUI");
            guideBook.pageText = SceneBuilder.Child(guideBook.guideBookUI.transform, "page").AddComponent<Text>();
            guideBook.pageNumText = SceneBuilder.Child(guideBook.guideBookUI.transform, "pageNum").AddComponent<Text>();
            guideBook.leftBtn = SceneBuilder.Child(guideBook.guideBookUI.transform, "leftBtn");
            guideBook.rightBtn = SceneBuilder.Child(guideBook.guideBookUI.transform, "rightBtn");
        }

        /// <summary>A window under parent, closed until the code opens it.</summary>
        static GameObject AchievementWindow(Transform parent, string name)
        {
            GameObject window = SceneBuilder.Child(parent, name);
            window.SetActive(false);
            return window;
        }

        /// <summary>A sprite list holding a blank sprite for each name.</summary>
        static ScriptableObjectSpriteList AchievementSprites(string[] names)
        {
            var list = ScriptableObject.CreateInstance<ScriptableObjectSpriteList>();
            list.spriteList = new System.Collections.Generic.List<Sprite>();
            foreach (string name in names)
                list.spriteList.Add(new Sprite { name = name });
            return list;
        }
    }
}
