/*
 * Builds the shop-related UI and prefabs of the main scene in code: the reward popup, the shop
 * screen, the costume shop, the screenshot screen, the daily reward panel and the costume slots
 * used by the animal info. Shop fetches each controller from the scene builder and passes it to a
 * ShopBuild method, which creates children under the controller's object and assigns them to its
 * fields. Prefabs are made by Prefab, which builds a one-behaviour SceneBuilder, runs a setup
 * callback for the fields that need real content, and lets Fill give every other empty field a
 * blank child. Sprite and prefab lists are built from name arrays or enum names, one entry per
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Start
{
    /// <summary>The shop part of the main scene: the reward popup, the shop and its slots, the costume shop and its
    /// popups, the screenshot frame and sticker, the daily reward and the costume slots of the animal info.</summary>
    public static partial class MainScene
    {
        static partial void Shop(SceneBuilder scene)
        {
            // Find returns an existing object named UI if one is there, so this adds the root only
            // when no earlier part has made one.
            if (GameObject.Find("UI") == null)
                new GameObject("UI").AddComponent<CanvasGroup>(); // the UI root whose CanvasGroup purchase slots block
            ShopBuild.RewardPopup(scene.Get<RewardBoxRenderUIController>());
            ShopBuild.ShopScreen(scene.Get<ShopUIController>());
            ShopBuild.CostumeShop(scene.Get<CostumeShopUIController>());
            ShopBuild.ScreenShot();
            DailyRewardManager daily = scene.Get<DailyRewardManager>();
            // The panel starts inactive, so the day text and receive button under it stay hidden
            // until the panel is shown.
            daily.dailyRewardUI = ShopBuild.Child(daily.transform, "dailyRewardUI", false);
            daily.dayText = ShopBuild.Comp<Text>(daily.dailyRewardUI.transform, "dayText");
            Button receive = ShopBuild.Comp<Button>(daily.dailyRewardUI.transform, "receiveBtn");
            receive.onClick.AddListener(daily.ReceiveDailyReward);
            // The button's component and its GameObject are stored separately, so the manager gets
            // both the click target and the object it can show or hide.
            daily.receiveBtnGO = receive.gameObject;
            AnimalInfoUIController info = scene.Get<AnimalInfoUIController>();
            // The costume slots of the animal info are the shop's: its part prefabs, set sprites and buttons.
            info.costumePartSlotUIPrefab = ShopBuild.CostumePartSlot();
            // CostumeSetSlot builds a new prefab on every call, so these two fields receive two
            // separate prefabs with identical contents.
            info.animalInfo_costumeSetPrefab = ShopBuild.CostumeSetSlot();
            info.costumeSetShopSlotPrefab = ShopBuild.CostumeSetSlot();
            // The set list shows in the set-select popup, which hides the info panel when it opens.
            info.costumeSetListParentTransform.SetParent(info.SelectCostumeSetPopup.transform);
        }
    }

    /// <summary>Builders for the shop part's objects and prefabs.</summary>
    static class ShopBuild
    {
        /// <summary>
        /// Names of the costume-part prefabs that CostumePartList builds, in list order.
        /// </summary>
        static readonly string[] costumeParts = { "pirateHat", "pirateCape", "flowerCrown" };
        /// <summary>
        /// Names for the shop sprite lists; SceneBuilder.Sprites turns each name into one blank
        /// sprite in this order.
        /// </summary>
        static readonly string[] shopItems =
        {
            "startpackage", "teacherpackage", "cardPack_normal", "cardPack_teacher", "gem_s", "gold_s", "sandglass_s",
            "costumeBox_pirate", "add_exploreTicket", "add_contestTicket", "freePass",
            "gold_m", "gold_l", "gold_xl", "gem_m", "gem_l", "gem_xl",
        };

        /// <summary>
        /// Unlike SceneBuilder.Child, this adds a RectTransform and sets the active state; passing
        /// null as parent makes a root object.
        /// </summary>
        public static GameObject Child(Transform parent, string name, bool active = true)
        {
            GameObject go = SceneBuilder.Child(parent, name);
            go.AddComponent<RectTransform>();
            go.SetActive(active);
            return go;
        }

        /// <summary>As Child, holding a new T too.</summary>
        public static T Comp<T>(Transform parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }

        /// <summary>A prefab holding a T: setup sets what the code needs beyond blanks, then its other empty fields get
        /// blank children, as in the scene.</summary>
        static GameObject Prefab<T>(string name, Action<T> setup) where T : MonoBehaviour
        {
            // The builder is private to this prefab, so Fill sees only T itself: a field of
            // another game type finds no match and stays null, while engine-type fields get child
            // placeholders.
            return Engine.Asset(() =>
            {
                var builder = new SceneBuilder().Add(typeof(T));
                T c = builder.Get<T>();
                // The builder names the object after the type; renaming it gives the prefab the
                // name passed in, for example "purchaseSlot" instead of the class name.
                c.gameObject.name = name;
                c.gameObject.AddComponent<RectTransform>();
                // setup runs before Fill, so what it assigns is no longer null and Fill leaves it
                // alone.
                setup(c);
                builder.Fill();
                return c.gameObject;
            });
        }

        static ScriptableObjectSpriteList Portraits()
        {
            // Enum.GetNames returns the names sorted by enum value, so the portrait list has one
            // blank sprite per AnimalType in that order; every call builds a new list.
            return SceneBuilder.Sprites(Enum.GetNames(typeof(AnimalType)));
        }

        /// <summary>One prefab per costume part, named after it, whose CostumePartUI tints one image.</summary>
        static ScriptableObjectGameObjectList CostumePartList()
        {
            // Every call builds a new list with new part prefabs, so each caller gets parts of its
            // own.
            var list = ScriptableObject.CreateInstance<ScriptableObjectGameObjectList>();
            // For "pirateHat", "pirateCape" and "flowerCrown" this yields three prefabs, each
            // holding a CostumePartUI whose ColorPart array contains one Image child named color.
            List<GameObject> parts = costumeParts.Select(part => Prefab<CostumePartUI>(part, c =>
                c.ColorPart = new[] { Comp<Image>(c.transform, "color") })).ToList();
            // GameObjectList is a non-public instance field, so it is set through reflection; if
            // the field is renamed, GetField returns null and SetValue throws.
            typeof(ScriptableObjectGameObjectList).GetField("GameObjectList", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(list, parts);
            return list;
        }

        public static void RewardPopup(RewardBoxRenderUIController r)
        {
            // Everything below is built under this inactive panel, so the whole popup stays hidden
            // until the panel is activated.
            r.CardResultUI = Child(r.transform, "CardResultUI", false);
            Transform ui = r.CardResultUI.transform;
            r.DrawRewardGO = Child(ui, "DrawRewardGO");
            // Several entries are created through Comp<Image> but stored as their GameObject,
            // which gives the object an Image while the field holds the object itself.
            r.PacakgeGO = Comp<Image>(ui, "PacakgeGO").gameObject;
            r.CardGO = Child(ui, "CardGO");
            r.animalPortrait_card = Comp<Image>(r.CardGO.transform, "animalPortrait");
            r.SpecialInviteGO = Child(ui, "SpecialInviteGO");
            r.animalPortrait_specialInviteCard = Comp<Image>(r.SpecialInviteGO.transform, "animalPortrait");
            r.specialInviteAnimalName = Comp<Text>(r.SpecialInviteGO.transform, "animalName");
            r.ItemsGO = Comp<Image>(ui, "ItemsGO").gameObject;
            r.goldGO = Comp<Image>(ui, "goldGO").gameObject;
            r.accountExpGO = Child(ui, "accountExpGO");
            r.candyGO = Child(ui, "candyGO");
            r.SandGlassGO = Child(ui, "SandGlassGO");
            r.GemGO = Comp<Image>(ui, "GemGO").gameObject;
            r.CostumePartsGO = Child(ui, "CostumePartsGO");
            // Costume part pieces are placed under the parts child of CostumePartsGO rather than
            // directly under the popup.
            r.CostumePartParentTransform = Child(r.CostumePartsGO.transform, "parts").transform;
            r.AnimalPortrateGO = Child(ui, "AnimalPortrateGO");
            r.AnimalImage = Comp<Image>(r.AnimalPortrateGO.transform, "AnimalImage");
            r.TrophyGO = Child(ui, "TrophyGO");
            r.descriptionText = Comp<Text>(ui, "descriptionText");
            r.amount = Comp<Text>(ui, "amount");
            r.animalPortraitList = Portraits();
            // The environment-object and item lists are empty, so they hold no sprites at all,
            // while shopItemList holds one per shopItems name.
            r.envObjectSpriteList = SceneBuilder.Sprites(new string[0]);
            r.itemSpriteList = SceneBuilder.Sprites(new string[0]);
            r.shopItemList = SceneBuilder.Sprites(shopItems);
            r.costumePartsGOList = CostumePartList();
        }

        /// <summary>
        /// The shop panel starts hidden; its slot and ticket prefabs are built once here and are
        /// not parented to the panel.
        /// </summary>
        public static void ShopScreen(ShopUIController s)
        {
            s.shopUI = Child(s.transform, "shopUI", false);
            s.itemListParent = Child(s.shopUI.transform, "itemListParent").transform;
            s.purchaseSlotPrefab = PurchaseSlot();
            s.adsTicketPrefab = Ticket("adsTicket");
        }

        /// <summary>A shop slot: its buy button carries the (disabled) IAP button that in-app items switch on.</summary>
        static GameObject PurchaseSlot()
        {
            // The card parents, animal slot prefab and lock object are parts of the slot that
            // setup builds itself; any other empty field is left to Fill.
            return Prefab<purchaseSlotUI>("purchaseSlot", p =>
            {
                p.buyBtn = Comp<Button>(p.transform, "buyBtn");
                p.iapButton = p.buyBtn.gameObject.AddComponent<IAPButton>();
                // The IAP button exists on every slot but starts disabled.
                p.iapButton.enabled = false;
                p.itemIcon = Comp<Image>(p.transform, "itemIcon");
                p.itemIcon.gameObject.AddComponent<GrayImageUI>();
                p.itemIconList = SceneBuilder.Sprites(shopItems);
                p.specialOfferIconList = SceneBuilder.Sprites(shopItems);
                p.resourceIconList = SceneBuilder.Sprites(Enum.GetNames(typeof(ResourceType)));
                p.cardParents = Child(p.transform, "cardParents");
                p.cardParent_0 = Child(p.cardParents.transform, "cardParent_0").transform;
                p.cardParent_1 = Child(p.cardParents.transform, "cardParent_1").transform;
                p.cardParent_2 = Child(p.cardParents.transform, "cardParent_2").transform;
                p.animalSlotPrefab = Prefab<AnimalBookThumnailSlot>("animalSlot", a => a.animalPortraitList = Portraits());
                // The lock object is created inactive, so slots start unlocked-looking until
                // something shows it.
                p.LockGO = Child(p.transform, "LockGO", false);
            });
        }

        /// <summary>A ticket button (ads, free costume): the button greys while the ticket waits.</summary>
        static GameObject Ticket(string name)
        {
            return Prefab<TicketUI>(name, t =>
            {
                t.btn = Comp<Button>(t.transform, "btn");
                t.mainIcon = Comp<Image>(t.transform, "mainIcon");
                // The array holds one GrayImageUI, on the main icon's own object.
                t.grayImages = new[] { t.mainIcon.gameObject.AddComponent<GrayImageUI>() };
            });
        }

        public static GameObject CostumePartSlot()
        {
            return Prefab<CostumePartSlotUI>("costumePartSlot", c =>
            {
                // Each part slot gets its own part-prefab list and a stat-icon list with one blank
                // sprite per SkillType name.
                c.costumePartsGOList = CostumePartList();
                c.statIconList = SceneBuilder.Sprites(Enum.GetNames(typeof(SkillType)));
                c.statBonusGO = Child(c.transform, "statBonus");
                c.statImage = Comp<Image>(c.statBonusGO.transform, "statImage");
                c.bonusStatText = Comp<Text>(c.statBonusGO.transform, "bonusStatText");
                c.actionBtn = Comp<Button>(c.transform, "actionBtn");
                // As in the reward popup, the action button's component and its GameObject go into
                // separate fields.
                c.actionBtnGO = c.actionBtn.gameObject;
            });
        }

        public static GameObject CostumeSetSlot()
        {
            return Prefab<CostumeSetSlotUI>("costumeSetSlot", c =>
            {
                // A set slot nests a full part-slot prefab of its own, so each set slot prefab
                // carries a separate copy of the part lists.
                c.costumePartSlotUIPrefab = CostumePartSlot();
                c.costumeSetImageSpriteList = SceneBuilder.Sprites(new[] { "pirateSet", "flowerSet" });
                c.actionBtn = Comp<Button>(c.transform, "actionBtn");
                c.actionBtnGO = c.actionBtn.gameObject;
            });
        }

        /// <summary>The screenshot screen, on a canvas at the screen's resolution: the shot under a frame whose handles
        /// move the shot and size the frame (the slider scales the shot), a sticker whose handles move, rotate and size
        /// it (the slider scales it, the close button deletes it), and the share button.</summary>
        public static void ScreenShot()
        {
            // The screenshot screen is a root object with its own Canvas, not a child of any
            // controller.
            GameObject ui = Child(null, "screenShotUI");
            ui.AddComponent<Canvas>();
            // Screen.width and Screen.height are read once at build time; for 1920×1080 the
            // reference resolution is (1920, 1080) and the centre is (960, 540).
            ui.AddComponent<CanvasScaler>().referenceResolution = new Vector2(Screen.width, Screen.height);
            Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
            // The shot is sized to the whole screen, while the frame is a fixed 800×600 at the
            // same centre.
            RectTransform shot = Rect(ui.transform, "screenShot", centre, new Vector2(Screen.width, Screen.height));
            RectTransform frame = Rect(ui.transform, "frame_basic", centre, new Vector2(800, 600));
            GameObject frameControls = Controls(frame);
            FrameManufulateUI f = frameControls.AddComponent<FrameManufulateUI>();
            f.baseScreenShotRectTrans = shot;
            f.frameRectTrans = frame;
            f.fadeUI = Fade(frameControls);
            f.DragMoveReceiver = Handle(frameControls.transform, "move", Vector2.zero);
            // The size handle sits at (400, 300), half of the frame's 800×600 size.
            f.DragSizeReceiver = Handle(frameControls.transform, "size", new Vector2(400, 300));
            f.slider = Comp<Slider>(frameControls.transform, "slider");

            // The heart sticker is 100×100 at (600, 400); its size handle at (50, 50) is half its
            // size, and its rotate handle at (100, 0) is a full width to the right.
            RectTransform sticker = Rect(ui.transform, "sticker_heart", new Vector2(600, 400), new Vector2(100, 100));
            GameObject stickerControls = Controls(sticker);
            ManufulateUI m = stickerControls.AddComponent<ManufulateUI>();
            m.fadeUI = Fade(stickerControls);
            m.DragMoveReceiver = Handle(stickerControls.transform, "move", Vector2.zero);
            m.DragRotateReceiver = Handle(stickerControls.transform, "rotate", new Vector2(100, 0));
            m.DragSizeReceiver = Handle(stickerControls.transform, "size", new Vector2(50, 50));
            m.slider = Comp<Slider>(stickerControls.transform, "slider");
            m.closeBtn = Comp<Button>(stickerControls.transform, "closeBtn");

            // PlatformScreenshot sits on the screen's root, and the share button calls its
            // ShareScreenShot.
            PlatformScreenshot share = ui.AddComponent<PlatformScreenshot>();
            Comp<Button>(ui.transform, "shareBtn").onClick.AddListener(share.ShareScreenShot);
        }

        static RectTransform Rect(Transform parent, string name, Vector2 at, Vector2 size)
        {
            // Comp<Image> goes through Child, which has already added the RectTransform, so
            // GetComponent returns that one.
            RectTransform rect = Comp<Image>(parent, name).GetComponent<RectTransform>();
            rect.anchoredPosition = at;
            rect.sizeDelta = size;
            return rect;
        }

        /// <summary>The handles' holder, at its target's centre.</summary>
        static GameObject Controls(Transform target)
        {
            GameObject go = Child(target, "controls");
            // Zeroing the local position puts the handle holder at its target's origin, so handle
            // positions are offsets from the target.
            go.transform.localPosition = Vector3.zero;
            return go;
        }

        static DragReceiver Handle(Transform parent, string name, Vector2 at)
        {
            // Each handle is a 40×40 image carrying a DragReceiver, and the manipulation component
            // stores it in one of its drag fields.
            return Rect(parent, name, at, new Vector2(40, 40)).gameObject.AddComponent<DragReceiver>();
        }

        static FadeUI Fade(GameObject go)
        {
            FadeUI fade = go.AddComponent<FadeUI>();
            // The fade component gets a CanvasGroup on the same object.
            fade.canvasGroup = go.AddComponent<CanvasGroup>();
            return fade;
        }

        public static void CostumeShop(CostumeShopUIController c)
        {
            // The shop and the NPC dialog are separate hidden panels under the controller; the buy
            // panel below is also hidden.
            c.costumeShopUI = Child(c.transform, "costumeShopUI", false);
            c.npcDialogUI = Child(c.transform, "npcDialogUI", false);
            c.costumeBookPannel = Child(c.costumeShopUI.transform, "costumeBookPannel");
            c.costumeSetListParentTransform = Child(c.costumeBookPannel.transform, "list").transform;
            c.costumeBuyPannel = Child(c.costumeShopUI.transform, "costumeBuyPannel", false);
            c.costumeBuyListParentTransform = Child(c.costumeBuyPannel.transform, "list").transform;
            c.costumeSetSlotPrefab = CostumeSetSlot();
            // The select-popup item prefab is the very same object as the set slot prefab, not a
            // second copy.
            c.costumeItemSlot_SeleltPopupPrefab = c.costumeSetSlotPrefab;
            c.freeCostumeItemPrefab = Ticket("freeCostume");
            c.costumeShopItemPrefab = PurchaseSlot();
            // The setup is empty, so Fill supplies all of the button's empty fields.
            c.customMadeCostumeItemPrefab = Prefab<Button>("customMadeCostume", b => { });
            c.tabMenuTransform = Child(c.costumeShopUI.transform, "tabMenu").transform;
            c.tabMenuTransform.gameObject.AddComponent<ToggleGroup>();
            // The ToggleGroup and TabUI share the tab menu's object.
            c.itemTypeTabUI = c.tabMenuTransform.gameObject.AddComponent<TabUI>();
            c.tabMenuPrefab = Engine.Asset(() =>
            {
                GameObject tab = new GameObject("tab");
                tab.AddComponent<Toggle>();
                Comp<Image>(tab.transform, "thumbnail");
                Comp<Text>(tab.transform, "label");
                return tab;
            });
            c.costuemTabTypeSpriteDic = SceneBuilder.Sprites(Enum.GetNames(typeof(CostumeShopTabType)));
            // These factories make root objects (null parent) carrying only a RectTransform.
            c.tabNoticeAlamPrefab = Engine.Asset(() => Child(null, "tabNoticeAlam"));
            c.dialogText = Comp<Text>(c.npcDialogUI.transform, "dialogText");
            c.NPC_root = Child(c.npcDialogUI.transform, "NPC_root").transform;
            c.NPCtouchArea = Comp<Button>(c.npcDialogUI.transform, "NPCtouchArea");
            c.NPC_talk = Engine.Asset(() => Child(null, "NPC_talk"));
            c.NPC_idle = Engine.Asset(() => Child(null, "NPC_idle"));
            c.NPC_shocked = Engine.Asset(() => Child(null, "NPC_shocked"));

            c.customCostume_InvenPopup = Child(c.transform, "customCostume_InvenPopup", false);
            c.customCostume_InvenPopup_list = Child(c.customCostume_InvenPopup.transform, "list").transform;
            c.customCostume_InvenPopup_list.gameObject.AddComponent<MultyTabUI>();
            c.currentSelectedCostumeNum = Comp<Text>(c.customCostume_InvenPopup.transform, "currentSelectedCostumeNum");
            // The finish button's Button, GrayImageUI and Image all live on the
            // GrayDisableButton's own object, and the button and gray-image fields point at those
            // components.
            c.SelectFinishBtn = Comp<GrayDisableButton>(c.customCostume_InvenPopup.transform, "SelectFinishBtn");
            c.SelectFinishBtn.button = c.SelectFinishBtn.gameObject.AddComponent<Button>();
            c.SelectFinishBtn.grayImages = new[] { c.SelectFinishBtn.gameObject.AddComponent<GrayImageUI>() };
            c.SelectFinishBtn.gameObject.AddComponent<Image>();
            c.customCostume_InvenPopup_itemSlot_Prefab = Prefab<InventoryItemSlotUI>("costumePartItem", i =>
            {
                i.costumePartsGOList = CostumePartList();
                // Each inventory item gets its own part list, plus a Toggle on its own object.
                i.gameObject.AddComponent<Toggle>();
            });
            // The select popup is hidden like the inventory popup; only its list child is built
            // here.
            c.customCostume_SelectPopup = Child(c.transform, "customCostume_SelectPopup", false);
            c.customCostume_SelectPopup_list = Child(c.customCostume_SelectPopup.transform, "list").transform;
        }
    }
}
