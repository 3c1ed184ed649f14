/// <summary>
/// What a touch on the garden does: tap, pet, feed, give candy or a gift, or edit objects.
/// </summary>
public enum TouchMode
{
    normal,
    pet,
    stroke,
    eat,
    candy,
    gift,
    edit
}
