/// <summary>
/// What a rewarded ad or free ticket gives; the name is also the key of its ad ticket in
/// TicketManager.adsTicketData.
/// </summary>
public enum RewardedAdType
{
    weight,
    gag,
    love,
    invent,
    add_exploreTicket,
    food,
    freeCard,
    freeCostume
}
