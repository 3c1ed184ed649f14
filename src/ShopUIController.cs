using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop screen: the item lists of each tab, the ad tickets, and the item or ad the player
/// picked last.
/// </summary>
public class ShopUIController : MonoBehaviour
{
    public static ShopUIController instance;

    /// <summary>Seconds the ad buttons stay blocked after one is pressed, unless the ad ends sooner.</summary>
    public static float CLICK_PREVENT_TIME = 5f;

    public GameObject shopUI;
    public Transform itemListParent;
    public GameObject purchaseSlotPrefab;
    public GameObject adsTicketPrefab;

    public RewardedAdType currentSelectedAds;
    public ShopItemData selectedShopItem;
    public float clickPreventTimeWhenWatchAds;

    ShopTabType currentTab;
    List<TicketUI> adsTicketUIs = new List<TicketUI>();
    static RewardedAdType[] shopAdsTypes = new RewardedAdType[] {
        RewardedAdType.add_exploreTicket, RewardedAdType.food, RewardedAdType.weight,
        RewardedAdType.love, RewardedAdType.gag, RewardedAdType.invent };

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(this);
    }

    void Update()
    {
        if (clickPreventTimeWhenWatchAds > 0)
            clickPreventTimeWhenWatchAds -= Time.deltaTime;
    }

    public void open()
    {
        shopUI.SetActive(true);
        RenderTab(ShopTabType.specialOffer);
    }

    public void close()
    {
        shopUI.SetActive(false);
    }

    public void RenderCurrentTab()
    {
        RenderTab(currentTab);
    }

    /// <summary>
    /// specialOffer lists the packages, cardCollection the card packs (the teacher packs stay
    /// locked until the teacher package is bought), resourceBuy the resources and the ad tickets.
    /// </summary>
    public void RenderTab(ShopTabType tab)
    {
        currentTab = tab;
        TransformHelper.RemoveAllChild(itemListParent);
        adsTicketUIs.Clear();
        GameData gameData = GameDataManager.Instance.gameData;
        if (tab == ShopTabType.specialOffer)
        {
            AddSlots(gameData.specialOfferItemData, tab, null);
        }
        else if (tab == ShopTabType.cardCollection)
        {
            AddSlots(gameData.cardCollectionData, tab, null);
            AddSlots(gameData.teacherCardCollectionData, tab, ShopManager.instance.bought_teacherpackage ? null : TextHelper.GetText("teacherCardCollectionLockMsg"));
        }
        else
        {
            AddSlots(gameData.resourceItemData, tab, null);
            foreach (RewardedAdType adsType in shopAdsTypes)
            {
                RewardedAdType type = adsType;
                GameObject go = Instantiate(adsTicketPrefab, itemListParent);
                go.name = type.ToString();
                TicketUI ticketUI = go.GetComponent<TicketUI>();
                ticketUI.Set_AdsTicket(type.ToString(), () => WatchAds(type));
                adsTicketUIs.Add(ticketUI);
            }
        }
    }

    void AddSlots(Dictionary<string, ShopItemData> items, ShopTabType tab, string lockMessage)
    {
        foreach (var item in items)
        {
            if (ShopManager.instance.IsSoldOut(item.Key))
                continue;
            GameObject go = Instantiate(purchaseSlotPrefab, itemListParent);
            go.name = item.Key;
            purchaseSlotUI slot = go.GetComponent<purchaseSlotUI>();
            slot.Set(item.Value, tab);
            if (lockMessage != null)
                slot.SetLock(lockMessage);
        }
    }

    /// <summary>
    /// An in-app item is only remembered here (the store purchase follows); any other item asks
    /// the player to confirm the price first.
    /// </summary>
    public void OnSelectShopItem(ShopItemData data)
    {
        selectedShopItem = data;
        if (!data.IAP)
        {
            msgPopupUIController.instance.openYesNoPopup(TextHelper.GetText("confirmBuyShopItem", TextHelper.GetText(data.key), data.price), ShopManager.instance.OnPurchaseConfirm);
        }
    }

    public void WatchAds(RewardedAdType adsType)
    {
        if (clickPreventTimeWhenWatchAds > 0)
            return;
        currentSelectedAds = adsType;
        clickPreventTimeWhenWatchAds = CLICK_PREVENT_TIME;
        GoogleAdsManager.instance.WatchAd();
    }

    public void UpdateTicketUIs()
    {
        foreach (TicketUI ticketUI in adsTicketUIs)
            ticketUI.UpdateUI();
    }
}
