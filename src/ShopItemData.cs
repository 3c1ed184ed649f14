/// <summary>
/// Row of the shop tables (specialOfferItemData, cardCollectionData, teacherCardCollectionData,
/// resourceItemData, costumeShopItemData), which GameData keys by string. price is the text shown
/// on the slot.
/// </summary>
public class ShopItemData
{
    public string key;
    public bool IAP;
    public ResourceType resourceType;
    public string price;
    public int minTier;
    public int maxTier;
    public bool bestMark;
}
