/// <summary>
/// Balloon icons over an animal; the sprite list holds one sprite per name. EmoticonUI casts the
/// loop index back to these values, so they run 0..n-1.
/// </summary>
public enum Emoticon
{
    exclamation,
    question,
    eat,
    pet,
    laugh,
    love,
    loveTarget,
    gag,
    invent,
    levelup,
    activitiesCandy
}
