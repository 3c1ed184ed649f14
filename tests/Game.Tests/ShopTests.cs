/*
 * Exercises the shop, reward display, costumes and screenshot editor of a running game, asserting
 * on ResourceManager totals and on what RewardBoxRenderUIController shows. Each fact starts a
 * fresh main scene with every popup closed. Rewards are shown one screen at a time, and the back
 * key or renderNextRewardWrapper moves on to the next screen. A fact that buys twice clears the
 * first reward before clicking again. Gem and gold purchases go through a yes/no popup and nothing
 * is paid until yes is clicked, while in-app items wait for the store to complete.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Commands = Start.Commands;

namespace Game.Tests
{
    public class ShopTests
    {
        /// <summary>
        /// Read on each access, so it follows the reloaded instance after Engine.Reset.
        /// </summary>
        static ResourceManager Res { get { return ResourceManager.instance; } }
        static RewardBoxRenderUIController Reward { get { return RewardBoxRenderUIController.instance; } }

        /// <summary>A new game in main, with no popup left open.</summary>
        static void StartMain()
        {
            SplashTests.Fresh();
            SceneManager.LoadNow("main");
            Engine.Run(1);
            // Closes popups from the top, giving each half a second to close; the loop ends only
            // when the count reaches zero.
            while (PopupManager.instance.GetPopupCount() > 0)
            {
                PopupManager.instance.CloseTopPopup();
                Engine.Run(0.5f);
            }
        }

        static void Back()
        {
            Input.PressKey(KeyCode.Escape);
            Engine.Frame();
        }

        static void Click(GameObject go) { go.GetComponent<Button>().onClick.Invoke(); }

        static GameObject ShopSlot(string key, string child)
        {
            // Looks up a slot child by item key and child path, such as gold_s/buyBtn; a missing
            // path makes Find return null and .gameObject throw.
            return ShopUIController.instance.itemListParent.Find(key + "/" + child).gameObject;
        }

        [Fact]
        public void DailyRewardIsGrantedSavedAndShownScreenByScreenUntilTheBackKeyCloses()
        {
            StartMain();
            // A fresh save's daily reward pays 1000 gold and 60 gems; the gold screen comes first,
            // back shows the gems, and a second back closes the display.
            DailyRewardManager.instance.ReceiveDailyReward();
            Assert.Equal(1000L, (long)Res.gold);
            Assert.Equal(60, (int)Res.gem);
            Assert.True(Reward.CardResultUI.activeSelf);
            Assert.Equal("1000", Reward.amount.text);
            Back();
            Assert.Equal("60", Reward.amount.text);
            Assert.True(Reward.GemGO.activeSelf && !Reward.goldGO.activeSelf);
            Back();
            Assert.False(Reward.CardResultUI.activeSelf);
            Assert.False(Reward.onGoingReward);

            // A second claim the same day pays nothing, and both the gold and the received flag
            // survive a reload.
            DailyRewardManager.instance.ReceiveDailyReward();
            Assert.Equal(60, (int)Res.gem);
            Engine.Quit();
            Engine.Reset();
            SceneManager.LoadNow("main");
            Engine.Run(1);
            Assert.Equal(1000L, (long)Res.gold);
            Assert.True(DailyRewardManager.instance.recievedDailyReward);
        }

        [Fact]
        public void RandomCardsAddToTheBoxsOwnWithoutChangingItAndEmptyEntriesAreSkipped()
        {
            StartMain();
            // The box fixes 2 pomeranian cards and draws random ones from normalCards; the part
            // with amount 0 must be skipped, not added.
            var box = new RewardBox { randomCard = "normalCards" };
            box.card[AnimalType.pomeranian] = 2;
            box.costumeParts["pirateHat#1"] = 0;
            int before = Res.animalCardInven[AnimalType.pomeranian];
            Reward.StartRenderReward(box, null);
            int got = Res.animalCardInven[AnimalType.pomeranian] - before;
            // The expected gain is the box's 2 plus 3 to 6 drawn at random, so 5 to 8 in all, and
            // the label shows that total.
            Assert.InRange(got, 2 + 3, 2 + 6);
            Assert.Equal("X " + got, Reward.amount.text);
            // The box's own count must stay 2, so the random cards are added without being written
            // into it.
            Assert.Equal(2, (int)box.card[AnimalType.pomeranian]);
            Assert.False(Res.CostumePart_Inventory.TryGetValue("pirateHat#1", out ScInt hats) && hats > 0);
        }

        [Fact]
        public void GemItemIsBoughtAfterYesThenRefusedWithoutEnoughGems()
        {
            StartMain();
            // Starting from 0 gems, 60 covers one gold_s at 50 gems, which leaves 10 and pays
            // 10000 gold.
            Res.AddGem(60);
            ShopUIController.instance.open();
            ShopUIController.instance.RenderTab(ShopTabType.resourceBuy);
            Click(ShopSlot("gold_s", "buyBtn"));
            Assert.Equal(60, (int)Res.gem);
            Click(msgPopupUIController.instance.yesBtn.gameObject);
            Assert.Equal(10, (int)Res.gem);
            Assert.Equal(10000L, (long)Res.gold);
            Assert.Equal("10000", Reward.amount.text);
            // Clears the reward screen so that the second click is handled as a new purchase.
            Reward.renderNextRewardWrapper();

            Click(ShopSlot("gold_s", "buyBtn"));
            Click(msgPopupUIController.instance.yesBtn.gameObject);
            // With 10 gems left the second purchase is refused and nothing changes.
            Assert.Equal(10, (int)Res.gem);
            Assert.Equal(10000L, (long)Res.gold);
            Assert.Equal(TextHelper.GetText("notEnoughResource"), msgPopupUIController.instance.msgText.text);
        }

        [Fact]
        public void InAppItemFailsUnpaidAndIsGrantedOnlyWhenTheStoreCompletes()
        {
            StartMain();
            ShopUIController.instance.open();
            ShopUIController.instance.RenderTab(ShopTabType.resourceBuy);
            Engine.Frame();
            Click(ShopSlot("gem_s", "buyBtn"));
            // Clicking an in-app item pays nothing and starts no reward until the store completes.
            Assert.Equal(0, (int)Res.gem);
            Assert.False(Reward.onGoingReward);

            // Completing the purchase grants 150 gems and shows them.
            ShopSlot("gem_s", "buyBtn").GetComponent<IAPButton>().CompleteForTest();
            Assert.Equal(150, (int)Res.gem);
            Assert.Equal("150", Reward.amount.text);
        }

        [Fact]
        public void AdForAnExploreTicketUsesTheAdTicketAndIsRefusedWhileItWaits()
        {
            StartMain();
            TicketData ad = TicketManager.instance.adsTicketData["add_exploreTicket"];
            TicketData explore = TicketManager.instance.scheduleTicketData["explore"];
            int ads = ad.currentRemainTicket, tickets = explore.currentRemainTicket;
            ShopUIController.instance.open();
            ShopUIController.instance.RenderTab(ShopTabType.resourceBuy);
            // The ad takes a second; it spends one ad ticket, adds one explore ticket and updates
            // the slot's remaining/max label.
            Click(ShopSlot("add_exploreTicket", "btn"));
            Engine.Run(1);
            Assert.Equal(ads - 1, (int)ad.currentRemainTicket);
            Assert.Equal(tickets + 1, (int)explore.currentRemainTicket);
            Assert.Equal(TextHelper.GetText("getExploreTicketNarration"), Reward.descriptionText.text);
            Assert.Equal((ads - 1) + "/" + ad.maxTicket, ShopSlot("add_exploreTicket", "remainTicket").GetComponent<Text>().text);

            Reward.renderNextRewardWrapper();
            // A second ad while the ticket is waiting is refused, so both counts stay unchanged.
            Click(ShopSlot("add_exploreTicket", "btn"));
            Engine.Run(1);
            Assert.Equal(ads - 1, (int)ad.currentRemainTicket);
            Assert.Equal(tickets + 1, (int)explore.currentRemainTicket);
        }

        [Fact]
        public void FoodAdPaysASnackTheNewKitchenMakes()
        {
            StartMain();
            ShopUIController.instance.open();
            ShopUIController.instance.RenderTab(ShopTabType.resourceBuy);
            Click(ShopSlot("food", "btn"));
            Engine.Run(1);
            // The narration is formatted with the snack's display name, and ADS_SNACK_NUM apples
            // are added.
            Assert.Equal(TextHelper.GetText("getSnackNarration", TextHelper.GetText("snack_apple")), Reward.descriptionText.text);
            Assert.Equal(ShopManager.ADS_SNACK_NUM, (int)ResourceManager.instance.SnackInventory["snack_apple"]);
        }

        [Fact]
        public void CostumeBoxIsBoughtWithGoldAndTenPartsMakeANewPart()
        {
            StartMain();
            // Marks the costume quest finished before opening the costume shop.
            TutorialManager.instance.finished_costumeOpenQuest = true;
            CostumeShopUIController shop = CostumeShopUIController.instance;
            shop.open();
            Toggle[] tabs = shop.tabMenuTransform.GetComponentsInChildren<Toggle>();
            // Tabs are picked by the enum value as an index into the toggles.
            tabs[(int)CostumeShopTabType.costumebuy].isOn = true;
            Res.addMoney(5000);
            // The first box costs exactly the 5000 gold given, leaving 0, and yields 5
            // pirateHat#0.
            Click(shop.costumeBuyListParentTransform.GetComponentsInChildren<purchaseSlotUI>()[0].buyBtn.gameObject);
            Click(msgPopupUIController.instance.yesBtn.gameObject);
            Assert.Equal(0L, (long)Res.gold);
            Assert.Equal(5, (int)Res.CostumePart_Inventory["pirateHat#0"]);
            // Four screens of rewards are cleared before the buy panel is active again.
            Reward.renderNextRewardWrapper();
            Reward.renderNextRewardWrapper();
            Reward.renderNextRewardWrapper();
            Reward.renderNextRewardWrapper();
            Assert.True(shop.costumeBuyPannel.activeInHierarchy);

            // The last entry of the buy list opens the custom costume builder.
            Click(shop.costumeBuyListParentTransform.GetChild(shop.costumeBuyListParentTransform.childCount - 1).gameObject);
            MultyTabUI list = shop.customCostume_InvenPopup_list.GetComponent<MultyTabUI>();
            Assert.Equal(10, list.transform.childCount);
            // The finish button stays disabled until all 10 parts are selected.
            Assert.False(shop.SelectFinishBtn.interactable);
            for (int i = 0; i < 10; i++)
                list.transform.GetChild(i).GetComponent<Toggle>().isOn = true;
            Assert.Equal("10 / 10", shop.currentSelectedCostumeNum.text);
            Click(shop.SelectFinishBtn.gameObject);
            CostumePartSlotUI part = shop.customCostume_SelectPopup_list.GetComponentsInChildren<CostumePartSlotUI>()
                .First(p => p.GetComponentInChildren<CostumePartUI>().name.StartsWith("flowerCrown"));
            Click(part.actionBtn.gameObject);
            Click(msgPopupUIController.instance.yesBtn.gameObject);
            // The exchange uses up every selected part, leaving the new flowerCrown part as the
            // only one with a positive count.
            var owned = Res.CostumePart_Inventory.Where(p => p.Value > 0).ToDictionary(p => (string)p.Key, p => (int)p.Value);
            Assert.Single(owned);
            Assert.StartsWith("flowerCrown#", owned.Keys.Single());
        }

        [Fact]
        public void PartsPutOnFromTheAnimalInfoDressTheAnimalOnceEachAndTheFullSetPaysItsBonus()
        {
            StartMain();
            // Two hats and one cape: one of each dresses the animal, and the second hat is left
            // over.
            Res.Add_CostumePart("pirateHat#0", 2);
            Res.Add_CostumePart("pirateCape#1", 1);
            AnimalStat a = Object.FindObjectOfType<AnimalStat>();
            // Sums the four stats that the costume bonuses raise.
            float Stats() => a.data.weight + a.data.gagScore + a.data.loveScore + a.data.inventScore;
            float before = Stats();
            AnimalInfoUIController info = AnimalInfoUIController.instance;
            info.open(a, AnimalInfoUIController.AnimalInfoUIMode.costume);
            info.availableCostumeSetBtn.onClick.Invoke();
            Assert.True(info.costumeSetListParentTransform.Find("pirateSet").gameObject.activeInHierarchy);
            Click(info.costumeSetListParentTransform.Find("pirateSet/actionBtn").gameObject);
            Click(msgPopupUIController.instance.yesBtn.gameObject);
            // A frame before each lookup lets the part list rebuild after the previous change.
            foreach (string part in new[] { "pirateHat", "pirateCape" })
            {
                Engine.Frame();
                CostumePartSlotUI slot = info.costumePartListParentTransform.GetComponentsInChildren<CostumePartSlotUI>()
                    .Single(s => s.GetComponentInChildren<CostumePartUI>().name.StartsWith(part));
                Click(slot.actionBtn.gameObject);
                Click(msgPopupUIController.instance.yesBtn.gameObject);
            }
            Engine.Frame();
            Assert.False(info.costumePartListParentTransform.GetComponentInChildren<CostumePartSlotUI>().actionBtnGO.activeSelf); // the spare hat
            // Each of the two parts adds its part bonus, and the full set adds the set bonus once;
            // compared to 3 decimal places.
            Assert.Equal(before + 2 * a.GetCostumePartStatBonus() + a.GetCostumeSetStatBonus(), Stats(), 3);
            Assert.Equal(1, (int)AchievementManager.instance.giftedCostumesetDic["pirateSet"]);

            Engine.Quit();
            Engine.Reset();
            SceneManager.LoadNow("main");
            Engine.Run(1);
            // After a reload, only the two worn parts are active on the animal's costume set, and
            // the cape keeps its parsed colour.
            GameObject[] worn = Object.FindObjectOfType<AnimalStat>().GetComponent<CostumeSet>().partObjects.Where(p => p.activeSelf).ToArray();
            Assert.Equal(new[] { "pirateCape", "pirateHat" }, worn.Select(p => p.name).OrderBy(n => n));
            ColorUtility.TryParseHtmlString("#4060E0FF", out Color blue);
            Assert.Equal(blue, worn.First(p => p.name == "pirateCape").GetComponent<SpriteRenderer>().color);
        }

        [Fact]
        public void StickerAndFrameHandlesMoveRotateSizeScaleAndDelete()
        {
            StartMain();
            // Runs a drag command on a screenshot handle by a pixel offset, discarding its output.
            void Drag(string handle, int dx, int dy) { Commands.Run("drag screenShotUI/" + handle + " " + dx + " " + dy, TextWriter.Null); }
            var sticker = (RectTransform)GameObject.Find("screenShotUI/sticker_heart").transform;
            var frame = (RectTransform)GameObject.Find("screenShotUI/frame_basic").transform;
            var shot = (RectTransform)GameObject.Find("screenShotUI/screenShot").transform;
            Drag("sticker_heart/controls/move", 100, 50);
            // A move by (100, 50) puts the sticker at (700, 450), so it started at (600, 400).
            Assert.Equal(new Vector2(700, 450), sticker.anchoredPosition);
            Drag("sticker_heart/controls/size", 50, 25); // the corner handle: twice its offset from the centre
            Assert.Equal(new Vector2(200, 150), sticker.sizeDelta);
            Drag("sticker_heart/controls/rotate", 0, 100); // the right handle dragged up an eighth of a turn
            Assert.Equal(45f, sticker.localEulerAngles.z, 2);
            // A slider value of 1 gives a scale of 5.
            sticker.GetComponentInChildren<Slider>().value = 1f;
            Assert.Equal(Vector3.one * 5f, sticker.localScale);

            // Dragging the frame by (30, -20) leaves the shot at (990, 520).
            Drag("frame_basic/controls/move", 30, -20); // moves the shot under the frame
            Assert.Equal(new Vector2(990, 520), shot.anchoredPosition);
            Drag("frame_basic/controls/size", 100, 50);
            Assert.Equal(new Vector2(1000, 700), frame.sizeDelta);
            // Shrinking far past zero stops at the 100 by 100 minimum.
            Drag("frame_basic/controls/size", -1000, -1000);
            Assert.Equal(new Vector2(100, 100), frame.sizeDelta);

            Click(sticker.Find("controls/closeBtn").gameObject);
            // The close button destroys the sticker, and a frame must run before Find stops
            // finding it.
            Engine.Frame();
            Assert.Null(GameObject.Find("screenShotUI/sticker_heart"));
        }
    }
}
