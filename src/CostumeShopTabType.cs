/// <summary>
/// Tabs of the costume shop, in tab order: the first value is the first tab.
/// </summary>
public enum CostumeShopTabType
{
    costumeBook,
    costumebuy
}
