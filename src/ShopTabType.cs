/// <summary>
/// Kind of shop list a purchase slot is shown in.
/// </summary>
public enum ShopTabType
{
    specialOffer,
    cardCollection,
    resourceBuy
}
