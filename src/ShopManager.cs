using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Grants what the shop sells: a confirmed purchase pays its price (or came through the app
/// store) and gives the item's reward box; also the free costume and the ad snack box.
/// </summary>
public class ShopManager : MonoBehaviour
{
    public static ShopManager instance;

    /// <summary>Snacks in the box a food ad gives.</summary>
    public static int ADS_SNACK_NUM = 3;

    public bool bought_startpackage;
    public bool bought_event_panda;
    public bool bought_teacherpackage;
    /// <summary>The last shop news the player has seen.</summary>
    public string news = string.Empty;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(this);
    }

    /// <summary>One-time packages leave the shop once bought.</summary>
    public bool IsSoldOut(string key)
    {
        return (key == "startpackage" && bought_startpackage)
            || (key == "event_panda" && bought_event_panda)
            || (key == "teacherpackage" && bought_teacherpackage);
    }

    /// <summary>
    /// Buys ShopUIController.selectedShopItem. An in-app item arrives here only from a completed
    /// store purchase; any other item is paid here in gold or gems.
    /// </summary>
    public void OnPurchaseConfirm()
    {
        ShopItemData item = ShopUIController.instance.selectedShopItem;
        if (!item.IAP)
        {
            int price = int.Parse(item.price);
            if (!ResourceManager.instance.IsEnoughResource(item.resourceType, price))
            {
                msgPopupUIController.instance.open(TextHelper.GetText("notEnoughResource"));
                return;
            }
            if (item.resourceType == ResourceType.gem)
                ResourceManager.instance.SpendGem(price);
            else
                ResourceManager.instance.spendGold(price);
        }

        if (item.key == "startpackage") bought_startpackage = true;
        if (item.key == "event_panda") bought_event_panda = true;
        if (item.key == "teacherpackage") bought_teacherpackage = true;
        Debug.Log("Shop purchase: " + item.key);

        System.Action afterFunc = ShopUIController.instance.RenderCurrentTab;
        if (GameDataManager.Instance.gameData.costumeShopItemData.ContainsKey(item.key))
            afterFunc = CostumeShopUIController.instance.AfterBuyItem;
        RewardBoxRenderUIController.instance.StartRenderReward(GameDataManager.Instance.gameData.rewardBoxTable[item.key], afterFunc);
    }

    /// <summary>
    /// The costume shop's free ticket: one random costume part.
    /// </summary>
    public void GiveFreeCostume()
    {
        TicketManager.instance.adsTicketData[RewardedAdType.freeCostume.ToString()].UseTicket();
        RewardBox rewardBox = new RewardBox();
        rewardBox.key = RewardedAdType.freeCostume.ToString();
        rewardBox.costumeParts = RandomHelper.GetRandomCostumeParts(1, 1);
        RewardBoxRenderUIController.instance.StartRenderReward(rewardBox, CostumeShopUIController.instance.AfterBuyItem);
    }

    /// <summary>
    /// A few of one random snack that the kitchen can already make.
    /// </summary>
    public RewardBox MakeAds_SnackRewardBox()
    {
        List<string> snacks = new List<string>();
        foreach (var snack in GameDataManager.Instance.gameData.snackTable)
        {
            if (snack.Value.kitchenLevel <= KitchenManager.instance.kitchenLevel)
                snacks.Add(snack.Key);
        }
        RewardBox rewardBox = new RewardBox();
        rewardBox.key = RewardedAdType.food.ToString();
        rewardBox.snack.Add(snacks[Random.Range(0, snacks.Count)], ADS_SNACK_NUM);
        return rewardBox;
    }
}
