/*
 * Builds the schedule screen, the month banner, the explore screens and the move-next and skip
 * prompts by filling fields on the scene's controllers. It also registers the graduation ceremony
 * builder and adds a trophy slot to the reward box's TrophyGO, which must already exist. The
 * schedule has one contest slot per ScheduleUI.SCHEDULE_CONTESTS entry, each with its own ticket
 * and ad link, so those three arrays share length and order. Windows and prompts come from
 * SchedulePanel and start hidden, while the field and graduate prefabs are built through
 * Engine.Asset.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>The calendar and its month banner, the schedule screen with its tickets (and their ad links) and
    /// graduation button, the explore screens (fields, lock popup, the exploring popup with its two animal slots),
    /// the skip and "tap to continue" prompts; the graduation ceremony `Contest/graduation` and its trophy screen.</summary>
    public static partial class MainScene
    {
        static partial void Schedule(SceneBuilder scene)
        {
            ScheduleUI schedule = scene.Get<ScheduleUI>();
            // The schedule screen starts hidden, and all the screen's parts below hang under it.
            schedule.scheduleUI = SchedulePanel(schedule.transform, "scheduleUI");
            Transform screen = schedule.scheduleUI.transform;
            schedule.monthText = SceneBuilder.Child<Text>(screen, "monthText");
            // The explore ticket gets its ad link right away, on the ticket's own object.
            schedule.exploreTicketUI = ScheduleTicketUI(screen, "exploreTicketUI");
            schedule.exploreAdsLink = ScheduleAdsLink(schedule.exploreTicketUI);
            schedule.contestSlots = ScheduleUI.SCHEDULE_CONTESTS.Select(c => ScheduleContestSlot(screen, c.ToString())).ToArray();
            schedule.contestTicketUIs = schedule.contestSlots.Select(s => ScheduleTicketUI(s.transform, "ticketUI")).ToArray();
            schedule.contestAdsLinks = schedule.contestTicketUIs.Select(ScheduleAdsLink).ToArray();
            schedule.moveNextMonthTicketUI = ScheduleTicketUI(screen, "moveNextMonthTicketUI");
            schedule.graduationBtn = SceneBuilder.Child<Button>(screen, "graduationBtn");
            // Registers the builder method itself under Contest/graduation.
            Resources.Register("Contest/graduation", ScheduleGraduationCeremony);
            // The reward popup (built by the shop's part) shows the graduate's trophy in TrophyGO.
            ScheduleTrophySlot(scene.Get<RewardBoxRenderUIController>().TrophyGO.transform);

            CenterTextUIcontroller banner = scene.Get<CenterTextUIcontroller>();
            banner.centerTextUI = SchedulePanel(banner.transform, "centerTextUI");
            // The CanvasGroup sits on the banner panel.
            banner.centerTextUICanvasGroup = banner.centerTextUI.AddComponent<CanvasGroup>();
            banner.seasonText = SceneBuilder.Child<Text>(banner.centerTextUI.transform, "seasonText");
            banner.monthImage = SceneBuilder.Child<Image>(banner.centerTextUI.transform, "monthImage");
            banner.monthText = SceneBuilder.Child<Text>(banner.centerTextUI.transform, "monthText");
            // Sticker names are "seasonSticker_" plus every SeasonType name, with no Take(4) limit
            // as on the garden ground.
            banner.seasonSticker = SceneBuilder.Sprites(Enum.GetNames(typeof(SeasonType)).Select(s => "seasonSticker_" + s));

            ExploreSelectUIController select = scene.Get<ExploreSelectUIController>();
            select.SelectWindowUI = SchedulePanel(select.transform, "SelectWindowUI");
            select.ExploreSlotParent = SceneBuilder.Child<RectTransform>(select.SelectWindowUI.transform, "ExploreSlotParent");
            // Four empty placeholders, field1 to field4, under ExploreSlotParent.
            for (int i = 0; i < 4; i++) SceneBuilder.Child<RectTransform>(select.ExploreSlotParent, "field" + (i + 1));
            select.ExploreSlotPrefab = Engine.Asset(ScheduleExploreSlotPrefab);
            select.LockPopupUI = SchedulePanel(select.transform, "LockPopupUI");
            select.graduationTier = SceneBuilder.Child<Text>(select.LockPopupUI.transform, "graduationTier");
            select.descriptionText = SceneBuilder.Child<Text>(select.LockPopupUI.transform, "descriptionText");
            select.GraduatedAnimalList = SceneBuilder.Child<RectTransform>(select.LockPopupUI.transform, "GraduatedAnimalList");
            select.GraduatedAnimalPrefab = Engine.Asset(ScheduleGraduatedAnimalPrefab);

            // The contests part fills the contest levels of this window.
            ExploreAndContestSelectUIController levels = scene.Get<ExploreAndContestSelectUIController>();
            // Each of these is created only when still null, so a value already set by the
            // contests part is kept.
            if (levels.SelectWindowUI == null) levels.SelectWindowUI = SchedulePanel(levels.transform, "SelectWindowUI");
            if (levels.SelectSlotParent == null) levels.SelectSlotParent = SceneBuilder.Child<RectTransform>(levels.SelectWindowUI.transform, "SelectSlotParent");

            ExplorePopupUIController explore = scene.Get<ExplorePopupUIController>();
            explore.exploreUI = SchedulePanel(explore.transform, "exploreUI");
            explore.fieldNameText = SceneBuilder.Child<Text>(explore.exploreUI.transform, "fieldNameText");
            explore.moveNextGuide = SchedulePanel(explore.exploreUI.transform, "moveNextGuide");
            // The exploring popup has two animal slots: the explorer and the animal found.
            explore.explorerSlot = ScheduleAnimalSlot(explore.exploreUI.transform, "explorerSlot");
            explore.foundAnimalSlot = ScheduleAnimalSlot(explore.exploreUI.transform, "foundAnimalSlot");

            MoveNextUIController moveNext = scene.Get<MoveNextUIController>();
            moveNext.moveNextUI = SchedulePanel(moveNext.transform, "moveNextUI");

            SkipUIController skip = scene.Get<SkipUIController>();
            skip.skipUI = SchedulePanel(skip.transform, "skipUI");
            // The skip button lives inside the hidden skipUI.
            skip.skipBtn = SceneBuilder.Child<Button>(skip.skipUI.transform, "skipBtn");
        }

        /// <summary>The ceremony that the contest scene shows for a graduation; its button ends it as a contest ends.</summary>
        static GameObject ScheduleGraduationCeremony()
        {
            GameObject go = new GameObject("graduation");
            // ContestUIController.instance is read when the button is tapped, not when the
            // ceremony is built.
            SceneBuilder.Child<Button>(go.transform, "endBtn").onClick.AddListener(() => ContestUIController.instance.returnToMain());
            return go;
        }

        static void ScheduleTrophySlot(Transform parent)
        {
            // The trophy image and its GrayImageUI share one object; sprite names are "trophy_"
            // plus each AnimalType name.
            TrophySlot trophy = SceneBuilder.Child<TrophySlot>(parent, "trophy");
            trophy.trophyImage = SceneBuilder.Child<Image>(trophy.transform, "trophyImage");
            trophy.trophyGrayImage = trophy.trophyImage.gameObject.AddComponent<GrayImageUI>();
            trophy.graduateNumText = SceneBuilder.Child<Text>(trophy.transform, "graduateNum");
            trophy.trophySpriteList = SceneBuilder.Sprites(Enum.GetNames(typeof(AnimalType)).Select(a => "trophy_" + a));
        }

        /// <summary>A child of parent that starts hidden (a window or a prompt).</summary>
        static GameObject SchedulePanel(Transform parent, string name)
        {
            // Returns the child already inactive.
            GameObject go = SceneBuilder.Child(parent, name);
            go.SetActive(false);
            return go;
        }

        /// <summary>A ticket: its button, count, timer, and the gauge shown while it cannot be used; the icon greys.</summary>
        static TicketUI ScheduleTicketUI(Transform parent, string name)
        {
            // grayImages holds one entry, the main icon's GrayImageUI; remainGauge sits inside
            // gaugeObject.
            TicketUI ticket = SceneBuilder.Child<TicketUI>(parent, name);
            ticket.btn = SceneBuilder.Child<Button>(ticket.transform, "btn");
            ticket.mainIcon = SceneBuilder.Child<Image>(ticket.transform, "mainIcon");
            ticket.grayImages = new[] { ticket.mainIcon.gameObject.AddComponent<GrayImageUI>() };
            ticket.remainTicket = SceneBuilder.Child<Text>(ticket.transform, "remainTicket");
            ticket.remainTime = SceneBuilder.Child<Text>(ticket.transform, "remainTime");
            ticket.gaugeObject = SceneBuilder.Child(ticket.transform, "gaugeObject");
            ticket.remainGauge = SceneBuilder.Child<Image>(ticket.gaugeObject.transform, "remainGauge");
            return ticket;
        }

        /// <summary>The ad ticket offered beside a free ticket once that runs out.</summary>
        static AdsTicketLink ScheduleAdsLink(TicketUI origin)
        {
            // The link component goes on the origin ticket's own object, and the ad ticket is a
            // full TicketUI nested in a hidden adsLink child.
            AdsTicketLink link = origin.gameObject.AddComponent<AdsTicketLink>();
            link.originTicketUI = origin;
            link.adsLink = SchedulePanel(origin.transform, "adsLink");
            link.adsTicketUI = ScheduleTicketUI(link.adsLink.transform, "adsTicketUI");
            return link;
        }

        static ContestScheduleSlot ScheduleContestSlot(Transform parent, string contest)
        {
            ContestScheduleSlot slot = SceneBuilder.Child<ContestScheduleSlot>(parent, contest + "Slot");
            // Every slot gets the sprite lists for all contests, "stat_" and "Contest_" plus each
            // contest name, not only for its own contest.
            slot.statSpriteList = SceneBuilder.Sprites(ScheduleUI.SCHEDULE_CONTESTS.Select(c => "stat_" + c));
            slot.contestBGSprightList = SceneBuilder.Sprites(ScheduleUI.SCHEDULE_CONTESTS.Select(c => "Contest_" + c));
            slot.ContestBG = slot.gameObject.AddComponent<Image>();
            slot.contestIconImage = SceneBuilder.Child<Image>(slot.transform, "contestIconImage");
            slot.title = SceneBuilder.Child<Text>(slot.transform, "title");
            // Off until Set gives it the contest's menu key; a tap on its cover tells the player why.
            slot.tutorialLock = slot.gameObject.AddComponent<TutorialLock>();
            // The lock cover is a child with a button that calls the same TutorialLock's
            // OnClickLocked.
            slot.tutorialLock.enabled = false;
            slot.tutorialLock.lockGO = SceneBuilder.Child(slot.transform, "lock");
            slot.tutorialLock.lockGO.AddComponent<Button>().onClick.AddListener(slot.tutorialLock.OnClickLocked);
            return slot;
        }

        /// <summary>A field of the explore screen: its info (name, gold, tier, the tier's animals in three places),
        /// or "coming soon"; the button art greys when the field is locked.</summary>
        static GameObject ScheduleExploreSlotPrefab()
        {
            GameObject go = new GameObject("ExploreSlot");
            go.AddComponent<RectTransform>();
            ExploreSlot slot = go.AddComponent<ExploreSlot>();
            // The button image and the GrayImageUI share the root object.
            slot.btnImage = go.AddComponent<Image>();
            slot.lockGreyImages = new[] { go.AddComponent<GrayImageUI>() };
            // Range(1, 4) yields 1 to 4, so the names run from exploreField_1_btn to
            // exploreField_4_btn.
            slot.exploreFieldBtnList = SceneBuilder.Sprites(Enumerable.Range(1, 4).Select(i => "exploreField_" + i + "_btn"));
            slot.infoGO = SceneBuilder.Child(go.transform, "info");
            slot.title = SceneBuilder.Child<Text>(slot.infoGO.transform, "title");
            slot.gold = SceneBuilder.Child<Text>(slot.infoGO.transform, "gold");
            slot.tier = SceneBuilder.Child<Text>(slot.infoGO.transform, "tier");
            slot.AnimalThumnailSlotParent = SceneBuilder.Child<RectTransform>(slot.infoGO.transform, "animals");
            // Three placeholders, animal0 to animal2.
            for (int i = 0; i < 3; i++) SceneBuilder.Child<RectTransform>(slot.AnimalThumnailSlotParent, "animal" + i);
            // The thumbnail prefab puts its portrait Image and Button on the same object and uses
            // AnimalType names for its sprites.
            slot.AnimalThumnailSlotPrefab = Engine.Asset(() =>
            {
                GameObject thumb = new GameObject("AnimalThumnail");
                thumb.AddComponent<RectTransform>();
                AnimalBookThumnailSlot t = thumb.AddComponent<AnimalBookThumnailSlot>();
                t.portrait = thumb.AddComponent<Image>();
                t.button = thumb.AddComponent<Button>();
                t.animalPortraitList = SceneBuilder.Sprites(Enum.GetNames(typeof(AnimalType)));
                return thumb;
            });
            // comingSoon is a sibling of info, not inside it.
            slot.comingSoon = SceneBuilder.Child(go.transform, "comingSoon");
            return go;
        }

        /// <summary>A graduate shown in the lock popup of a field: level, name and picture, or an empty place.</summary>
        static GameObject ScheduleGraduatedAnimalPrefab()
        {
            GameObject go = new GameObject("GraduatedAnimal");
            go.AddComponent<RectTransform>();
            ExploreLockAnimalSlot slot = go.AddComponent<ExploreLockAnimalSlot>();
            // The main child holds level, name and picture; the empty child sits beside it.
            slot.mainSlot = SceneBuilder.Child(go.transform, "main");
            slot.level = SceneBuilder.Child<Text>(slot.mainSlot.transform, "level");
            slot.animalName = SceneBuilder.Child<Text>(slot.mainSlot.transform, "animalName");
            slot.thumnail = SceneBuilder.Child<Image>(slot.mainSlot.transform, "thumnail");
            slot.animalThumnailSpriteList = SceneBuilder.Sprites(Enum.GetNames(typeof(AnimalType)));
            slot.emptySlot = SceneBuilder.Child(go.transform, "empty");
            return go;
        }

        /// <summary>Where an animal of the exploring popup stands, with its talk balloon.</summary>
        static ExploreAnimalSlot ScheduleAnimalSlot(Transform parent, string name)
        {
            ExploreAnimalSlot slot = SceneBuilder.Child<ExploreAnimalSlot>(parent, name);
            // The balloon is a child of the slot, and its text is inside the balloon.
            slot.animalSpawnTransform = SceneBuilder.Child(slot.transform, "animalSpawn").transform;
            slot.animalTalkBalloon = SceneBuilder.Child(slot.transform, "animalTalkBalloon");
            slot.animalTalkBalloonText = SceneBuilder.Child<Text>(slot.animalTalkBalloon.transform, "text");
            return slot;
        }
    }
}
