/// <summary>
/// Kind of resource a price is paid in or a reward is given as.
/// </summary>
public enum ResourceType
{
    gold,
    money,
    gem,
    userExp,
    animalExp
}
